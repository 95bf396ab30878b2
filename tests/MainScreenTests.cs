/*
 * The main screen, its clock and the cheat panel, played as a person plays them;
 * then the day and night hour bounds the clock and the greeter rest on.
 */
using System.Linq;
using GamePlay;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts from Play, which leaves the clock at 07:00 on day one. The clock strings
    /// end with the date background's sprite name, which is datetime by day and datetime_ye by
    /// night.
    /// </summary>
    public class MainScreenTests
    {
        /// <summary>
        /// Falls back to the input field's text when the object has no label, so one helper reads
        /// both the top-bar counts and the cheat panel's inputs.
        /// </summary>
        private static string Text(GameBoot aGame, string aPath)
        {
            GameObject tObject = aGame.Find(aPath);
            TextMeshProUGUI tText = tObject.GetComponent<TextMeshProUGUI>();
            return tText != null ? tText.text : tObject.GetComponent<TMP_InputField>().text;
        }


        /// <summary>
        /// Joins the date, the time and the background sprite name with spaces, e.g. "1月01日 07:00
        /// datetime", so day or night is checked in the same string.
        /// </summary>
        private static string Clock(GameBoot aGame)
        {
            return Text(aGame, "ImgBGDate/TextDate") + " " + Text(aGame, "ImgBGDate/TextTime") + " "
                + aGame.Find("ui_main(Clone)/ImgBGDate").GetComponent<Image>().sprite.name;
        }


        [Fact]
        public void PlayOpensTheMainScreenHiresTwoAndStocksGoodsOneToSeven()
        {
            GameBoot tGame = GameBoot.Play();
            Assert.NotNull(tGame.Find("Normal/ui_main(Clone)"));
            Assert.Equal(new[] { 6, 10 }, Player.GetSingleton().GetAllEmployees().Select(e => e.TableID));
            // The IDs are sorted first, so the order in which the starting goods were added does
            // not matter.
            Assert.Equal(Enumerable.Range(1, 7), Player.GetSingleton().Inventory.Values.Select(i => i.ID).OrderBy(i => i));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void ClockStartsAtSevenOnTheFirstDayAndARealSecondIsAMinute()
        {
            GameBoot tGame = GameBoot.Play();
            // Waiting 5.5 s gives 07:05: one real second is one game minute, and the extra half
            // second makes sure the fifth minute has ticked.
            Assert.Equal("1月01日 07:00 datetime", Clock(tGame));
            tGame.Host.Wait(5.5f);
            Assert.Equal("1月01日 07:05 datetime", Clock(tGame));
        }


        [Fact]
        public void ClickingTheDateMovesTimeOnTwelveHours()
        {
            GameBoot tGame = GameBoot.Play();
            Assert.True(tGame.Host.Click("ImgBGDate"));
            // One click adds twelve hours, 07:00 to 19:00, and switches the sprite to the night
            // one.
            Assert.Equal("1月01日 19:00 datetime_ye", Clock(tGame));
        }


        [Fact]
        public void CheatPanelSetsMoneyAndQiYunAndCancelClears()
        {
            GameBoot tGame = GameBoot.Play();
            Assert.Null(tGame.Find("NodeCheat"));
            Assert.True(tGame.Host.Click("BtnCheat"));
            Assert.True(tGame.Host.Type("InputFieldMoney", "123"));
            // "abc" is not a number, and confirming shows 0 for QiYun.
            Assert.True(tGame.Host.Type("InputFieldQiYun", "abc"));
            Assert.True(tGame.Host.Click("BtnConfirmCheat"));
            Assert.Null(tGame.Find("NodeCheat"));
            Assert.Equal("123", Text(tGame, "MoneyTopBar/TextCount"));
            Assert.Equal("0", Text(tGame, "QiYunTopBar/TextCount"));

            Assert.True(tGame.Host.Click("BtnCheat"));
            Assert.True(tGame.Host.Type("InputFieldMoney", "5"));
            // Cancel closes the panel without applying the typed 5, so money stays 123.
            Assert.True(tGame.Host.Click("BtnCancelCheat"));
            Assert.Null(tGame.Find("NodeCheat"));
            Assert.Equal(123, Player.GetSingleton().GetMoney());

            Assert.True(tGame.Host.Click("BtnCheat"));
            // The panel reopens with an empty money field. Confirming with it empty sets money to
            // 0, just as the unparsable QiYun text did.
            Assert.Equal("", Text(tGame, "InputFieldMoney"));
            Assert.True(tGame.Host.Type("InputFieldQiYun", "77"));
            Assert.True(tGame.Host.Click("BtnConfirmCheat"));
            Assert.Equal("0", Text(tGame, "MoneyTopBar/TextCount"));
            Assert.Equal("77", Text(tGame, "QiYunTopBar/TextCount"));
            Assert.Equal(77, Player.GetSingleton().GetQiYun());
        }


        [Fact]
        public void GameTimeSavedAtMidnightAndAtQuitComesBackOnTheNextStart()
        {
            GameBoot tGame = GameBoot.Play();
            Assert.True(tGame.Host.Click("ImgBGDate"));
            // The first click only reaches 19:00 on day one, so nothing has been saved yet and the
            // default 0 comes back.
            Assert.Equal(0, PlayerPrefs.GetInt("GameTime", 0));
            Assert.True(tGame.Host.Click("ImgBGDate"));
            // Crossing midnight saves GameTime in seconds: 86400 for the finished first day plus
            // 25200 for 07:00, with 10 s of slack.
            Assert.InRange(PlayerPrefs.GetInt("GameTime", 0), 86400 + 25200, 86400 + 25200 + 10);

            tGame.Host.Wait(30f);
            Assert.False(tGame.Host.Execute("quit"));
            // Thirty real seconds are thirty game minutes, 1800 s, and the quit command saves the
            // clock even though Execute returns false for it.
            Assert.InRange(PlayerPrefs.GetInt("GameTime", 0), 86400 + 25200 + 1800, 86400 + 25200 + 1830);

            // aKeepPrefs keeps the saved GameTime, so the new run resumes on day two at
            // 07:30-something.
            tGame = GameBoot.Start(7f, true);
            Assert.True(tGame.Host.Click("BtnPlayGame"));
            Assert.StartsWith("1月02日 07:3", Clock(tGame));
        }


        [Fact]
        public void DayRunsFromSevenUpToNineteen()
        {
            GameBoot tGame = GameBoot.Start(7f);
            // GameTime is set before Play is pressed, so the clock starts from 06:59 (25140 s),
            // one minute before daytime.
            PlayerPrefs.SetInt("GameTime", 6 * 3600 + 59 * 60);
            Assert.True(tGame.Host.Click("BtnPlayGame"));
            GameTimeManager tTime = GameTimeManager.GetSingleton();
            Assert.Equal("1月01日 06:59 datetime_ye", Clock(tGame));
            Assert.Equal(EDayTime.Night, tTime.GetEDayTime());
            Assert.True(tGame.Host.Click("ImgBGDate"));
            Assert.Equal("1月01日 18:59 datetime", Clock(tGame));
            Assert.Equal(EDayTime.Day, tTime.GetEDayTime());
            // 18:59 plus one minute (1.5 s leaves margin) reaches 19:00, which is already night.
            // The next click lands on 07:00 of day two, which is day, so day covers 07:00 up to
            // but not including 19:00.
            tGame.Host.Wait(1.5f);
            Assert.Equal("1月01日 19:00 datetime_ye", Clock(tGame));
            Assert.Equal(EDayTime.Night, tTime.GetEDayTime());
            Assert.True(tGame.Host.Click("ImgBGDate"));
            Assert.Equal("1月02日 07:00 datetime", Clock(tGame));
            Assert.Equal(EDayTime.Day, tTime.GetEDayTime());
        }
    }
}
