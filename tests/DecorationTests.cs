/*
 * Decorating the shop, played as a person plays it, and the rules it rests on: a
 * unit that cannot be decorated gets no tip, each unit gets one tip, a style index outside the
 * sprites or already in use changes nothing.
 */
using System.Linq;
using GamePlay;
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test opens the decoration page from a fresh game and checks the page, its tips and the
    /// map units the scene builds. Tips sit on SceneCanvas, named "UI:" plus the unit's object
    /// name; clicking one slides the unit's style panel open within half a second. A style button
    /// closes the page and plays a shrink and grow on the unit, swapping the sprite at its
    /// smallest, and the page returns once the animation ends, within two seconds.
    /// </summary>
    public class DecorationTests
    {
        private static GameBoot OpenDecoration()
        {
            GameBoot tGame = GameBoot.Play();
            Assert.True(tGame.Host.Click("BtnZhuangXiu"));
            return tGame;
        }


        private static float PanelHeight(GameBoot aGame)
        {
            // The panel's height is 0 when shut and 532 when fully open; anything between means it
            // is still sliding.
            return aGame.Find("ui_map_decoration(Clone)/NodePanelArea").GetComponent<RectTransform>().sizeDelta.y;
        }


        private static string[] SceneUINames(GameBoot aGame)
        {
            Transform tCanvas = aGame.Find("SceneCanvas").transform;
            // Tips are the children whose names start with "UI:".
            return Enumerable.Range(0, tCanvas.childCount).Select(i => tCanvas.GetChild(i).name).ToArray();
        }


        private static bool Shown(GameBoot aGame, string aButton)
        {
            return aGame.Find("ui_map_decoration(Clone)/NodePanelArea/" + aButton) != null;
        }


        [Fact]
        public void DecorateButtonHidesTheMainScreenAndPutsANamedTipOverEachUnit()
        {
            GameBoot tGame = OpenDecoration();

            Assert.Null(tGame.Find("ui_main(Clone)"));
            Assert.NotNull(tGame.Find("ui_map_decoration(Clone)/BtnCloce"));
            // Each decorable unit's tip shows its display name and sits at the unit's own world
            // position.
            foreach ((string tUnit, string tName) in new[] { ("UnitGuiTai", "柜台"), ("UnitYiZi", "椅子"), ("UnitGuaHua", "挂画") })
            {
                Assert.Equal(tName, tGame.Find($"SceneCanvas/UI:{tUnit}/Button/TextDesc").GetComponent<TextMeshProUGUI>().text);
                Assert.Equal(tGame.Find(tUnit).transform.position, tGame.Find("SceneCanvas/UI:" + tUnit).transform.position);
            }
            tGame.AssertNoErrors();
        }


        [Fact]
        public void ClickingATipSlidesThePanelOpenWithTheUnitsStylesAndClosePanelSlidesItShut()
        {
            GameBoot tGame = OpenDecoration();
            Assert.Equal(0f, PanelHeight(tGame));

            Assert.True(tGame.Host.Click("UI:UnitYiZi/Button"));
            // Just after the click the panel is part open; after half a second it is fully open
            // showing both styles. Style 0 is in use, so it offers neither switch nor unlock,
            // while style 1 offers both.
            Assert.InRange(PanelHeight(tGame), 1f, 531f);
            tGame.Host.Wait(0.5f);
            Assert.Equal(new Vector2(900f, 532f), tGame.Find("NodePanelArea").GetComponent<RectTransform>().sizeDelta);
            Assert.Equal("UnitYiZi_0", tGame.Find("NodePanelArea/ImgItem0").GetComponent<Image>().sprite.name);
            Assert.Equal("UnitYiZi_1", tGame.Find("NodePanelArea/ImgItem1").GetComponent<Image>().sprite.name);
            Assert.False(Shown(tGame, "BtnGenHuan0"));
            Assert.True(Shown(tGame, "BtnGenHuan1"));
            Assert.False(Shown(tGame, "BtnUnlock0"));
            Assert.True(Shown(tGame, "BtnUnlock1"));

            Assert.True(tGame.Host.Click("NodePanelArea/BtnClosePanel"));
            Assert.InRange(PanelHeight(tGame), 1f, 531f);
            tGame.Host.Wait(0.5f);
            Assert.Equal(0f, PanelHeight(tGame));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void UnlockingAndSwitchingAStylePlayTheUnitsAnimationAndSwapItsSprite()
        {
            GameBoot tGame = OpenDecoration();
            Assert.True(tGame.Host.Click("UI:UnitGuaHua/Button"));
            tGame.Host.Wait(0.5f);
            GameObject tUnit = tGame.Find("UnitGuaHua");
            SpriteRenderer tRenderer = tUnit.GetComponent<SpriteRenderer>();

            // Unlocking style 1 and then switching back to 0 each play the same animation.
            foreach ((string tButton, string tSprite) in new[] { ("BtnUnlock1", "UnitGuaHua_1"), ("BtnGenHuan0", "UnitGuaHua_0") })
            {
                string tOldSprite = tRenderer.sprite.name;
                Assert.True(tGame.Host.Click("NodePanelArea/" + tButton));
                // The page closes as soon as the animation starts.
                Assert.Null(tGame.Find("ui_map_decoration(Clone)"));

                // The sprite swaps at the smallest point, where the unit jumps to half size and
                // starts growing in the same frame.
                float tSmallest = 1f;
                for (int i = 0; i < 60 && tRenderer.sprite.name == tOldSprite; i++)
                {
                    // tSmallest ends as the scale in the frame before the swap.
                    tSmallest = tUnit.transform.localScale.x;
                    tGame.Host.RunFrames(1);
                }
                Assert.Equal(tSprite, tRenderer.sprite.name);
                Assert.True(tSmallest < 0.5f, $"shrank to {tSmallest}");
                Assert.InRange(tUnit.transform.localScale.x, 0.5f, 0.65f);
                Assert.Null(tGame.Find("ui_map_decoration(Clone)"));

                // Two seconds on, the unit is at full scale and the page is open again.
                tGame.Host.Wait(2f);
                Assert.Equal(Vector3.one, tUnit.transform.localScale);
                Assert.NotNull(tGame.Find("ui_map_decoration(Clone)"));
            }

            // Style 0 is in use again, so only style 1 offers a switch, and having been unlocked
            // it offers no unlock.
            Assert.Equal(0, tUnit.GetComponent<MapUnit>().AssetUseIndex);
            Assert.False(Shown(tGame, "BtnGenHuan0"));
            Assert.True(Shown(tGame, "BtnGenHuan1"));
            Assert.False(Shown(tGame, "BtnUnlock1"));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void CloseButtonClosesThePageAndTipsAndShowsTheMainScreen()
        {
            GameBoot tGame = OpenDecoration();
            Assert.True(tGame.Host.Click("ui_map_decoration(Clone)/BtnCloce"));
            // One frame runs so the closing takes effect before the canvas is read.
            tGame.Host.RunFrames(1);

            Assert.Null(tGame.Find("ui_map_decoration(Clone)"));
            Assert.DoesNotContain(SceneUINames(tGame), aName => aName.StartsWith("UI:"));
            Assert.NotNull(tGame.Find("ui_main(Clone)/BtnZhuangXiu"));

            // Opened again, the page and the tips come back.
            Assert.True(tGame.Host.Click("BtnZhuangXiu"));
            Assert.NotNull(tGame.Find("ui_map_decoration(Clone)"));
            // Reopening brings back exactly the three tips.
            Assert.Equal(3, SceneUINames(tGame).Count(aName => aName.StartsWith("UI:")));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void OnlyDecorableUnitsGetATipAndEachGetsOne()
        {
            GameBoot tGame = OpenDecoration();
            // Asking for the tips and the page again while both are open adds no duplicates: one
            // tip per decorable unit in map order, none for the floor, and one page under Normal.
            CSingleton<MapManager>.GetSingleton().SetDecorationTipsShow(true);
            CSingleton<DecorationManager>.GetSingleton().OpenDecorationInfo();
            tGame.Host.RunFrames(1);

            Assert.Equal(new[] { "UI:UnitGuiTai", "UI:UnitYiZi", "UI:UnitGuaHua" },
                SceneUINames(tGame).Where(aName => aName.StartsWith("UI:")).ToArray());
            Assert.Single(tGame.Find("2DCanvas/Normal").GetComponentsInChildren<Transform>(),
                aNode => aNode.name == "ui_map_decoration(Clone)");
            tGame.AssertNoErrors();
        }


        [Fact]
        public void AStyleOutsideTheSpritesOrAlreadyInUseChangesNothing()
        {
            GameBoot tGame = OpenDecoration();
            Assert.True(tGame.Host.Click("UI:UnitGuiTai/Button"));
            MapUnit tUnit = tGame.Find("UnitGuiTai").GetComponent<MapUnit>();

            // -1 and 2 fall outside the two sprites and 0 is already in use; after 20 frames each,
            // nothing has animated, changed sprite or closed the page.
            foreach (int tIndex in new[] { -1, 2, 0 })
            {
                tUnit.SetSkill(tIndex);
                tGame.Host.RunFrames(20);
                Assert.Equal(0, tUnit.AssetUseIndex);
                Assert.Equal(Vector3.one, tUnit.transform.localScale);
                Assert.Equal("UnitGuiTai_0", tUnit.GetComponent<SpriteRenderer>().sprite.name);
                Assert.NotNull(tGame.Find("ui_map_decoration(Clone)"));
            }
            tGame.AssertNoErrors();
        }
    }
}
