/*
 * Stand-in for Unity's Camera: there is no renderer, so a camera is only an object whose
 * transform the game moves and faces things towards.
 */
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
