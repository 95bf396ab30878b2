/*
 * Stand-in for Unity's Time: the step of the current frame and the game time so far. Only
 * PlayerLoop moves them.
 */
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Kept in double so that many small steps add up without drifting.
        /// </summary>
        internal static double mTime;

        public static float deltaTime { get; internal set; }

        public static float time
        {
            get { return (float)mTime; }
        }
    }
}
