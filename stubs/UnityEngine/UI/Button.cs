/*
 * Stand-in for Unity UI's Button: a click event and the interactable flag. There is no pointer
 * handling here; whoever presses the button checks interactable and invokes onClick.
 */
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }
}
