/*
 * Stand-in for Unity's Input: one mouse pointer, set by the host with SetPointer. As in Unity, a
 * frame sees the pointer as it was when the frame began: GetMouseButtonDown(0) is true in the
 * first frame after the button went down, GetMouseButtonUp(0) in the first frame after it came
 * up. There is no touch screen, so touchCount is 0.
 */
using System;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; }
    }

    public static class Input
    {
        private static Vector3 mPointer;
        private static bool mPressed;
        private static Vector3 mFramePointer;
        private static bool mFramePressed;
        private static bool mFrameDown;
        private static bool mFrameUp;

        public static Vector3 mousePosition
        {
            get { return mFramePointer; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static bool GetMouseButtonDown(int aButton)
        {
            return aButton == 0 && mFrameDown;
        }

        public static bool GetMouseButtonUp(int aButton)
        {
            return aButton == 0 && mFrameUp;
        }

        public static Touch GetTouch(int aIndex)
        {
            throw new ArgumentException("Index out of bounds.", nameof(aIndex));
        }

        /// <summary>
        /// Moves the pointer and presses or releases the left button; the next frame sees it.
        /// </summary>
        public static void SetPointer(Vector3 aPosition, bool aPressed)
        {
            mPointer = aPosition;
            mPressed = aPressed;
        }

        internal static void BeginFrame()
        {
            mFrameDown = mPressed && !mFramePressed;
            mFrameUp = !mPressed && mFramePressed;
            mFramePressed = mPressed;
            mFramePointer = mPointer;
        }

        internal static void Reset()
        {
            mPointer = Vector3.zero;
            mPressed = false;
            mFramePointer = Vector3.zero;
            mFramePressed = false;
            mFrameDown = false;
            mFrameUp = false;
        }
    }
}
