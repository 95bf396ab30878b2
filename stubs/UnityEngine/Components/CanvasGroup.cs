/*
 * Stand-in for Unity's CanvasGroup: the opacity of a UI subtree, kept between 0 and 1 as Unity
 * does.
 */
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }
    }
}
