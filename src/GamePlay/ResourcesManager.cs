/*
 * Caches atlas sprites and loaded assets after the first access. Initialize must run before any
 * other method, because it creates both dictionaries and loads the two atlases. After that,
 * GetSpriteInAtlas and GetResourceObject both store their results in the same dictionary.
 */
using System.Collections.Generic;
using TFramework;
using UnityEngine;
using UnityEngine.U2D;

namespace GamePlay
{
    public class ResourcesManager : CSingleton<ResourcesManager>
    {
        private Dictionary<string, SpriteAtlas> mAtlasDic;
        private Dictionary<string, Object> mLoadedResDic;

        public void Initialize()
        {
            mAtlasDic = new Dictionary<string, SpriteAtlas>();
            mLoadedResDic = new Dictionary<string, Object>();

            InitAtlas();
        }

        // atlas开头为英文大写
        public Sprite GetSpriteInAtlas(string aKey, string aSpriteName)
        {
            if (mAtlasDic.ContainsKey(aKey))
            {
                if (!mLoadedResDic.ContainsKey(aSpriteName))
                {
                    mLoadedResDic.Add(aSpriteName, mAtlasDic[aKey].GetSprite(aSpriteName));
                }
                return mLoadedResDic[aSpriteName] as Sprite;
            }

            return null;
        }

        private void InitAtlas()
        {
            mAtlasDic.Add(CommonDefine.AtlasName.Goods, Resources.Load<SpriteAtlas>("UI/Atlas/atlas_goods"));
            mAtlasDic.Add(CommonDefine.AtlasName.Main, Resources.Load<SpriteAtlas>("UI/Atlas/atlas_main"));
        }

        public Object GetResourceObject(string path)
        {
            if (!mLoadedResDic.ContainsKey(path))
            {
                // Resources.Load runs once per path; later calls return the cached object.
                mLoadedResDic.Add(path, Resources.Load(path));
            }

            return mLoadedResDic[path];
        }

        public Sprite GetFullImgSprite(string path)
        {
            var tex = GetResourceObject(path) as Texture2D;
            // Makes a new Sprite from the whole texture on every call, with its pivot at
            // Vector2.zero, the bottom-left corner.
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        }
    }
}
