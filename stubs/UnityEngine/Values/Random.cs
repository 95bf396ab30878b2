/*
 * Stand-in for Unity's Random, backed by System.Random: Range over ints leaves out the top value,
 * Range over floats can give either end, as Unity's does. InitState makes the draws repeatable.
 */
namespace UnityEngine
{
    public static class Random
    {
        // Steps of the float draw: 2^24 gives every float in [0, 1] with an exact step.
        private const int FloatSteps = 1 << 24;

        private static System.Random mRandom = new System.Random();

        public static void InitState(int aSeed)
        {
            mRandom = new System.Random(aSeed);
        }

        /// <summary>
        /// An int from aMin up to aMax - 1; aMax not above aMin gives aMin.
        /// </summary>
        public static int Range(int aMin, int aMax)
        {
            if (aMax <= aMin)
            {
                return aMin;
            }
            return mRandom.Next(aMin, aMax);
        }

        /// <summary>
        /// A float from aMin to aMax, both ends included.
        /// </summary>
        public static float Range(float aMin, float aMax)
        {
            double tUnit = mRandom.Next(0, FloatSteps + 1) / (double)FloatSteps;
            return (float)(aMin + (aMax - aMin) * tUnit);
        }
    }
}
