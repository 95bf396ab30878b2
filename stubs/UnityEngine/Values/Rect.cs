/*
 * Stand-in for Unity's Rect: a rectangle by its lower-left corner and size, as the part of a
 * texture that a sprite covers.
 */
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float aX, float aY, float aWidth, float aHeight)
        {
            x = aX;
            y = aY;
            width = aWidth;
            height = aHeight;
        }
    }
}
