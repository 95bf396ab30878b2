/*
 * Stand-in for Unity UI's GraphicRaycaster: finds which UI element a pointer is over. There is no
 * raycasting here; the component only carries its enabled flag.
 */
namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
