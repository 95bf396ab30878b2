/*
 * Stand-in for TextMeshPro's TMP_InputField: the typed text and its change event. Setting text to
 * a different value raises onValueChanged with the new text, as TextMeshPro does; setting the
 * same value raises nothing, so a listener may set the text again.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string tText = value ?? string.Empty;
                if (tText == m_Text)
                {
                    return;
                }
                m_Text = tText;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }
}
