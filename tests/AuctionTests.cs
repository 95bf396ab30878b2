/*
 * The auction, played as a person plays it, and the rules it rests on: at most three
 * queued items, one price-raising skill per item, and the end after the last item.
 */
using System.Collections.Generic;
using GamePlay;
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts a fresh game with GameBoot.Play, drives it only by host clicks, waits and
    /// frame steps, and checks nodes found by path along with the state of the AuctionManager,
    /// MapManager and Player singletons. The flow is fixed: BtnAuction opens the page and pauses
    /// the map, inventory clicks queue items, BtnStart bids on the first queued item, the deal
    /// panel appears when bidding ends, and BtnClose brings on the next item or ends the auction.
    /// </summary>
    public class AuctionTests
    {
        private static GameBoot OpenAuction(int aQueued)
        {
            GameBoot tGame = GameBoot.Play();
            tGame.Host.Wait(1f);
            Assert.True(tGame.Host.Click("BtnAuction"));
            // Each click hits the front inventory card, which leaves the list once queued, so the
            // items are queued in listed order.
            for (int i = 0; i < aQueued; i++)
                Assert.True(tGame.Host.Click("InventoryItemTemp(Clone)"));
            return tGame;
        }

        private static int ListedItems(GameBoot aGame)
        {
            return aGame.Find("SVSelectItem/Viewport/Content").transform.childCount;
        }

        private static void WaitForDeal(GameBoot aGame)
        {
            // Gives up after 30 * 60 = 1800 frames, so a stalled auction fails the assertion below
            // instead of hanging the test.
            for (int i = 0; i < 30 * 60 && aGame.Find("ui_auction_deal(Clone)") == null; i++)
                aGame.Host.RunFrames(1);
            Assert.NotNull(aGame.Find("ui_auction_deal(Clone)"));
        }

        private static AuctionGoingCtrl Ctrl()
        {
            // Fetched anew on every call, so each check reads the controller the manager holds at
            // that moment.
            return CSingleton<AuctionManager>.GetSingleton().GetAuctionGoingCtrl();
        }

        [Fact]
        public void AuctionButtonOpensThePageAndAClickedItemIsQueued()
        {
            GameBoot tGame = OpenAuction(0);

            // Opening pauses the map; both currencies start at 100000, all seven items are listed
            // and no ready slot is filled.
            Assert.True(CSingleton<MapManager>.GetSingleton().GetPause());
            Assert.Equal("100000", tGame.Text("UICurrencyMoney/TextCount"));
            Assert.Equal("qian", tGame.Find("UICurrencyMoney/ImgIcon").GetComponent<Image>().sprite.name);
            Assert.Equal("100000", tGame.Text("UICurrencyQiYun/TextCount"));
            Assert.Equal("qi", tGame.Find("UICurrencyQiYun/ImgIcon").GetComponent<Image>().sprite.name);
            Assert.Equal(7, ListedItems(tGame));
            Assert.Equal("goods_001", tGame.Find("Content/InventoryItemTemp(Clone)/ImgInventoryItem").GetComponent<Image>().sprite.name);
            Assert.NotNull(tGame.Find("NodeReadyItems/NodeReadyItem3"));
            Assert.Null(tGame.Find("NodeReadyItem1/ImgReadyItem1"));

            Assert.True(tGame.Host.Click("InventoryItemTemp(Clone)"));

            // The queued card leaves the list, so 7 drops to 6 and goods_002 moves to the front.
            Assert.Equal(6, ListedItems(tGame));
            Assert.Equal("goods_002", tGame.Find("Content/InventoryItemTemp(Clone)/ImgInventoryItem").GetComponent<Image>().sprite.name);
            Assert.Equal("goods_001", tGame.Find("NodeReadyItem1/ImgReadyItem1").GetComponent<Image>().sprite.name);
            Assert.Null(tGame.Find("NodeReadyItem2/ImgReadyItem2"));
            // While the map is paused no actor appears even after four seconds; the deal test sees
            // one once the auction ends.
            tGame.Host.Wait(4f);
            Assert.DoesNotContain("actor ", tGame.Host.Show());
            tGame.AssertNoErrors();
        }

        [Fact]
        public void BiddingShowsTheItemRivalBidsTheCountdownAndTheSkill()
        {
            GameBoot tGame = OpenAuction(1);
            Assert.True(tGame.Host.Click("BtnStart"));

            int tEval = Ctrl().GetCurItemEvaluate();
            Assert.True(tEval > 0);
            Assert.Equal(RofManager.GetSingleton().GoodsTable.GetDataByID(1).Name, tGame.Text("TextItemName"));
            Assert.Equal("稀有度：" + CommonDefine.GoodsOrderDesc[0], tGame.Text("TextOrder"));
            Assert.Equal($"估价：{tEval}", tGame.Text("TextEvaluate"));
            Assert.Equal($"现价：{tEval}", tGame.Text("TextCurPrice"));
            Assert.Equal($"此件拍卖品的起拍价格为{tEval}，下面请开始竞拍", tGame.Text("NodeSpeak/TextSpeakContent"));

            List<int> tSteps = new List<int>();
            HashSet<string> tColors = new HashSet<string>();
            // tPrice is the last price read, so any change between frames is recorded as one step.
            int tPrice = tEval;
            Image tBar = tGame.Find("ImgProgress").GetComponent<Image>();
            for (int i = 0; i < 30 * 60 && tGame.Find("ui_auction_deal(Clone)") == null; i++)
            {
                tGame.Host.RunFrames(1);
                string tColor = $"{(int)System.Math.Round(tBar.color.r * 255)},{(int)System.Math.Round(tBar.color.g * 255)},{(int)System.Math.Round(tBar.color.b * 255)}";
                // The colour depends only on the fill: above 0.5, above 0.2, or the rest, each
                // with its own colour, compared as 0..255 integers.
                Assert.Equal(tBar.fillAmount > 0.5f ? "93,203,163" : tBar.fillAmount > 0.2f ? "237,202,94" : "237,94,94", tColor);
                tColors.Add(tColor);
                // Substring(3) strips the three-character label before the number is parsed.
                int tShown = int.Parse(tGame.Text("TextCurPrice").Substring(3));
                if (tShown == tPrice)
                    continue;
                tSteps.Add(tShown - tPrice);
                tPrice = tShown;
                Assert.Equal($"{Ctrl().GetCurBidName()} 出价 {tPrice} ,有没有人出更高的价格!!!", tGame.Text("NodeSpeak/TextSpeakContent"));
                Assert.Contains("TextBidPrice text \"" + tPrice + "\"", tGame.Host.Show());
                // The skill raises the price at once, so its 20% step is recorded here and tPrice
                // moved on; otherwise the next rival bid would read as one larger rise. With an
                // evaluation of 1000 the skill adds 200 and each rival bid 100.
                if (tSteps.Count == 1)
                {
                    Assert.True(tGame.Host.Click("BtnSkill1"));
                    tSteps.Add(tEval * 20 / 100);
                    tPrice += tEval * 20 / 100;
                    Assert.Equal($"现价：{tPrice}", tGame.Text("TextCurPrice"));
                    Assert.False(tGame.Find("BtnSkill1").GetComponent<Button>().interactable);
                }
            }

            WaitForDeal(tGame);
            // Exactly one step is the skill's 20% and all the rest are 10% rival bids, five to
            // seven of them; the bar went through all three colours and ends empty.
            Assert.Single(tSteps, tEval * 20 / 100);
            int tRivalBids = tSteps.FindAll(s => s == tEval * 10 / 100).Count;
            Assert.InRange(tRivalBids, 5, 7);
            Assert.Equal(tRivalBids + 1, tSteps.Count);
            Assert.Equal(new HashSet<string> { "93,203,163", "237,202,94", "237,94,94" }, tColors);
            Assert.Equal(0f, tBar.fillAmount);
            tGame.AssertNoErrors();
        }

        [Fact]
        public void DealSellsTheItemAndClosingMovesToTheNextUntilTheAuctionEnds()
        {
            GameBoot tGame = OpenAuction(2);
            // Taken before bidding, to check afterwards that the sold item left the inventory.
            ulong tFirst = CSingleton<AuctionManager>.GetSingleton().GetAuctionItems()[0];
            Player tPlayer = CSingleton<Player>.GetSingleton();
            long tMoney = tPlayer.GetMoney();
            Assert.True(tGame.Host.Click("BtnStart"));

            WaitForDeal(tGame);
            // The panel, the player's money and the on-screen balance all carry the same final
            // price, and seven items less the sold one leaves six.
            int tPrice = Ctrl().GetCurPrice();
            Assert.Equal($"现价：{tPrice}", tGame.Text("TextCurPrice"));
            Assert.Equal($"{Ctrl().GetCurBidName()} 斥￥{tPrice}巨资拍下该物品！", tGame.Text("ui_auction_deal(Clone)/TextContent"));
            Assert.False(tPlayer.Inventory.ContainsKey(tFirst));
            Assert.Equal(6, tPlayer.Inventory.Count);
            // The sold item's unused skill is gone, so it cannot re-open the bidding and sell again.
            Assert.False(tGame.Host.Click("BtnSkill1"));
            Assert.Equal(tMoney + tPrice, tPlayer.GetMoney());
            Assert.Equal((tMoney + tPrice).ToString(), tGame.Text("UICurrencyMoney/TextCount"));

            // Closing brings on the second queued item, goods row 2, priced again at its
            // evaluation.
            Assert.True(tGame.Host.Click("BtnClose"));
            Assert.Null(tGame.Find("ui_auction_deal(Clone)"));
            Assert.Equal(RofManager.GetSingleton().GoodsTable.GetDataByID(2).Name, tGame.Text("TextItemName"));
            Assert.Equal($"现价：{Ctrl().GetCurItemEvaluate()}", tGame.Text("TextCurPrice"));

            WaitForDeal(tGame);
            Assert.Equal(5, tPlayer.Inventory.Count);
            // Closing after the last item ends the auction: all its pages close, the state is End
            // and the map runs again, so an actor shows up.
            Assert.True(tGame.Host.Click("BtnClose"));
            Assert.Null(tGame.Find("ui_auction_main(Clone)"));
            Assert.Null(tGame.Find("ui_auction_going(Clone)"));
            Assert.Null(tGame.Find("ui_auction_deal(Clone)"));
            Assert.Equal(EAuctionState.End, CSingleton<AuctionManager>.GetSingleton().GetCurAuctionState());
            Assert.False(CSingleton<MapManager>.GetSingleton().GetPause());
            tGame.Host.Wait(4f);
            Assert.Contains("actor ", tGame.Host.Show());
            tGame.AssertNoErrors();
        }

        [Fact]
        public void GoBackEndsTheAuctionWhileBidding()
        {
            GameBoot tGame = OpenAuction(1);
            long tMoney = CSingleton<Player>.GetSingleton().GetMoney();
            Assert.True(tGame.Host.Click("BtnStart"));
            tGame.Host.Wait(3f);

            Assert.True(tGame.Host.Click("BtnGoBack"));

            Assert.Null(tGame.Find("ui_auction_main(Clone)"));
            Assert.Null(tGame.Find("ui_auction_going(Clone)"));
            Assert.False(CSingleton<MapManager>.GetSingleton().GetPause());
            // Twenty more seconds bring no deal and leave the money and the seven items untouched,
            // so going back mid-bid sells nothing.
            tGame.Host.Wait(20f);
            Assert.Null(tGame.Find("ui_auction_deal(Clone)"));
            Assert.Equal(tMoney, CSingleton<Player>.GetSingleton().GetMoney());
            Assert.Equal(7, CSingleton<Player>.GetSingleton().Inventory.Count);
            tGame.AssertNoErrors();
        }

        [Fact]
        public void AtMostThreeItemsAreQueuedAndStartNeedsOne()
        {
            GameBoot tGame = OpenAuction(0);
            // With nothing queued, start keeps the Ready state and its page.
            Assert.True(tGame.Host.Click("BtnStart"));
            Assert.Equal(EAuctionState.Ready, CSingleton<AuctionManager>.GetSingleton().GetCurAuctionState());
            Assert.NotNull(tGame.Find("ui_auction_ready(Clone)"));

            for (int i = 0; i < 4; i++)
                Assert.True(tGame.Host.Click("InventoryItemTemp(Clone)"));

            // All four clicks land but only three items queue: the list goes from 7 to 4 and the
            // fourth, goods_004, stays at the front.
            Assert.Equal(3, CSingleton<AuctionManager>.GetSingleton().GetAuctionItems().Count);
            Assert.Equal(4, ListedItems(tGame));
            Assert.Equal("goods_004", tGame.Find("Content/InventoryItemTemp(Clone)/ImgInventoryItem").GetComponent<Image>().sprite.name);
            Assert.Equal("goods_003", tGame.Find("NodeReadyItem3/ImgReadyItem3").GetComponent<Image>().sprite.name);
            tGame.AssertNoErrors();
        }

        [Fact]
        public void TheSkillWorksOncePerItemAndOnlyAtIndexZero()
        {
            GameBoot tGame = OpenAuction(2);
            Assert.True(tGame.Host.Click("BtnStart"));
            int tEval = Ctrl().GetCurItemEvaluate();

            // Index 1 holds no skill: it cannot be used and the price stays at the evaluation.
            Ctrl().TriggerSkill(1);
            Assert.False(Ctrl().CanUseSkill(1));
            Assert.Equal(tEval, Ctrl().GetCurPrice());
            Assert.True(tGame.Host.Click("BtnSkill1"));
            Assert.Equal(tEval + tEval * 20 / 100, Ctrl().GetCurPrice());
            // A second use of index 0 changes nothing and the button stops taking clicks.
            Ctrl().TriggerSkill(0);
            Assert.Equal(tEval + tEval * 20 / 100, Ctrl().GetCurPrice());
            Assert.False(tGame.Host.Click("BtnSkill1"));

            WaitForDeal(tGame);
            Assert.True(tGame.Host.Click("BtnClose"));
            // The next item's skill is available again. Used at once, the price becomes eval * 120
            // / 100, the same as eval + eval * 20 / 100 since eval * 100 divides by 100 exactly;
            // for eval 7 both give 8.
            Assert.True(Ctrl().CanUseSkill(0));
            Assert.True(tGame.Host.Click("BtnSkill1"));
            Assert.Equal(Ctrl().GetCurItemEvaluate() * 120 / 100, Ctrl().GetCurPrice());
            tGame.AssertNoErrors();
        }

        [Fact]
        public void AfterTheLastItemTheAuctionEndsAndTheNextStartsAfresh()
        {
            GameBoot tGame = OpenAuction(1);
            Assert.True(tGame.Host.Click("BtnStart"));
            WaitForDeal(tGame);
            Assert.True(tGame.Host.Click("BtnClose"));
            Assert.Equal(EAuctionState.End, CSingleton<AuctionManager>.GetSingleton().GetCurAuctionState());
            // Twenty seconds without a change in money show that no further item was sold after
            // the last.
            long tMoney = CSingleton<Player>.GetSingleton().GetMoney();
            tGame.Host.Wait(20f);
            Assert.Equal(tMoney, CSingleton<Player>.GetSingleton().GetMoney());

            Assert.True(tGame.Host.Click("BtnAuction"));
            Assert.Equal(EAuctionState.Ready, CSingleton<AuctionManager>.GetSingleton().GetCurAuctionState());
            // Reopening starts fresh with six items, the sold one gone, so the first card and the
            // item then bid on is goods row 2.
            Assert.Equal(6, ListedItems(tGame));
            Assert.Null(tGame.Find("NodeReadyItem1/ImgReadyItem1"));
            Assert.True(tGame.Host.Click("InventoryItemTemp(Clone)"));
            Assert.True(tGame.Host.Click("BtnStart"));
            Assert.Equal(RofManager.GetSingleton().GoodsTable.GetDataByID(2).Name, tGame.Text("TextItemName"));
            WaitForDeal(tGame);
            Assert.Equal(5, CSingleton<Player>.GetSingleton().Inventory.Count);
            tGame.AssertNoErrors();
        }
    }
}
