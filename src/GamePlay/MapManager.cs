/*
 * Owns the map as a singleton. Init creates one Map, initialises it, and registers the UI names
 * used by actors and decorations with their prefab paths. Update ticks every map unless paused;
 * the other methods forward to the current map.
 */
using System.Collections.Generic;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class MapManager : CSingleton<MapManager>
    {
        Map                     mCurrentMap;
        List<Map>               mMapList                                = new List<Map>();
        bool                    mPause;

        public bool Init()
        {
            mCurrentMap = new Map();
            mCurrentMap.Init();
            mMapList.Add(mCurrentMap);
            // These names are the keys later passed to OpenSceneUI by customers, the greeter and
            // MapUnit.
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIMapTradeTip", "UI/Prefab/Map/MapTradeTip");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIMapPopTalk", "UI/Prefab/Map/ui_map_pop_talk");

            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIMapDecoration", "UI/Prefab/Map/ui_map_decoration");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIMapDecorationTips", "UI/Prefab/Map/MapDecorationTips");

            return true;
        }

        public void Update()
        {
            // While paused, actors, decorations, scrolling and spawning all stop together.
            if (mPause) 
            { 
                return;
            }
            for (int idx = 0; idx < mMapList.Count; idx++)
            {
                mMapList[idx].Update();
            }
        }

        public void SetDecorationTipsShow(bool aShow)
        {
            mCurrentMap.SetMapUnityDecorationTipsShow(aShow);
        }

        public void CreateActor(EMapActorType aType)
        {
            mCurrentMap.CreateActor(aType);
        }

        public void SetPause(bool aValue)
        {
            mPause = aValue;
        }
        public bool GetPause()
        {
            return mPause;
        }

        public bool ShowTradePopTip()
        {
            // True only when a customer waits at a counter and the camera's x is below 2.2.
            return mCurrentMap.HasTradeState() && Main.GetSingleton().MainCamera.transform.position.x < 2.2f;
        }
    }
}
