/*
 * Stand-in for Unity's Canvas: the root that UI objects are parented under. There is no
 * renderer, so it carries nothing of its own.
 */
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
