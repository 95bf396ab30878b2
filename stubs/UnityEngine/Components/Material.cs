/*
 * Stand-in for Unity's Material: a shading asset a UI manager may hold a reference to. There is no
 * renderer, so it carries nothing of its own.
 */
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
