/*
 * The start screen, played as a person plays it. The SDK stand-in never verifies,
 * fails or limits anyone, so those answers are driven through the callbacks the game handed it.
 */
using System;
using System.Linq;
using System.Reflection;
using ByteDance.Union;
using GamePlay;
using TFramework;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The float given to GameBoot.Start is how far the start screen has already run when a test
    /// takes over. The timing checks below rest on it: 7 seconds is past the notice and past the
    /// real-name fetch.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void BootOpensTheStartScreenWithTheHealthNotice()
        {
            // At 0.5 seconds the goods table is loaded and only the health notice is up. The play
            // button and the protocol node are not yet shown.
            GameBoot tGame = GameBoot.Start(0.5f);
            Assert.NotNull(RofManager.GetSingleton().GoodsTable.GetDataByID(1));
            Assert.NotNull(tGame.Find("ui_start(Clone)/NodeHealthAdvice"));
            Assert.Null(tGame.Find("ui_start(Clone)/BtnPlayGame"));
            Assert.Null(tGame.Find("ui_start(Clone)/NodeProtocol"));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void HealthNoticeHoldsFadesThenPlayAndProtocolAppear()
        {
            // Traces the timeline: at 4.9 s the notice is fully opaque, at 5.4 s it is part way
            // through its fade, and by 6.2 s it is gone and the play and protocol nodes exist.
            GameBoot tGame = GameBoot.Start(4.9f);
            CanvasGroup tNotice = tGame.Find("NodeHealthAdvice").GetComponent<CanvasGroup>();
            Assert.Equal(1f, tNotice.alpha);
            tGame.Host.Wait(0.5f);
            Assert.InRange(tNotice.alpha, 0.1f, 0.9f);
            Assert.Null(tGame.Find("BtnPlayGame"));
            tGame.Host.Wait(0.8f);
            Assert.Null(tGame.Find("NodeHealthAdvice"));
            Assert.NotNull(tGame.Find("ui_start(Clone)/BtnPlayGame"));
            Assert.NotNull(tGame.Find("ui_start(Clone)/NodeProtocol/BtnAgreeProtocol"));
        }


        [Fact]
        public void AgreeBoxFlipsConsentAndCheckMark()
        {
            // Consent starts on, with the check mark shown. Each click flips both the flag and the
            // mark.
            GameBoot tGame = GameBoot.Start(7f);
            Assert.NotNull(tGame.Find("ImgAgreeProtocolSelect"));
            Assert.True(tGame.Host.Click("BtnAgreeProtocol"));
            Assert.Null(tGame.Find("ImgAgreeProtocolSelect"));
            Assert.False(GameStartManager.GetSingleton().IsAgreeProtocol);
            tGame.Host.Click("BtnAgreeProtocol");
            Assert.NotNull(tGame.Find("ImgAgreeProtocolSelect"));
            Assert.True(GameStartManager.GetSingleton().IsAgreeProtocol);
        }


        [Fact]
        public void PlayNeedsConsentThenEntersTheMainScreenWhichKeepsRunning()
        {
            GameBoot tGame = GameBoot.Start(7f);
            // Because consent starts on, this first click turns it off. Play is then refused with
            // a tips message, and the start screen stays open.
            tGame.Host.Click("BtnAgreeProtocol");
            tGame.Host.Click("BtnPlayGame");
            Assert.Equal("请仔细阅读用户隐私协议条款，同意后再开始游戏", tGame.Text("ui_tips(Clone)/NodeBG/TextContent"));
            Assert.NotNull(tGame.Find("ui_start(Clone)"));
            Assert.Null(tGame.Find("ui_main(Clone)"));

            // The second click turns consent back on, so Play now replaces the start screen with
            // the main screen.
            tGame.Host.Click("BtnAgreeProtocol");
            tGame.Host.Click("BtnPlayGame");
            Assert.Null(tGame.Find("ui_start(Clone)"));
            // A new player starts with 100000 of both currencies, items 1 to 7 and the employees
            // with table IDs 6 and 10, in that order.
            Assert.Equal("100000", tGame.Text("ui_main(Clone)/MoneyTopBar/TextCount"));
            Assert.Equal("100000", tGame.Text("ui_main(Clone)/QiYunTopBar/TextCount"));
            Player tPlayer = Player.GetSingleton();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, tPlayer.Inventory.Values.Select(tItem => tItem.ID).OrderBy(tID => tID));
            Assert.Equal(new[] { 6, 10 }, tPlayer.GetAllEmployees().Select(tEmployee => tEmployee.TableID));

            // Three minutes later the scene dump still lists a role actor, which shows the main
            // screen keeps running.
            tGame.Host.Wait(180f);
            Assert.Contains("actor prefab_role_", tGame.Host.Show());
            tGame.AssertNoErrors();
        }


        [Fact]
        public void ProtocolButtonsOpenTheSdkPages()
        {
            // Each protocol button only writes its SDK line to the output, and the test reads all
            // three lines from that output.
            GameBoot tGame = GameBoot.Start(7f);
            tGame.Host.Click("BtnAgeLevel");
            tGame.Host.Click("BtnUserProtocol");
            tGame.Host.Click("BtnPrivacyProtocol");
            string tLog = tGame.Output.ToString();
            Assert.Contains("[SDK] opens the age rating page", tLog);
            Assert.Contains("[SDK] opens the user agreement page", tLog);
            Assert.Contains("[SDK] opens the privacy policy page", tLog);
        }


        [Fact]
        public void OnlyFiveQuickTapsShowTheDeviceID()
        {
            // Five taps 0.6 s apart do not show the ID, but five taps 0.2 s apart do. The label
            // then reads the prefix followed by Main's DeviceID.
            GameBoot tGame = GameBoot.Start(7f);
            Tap(tGame, 0.6f);
            Assert.Null(tGame.Find("NodeDeviceID"));
            Tap(tGame, 0.2f);
            Assert.False(string.IsNullOrEmpty(Main.GetSingleton().DeviceID));
            Assert.Equal("设备ID：" + Main.GetSingleton().DeviceID, tGame.Text("NodeDeviceID/TextDeviceID"));
        }


        [Fact]
        public void RealNameIsFetchedAfterThreeSecondsAndItsAnswerIsFollowed()
        {
            // At 2.8 s nothing is fetched yet. By 3.2 s the fetch has logged an unverified answer,
            // and that answer alone opens no dialog.
            GameBoot tGame = GameBoot.Start(2.8f);
            Assert.DoesNotContain("是否实名", tGame.Output.ToString());
            tGame.Host.Wait(0.4f);
            Assert.Contains("是否实名：False", tGame.Output.ToString());
            Assert.NotNull(tGame.Find("ui_start(Clone)"));
            Assert.Null(tGame.Find("ui_dialog(Clone)"));

            // A fresh boot at 1 s lets the service be swapped before the fetch runs. Waiting 2.5 s
            // more passes the 3 s mark, so the fetch reaches the error callback.
            tGame = GameBoot.Start(1f);
            AnswerWithError();
            tGame.Host.Wait(2.5f);
            ConfirmQuits(tGame, "实名认证失败，点击确定退出游戏！");
        }


        [Fact]
        public void SdkFailuresOpenTheQuitDialog()
        {
            (Action, string)[] tCases =
            {
                (() => typeof(SDKManager).GetMethod("InitFail", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(SDKManager.GetSingleton(), new object[] { 1, "net" }), "初始化失败！ 请确保网络连接正常后重启游戏！！！"),
                (() => LGAbsRealName.AntiAddictionCallback(), "防沉迷系统检测到您已经超出了国家规定的游玩时间，点击确定退出游戏！"),
                (() => LGAbsRealName.GlobalRealNameFailCallback(7, "no"), "实名认证失败，点击确定退出游戏！"),
            };
            // Each failure is raised on its own fresh boot. InitFail is private, so it is reached
            // by reflection with code 1 and "net".
            foreach ((Action tRaise, string tText) in tCases)
            {
                GameBoot tGame = GameBoot.Start(1f);
                tRaise();
                // The dialog needs one frame after the callback before its text can be read.
                tGame.Host.RunFrames(1);
                ConfirmQuits(tGame, tText);
            }

            // At 7 s the real-name fetch has already logged once.
            GameBoot tVerified = GameBoot.Start(7f);
            LGAbsRealName.GlobalRealNameSuccessCallback(true, null);
            tVerified.Host.RunFrames(3);
            Assert.Equal("实名认证成功", tVerified.Text("ui_tips(Clone)/NodeBG/TextContent"));
            // The success callback logs a second real-name line. Splitting on the phrase gives one
            // more piece than there are matches, so "a X b X c" gives 3 pieces and 2 matches.
            Assert.Equal(2, tVerified.Output.ToString().Split("是否实名").Length - 1);
        }


        [Fact]
        public void TipsRiseAndCloseAfterThreeSecondsAndDialogConfirmRunsItsCallback()
        {
            // Play is pressed with consent off, so that a tips popup appears.
            GameBoot tGame = GameBoot.Start(7f);
            tGame.Host.Click("BtnAgreeProtocol");
            tGame.Host.Click("BtnPlayGame");
            // The tips background rises more than 250 units within 2.8 s, and the whole tips page
            // is gone by 3.1 s.
            Transform tTipBG = tGame.Find("ui_tips(Clone)/NodeBG").transform;
            float tY = tTipBG.localPosition.y;
            tGame.Host.Wait(2.8f);
            Assert.True(tTipBG.localPosition.y > tY + 250f);
            tGame.Host.Wait(0.3f);
            Assert.Null(tGame.Find("ui_tips(Clone)"));

            int tConfirmed = 0;
            // ShowDialog needs a frame before its text is set.
            TUIHelper.ShowDialog("确定吗", () => tConfirmed++);
            tGame.Host.RunFrames(1);
            Assert.Equal("确定吗", tGame.Text("ui_dialog(Clone)/TextContent"));
            tGame.Host.Click("ui_dialog(Clone)/BtnConfirm");
            Assert.Equal(1, tConfirmed);
            Assert.Null(tGame.Find("ui_dialog(Clone)"));
            // Confirming a plain dialog runs its callback exactly once and does not request quit,
            // unlike the failure dialogs checked in ConfirmQuits.
            Assert.False(Application.IsQuitRequested);
        }


        /// <summary>
        /// Clicks the device ID button five times and waits aGap after each click, including the
        /// last one.
        /// </summary>
        private static void Tap(GameBoot aGame, float aGap)
        {
            for (int i = 0; i < 5; i++)
            {
                aGame.Host.Click("BtnDeviceID");
                aGame.Host.Wait(aGap);
            }
        }


        /// <summary>
        /// Checks that quit is requested only once the confirm button is pressed, not when the
        /// dialog first shows.
        /// </summary>
        private static void ConfirmQuits(GameBoot aGame, string aText)
        {
            Assert.Equal(aText, aGame.Text("ui_dialog(Clone)/TextContent"));
            Assert.False(Application.IsQuitRequested);
            Assert.True(aGame.Host.Click("ui_dialog(Clone)/BtnConfirm"));
            Assert.True(Application.IsQuitRequested);
        }


        /// <summary>
        /// Puts an SDK real-name service that answers with an error in the game's place.
        /// </summary>
        private static void AnswerWithError()
        {
            // Replaces the private mRealName field on the SDKManager singleton. This must happen
            // before the fetch at the 3 s mark to have any effect.
            typeof(SDKManager).GetField("mRealName", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(SDKManager.GetSingleton(), new RealNameError());
        }


        private class RealNameError : LGAbsRealName
        {
            /// <summary>
            /// Always answers through aFail with code 3 and never calls aSuccess.
            /// </summary>
            public override void FetchDeviceRealName(Action<bool, bool> aSuccess, Action<int, string> aFail)
            {
                aFail(3, "error");
            }
        }
    }
}
