/*
 * Stand-in for Unity's coroutine types. A coroutine may yield null (go on next frame) or
 * WaitForSeconds (go on once that much game time has passed); anything else waits one frame.
 */
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float aSeconds)
        {
            mSeconds = aSeconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoutine;
        internal bool mDone;

        /// <summary>
        /// What it waits for before its next step: a frame later than this and this game time.
        /// </summary>
        internal int mAfterFrame;
        internal double mUntilTime;

        internal Coroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            mOwner = aOwner;
            mRoutine = aRoutine;
        }

        internal bool IsReady(int aFrame, double aTime)
        {
            return aFrame > mAfterFrame && aTime >= mUntilTime;
        }

        /// <summary>
        /// Runs to the next yield; an exception is reported and ends the coroutine.
        /// </summary>
        internal void Step(int aFrame, double aTime)
        {
            bool tGoesOn;
            try
            {
                tGoesOn = mRoutine.MoveNext();
            }
            catch (System.Exception tException)
            {
                Debug.LogException(tException);
                tGoesOn = false;
            }
            if (!tGoesOn)
            {
                mDone = true;
                return;
            }
            mAfterFrame = aFrame;
            mUntilTime = 0;
            object tYielded = mRoutine.Current;
            if (tYielded is WaitForSeconds)
            {
                mUntilTime = aTime + ((WaitForSeconds)tYielded).mSeconds;
            }
        }
    }
}
