/*
 * Runs the bidding for one auction item at a time. StartRound sets the starting price to the
 * item's evaluation and picks 5 to 7 rival bids. OnUpdate, called each frame, fires a bid whenever
 * its random wait elapses, raising the price by 10% of the evaluation and naming a new rival. Once
 * all bids are done a 5-second countdown runs and Deal sells the item. The player's one skill per
 * round adds 20% and an extra bid slot, and NextRound moves on to the next item through
 * AuctionManager.
 */
using System;
using System.Collections.Generic;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class AuctionGoingCtrl
    {
        private int mMaxBidCount;//整个过程中最大出价次数
        private int mCurBidCount;//当前轮次中的出价次数
        private float mTimeToBid;//当前出价出价需要的时间
        private float mElapseTimeToBid;//当前出价时间的累积
        private bool mIsBidding;//正在出价过程中
        private bool mIsCanUseSkill;//是否可以使用技能
        private ulong mAuctionItemGUID;//当前出价拍卖物品GUID

        private int mCurPrice;//当前价格
        private List<string> mListBidName = new List<string>()
        {
            "阿斯托洛吉斯·莫娜·梅基斯图斯",
            "希尔迪布兰德·曼德维尔",
            "娜修·塔塔露·塔露",
            "艾玛·莫妮卡·英格",
        };
        /// <summary>
        /// Index into mListBidName of the most recent bidder.
        /// </summary>
        private int mCurBidNameIndex;

        public void Init()
        {
            mMaxBidCount = 0;
            mCurBidCount = 0;
            mTimeToBid = 0.0f;
            mElapseTimeToBid = 0.0f;
            mIsBidding = false;
            mIsCanUseSkill = false;
            mCurBidNameIndex = 0;
            mCurPrice = 0;
        }

        public void OnUpdate()
        {
            // Bid clears mIsBidding and NextBid sets it again, so each elapsed wait fires only one
            // bid.
            if (!mIsBidding)
                return;
            mElapseTimeToBid += Time.deltaTime;

            // Example with 5 max bids and an evaluation of 1000: bids fire at counts 0 to 4, the
            // count reaches 5 and the price reaches 1500. This branch then waits 5 seconds before
            // NextBid calls Deal.
            if (mCurBidCount >= mMaxBidCount)
            {
                //所有出价全部完成，进入成交环节
                if (mElapseTimeToBid >= CommonDefine.AuctionWaitTime)
                {
                    mIsBidding = false;
                    NextBid();
                }
            }
            else
            {
                if (mElapseTimeToBid >= mTimeToBid)
                {
                    Bid();
                    NextBid();
                }
            }
        }

        /// <summary>
        /// Fraction of the 5-second closing countdown; it tracks that countdown only once all bids
        /// are done.
        /// </summary>
        public float GetCurBidProgress()
        {
            return mElapseTimeToBid / CommonDefine.AuctionWaitTime;
        }

        public void StartRound()
        {
            mAuctionItemGUID = CSingleton<AuctionManager>.GetSingleton().GetCurAuctionItemGUID();
            // A GUID of 0 means there is no current item, so no round starts.
            if (mAuctionItemGUID == 0)
                return;
            mMaxBidCount = GetMaxBidCount();
            mCurBidCount = 0;
            mCurPrice = GetCurItemEvaluate();
            mIsCanUseSkill = true;
            StartBid();
            GlobalEvent.Dispatch(GlobalEventType.AUCTION_NEW_BID_ROUND);
        }

        /// <summary>
        /// Advances AuctionManager to the next selected item. After the last item AuctionManager
        /// switches to End and returns 0, so no round starts.
        /// </summary>
        public void NextRound()
        {
            mAuctionItemGUID = CSingleton<AuctionManager>.GetSingleton().NextAuctionItem();
            if (mAuctionItemGUID == 0)
                return;
            StartRound();
        }

        private void StartBid()
        {
            //预测出价时间
            mTimeToBid = GetCurBidNeedTime();
            mElapseTimeToBid = 0.0f;
            mIsBidding = true;
        }

        private void NextBid()
        {
            // Reached from OnUpdate after the closing countdown, or from TriggerSkill. When no
            // bids remain it sells the item instead of scheduling another bid.
            if (mCurBidCount >= mMaxBidCount)
            {
                //所有出价全部完成，进入成交环节
                Deal();
                return;
            }
            mCurBidCount++;

            mTimeToBid = GetCurBidNeedTime();
            mElapseTimeToBid = 0.0f;
            mIsBidding = true;
        }

        public string GetCurItemName()
        {
            ulong tmpItemGUID = CSingleton<AuctionManager>.GetSingleton().GetCurAuctionItemGUID();
            if (tmpItemGUID == 0)
                return "";
            var tmpInventory = CSingleton<Player>.GetSingleton().Inventory;
            if (!tmpInventory.ContainsKey(tmpItemGUID))
                return "";
            Item tmpItem = tmpInventory[tmpItemGUID];
            return RofManager.GetSingleton().GoodsTable.GetDataByID(tmpItem.ID).Name;
        }

        public string GetCurItemOrderDesc() 
        {
            ulong tmpItemGUID = CSingleton<AuctionManager>.GetSingleton().GetCurAuctionItemGUID();
            if (tmpItemGUID == 0)
                return "";
            var tmpInventory = CSingleton<Player>.GetSingleton().Inventory;
            if (!tmpInventory.ContainsKey(tmpItemGUID))
                return "";
            Item tmpItem = tmpInventory[tmpItemGUID];
            return CommonDefine.GoodsOrderDesc[tmpItem.Order];
        }

        /// <summary>
        /// Evaluation is the table price times the durability factor from TradeManager times the
        /// rarity factor from CommonDefine.GoodsOrderValue, truncated to int. Example: price 1000
        /// with factors 0.8 and 1.5 gives 1200.
        /// Returns -1 when there is no current item, the item is not in the inventory, or its goods
        /// row is missing.
        /// </summary>
        public int GetCurItemEvaluate()
        {
            ulong tmpItemGUID = CSingleton<AuctionManager>.GetSingleton().GetCurAuctionItemGUID();
            if (tmpItemGUID == 0)
                return -1;
            var tmpInventory = CSingleton<Player>.GetSingleton().Inventory;
            if (!tmpInventory.ContainsKey(tmpItemGUID))
                return -1;
            Item tmpItem = tmpInventory[tmpItemGUID];
            var tmpRowData = RofManager.GetSingleton().GoodsTable.GetDataByID(tmpItem.ID);
            if (tmpRowData == null)
                return -1;
            float tmpDurabilityPercent = CSingleton<TradeManager>.GetSingleton().GetGoodsStateValue(tmpItem.Durability);
            float tmpOrderPercent = CommonDefine.GoodsOrderValue[tmpItem.Order];
            return (int)(tmpRowData.Price * tmpDurabilityPercent * tmpOrderPercent);
        }

        public int GetCurPrice()
        {
            return mCurPrice;
        }

        public void TriggerSkill(int aIndex) 
        {
            if (aIndex != 0)
                return;//只支持0，抬高价格
            // mIsCanUseSkill is reset only by StartRound, so the skill works once per item.
            if (!mIsCanUseSkill)
                return;
            Debug.Log(string.Format("触发了技能{0}, 抬高价格", aIndex));
            mIsCanUseSkill = false;
            //价格增加估值的20%
            Bid(20);
            // The extra slot balances the count that NextBid adds, so the number of rival bids
            // left stays the same. Used during the closing countdown with count 5 and max 5, max
            // becomes 6 and count becomes 6, so the 5-second countdown restarts.
            mMaxBidCount += 1;

            NextBid();
            GlobalEvent.Dispatch(GlobalEventType.AUCTION_USE_SKILL, aIndex);
        }

        public bool CanUseSkill(int aIndex) 
        {
            if (aIndex != 0)
                return false;
            return mIsCanUseSkill;
        }

        public string GetCurBidName()
        {
            return mListBidName[mCurBidNameIndex];
        }

        private int GetMaxBidCount()
        {
            // Integer Random.Range excludes its upper bound, so the result is 5, 6 or 7.
            return UnityEngine.Random.Range(5, 8);
        }

        private float GetCurBidNeedTime()
        {
            // Waits grow with the bid count: 1-2 s for the first three bids, 2-3 s for the next
            // three, and 2-4 s after that.
            if (mCurBidCount < 3)
            {
                return UnityEngine.Random.Range(1.0f, 2.0f);
            }
            else if (mCurBidCount < 6)
            {
                return UnityEngine.Random.Range(2.0f, 3.0f);
            }
            else
            {
                return UnityEngine.Random.Range(2.0f, 4.0f);
            }
        }

        private void Bid(int aPercent=10)
        {
            mIsBidding = false;
            // Uses integer math: with an evaluation of 1234, the default 10% adds 1234 * 10 / 100
            // = 123.
            mCurPrice += GetCurItemEvaluate() * aPercent / 100;
            mCurBidNameIndex = GetBidName();
            GlobalEvent.Dispatch(GlobalEventType.AUCTION_BID, mCurPrice, GetCurBidName());
        }

        private int GetBidName()
        {
            // Leaves out the current bidder so two bids in a row never share a name; with four
            // names, one of the other three is picked.
            List<int> tmpIndexList = new List<int>();
            for (int i=0; i<mListBidName.Count; i++)
            {
                if (i != mCurBidNameIndex)
                    tmpIndexList.Add(i);
            }
            int tmpIndex = UnityEngine.Random.Range(0, tmpIndexList.Count);
            return tmpIndexList[tmpIndex];
        }

        private void Deal()
        {
            // Reached only from the closing countdown, where mIsBidding is already false. It sells
            // the item for mCurPrice, ends the item's skill and leaves moving on to the next item
            // to NextRound.
            mIsCanUseSkill = false;
            CSingleton<Player>.GetSingleton().Inventory.Remove(mAuctionItemGUID);
            CSingleton<Player>.GetSingleton().AddMoney(mCurPrice);
            string tmpFinalBidName = CSingleton<AuctionManager>.GetSingleton().GetFinalBidName();
            CSingleton<TUIManager>.GetSingleton().OpenUI("UIAuctionDeal", tmpFinalBidName, mCurPrice);

            GlobalEvent.Dispatch(GlobalEventType.AUCTION_DEAL);
        }
    }
}
