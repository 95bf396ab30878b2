/*
 * Haggling with a customer, played as a person plays it, and the rules the haggle
 * rests on (the deal chance, the skills by day and by night, the offer steps, the reasons a deal
 * fails), driven through TradeManager on a trade opened from the map's trade tip.
 */
using System;
using System.Reflection;
using GamePlay;
using GamePlay.UI;
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TradeTests
    {
        /// <summary>
        /// Each of these properties reads the singleton again on every use. Data returns null once
        /// a trade has closed, so tests keep their own reference to the trade data when they need
        /// it after the close.
        /// </summary>
        private static TradeManager Trade { get { return CSingleton<TradeManager>.GetSingleton(); } }
        private static TradeManager.TradeDataClass Data { get { return Trade.TradeData; } }
        private static Player Owner { get { return CSingleton<Player>.GetSingleton(); } }


        /// <summary>
        /// Into the main screen (moved on to night with the date button), then waits for a
        /// customer at a counter and clicks its trade tip.
        /// </summary>
        private static GameBoot OpenTrade(bool aNight)
        {
            // Clicking the date image moves the day to night before a customer is awaited.
            GameBoot tGame = GameBoot.Play();
            if (aNight)
                Assert.True(tGame.Host.Click("ImgBGDate"));
            // Waits up to 60 seconds of game time, one second at a time, and stops as soon as a
            // trade tip exists. If none appears, the click assert below fails.
            for (int i = 0; i < 60 && tGame.Find("MapTradeTip(Clone)/Button") == null; i++)
                tGame.Host.Wait(1f);
            Assert.True(tGame.Host.Click("MapTradeTip(Clone)/Button"));
            return tGame;
        }


        /// <summary>
        /// Seeds Random so that its next roll of 1 to 100 is aRoll.
        /// </summary>
        private static void NextRoll(int aRoll)
        {
            // Tries seeds from 0 upward until Range(1, 101) returns aRoll. It then seeds again
            // with the same value, so the next Range(1, 101) call in game code draws that same
            // roll. This holds only if that call is the game's next draw. The int upper bound is
            // exclusive, so rolls run from 1 to 100.
            for (int tSeed = 0; ; tSeed++)
            {
                UnityEngine.Random.InitState(tSeed);
                if (UnityEngine.Random.Range(1, 101) == aRoll)
                {
                    UnityEngine.Random.InitState(tSeed);
                    return;
                }
            }
        }


        /// <summary>
        /// Returns UseSkill's success flag. In the day tests, skill 1 succeeds on rolls up to 30
        /// and skills 2 to 4 succeed on rolls up to 50.
        /// </summary>
        private static bool Skill(int aIndex, int aRoll)
        {
            NextRoll(aRoll);
            return Trade.UseSkill(aIndex);
        }


        private static bool Deal(int aRoll)
        {
            NextRoll(aRoll);
            return Trade.TryToDeal();
        }


        [Fact]
        public void ClickingATradeTipOpensTheTradeForThatCustomer()
        {
            GameBoot tGame = OpenTrade(false);
            TradeManager.TradeDataClass tData = Data;
            TradeManager.TradeGoodsData tGoods = tData.GoodsData;
            Assert.Equal(EDayTime.Day, tData.DayTime);
            // While a trade is open, the customer waits in TRADE_WAIT and the map is paused.
            Assert.Equal(EMapActorState.TRADE_WAIT, tData.GuKeCS.GetState());
            Assert.Equal(tData.GuKeCS.TableID, tData.CustomerRof.ID);
            Assert.True(CSingleton<MapManager>.GetSingleton().GetPause());
            Assert.NotNull(tGame.Find($"RootRole/prefab_role_{tData.CustomerRof.Asset}_big(Clone)"));

            Assert.Equal(tGoods.GoodsRof.Name, tGame.Text("TextGoodsName"));
            Assert.Equal(CommonDefine.GoodsOrderDesc[tGoods.Order], tGame.Text("TextRare"));
            // The condition text is found by looking up the durability's state value in
            // GoodsStateValue and using that index into GoodsStateDesc.
            int tState = CommonDefine.GoodsStateValue.IndexOf(Trade.GetGoodsStateValue(tGoods.Durability));
            Assert.Equal(CommonDefine.GoodsStateDesc[tState], tGame.Text("TextZhuangTai"));
            // The three tag labels come from the goods' first three Type entries, looked up in the
            // tag table.
            for (int i = 0; i < 3; i++)
            {
                string tTag = RofManager.GetSingleton().GoodsTagTable.GetDataByID(tGoods.GoodsRof.Type[i]).TagName;
                Assert.Equal(tTag, tGame.Text("NodeType/TextType" + (i + 1)));
            }
            Assert.Equal(tGoods.EmployeePrice.ToString(), tGame.Text("TextGuJia"));
            Assert.Equal(tGoods.GoodsRof.Asset, tGame.Find("ImgGoodsIcon").GetComponent<Image>().sprite.name);
            Assert.Null(tGame.Find("ImgSoulIcon"));

            Assert.Equal(tData.CustomerRof.Name, tGame.Text("TextCustomerName"));
            Assert.Equal(tData.Buffs.Count, tGame.Find("RootState").transform.childCount);
            Assert.False(string.IsNullOrEmpty(tGame.Text("ui_trade_buff_item(Clone)/Text")));
            // The customer's opening line is the first waiting line, formatted with the ask.
            Assert.Equal(string.Format(tData.Dialogs[EDialogType.WAITING][0], tGoods.CunstomerPrice), tGame.Text("TextDialog"));
            // The opening offer is the lower of the customer's ask and the employee's price.
            Assert.Equal(Math.Min(tGoods.CunstomerPrice, tGoods.EmployeePrice), tData.PayPrice);
            Assert.Equal(tData.PayPrice.ToString(), tGame.Text("TextPrice"));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void OfferButtonsStepTheOfferAndTypingSetsIt()
        {
            GameBoot tGame = OpenTrade(false);
            long tOffer = Data.PayPrice;
            // One raise and two cuts leave the offer one step below where it started. The input
            // field mirrors the offer.
            Assert.True(tGame.Host.Click("BtnJia"));
            Assert.Equal((tOffer + CommonDefine.IncreasePriceValue).ToString(), tGame.Text("TextPrice"));
            Assert.True(tGame.Host.Click("BtnJian"));
            Assert.True(tGame.Host.Click("BtnJian"));
            Assert.Equal(tOffer - CommonDefine.IncreasePriceValue, Data.PayPrice);
            Assert.Equal(Data.PayPrice.ToString(), tGame.Find("InputFieldMoney").GetComponent<TMP_InputField>().text);

            Assert.True(tGame.Host.Type("InputFieldMoney", "321"));
            Assert.Equal(321, Data.PayPrice);
            Assert.True(tGame.Host.Click("BtnJia"));
            // Typing sets the offer directly. One raise from 321 gives 421, so a step here is 100.
            Assert.Equal("421", tGame.Text("TextPrice"));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void SkillsShowLinesFaceAndTipAtMostThreeAndAFailedDaySkill2Silences()
        {
            GameBoot tGame = OpenTrade(false);
            TradeManager.TradeDataClass tData = Data;
            // A roll of 51 fails day skill 2. The employee line shows at once and the customer
            // line after about a second.
            NextRoll(51);
            Assert.True(tGame.Host.Click("BtnSkill2"));
            Assert.Equal(tData.EmployeeDialogs[EDialogType.SKILLFAIL][1], tGame.Text("TextEmployeeDialog"));
            tGame.Host.Wait(1.1f);
            Assert.Equal(string.Format(tData.Dialogs[EDialogType.SKILLFAIL][1], tData.GoodsData.CunstomerPrice), tGame.Text("TextDialog"));
            Assert.Equal("别再多嘴，快点报价吧", tGame.Text("RootOS/ui_trade_buff_item(Clone)/Text"));
            for (int i = 1; i <= 4; i++)
                Assert.False(tGame.Host.Click("BtnSkill" + i));
            tGame.Host.Wait(10f);
            Assert.Null(tGame.Find("RootOS/ui_trade_buff_item(Clone)"));
            // After 10 s the bubble is gone, but skill 2 stays disabled while skill 3 can be used
            // again.
            Assert.False(tGame.Find("BtnSkill2").GetComponent<Button>().interactable);

            NextRoll(50);
            Assert.True(tGame.Host.Click("BtnSkill3"));
            Assert.Equal(tData.EmployeeDialogs[EDialogType.SKILLSUCCESS][2], tGame.Text("TextEmployeeDialog"));
            tGame.Host.Wait(1.1f);
            // A successful skill 3 shows a trust gain of 20, switches the big role to its qiexi
            // node in place of changgui, and sets the trust text from 100 to 120.
            Assert.Equal("<color=#28C828>信任+20</color>", tGame.Text("NodeStateChange/TextStateChange"));
            Assert.NotNull(tGame.Find("RootRole/prefab_role_" + tData.CustomerRof.Asset + "_big(Clone)/role_" + tData.CustomerRof.Asset + "/qiexi"));
            Assert.Null(tGame.Find("changgui"));
            Assert.Equal("120", tGame.Text("TextState2"));
            tGame.Host.Wait(2.5f);
            Assert.Null(tGame.Find("NodeStateChange"));

            NextRoll(30);
            // A roll of 30 is the highest that still passes day skill 1. Afterwards the offer
            // label follows the reset offer.
            Assert.True(tGame.Host.Click("BtnSkill1"));
            tGame.Host.Wait(1.1f);
            Assert.Equal(string.Format(tData.Dialogs[EDialogType.SKILLSUCCESS][0], tData.GoodsData.CunstomerPrice), tGame.Text("TextDialog"));
            Assert.Equal(tData.PayPrice.ToString(), tGame.Text("TextPrice"));
            // Three skills have been used, so the fourth is refused.
            Assert.False(tGame.Host.Click("BtnSkill4"));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void BiddingByNightTakesQiYunThenThePageClosesAndTheCustomerLeaves()
        {
            GameBoot tGame = OpenTrade(true);
            TradeManager.TradeDataClass tData = Data;
            Assert.Equal(EDayTime.Night, tData.DayTime);
            // By night the goods come from the customer's SoulPool. The soul icon replaces the
            // goods icon, and no tags are shown.
            Assert.Contains(tData.CustomerRof.SoulPool, tSoul => tSoul.Key == tData.GoodsData.ID);
            Assert.NotNull(tGame.Find("ImgSoulIcon"));
            Assert.Null(tGame.Find("ImgGoodsIcon"));
            Assert.Null(tGame.Find("NodeType"));
            // GameTime is not saved before the trade ends.
            Assert.Equal(-1, PlayerPrefs.GetInt("GameTime", -1));
            long tMoney = Owner.GetMoney();
            long tQiYun = Owner.GetQiYun();
            int tItems = Owner.Inventory.Count;

            NextRoll(1);
            // A roll of 1 passes. By night the offer is paid in QiYun, and money and inventory are
            // left untouched.
            Assert.True(tGame.Host.Click("BtnConfirm"));
            Assert.Equal(tQiYun - tData.PayPrice, Owner.GetQiYun());
            Assert.Equal(tMoney, Owner.GetMoney());
            Assert.Equal(tItems, Owner.Inventory.Count);
            Assert.Equal((tQiYun - tData.PayPrice).ToString(), tGame.Text("CurrencyTopBar/TextCount"));
            tGame.Host.Wait(1.1f);
            Assert.Equal(tData.Dialogs[EDialogType.DEALSUCCESS][0], tGame.Text("TextDialog"));
            // Once the deal is done, the confirm button refuses further clicks.
            Assert.False(tGame.Host.Click("BtnConfirm"));

            // About two seconds after the deal, the page closes and TradeData is cleared. The
            // customer leaves TRADE_WAIT and the map resumes.
            tGame.Host.Wait(1f);
            Assert.Null(tGame.Find("ui_trade_main(Clone)"));
            Assert.Null(Data);
            Assert.NotEqual(EMapActorState.TRADE_WAIT, tData.GuKeCS.GetState());
            Assert.False(CSingleton<MapManager>.GetSingleton().GetPause());
            // The saved GameTime is at least 19 * 3600 = 68400 and no more than the current game
            // time.
            Assert.InRange(PlayerPrefs.GetInt("GameTime", -1), 19 * 3600, CSingleton<GameTimeManager>.GetSingleton().GameTime);
            tGame.AssertNoErrors();
        }


        [Fact]
        public void DealChanceFollowsTheOfferAndMoodWithAFloorOfTenAndDrunksAlwaysAccept()
        {
            GameBoot tGame = OpenTrade(false);
            // Buffs are cleared so that only the offer and mood set the chance.
            Data.Buffs.Clear();
            Data.GoodsData.CunstomerPrice = 1000;
            Trade.ForceSetPayPrice(800);
            Data.XinQing = 50;
            long tMoney = Owner.GetMoney();
            int tItems = Owner.Inventory.Count;
            // 80 percent of the ask times 50 * 100 / 10000 gives 40.
            Assert.False(Deal(41));
            // The failed roll of 41 moves neither money nor items.
            Assert.Equal(tMoney, Owner.GetMoney());
            Assert.Equal(tItems, Owner.Inventory.Count);
            // A roll of 40 passes. It pays the 800 offer in money and adds an item matching the
            // goods' ID, order and durability.
            Assert.True(Deal(40));
            Assert.Equal(tMoney - 800, Owner.GetMoney());
            Assert.Contains(Owner.Inventory.Values, tItem => tItem.ID == Data.GoodsData.ID && tItem.Order == Data.GoodsData.Order
                && tItem.Durability == Data.GoodsData.Durability);

            // An offer over the ask counts as 100 percent.
            Trade.ForceSetPayPrice(2000);
            // The offer is capped at 100 percent, so the chance is 100 * 50 * 100 / 10000 = 50,
            // and 51 fails while 50 passes.
            Assert.False(Deal(51));
            Assert.True(Deal(50));

            // With mood 0 the formula gives 0, but the floor lifts the chance to 10.
            Data.XinQing = 0;
            Assert.False(Deal(11));
            Assert.True(Deal(10));

            // The JIUGUI buff makes even a one-coin offer pass on the worst roll, 100.
            Data.Buffs.Add(EBuffType.JIUGUI);
            Trade.ForceSetPayPrice(1);
            Assert.True(Deal(100));
            tGame.AssertNoErrors();
        }


        [Fact]
        public void DaySkillsMoveTheAskAndMoodByTheirRules()
        {
            GameBoot tGame = OpenTrade(false);
            Data.Buffs.Clear();
            Data.GoodsData.CunstomerPrice = 1000;
            // A raise puts one onto AddPriceCount, and a successful skill 1 brings it back to 0.
            Assert.True(Trade.ChangePayPrice(true));
            Assert.True(Skill(1, 30));
            // Success cuts the ask from 1000 into 700 to 800 and resets the offer to the lower of
            // the ask and the employee's price.
            Assert.InRange(Data.GoodsData.CunstomerPrice, 700, 800);
            Assert.Equal(Math.Min(Data.GoodsData.CunstomerPrice, Data.GoodsData.EmployeePrice), Data.PayPrice);
            Assert.Equal(0, Data.AddPriceCount);
            Data.GoodsData.CunstomerPrice = 1;
            Assert.True(Skill(1, 30));
            // An ask of 1 is not cut any lower.
            Assert.Equal(1, Data.GoodsData.CunstomerPrice);
            Data.GoodsData.CunstomerPrice = 1000;
            Assert.False(Skill(1, 31));
            // A failed skill 1 leaves the ask unchanged and puts mood between 50 and 80.
            Assert.InRange(Data.XinQing, 50, 80);
            Assert.Equal(1000, Data.GoodsData.CunstomerPrice);
            Data.Buffs.Add(EBuffType.BAOTU);
            Data.XinQing = 100;
            // With BAOTU, a failure from mood 100 drops mood into 20 to 50 and raises the ask by
            // half, from 1000 to 1500. A second failure takes mood down to 0, never below.
            Assert.False(Skill(1, 31));
            Assert.InRange(Data.XinQing, 20, 50);
            Assert.Equal(1500, Data.GoodsData.CunstomerPrice);
            Assert.False(Skill(1, 31));
            Assert.Equal(0, Data.XinQing);

            Data.Buffs.Clear();
            Data.XinQing = 100;
            Assert.True(Skill(2, 50));
            // Skill 2 success adds 10 to 30 mood without buffs. With XURONG it adds 40 to 60 and
            // halves the ask, from 2250 to 1125.
            Assert.InRange(Data.XinQing, 110, 130);
            Assert.Equal(2250, Data.GoodsData.CunstomerPrice);
            Data.Buffs.Add(EBuffType.XURONG);
            Data.XinQing = 100;
            Assert.True(Skill(2, 50));
            Assert.InRange(Data.XinQing, 140, 160);
            Assert.Equal(1125, Data.GoodsData.CunstomerPrice);
            Assert.False(Data.IsSelent);
            Data.XinQing = 100;
            // A failed skill 2 by day sets IsSelent and changes neither mood nor ask.
            Assert.False(Skill(2, 51));
            Assert.True(Data.IsSelent);
            Assert.Equal(100, Data.XinQing);
            Assert.Equal(1125, Data.GoodsData.CunstomerPrice);

            Assert.True(Skill(3, 50));
            // Skill 3 moves trust up 20 on success and down 20 on failure, stopping at 0.
            Assert.Equal(120, Data.XinRenDu);
            Assert.False(Skill(3, 51));
            Assert.Equal(100, Data.XinRenDu);
            Data.XinRenDu = 10;
            Assert.False(Skill(3, 51));
            Assert.Equal(0, Data.XinRenDu);

            Data.GoodsData.CunstomerPrice = 1000;
            Assert.True(Skill(4, 50));
            // Day skill 4 success cuts the ask by 5 to 10 percent, and failure leaves it alone.
            Assert.InRange(Data.GoodsData.CunstomerPrice, 900, 950);
            Data.GoodsData.CunstomerPrice = 1000;
            Assert.False(Skill(4, 51));
            Assert.Equal(1000, Data.GoodsData.CunstomerPrice);
            tGame.AssertNoErrors();
        }


        [Fact]
        public void NightSkillsMoveTheAskDesireAndFearAndTheNightDealChanceUsesThem()
        {
            GameBoot tGame = OpenTrade(true);
            Data.GoodsData.CunstomerPrice = 1000;
            // By night skill 1 passes even on 100, the highest roll, and cuts the ask to 900 to
            // 950.
            Assert.True(Skill(1, 100));
            Assert.InRange(Data.GoodsData.CunstomerPrice, 900, 950);

            Assert.True(Skill(2, 50));
            // Night skills 2 and 3 move desire and fear up 20 on success and down 20 on failure,
            // stopping at 0. A night failure does not silence.
            Assert.Equal(120, Data.YuWang);
            Assert.False(Skill(2, 51));
            Assert.Equal(100, Data.YuWang);
            Assert.False(Data.IsSelent);
            Data.YuWang = 10;
            Assert.False(Skill(2, 51));
            Assert.Equal(0, Data.YuWang);

            Assert.True(Skill(3, 50));
            Assert.Equal(120, Data.KongJu);
            Assert.False(Skill(3, 51));
            Assert.Equal(100, Data.KongJu);
            Data.KongJu = 10;
            Assert.False(Skill(3, 51));
            Assert.Equal(0, Data.KongJu);

            Data.GoodsData.CunstomerPrice = 1000;
            Assert.True(Skill(4, 50));
            Assert.InRange(Data.GoodsData.CunstomerPrice, 900, 950);
            Data.GoodsData.CunstomerPrice = 1000;
            Assert.False(Skill(4, 51));
            // Night skill 4 failure raises the ask to 1050 to 1100, and the offer is reset to the
            // lower of the ask and the employee's price.
            Assert.InRange(Data.GoodsData.CunstomerPrice, 1050, 1100);
            Assert.Equal(Math.Min(Data.GoodsData.CunstomerPrice, Data.GoodsData.EmployeePrice), Data.PayPrice);

            // By night desire and fear set the chance: 100 percent of the ask times 0.5.
            Data.GoodsData.CunstomerPrice = 1000;
            Trade.ForceSetPayPrice(1000);
            // Mood is set to 0 to show it has no part in the night chance.
            Data.XinQing = 0;
            Data.YuWang = 50;
            Data.KongJu = 100;
            long tMoney = Owner.GetMoney();
            long tQiYun = Owner.GetQiYun();
            Assert.False(Deal(51));
            Assert.True(Deal(50));
            // The winning roll pays the 1000 offer from QiYun and leaves money unchanged.
            Assert.Equal(tQiYun - 1000, Owner.GetQiYun());
            Assert.Equal(tMoney, Owner.GetMoney());
            tGame.AssertNoErrors();
        }


        [Fact]
        public void OfferStepsByOneIncreaseAndCutsStopAtOneStep()
        {
            GameBoot tGame = OpenTrade(false);
            // From 200, one raise gives 300 and two cuts give 100.
            Trade.ForceSetPayPrice(200);
            Assert.True(Trade.ChangePayPrice(true));
            Assert.Equal(300, Data.PayPrice);
            Assert.True(Trade.ChangePayPrice(false));
            Assert.True(Trade.ChangePayPrice(false));
            Assert.Equal(100, Data.PayPrice);
            // A third cut is refused, so the offer stays at one step. AddPriceCount ends at one
            // raise minus two cuts, -1, because the refused cut is not counted.
            Assert.False(Trade.ChangePayPrice(false));
            Assert.Equal(100, Data.PayPrice);
            Assert.Equal(-1, Data.AddPriceCount);
            tGame.AssertNoErrors();
        }


        [Fact]
        public void AFailedDealGivesTheFirstUnmetReasonsLine()
        {
            GameBoot tGame = OpenTrade(false);
            UITradeMain tPage = tGame.Find("ui_trade_main(Clone)").GetComponent<UITradeMain>();
            // GetDealFailReason is private, so it is called by reflection on the open page.
            MethodInfo tReason = typeof(UITradeMain).GetMethod("GetDealFailReason", BindingFlags.NonPublic | BindingFlags.Instance);
            Data.GoodsData.CunstomerPrice = 1000;
            Trade.ForceSetPayPrice(999);
            Data.XinQing = Data.XinRenDu = Data.YuWang = Data.KongJu = 0;
            // The reasons are checked in order: offer below the ask, then mood, trust, desire and
            // fear. Each one is met in turn to reach the next.
            Assert.Equal(EDialogType.DEALFAILLowPrice, tReason.Invoke(tPage, null));
            Trade.ForceSetPayPrice(1000);
            Assert.Equal(EDialogType.DEALFAILLowXinQing, tReason.Invoke(tPage, null));
            Data.XinQing = 100;
            Assert.Equal(EDialogType.DEALFAILLowXinRenDu, tReason.Invoke(tPage, null));
            Data.XinRenDu = 100;
            Assert.Equal(EDialogType.DEALFAILLowYuWang, tReason.Invoke(tPage, null));
            Data.YuWang = 100;
            Assert.Equal(EDialogType.DEALFAILLowKongJu, tReason.Invoke(tPage, null));
            Data.KongJu = 100;
            // With every condition met, the reason falls back to the low price line.
            Assert.Equal(EDialogType.DEALFAILLowPrice, tReason.Invoke(tPage, null));

            Data.XinRenDu = 0;
            Data.Buffs.Clear();
            long tMoney = Owner.GetMoney();
            // With trust back at 0 and no buffs, a roll of 11 gives a failed deal. Money is
            // unchanged, and the employee speaks the low-trust line formatted with 1000.
            NextRoll(11);
            Assert.True(tGame.Host.Click("BtnConfirm"));
            Assert.Equal(tMoney, Owner.GetMoney());
            Assert.Equal(string.Format(Data.EmployeeDialogs[EDialogType.DEALFAILLowXinRenDu][0], 1000), tGame.Text("TextEmployeeDialog"));
            tGame.Host.Wait(1.1f);
            Assert.Equal("你水平这么洼，信不过，根本信不过！", tGame.Text("TextDialog"));
            // After the customer's line, the big role switches to its shengqi node.
            Assert.NotNull(tGame.Find("shengqi"));
            tGame.AssertNoErrors();
        }
    }
}
