/*
 * Stand-in for Unity's player loop and scene: the scene's root objects and script components,
 * and the frame that drives them. RunFrame does, in order: time and input, the Start of each
 * awakened, enabled and active component not started yet, every such component's Update, the
 * Invokes that are due, the coroutines that may go on, the work posted to the main-thread
 * SynchronizationContext (so an await resumes inside a frame, on the thread that runs frames),
 * then the frame's destroys with their OnDestroy. Awake runs when a component is added to an
 * object active in the hierarchy or when its object first becomes active there. An exception
 * thrown by a message is printed and the frame goes on, as in Unity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private sealed class InvokeCall
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Rate;
            public bool Cancelled;
        }

        private const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> mRoots = new List<GameObject>();
        private static readonly List<MonoBehaviour> mBehaviours = new List<MonoBehaviour>();
        private static readonly List<InvokeCall> mInvokes = new List<InvokeCall>();
        private static readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        private static readonly List<Object> mDestroyQueue = new List<Object>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> mMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static MainThreadContext mContext = new MainThreadContext();
        private static int mFrame;

        /// <summary>
        /// Runs one frame of aDeltaTime seconds on the calling thread, which becomes the main
        /// thread: its SynchronizationContext is the engine's from now on.
        /// </summary>
        public static void RunFrame(float aDeltaTime)
        {
            if (SynchronizationContext.Current != mContext)
            {
                SynchronizationContext.SetSynchronizationContext(mContext);
            }
            mFrame++;
            Time.deltaTime = aDeltaTime;
            Time.mTime += aDeltaTime;
            Input.BeginFrame();

            MonoBehaviour[] tBehaviours = mBehaviours.ToArray();
            foreach (MonoBehaviour tBehaviour in tBehaviours)
            {
                if (!tBehaviour.mStarted && IsRunning(tBehaviour))
                {
                    tBehaviour.mStarted = true;
                    Send(tBehaviour, "Start");
                }
            }
            foreach (MonoBehaviour tBehaviour in tBehaviours)
            {
                if (tBehaviour.mStarted && IsRunning(tBehaviour))
                {
                    Send(tBehaviour, "Update");
                }
            }

            RunInvokes();
            RunCoroutines();
            mContext.RunPosted();
            RunDestroys();
        }

        /// <summary>
        /// Ends the scene at once, without OnDestroy: every scene object is destroyed; invokes,
        /// coroutines, pending destroys and posted work are dropped; time, input and the quit
        /// request start over.
        /// </summary>
        public static void ResetScene()
        {
            foreach (GameObject tRoot in mRoots)
            {
                foreach (GameObject tNode in GetTree(tRoot))
                {
                    tNode.mIsDestroyed = true;
                    foreach (Component tComponent in tNode.mComponents)
                    {
                        tComponent.mIsDestroyed = true;
                    }
                }
            }
            mRoots.Clear();
            mBehaviours.Clear();
            foreach (InvokeCall tCall in mInvokes)
            {
                tCall.Cancelled = true;
            }
            mInvokes.Clear();
            foreach (Coroutine tCoroutine in mCoroutines)
            {
                tCoroutine.mDone = true;
            }
            mCoroutines.Clear();
            mDestroyQueue.Clear();
            // Work still posted to the old context (a pending await) never runs.
            mContext = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(mContext);
            mFrame = 0;
            Time.mTime = 0;
            Time.deltaTime = 0f;
            Input.Reset();
            Application.Reset();
        }

        /// <summary>
        /// The scene's root objects, active or not, in the order they became roots.
        /// </summary>
        public static GameObject[] GetRootObjects()
        {
            return mRoots.ToArray();
        }

        internal static void AddRoot(GameObject aObject)
        {
            if (!aObject.mIsAsset && !mRoots.Contains(aObject))
            {
                mRoots.Add(aObject);
            }
        }

        internal static void RemoveRoot(GameObject aObject)
        {
            mRoots.Remove(aObject);
        }

        internal static void Register(MonoBehaviour aBehaviour)
        {
            mBehaviours.Add(aBehaviour);
        }

        /// <summary>
        /// Makes a tree built outside the scene (an Instantiate copy) a scene tree.
        /// </summary>
        internal static void EnterScene(GameObject aRoot)
        {
            foreach (GameObject tNode in GetTree(aRoot))
            {
                tNode.mIsAsset = false;
                foreach (Component tComponent in tNode.mComponents)
                {
                    if (tComponent is MonoBehaviour)
                    {
                        Register((MonoBehaviour)tComponent);
                    }
                }
            }
        }

        internal static void Awake(MonoBehaviour aBehaviour)
        {
            if (aBehaviour.mAwoken)
            {
                return;
            }
            aBehaviour.mAwoken = true;
            Send(aBehaviour, "Awake");
        }

        /// <summary>
        /// Awakens, top down, the components of aRoot's tree that are active in the hierarchy and
        /// not awakened yet.
        /// </summary>
        internal static void AwakeTree(GameObject aRoot)
        {
            if (aRoot.mIsAsset || aRoot.mIsDestroyed || !aRoot.activeInHierarchy)
            {
                return;
            }
            foreach (Component tComponent in aRoot.mComponents.ToArray())
            {
                MonoBehaviour tBehaviour = tComponent as MonoBehaviour;
                if ((object)tBehaviour != null && !tBehaviour.mAwoken && !tBehaviour.mIsDestroyed && aRoot.activeInHierarchy)
                {
                    Awake(tBehaviour);
                }
            }
            foreach (Transform tChild in aRoot.transform.mChildren.ToArray())
            {
                AwakeTree(tChild.gameObject);
            }
        }

        /// <summary>
        /// After aObject's place or active flag changed: awakens what became active, stops the
        /// coroutines of what became inactive.
        /// </summary>
        internal static void ActivityChanged(GameObject aObject, bool aWasActive)
        {
            if (aObject.mIsAsset || aObject.mIsDestroyed)
            {
                return;
            }
            bool tIsActive = aObject.activeInHierarchy;
            if (tIsActive && !aWasActive)
            {
                AwakeTree(aObject);
            }
            else if (!tIsActive && aWasActive)
            {
                foreach (GameObject tNode in GetTree(aObject))
                {
                    foreach (Component tComponent in tNode.mComponents)
                    {
                        if (tComponent is MonoBehaviour)
                        {
                            StopCoroutines((MonoBehaviour)tComponent);
                        }
                    }
                }
            }
        }

        internal static GameObject FindGameObject(string aName)
        {
            foreach (GameObject tNode in GetActiveSceneObjects())
            {
                if (tNode.name == aName)
                {
                    return tNode;
                }
            }
            return null;
        }

        internal static Object FindObjectOfType(Type aType)
        {
            foreach (GameObject tNode in GetActiveSceneObjects())
            {
                Component tComponent = tNode.GetComponent(aType);
                if (tComponent != null)
                {
                    return tComponent;
                }
            }
            return null;
        }

        internal static void AddInvoke(MonoBehaviour aOwner, string aMethod, float aTime, float aRate)
        {
            InvokeCall tCall = new InvokeCall();
            tCall.Owner = aOwner;
            tCall.Method = aMethod;
            tCall.Due = Time.mTime + aTime;
            tCall.Rate = aRate;
            mInvokes.Add(tCall);
        }

        /// <summary>
        /// aMethod null: all of aOwner's invokes.
        /// </summary>
        internal static void CancelInvokes(MonoBehaviour aOwner, string aMethod)
        {
            for (int i = mInvokes.Count - 1; i >= 0; i--)
            {
                InvokeCall tCall = mInvokes[i];
                if (ReferenceEquals(tCall.Owner, aOwner) && (aMethod == null || tCall.Method == aMethod))
                {
                    tCall.Cancelled = true;
                    mInvokes.RemoveAt(i);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            Coroutine tCoroutine = new Coroutine(aOwner, aRoutine);
            mCoroutines.Add(tCoroutine);
            tCoroutine.Step(mFrame, Time.mTime);
            if (tCoroutine.mDone)
            {
                mCoroutines.Remove(tCoroutine);
            }
            return tCoroutine;
        }

        internal static void StopCoroutines(MonoBehaviour aOwner)
        {
            for (int i = mCoroutines.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(mCoroutines[i].mOwner, aOwner))
                {
                    mCoroutines[i].mDone = true;
                    mCoroutines.RemoveAt(i);
                }
            }
        }

        internal static void QueueDestroy(Object aObject)
        {
            if (!ReferenceEquals(aObject, null) && !aObject.mIsDestroyed && !mDestroyQueue.Contains(aObject))
            {
                mDestroyQueue.Add(aObject);
            }
        }

        /// <summary>
        /// Sends the message aName to every awakened, enabled and active component.
        /// </summary>
        internal static void SendToRunning(string aName)
        {
            foreach (MonoBehaviour tBehaviour in mBehaviours.ToArray())
            {
                if (IsRunning(tBehaviour))
                {
                    Send(tBehaviour, aName);
                }
            }
        }

        private static bool IsRunning(MonoBehaviour aBehaviour)
        {
            return aBehaviour.mAwoken && !aBehaviour.mIsDestroyed && aBehaviour.enabled && aBehaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls the parameterless method aName of aBehaviour's class or its nearest base class
        /// that has one, at any access level; nothing when there is none.
        /// </summary>
        private static bool Send(MonoBehaviour aBehaviour, string aName)
        {
            MethodInfo tMethod = FindMethod(aBehaviour.GetType(), aName);
            if (tMethod == null)
            {
                return false;
            }
            try
            {
                tMethod.Invoke(aBehaviour, null);
            }
            catch (TargetInvocationException tException)
            {
                Debug.LogException(tException.InnerException);
            }
            return true;
        }

        private static MethodInfo FindMethod(Type aType, string aName)
        {
            Dictionary<string, MethodInfo> tMethods;
            if (!mMethods.TryGetValue(aType, out tMethods))
            {
                tMethods = new Dictionary<string, MethodInfo>();
                mMethods.Add(aType, tMethods);
            }
            MethodInfo tMethod;
            if (!tMethods.TryGetValue(aName, out tMethod))
            {
                for (Type tType = aType; tMethod == null && tType != typeof(MonoBehaviour); tType = tType.BaseType)
                {
                    tMethod = tType.GetMethod(aName, MethodFlags, null, Type.EmptyTypes, null);
                }
                tMethods.Add(aName, tMethod);
            }
            return tMethod;
        }

        /// <summary>
        /// Due calls in the order they fall due; a repeating call moves on by its rate.
        /// </summary>
        private static void RunInvokes()
        {
            InvokeCall[] tDue = mInvokes.Where(tCall => tCall.Due <= Time.mTime).OrderBy(tCall => tCall.Due).ToArray();
            foreach (InvokeCall tCall in tDue)
            {
                if (tCall.Cancelled)
                {
                    continue;
                }
                if (tCall.Rate > 0f)
                {
                    tCall.Due += tCall.Rate;
                }
                else
                {
                    tCall.Cancelled = true;
                    mInvokes.Remove(tCall);
                }
                if (!Send(tCall.Owner, tCall.Method))
                {
                    Debug.LogError("Trying to Invoke method: " + tCall.Owner.GetType().Name + "." + tCall.Method + " couldn't be called.");
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine tCoroutine in mCoroutines.ToArray())
            {
                if (tCoroutine.mDone || !tCoroutine.IsReady(mFrame, Time.mTime))
                {
                    continue;
                }
                tCoroutine.Step(mFrame, Time.mTime);
                if (tCoroutine.mDone)
                {
                    mCoroutines.Remove(tCoroutine);
                }
            }
        }

        /// <summary>
        /// Destroys queued objects, and those their OnDestroy queues in turn.
        /// </summary>
        private static void RunDestroys()
        {
            while (mDestroyQueue.Count > 0)
            {
                Object tObject = mDestroyQueue[0];
                mDestroyQueue.RemoveAt(0);
                if (!tObject.mIsDestroyed)
                {
                    DestroyNow(tObject);
                }
            }
        }

        private static void DestroyNow(Object aObject)
        {
            GameObject tObject = aObject as GameObject;
            Component tComponent = aObject as Component;
            if ((object)tObject != null)
            {
                if (tObject.mIsAsset)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                List<GameObject> tTree = GetTree(tObject);
                foreach (GameObject tNode in tTree)
                {
                    foreach (Component tPart in tNode.mComponents.ToArray())
                    {
                        SendOnDestroy(tPart);
                    }
                }
                Transform tTransform = tObject.transform;
                if ((object)tTransform.mParent != null)
                {
                    tTransform.mParent.mChildren.Remove(tTransform);
                    tTransform.mParent = null;
                }
                else
                {
                    mRoots.Remove(tObject);
                }
                foreach (GameObject tNode in tTree)
                {
                    tNode.mIsDestroyed = true;
                    foreach (Component tPart in tNode.mComponents)
                    {
                        Forget(tPart);
                    }
                }
            }
            else if ((object)tComponent != null)
            {
                if (tComponent is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + tComponent.name + "'.");
                    return;
                }
                SendOnDestroy(tComponent);
                tComponent.gameObject.mComponents.Remove(tComponent);
                Forget(tComponent);
            }
            else
            {
                aObject.mIsDestroyed = true;
            }
        }

        /// <summary>
        /// As in Unity, only a component that was awakened hears OnDestroy.
        /// </summary>
        private static void SendOnDestroy(Component aComponent)
        {
            MonoBehaviour tBehaviour = aComponent as MonoBehaviour;
            if ((object)tBehaviour != null && tBehaviour.mAwoken && !tBehaviour.mIsDestroyed)
            {
                Send(tBehaviour, "OnDestroy");
            }
        }

        private static void Forget(Component aComponent)
        {
            aComponent.mIsDestroyed = true;
            MonoBehaviour tBehaviour = aComponent as MonoBehaviour;
            if ((object)tBehaviour != null)
            {
                mBehaviours.Remove(tBehaviour);
                CancelInvokes(tBehaviour, null);
                StopCoroutines(tBehaviour);
            }
        }

        /// <summary>
        /// aRoot and its descendants, depth first.
        /// </summary>
        private static List<GameObject> GetTree(GameObject aRoot)
        {
            List<GameObject> tTree = new List<GameObject>();
            AddTree(aRoot, tTree, false);
            return tTree;
        }

        private static List<GameObject> GetActiveSceneObjects()
        {
            List<GameObject> tObjects = new List<GameObject>();
            foreach (GameObject tRoot in mRoots)
            {
                AddTree(tRoot, tObjects, true);
            }
            return tObjects;
        }

        private static void AddTree(GameObject aNode, List<GameObject> aTree, bool aActiveOnly)
        {
            if (aActiveOnly && !aNode.mActiveSelf)
            {
                return;
            }
            aTree.Add(aNode);
            foreach (Transform tChild in aNode.transform.mChildren)
            {
                AddTree(tChild.gameObject, aTree, aActiveOnly);
            }
        }
    }

    /// <summary>
    /// The main thread's SynchronizationContext: posted work waits for the next frame.
    /// </summary>
    internal sealed class MainThreadContext : SynchronizationContext
    {
        private readonly Queue<KeyValuePair<SendOrPostCallback, object>> mQueue = new Queue<KeyValuePair<SendOrPostCallback, object>>();

        public override void Post(SendOrPostCallback aCallback, object aState)
        {
            lock (mQueue)
            {
                mQueue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(aCallback, aState));
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Runs what was posted before this call; what that posts waits for the next frame.
        /// </summary>
        internal void RunPosted()
        {
            int tCount;
            lock (mQueue)
            {
                tCount = mQueue.Count;
            }
            for (int i = 0; i < tCount; i++)
            {
                KeyValuePair<SendOrPostCallback, object> tWork;
                lock (mQueue)
                {
                    tWork = mQueue.Dequeue();
                }
                try
                {
                    tWork.Key(tWork.Value);
                }
                catch (Exception tException)
                {
                    Debug.LogException(tException);
                }
            }
        }
    }
}
