/*
 * Hands out 64-bit IDs from a counter that starts at zero or at a chosen number and grows by one
 * per call; Clear resets it to zero, after which earlier IDs are issued again.
 */
using UnityEngine;

namespace TFramework
{
    public class GUIDGeneratorWithNumber
    {
        private ulong   mGenNum;


        public GUIDGeneratorWithNumber()
        {
            mGenNum = 0;
        }


        public GUIDGeneratorWithNumber(ulong aStartNum)
        {
            mGenNum = aStartNum;
        }


        /// <summary>
        /// 生成Generator是简单的按照序列递增，所以每次调用GetGUID()必定与上次调用的结果不同，不用做检测。
        /// </summary>
        /// <returns></returns>
        public ulong GetGUID()
        {
            // Post-increment returns the current value, then advances it: with a start of 5, the
            // first call returns 5 and leaves 6 for the next call.
            return mGenNum++;
        }


        /// <summary>
        /// 清除，将从0开始重新生成ID
        /// </summary>
        public void Clear()
        {
            mGenNum = 0;
        }

    } /* class GUIDGeneratorWithNumber */
} /* namespace TFramework */
