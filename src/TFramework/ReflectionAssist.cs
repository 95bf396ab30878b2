/*
 * Reflection shortcuts: build an object of a type through its parameterless constructor and call
 * an instance method by name.
 */
using System;
using System.Reflection;


namespace TFramework
{
    public static class ReflectionAssist
    {
        public const BindingFlags flags_method_inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod;


        public static object Construct(Type aType)
        {
            return Activator.CreateInstance(aType, true);
        }


        public static object MethodMember(object aTarget, string aMethodName, BindingFlags aFlags, params object[] aArgs)
        {
            return aTarget.GetType().InvokeMember(aMethodName, aFlags, null, aTarget, aArgs);
        }

    } /* class ReflectionAssist */
} /* namespace TFramework */
