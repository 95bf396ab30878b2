/*
 * Stand-in for Unity's Screen: the size of the screen in pixels, set by whoever hosts the game.
 */
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
