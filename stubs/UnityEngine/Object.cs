/*
 * Stand-in for Unity's UnityEngine.Object: the base of everything the engine owns (objects,
 * components, assets). Instantiate deep-copies an object tree as Unity does: a component copy
 * keeps its public and [SerializeField] fields, with references into the copied tree pointing at
 * the copies, and gets fresh UnityEvents; private unserialized state is not copied. Destroy takes
 * effect at the end of the frame. As in Unity, a destroyed object compares equal to null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string mName = string.Empty;

        internal bool mIsDestroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public static T Instantiate<T>(T aOriginal) where T : Object
        {
            return (T)ObjectCopier.Copy(aOriginal, null, true);
        }

        /// <summary>
        /// As in Unity, the copy keeps the original's local position, rotation and scale under
        /// aParent.
        /// </summary>
        public static T Instantiate<T>(T aOriginal, Transform aParent) where T : Object
        {
            return (T)ObjectCopier.Copy(aOriginal, aParent, false);
        }

        public static T Instantiate<T>(T aOriginal, Transform aParent, bool aInstantiateInWorldSpace) where T : Object
        {
            return (T)ObjectCopier.Copy(aOriginal, aParent, aInstantiateInWorldSpace);
        }

        /// <summary>
        /// A GameObject goes with its whole subtree; it happens at the end of the frame (the next
        /// frame's end when called between frames).
        /// </summary>
        public static void Destroy(Object aObject)
        {
            PlayerLoop.QueueDestroy(aObject);
        }

        /// <summary>
        /// There is one scene that is never unloaded, so there is nothing to do.
        /// </summary>
        public static void DontDestroyOnLoad(Object aTarget)
        {
        }

        /// <summary>
        /// The first component of that type on an active scene object, or null.
        /// </summary>
        public static Object FindObjectOfType(Type aType)
        {
            return PlayerLoop.FindObjectOfType(aType);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)PlayerLoop.FindObjectOfType(typeof(T));
        }

        public static bool operator ==(Object aLeft, Object aRight)
        {
            bool tLeftNull = IsNull(aLeft);
            bool tRightNull = IsNull(aRight);
            if (tLeftNull || tRightNull)
            {
                return tLeftNull && tRightNull;
            }
            return ReferenceEquals(aLeft, aRight);
        }

        public static bool operator !=(Object aLeft, Object aRight)
        {
            return !(aLeft == aRight);
        }

        public static implicit operator bool(Object aObject)
        {
            return !IsNull(aObject);
        }

        public override bool Equals(object aOther)
        {
            return ReferenceEquals(this, aOther);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNull(Object aObject)
        {
            return ReferenceEquals(aObject, null) || aObject.mIsDestroyed;
        }
    }

    /// <summary>
    /// Instantiate's deep copy of an object tree.
    /// </summary>
    internal static class ObjectCopier
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Copy(Object aOriginal, Transform aParent, bool aWorldSpace)
        {
            if (aOriginal == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject tSource = aOriginal as GameObject;
            if ((object)tSource == null && aOriginal is Component)
            {
                tSource = ((Component)aOriginal).gameObject;
            }
            if ((object)tSource == null)
            {
                throw new NotSupportedException("Instantiate copies GameObjects and components only, not " + aOriginal.GetType().Name + ".");
            }

            // The copy is built outside the scene (as an asset is), so nothing runs before every
            // field is in place.
            Dictionary<Object, Object> tCopies = new Dictionary<Object, Object>();
            GameObject tCopy = CopyTree(tSource, tCopies);
            foreach (KeyValuePair<Object, Object> tPair in tCopies)
            {
                if (tPair.Key is Component && !(tPair.Key is Transform))
                {
                    CopyComponent((Component)tPair.Key, (Component)tPair.Value, tCopies);
                }
            }
            tCopy.name = tSource.name + "(Clone)";

            Transform tSourceTransform = tSource.transform;
            Transform tTransform = tCopy.transform;
            PlayerLoop.EnterScene(tCopy);
            tTransform.Attach(aParent);
            if ((object)aParent == null || aWorldSpace)
            {
                tTransform.position = tSourceTransform.position;
                tTransform.rotation = tSourceTransform.rotation;
                if ((object)aParent != null)
                {
                    tTransform.localScale = Transform.Divide(tSourceTransform.lossyScale, aParent.lossyScale);
                }
            }
            PlayerLoop.AwakeTree(tCopy);

            return tCopies[aOriginal];
        }

        private static GameObject CopyTree(GameObject aSource, Dictionary<Object, Object> aCopies)
        {
            GameObject tCopy = new GameObject(aSource.name, true);
            tCopy.mActiveSelf = aSource.mActiveSelf;
            aCopies.Add(aSource, tCopy);

            Transform tSourceTransform = aSource.transform;
            RectTransform tTransform = (RectTransform)tCopy.transform;
            tTransform.localPosition = tSourceTransform.localPosition;
            tTransform.localRotation = tSourceTransform.localRotation;
            tTransform.localScale = tSourceTransform.localScale;
            tTransform.sizeDelta = ((RectTransform)tSourceTransform).sizeDelta;
            aCopies.Add(tSourceTransform, tTransform);

            foreach (Component tComponent in aSource.mComponents)
            {
                if (tComponent is Transform)
                {
                    continue;
                }
                aCopies.Add(tComponent, tCopy.AddComponent(tComponent.GetType()));
            }
            foreach (Transform tChild in tSourceTransform.mChildren)
            {
                CopyTree(tChild.gameObject, aCopies).transform.Attach(tTransform);
            }
            return tCopy;
        }

        private static void CopyComponent(Component aSource, Component aCopy, Dictionary<Object, Object> aCopies)
        {
            if (aSource is Behaviour)
            {
                ((Behaviour)aCopy).enabled = ((Behaviour)aSource).enabled;
            }
            for (Type tType = aSource.GetType(); tType != typeof(MonoBehaviour) && tType != typeof(Behaviour) && tType != typeof(Component); tType = tType.BaseType)
            {
                CopyFields(tType, aSource, aCopy, aCopies);
            }
        }

        private static void CopyFields(Type aType, object aSource, object aCopy, Dictionary<Object, Object> aCopies)
        {
            foreach (FieldInfo tField in aType.GetFields(FieldFlags))
            {
                if (IsSerialized(tField))
                {
                    tField.SetValue(aCopy, CopyValue(tField.GetValue(aSource), tField.FieldType, aCopies));
                }
            }
        }

        /// <summary>
        /// Unity's rule: public or [SerializeField], not static, readonly or [NonSerialized], and
        /// of a type Unity serializes (of those this game's components hold: numbers, enums, text,
        /// engine objects and the engine's own values and events).
        /// </summary>
        private static bool IsSerialized(FieldInfo aField)
        {
            if (aField.IsInitOnly || aField.IsLiteral || aField.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (!aField.IsPublic && !aField.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            Type tType = aField.FieldType;
            return tType.IsPrimitive || tType.IsEnum || tType == typeof(string) || tType.Assembly == typeof(Object).Assembly;
        }

        private static object CopyValue(object aValue, Type aFieldType, Dictionary<Object, Object> aCopies)
        {
            if (typeof(UnityEventBase).IsAssignableFrom(aFieldType))
            {
                // Listeners are runtime state: each copy gets its own empty event.
                Type tEventType = aValue != null ? aValue.GetType() : aFieldType;
                return tEventType.IsAbstract ? null : Activator.CreateInstance(tEventType, true);
            }
            Object tObject = aValue as Object;
            Object tCopy;
            if (!ReferenceEquals(tObject, null) && aCopies.TryGetValue(tObject, out tCopy))
            {
                return tCopy;
            }
            return aValue;
        }
    }
}
