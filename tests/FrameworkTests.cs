/*
 * The tables, the UI manager's page rules and the player's GUIDs and random
 * goods, on the running game.
 */
using System.Collections.Generic;
using System.Linq;
using GamePlay;
using TFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test boots the game through GameBoot, whose Reset clears the singleton instances and
    /// the global event handlers, so every table, page and player below is built again for that
    /// test.
    /// </summary>
    public class FrameworkTests
    {
        /// <summary>
        /// Row position and ID are different keys: in the employee table row 1 holds ID 6, so
        /// GetDataByRow and GetDataByID must not be mixed up when a caller changes.
        /// </summary>
        [Fact]
        public void SixTablesLoadAndAreLookedUpByIDAndByRow()
        {
            // Boots, waits half a second of game time, and then reads every table through the
            // RofManager singleton.
            GameBoot.Start(0.5f);
            RofManager tRof = RofManager.GetSingleton();
            // The counts are given in the order of the array: example, customer, employee, goods,
            // furniture and goods-tag tables.
            Assert.Equal(new[] { 3, 5, 6, 11, 6, 14 }, new[] { tRof.ExampleTable.RowNum, tRof.CustomerTable.RowNum,
                tRof.EmployeeTable.RowNum, tRof.GoodsTable.RowNum, tRof.FurnitureTable.RowNum, tRof.GoodsTagTable.RowNum });
            Assert.Equal(30, tRof.ExampleTable.GetDataByID(3).Value);
            Assert.Equal("003", tRof.CustomerTable.GetDataByID(3).Asset);
            // GoodsPool is enumerated as key/value pairs, and only its keys are compared, in the
            // order the row yields them.
            Assert.Equal(new[] { 1, 2, 7 }, tRof.CustomerTable.GetDataByRow(2).GoodsPool.Select(tKV => tKV.Key));
            Assert.Equal(6, tRof.EmployeeTable.GetDataByRow(1).ID);
            Assert.Equal(new[] { 2003 }, tRof.EmployeeTable.GetDataByID(10).Trait);
            Assert.Equal(new[] { 1, 8, 11 }, tRof.GoodsTable.GetDataByID(7).Type);
            Assert.Equal(300, tRof.GoodsTable.GetDataByRow(6).Price);
            Assert.Equal(8000, tRof.FurnitureTable.GetDataByID(6).Price);
            Assert.Equal("阴间", tRof.GoodsTagTable.GetDataByRow(13).TagName);
            // The goods table has 11 rows but no ID 12, so a lookup of an unknown ID is expected
            // to return null rather than throw.
            Assert.Null(tRof.GoodsTable.GetDataByID(12));
            // The employee table has 6 rows and row 6 gives null while the 14-row tag table
            // answers row 13, so rows are counted from zero and one past the end gives null.
            Assert.Null(tRof.EmployeeTable.GetDataByRow(6));
        }


        [Fact]
        public void UIManagerRunsPagesOnTheirLayersFromOneUpdateToTheNext()
        {
            GameBoot tGame = GameBoot.Start(7f);
            TUIManager tUI = TUIManager.GetSingleton();

            // OpenUI puts the dialog under the SysPop layer object. CloseUI then deactivates it at
            // once, and the test expects it to be active again after the next frame.
            UIDialog tDialog = (UIDialog)tUI.OpenUI("UIDialog");
            Assert.Equal("SysPop", tDialog.transform.parent.name);
            tUI.CloseUI(tDialog);
            Assert.False(tDialog.gameObject.activeSelf);
            tGame.Host.RunFrames(1);
            Assert.True(tDialog.gameObject.activeInHierarchy);

            // The second close is followed by a click on the confirm button, and the callback must
            // not run. The object survives until the next frame, when Unity's overloaded ==
            // reports it destroyed even though the C# reference is still held.
            int tConfirmed = 0;
            tDialog.SetConfirmCallbackHandler(() => tConfirmed++);
            tUI.CloseUI(tDialog);
            Button tConfirm = tGame.Find("ui_dialog(Clone)/BtnConfirm").GetComponent<Button>();
            tConfirm.onClick.Invoke();
            Assert.Equal(0, tConfirmed);
            Assert.False(tDialog == null);
            tGame.Host.RunFrames(1);
            Assert.True(tDialog == null);

            // With "hidden", CreateUI builds the tips page without showing it, and it stays
            // inactive through 4 s. ShowUI and HideUI take effect in the same frame, and a shown
            // tip is still alive 2 s later.
            UITips tTip = (UITips)tUI.CreateUI("UITips", "hidden");
            tGame.Host.Wait(4f);
            Assert.False(tTip.gameObject.activeSelf);
            tUI.ShowUI(tTip);
            Assert.True(tTip.gameObject.activeInHierarchy);
            tUI.HideUI(tTip);
            Assert.False(tTip.gameObject.activeSelf);
            tUI.ShowUI(tTip);
            tGame.Host.Wait(2f);
            Assert.False(tTip == null);

            // OpenSceneUI parents the page under SceneCanvas instead of a page layer, and it can
            // still be found there after a frame.
            TUIBasePage tSceneTip = tUI.OpenSceneUI("UITips", "scene");
            Assert.Equal("SceneCanvas", tSceneTip.transform.parent.name);
            tGame.Host.RunFrames(1);
            Assert.NotNull(tGame.Find("SceneCanvas/ui_tips(Clone)"));

            // CloseAll destroys by the next frame both the hidden-layer tip and the scene page,
            // and the start screen's ui_start is gone as well.
            tUI.CloseAll();
            tGame.Host.RunFrames(1);
            Assert.True(tTip == null && tSceneTip == null);
            Assert.Null(tGame.Find("ui_start(Clone)"));
            tGame.AssertNoErrors();

            // The two unregistered names are tried only after AssertNoErrors, so anything they log
            // is not part of that check. Both OpenUI and CreateUI give null for them.
            Assert.Null(tUI.OpenUI("UIUnregistered"));
            Assert.Null(tUI.CreateUI("UIUnregistered"));
        }


        [Fact]
        public void PlayerGuidsNeverRepeatAndRandomGoodsComeAtTheirChance()
        {
            GameBoot.Play();
            Player tPlayer = Player.GetSingleton();
            // Hires until AddEmployee returns null, so the staff list is full (five, as checked
            // below) before the GUIDs are compared.
            while (tPlayer.AddEmployee() != null)
            {
            }
            Dictionary<int, int> tAdded = new Dictionary<int, int>();
            // The chance acts as a percentage over 1000 calls each: 100 adds every time, 0 never
            // adds, and 30 must land between 250 and 350, near the expected 300. Reset seeds
            // UnityEngine.Random with 1, so the draws repeat from run to run.
            foreach (int tChance in new[] { 100, 0, 30 })
            {
                int tCount = tPlayer.Inventory.Count;
                for (int i = 0; i < 1000; i++)
                    tPlayer.AddRandomGoods(tChance);
                // The inventory only grows during these loops, so the difference in its count is
                // the number of goods this pass added.
                tAdded[tChance] = tPlayer.Inventory.Count - tCount;
            }
            Assert.Equal(1000, tAdded[100]);
            Assert.Equal(0, tAdded[0]);
            Assert.InRange(tAdded[30], 250, 350);
            // The starting goods 1 to 7 are counted too. Every ID stays within the goods table's
            // 11 rows, and all 11 show up across the 1000 draws.
            Assert.All(tPlayer.Inventory.Values, tItem => Assert.InRange(tItem.ID, 1, 11));
            Assert.Equal(11, tPlayer.Inventory.Values.Select(tItem => tItem.ID).Distinct().Count());

            // Inventory keys are GUIDs, just as employee GUIDs are, so one Distinct over both
            // lists shows that no GUID repeats across goods and staff.
            List<ulong> tGuids = tPlayer.Inventory.Keys.Concat(tPlayer.GetAllEmployees().Select(tEmployee => tEmployee.GUID)).ToList();
            Assert.Equal(5, tPlayer.GetAllEmployees().Count);
            Assert.Equal(tGuids.Count, tGuids.Distinct().Count());
        }
    }
}
