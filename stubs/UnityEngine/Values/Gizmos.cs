/*
 * Stand-in for Unity's Gizmos: editor-only drawing. There is no renderer, so nothing is drawn;
 * the colour is kept.
 */
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 aFrom, Vector3 aTo)
        {
        }

        public static void DrawCube(Vector3 aCenter, Vector3 aSize)
        {
        }
    }
}
