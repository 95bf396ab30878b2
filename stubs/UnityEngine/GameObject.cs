/*
 * Stand-in for Unity's GameObject: a named node of the scene holding components, the first of
 * which is always its transform (a RectTransform). A new GameObject is a scene root at once;
 * prefab assets are GameObjects kept outside the scene.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;

        /// <summary>
        /// Set on prefab assets and their children: not in the scene, no messages.
        /// </summary>
        internal bool mIsAsset;

        private readonly Transform mTransform;

        /// <summary>
        /// Adds aComponents in order, each awakened as it is added.
        /// </summary>
        public GameObject(string aName, params Type[] aComponents) : this(aName, false)
        {
            foreach (Type tType in aComponents)
            {
                AddComponent(tType);
            }
        }

        internal GameObject(string aName, bool aIsAsset)
        {
            name = aName;
            mIsAsset = aIsAsset;
            mTransform = new RectTransform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (!aIsAsset)
            {
                PlayerLoop.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        /// <summary>
        /// The object itself, as in Unity.
        /// </summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform tNode = mTransform; (object)tNode != null; tNode = tNode.mParent)
                {
                    if (!tNode.mGameObject.mActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Becoming active in the hierarchy awakens the components not yet awakened; becoming
        /// inactive stops their coroutines, as in Unity.
        /// </summary>
        public void SetActive(bool aValue)
        {
            if (mActiveSelf == aValue)
            {
                return;
            }
            bool tWasActive = activeInHierarchy;
            mActiveSelf = aValue;
            PlayerLoop.ActivityChanged(this, tWasActive);
        }

        /// <summary>
        /// On a scene object active in the hierarchy, a MonoBehaviour's Awake runs before this
        /// returns.
        /// </summary>
        public Component AddComponent(Type aType)
        {
            Component tComponent = (Component)Activator.CreateInstance(aType, true);
            tComponent.mGameObject = this;
            mComponents.Add(tComponent);
            MonoBehaviour tBehaviour = tComponent as MonoBehaviour;
            if ((object)tBehaviour != null && !mIsAsset)
            {
                PlayerLoop.Register(tBehaviour);
                if (activeInHierarchy)
                {
                    PlayerLoop.Awake(tBehaviour);
                }
            }
            return tComponent;
        }

        /// <summary>
        /// The first component assignable to T, the transform included.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component tComponent in mComponents)
            {
                if (tComponent is T)
                {
                    return (T)(object)tComponent;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type aType)
        {
            foreach (Component tComponent in mComponents)
            {
                if (aType.IsInstanceOfType(tComponent))
                {
                    return tComponent;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth first over this object and its descendants that are active in the hierarchy.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            List<T> tFound = new List<T>();
            Collect(this, tFound, true);
            return tFound.Count > 0 ? tFound[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> tFound = new List<T>();
            Collect(this, tFound, false);
            return tFound.ToArray();
        }

        /// <summary>
        /// An active scene object by name.
        /// </summary>
        public static GameObject Find(string aName)
        {
            return PlayerLoop.FindGameObject(aName);
        }

        private static bool Collect<T>(GameObject aNode, List<T> aFound, bool aFirstOnly)
        {
            if (!aNode.activeInHierarchy)
            {
                return false;
            }
            foreach (Component tComponent in aNode.mComponents)
            {
                if (tComponent is T)
                {
                    aFound.Add((T)(object)tComponent);
                    if (aFirstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform tChild in aNode.mTransform.mChildren)
            {
                if (Collect(tChild.mGameObject, aFound, aFirstOnly) && aFirstOnly)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
