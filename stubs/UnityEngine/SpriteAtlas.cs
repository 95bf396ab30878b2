/*
 * Stand-in for Unity's SpriteAtlas: a *.spriteatlas resource lists its sprite names, one a line.
 * GetSprite gives a blank sprite for a listed name (the same one each time) and null otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Dictionary<string, Sprite> mSprites = new Dictionary<string, Sprite>();

        internal SpriteAtlas(string aName, IEnumerable<string> aSpriteNames)
        {
            name = aName;
            Texture2D tTexture = new Texture2D(1, 1);
            tTexture.name = aName;
            foreach (string tSpriteName in aSpriteNames)
            {
                mSprites[tSpriteName] = Sprite.Create(tSpriteName, tTexture);
            }
        }

        public Sprite GetSprite(string aName)
        {
            Sprite tSprite;
            return mSprites.TryGetValue(aName, out tSprite) ? tSprite : null;
        }
    }
}
