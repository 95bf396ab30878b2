/*
 * Stand-in for TextMeshPro's TextMeshProUGUI: a UI label that holds its text (rich-text tags
 * included, as set).
 */
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        [SerializeField]
        private string m_text = string.Empty;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }
}
