/*
 * Stand-in for Unity's Debug: log lines go to the standard output as they happen, errors and
 * warnings marked as such.
 */
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object aMessage)
        {
            Console.Out.WriteLine(aMessage);
        }

        public static void LogError(object aMessage)
        {
            Console.Out.WriteLine("[Error] " + aMessage);
        }

        /// <summary>
        /// How the engine reports an exception thrown by game code it called: printed, and the
        /// frame goes on, as in Unity.
        /// </summary>
        internal static void LogException(Exception aException)
        {
            Console.Out.WriteLine("[Exception] " + aException);
        }
    }
}
