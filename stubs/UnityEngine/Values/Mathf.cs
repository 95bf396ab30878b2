/*
 * Stand-in for Unity's Mathf: the float helpers the game calls (Min, Max, Abs), Clamp01 for the UI
 * values and the degree-to-radian factor the rotations use.
 */
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static float Min(float aLeft, float aRight)
        {
            return aLeft < aRight ? aLeft : aRight;
        }

        /// <summary>
        /// Smallest of the values; none gives 0, as in Unity.
        /// </summary>
        public static float Min(params float[] aValues)
        {
            if (aValues.Length == 0)
            {
                return 0f;
            }
            float tMin = aValues[0];
            for (int tIdx = 1; tIdx < aValues.Length; tIdx++)
            {
                if (aValues[tIdx] < tMin)
                {
                    tMin = aValues[tIdx];
                }
            }
            return tMin;
        }

        public static float Max(float aLeft, float aRight)
        {
            return aLeft > aRight ? aLeft : aRight;
        }

        public static float Abs(float aValue)
        {
            return Math.Abs(aValue);
        }

        public static float Clamp01(float aValue)
        {
            if (aValue < 0f)
            {
                return 0f;
            }
            return aValue > 1f ? 1f : aValue;
        }
    }
}
