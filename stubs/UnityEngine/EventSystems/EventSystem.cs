/*
 * Stand-in for Unity's EventSystem: current is the scene's event system (the one most recently
 * awakened or enabled, until it is destroyed). Nothing is raycast, so the pointer is never over
 * a UI object.
 */
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public bool IsPointerOverGameObject()
        {
            return false;
        }

        public bool IsPointerOverGameObject(int aPointerId)
        {
            return false;
        }

        private void Awake()
        {
            current = this;
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(current, this))
            {
                current = null;
            }
        }
    }
}
