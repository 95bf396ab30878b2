/*
 * Stand-in for Unity's Application: Quit asks the host to end the player; the host watches
 * IsQuitRequested or the QuitRequested event.
 */
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static bool IsQuitRequested { get; private set; }

        public static event Action QuitRequested;

        public static void Quit()
        {
            IsQuitRequested = true;
            QuitRequested?.Invoke();
        }

        internal static void Reset()
        {
            IsQuitRequested = false;
        }
    }
}
