/*
 * Stand-in for Unity's SpriteRenderer: holds the sprite a scene object shows.
 */
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }
}
