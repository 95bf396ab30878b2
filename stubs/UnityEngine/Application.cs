/*
 * Stand-in for Unity's Application: Quit sends OnApplicationQuit to the running scripts, as Unity
 * does before it ends, and asks the host to end the player; the host watches IsQuitRequested.
 */
namespace UnityEngine
{
    public static class Application
    {
        public static bool IsQuitRequested { get; private set; }

        public static void Quit()
        {
            if (IsQuitRequested)
            {
                return;
            }
            IsQuitRequested = true;
            PlayerLoop.SendToRunning("OnApplicationQuit");
        }

        internal static void Reset()
        {
            IsQuitRequested = false;
        }
    }
}
