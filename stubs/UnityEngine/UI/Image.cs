/*
 * Stand-in for Unity UI's Image: holds the sprite, tint colour and fill amount that a renderer
 * would draw. SetNativeSize sizes the rect to the sprite's pixels.
 */
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Shown part of a filled image, kept between 0 and 1 as Unity does.
        /// </summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        /// <summary>
        /// Makes the rect as large as the sprite's area of its texture; without a sprite nothing
        /// changes.
        /// </summary>
        public void SetNativeSize()
        {
            if (m_Sprite == null)
            {
                return;
            }
            rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }
}
