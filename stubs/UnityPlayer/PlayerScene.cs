/*
 * Stand-in for the Unity player's scene: builds the objects the game finds by name (the main
 * camera, the 2D UI root with its camera, canvases, layers and event system, the map with a few
 * decorable units) and then the object that carries Main, as the game's scene would hold them.
 */
using System;
using GamePlay;
using TFramework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityPlayer
{
    public static class PlayerScene
    {
        /// <summary>
        /// 地图上的装饰单位：名字、显示名、能否装修
        /// </summary>
        private static readonly (string, string, bool)[] MapUnits = new (string, string, bool)[]
        {
            ("UnitGuiTai", "柜台", true),
            ("UnitYiZi", "椅子", true),
            ("UnitGuaHua", "挂画", true),
            ("UnitDiBan", "地板", false),
        };


        public static void Build()
        {
            new GameObject("Main Camera", typeof(Camera));

            GameObject t2DUIRoot = new GameObject("2DUIRoot");
            new GameObject("2DUICamera", typeof(Camera)).transform.SetParent(t2DUIRoot.transform);
            GameObject tCanvas = new GameObject("2DCanvas", typeof(Canvas));
            tCanvas.transform.SetParent(t2DUIRoot.transform);
            foreach (string tLayerName in Enum.GetNames(typeof(EUILayer)))
                new GameObject(tLayerName).transform.SetParent(tCanvas.transform);
            new GameObject("SceneCanvas", typeof(Canvas)).transform.SetParent(t2DUIRoot.transform);
            new GameObject("EventSystem", typeof(EventSystem)).transform.SetParent(t2DUIRoot.transform);

            GameObject tMap = new GameObject("Map");
            for (int i = 0; i < MapUnits.Length; i++)
            {
                (string tName, string tDecorateName, bool tCanDecorate) = MapUnits[i];
                GameObject tUnitObject = new GameObject(tName, typeof(SpriteRenderer), typeof(MapUnit));
                tUnitObject.transform.SetParent(tMap.transform);
                tUnitObject.transform.localPosition = new Vector3(2f + 3f * i, 1f, 0f);
                MapUnit tUnit = tUnitObject.GetComponent<MapUnit>();
                tUnit.DecorateName = tDecorateName;
                tUnit.IsCanDecorate = tCanDecorate;
                tUnit.AssetsSprites = new System.Collections.Generic.List<Sprite>
                {
                    Resources.Load<Sprite>($"Map/Unit/{tName}_0"),
                    Resources.Load<Sprite>($"Map/Unit/{tName}_1"),
                };
                tUnitObject.GetComponent<SpriteRenderer>().sprite = tUnit.AssetsSprites[0];
            }

            new GameObject("Main", typeof(Main));
        }

    }
}
