/*
 * Stand-in for Unity's Sprite: a rectangle of a texture. Sprite.Create gives an unnamed sprite,
 * as Unity's does; sprites loaded as resources are named after their file or atlas entry.
 */
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Sprite(Texture2D aTexture, Rect aRect)
        {
            texture = aTexture;
            rect = aRect;
        }

        public Texture2D texture { get; }
        public Rect rect { get; }

        /// <summary>
        /// aPivot only places the sprite when drawn, and nothing is drawn.
        /// </summary>
        public static Sprite Create(Texture2D aTexture, Rect aRect, Vector2 aPivot)
        {
            return new Sprite(aTexture, aRect);
        }

        internal static Sprite Create(string aName, Texture2D aTexture)
        {
            Sprite tSprite = new Sprite(aTexture, new Rect(0f, 0f, aTexture.width, aTexture.height));
            tSprite.name = aName;
            return tSprite;
        }
    }
}
