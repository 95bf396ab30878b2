/*
 * Stand-in for Unity's MonoBehaviour: a script component. The engine calls its messages Awake,
 * Start, Update and OnDestroy, found by name at any access level in the class or its bases (see
 * PlayerLoop for when). Invoke and InvokeRepeating call a method by name after game time has
 * passed; coroutines run on the frame loop until they end, are stopped, or their object is
 * deactivated or destroyed.
 */
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;

        public void Invoke(string aMethodName, float aTime)
        {
            PlayerLoop.AddInvoke(this, aMethodName, aTime, 0f);
        }

        public void InvokeRepeating(string aMethodName, float aTime, float aRepeatRate)
        {
            PlayerLoop.AddInvoke(this, aMethodName, aTime, aRepeatRate);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvokes(this, null);
        }

        public void CancelInvoke(string aMethodName)
        {
            PlayerLoop.CancelInvokes(this, aMethodName);
        }

        /// <summary>
        /// Runs aRoutine up to its first yield now. On an inactive object it does not start and
        /// gives null, with the error Unity logs.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator aRoutine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, aRoutine);
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }
    }
}
