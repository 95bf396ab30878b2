/*
 * Caches atlas sprites and loaded assets after the first access. Initialize must run before any
 * other method, because it creates both dictionaries and loads the two atlases. After that,
 * GetSpriteInAtlas, GetResourceObject and GetFullImgSprite all store their results in the same
 * dictionary, atlas sprites under "atlas key:sprite name" and full-image sprites under
 * "path:Sprite", so no two of them share a key.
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
                string tCacheKey = aKey + ":" + aSpriteName;
                if (!mLoadedResDic.ContainsKey(tCacheKey))
                {
                    mLoadedResDic.Add(tCacheKey, mAtlasDic[aKey].GetSprite(aSpriteName));
                }
                return mLoadedResDic[tCacheKey] as Sprite;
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
            string tCacheKey = path + ":Sprite";
            if (!mLoadedResDic.ContainsKey(tCacheKey))
            {
                var tex = GetResourceObject(path) as Texture2D;
                // Makes the Sprite from the whole texture once per path, with its pivot at
                // Vector2.zero, the bottom-left corner.
                mLoadedResDic.Add(tCacheKey, Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero));
            }
            return mLoadedResDic[tCacheKey] as Sprite;
        }
    }
}
