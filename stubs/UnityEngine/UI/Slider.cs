/*
 * Stand-in for Unity UI's Slider: a value between 0 and 1 (Unity's default range), kept in range
 * as Unity does.
 */
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }
}
