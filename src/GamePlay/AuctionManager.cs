/*
 * Singleton that holds the auction session. Start registers the auction pages, resets the state,
 * controller and selection, and opens the main auction page. Up to three inventory items are
 * picked with AddAuctionItems, and StartAuction switches to the Auction state and starts the first
 * round. NextAuctionItem walks the list until it runs out, then sets End and tears the session
 * down. The bidding itself lives in AuctionGoingCtrl, which reads the current item through
 * GetCurAuctionItemGUID.
 */
using System;
using System.Collections.Generic;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class AuctionManager : CSingleton<AuctionManager>
    {
        private TUIBasePage mUIAuctionMain;
        private EAuctionState mCurAuctionState;
        private List<ulong> mListAuctionItems;
        /// <summary>
        /// Position in mListAuctionItems of the item being sold.
        /// </summary>
        private int mCurAuctionIndex;

        private AuctionGoingCtrl mAuctionGoingCtrl;

        public AuctionManager()
        {
            mListAuctionItems = new List<ulong>();
            mAuctionGoingCtrl = new AuctionGoingCtrl();
        }

        public void Start()
        {
            // Pages are registered before OpenUI opens the main one; End unregisters them.
            RegisterUI();
            mCurAuctionState = EAuctionState.Ready;
            mAuctionGoingCtrl.Init();
            mListAuctionItems.Clear();
            mCurAuctionIndex = 0;
            mUIAuctionMain = CSingleton<TUIManager>.GetSingleton().OpenUI("UIAuctionMain");
        }

        public void AddInventoryItem()
        {
            // Replaces the whole inventory with one item of each goods ID from 1 to 7.
            CSingleton<Player>.GetSingleton().Inventory.Clear();
            for (int i=1; i<8; i++)
            {
                CSingleton<Player>.GetSingleton().AddItem(i, 0, 0);
            }
        }

        public void End()
        {
            if (mUIAuctionMain != null)
            {
                mUIAuctionMain.Close();
                mUIAuctionMain = null;
            }
            UnregisterUI();
            // Also lifts the map pause whenever the session ends.
            CSingleton<MapManager>.GetSingleton().SetPause(false);
        }

        public void OnUpdate()
        {
            mAuctionGoingCtrl.OnUpdate();
        }

        // ------------ 拍卖过程控制--------
        public EAuctionState GetCurAuctionState()
        {
            return mCurAuctionState;
        }

        public void SetCurAuctionState(EAuctionState aState)
        {
            mCurAuctionState = aState;
            // Every state change raises an event so listeners can refresh.
            GlobalEvent.Dispatch(GlobalEventType.AUCTION_STATE_CHANGE);
        }

        public List<ulong> GetAuctionItems()
        {
            return mListAuctionItems;
        }

        public void AddAuctionItems(ulong aItemGUID)
        {
            // The selection is capped at three; further calls are ignored and raise no event.
            if (mListAuctionItems.Count >= CommonDefine.AuctionOrderLimit)
                return;
            mListAuctionItems.Add(aItemGUID);
            GlobalEvent.Dispatch(GlobalEventType.AUCTION_SELECT_READY_ITEM);
        }

        public bool IsAuctionItem(ulong aItemGUID)
        {
            for (int i=0; i<mListAuctionItems.Count; i++)
            {
                if (mListAuctionItems[i] == aItemGUID)
                    return true;
            }
            return false;
        }

        public void StartAuction()
        {
            // Needs at least one selected item.
            if (mListAuctionItems.Count <= 0)
                return;
            SetCurAuctionState(EAuctionState.Auction);
            mAuctionGoingCtrl.StartRound();
        }

        // ----------- 拍卖出价部分逻辑 ---------
        public AuctionGoingCtrl GetAuctionGoingCtrl()
        {
            return mAuctionGoingCtrl;
        }

        public ulong GetCurAuctionItemGUID()
        {
            // A return of 0 stands for no item; AuctionGoingCtrl checks for it before starting a
            // round.
            if (mCurAuctionIndex < 0)
                return 0;
            if (mCurAuctionIndex >= mListAuctionItems.Count)
                return 0;
            return mListAuctionItems[mCurAuctionIndex];
        }

        public ulong NextAuctionItem()
        {
            // Example with two items: the index goes from 0 to 1 and the second GUID is returned.
            // The next call makes the index 2, sets End and closes the session.
            mCurAuctionIndex++;
            if (mCurAuctionIndex >= mListAuctionItems.Count)
            {
                //所有物品拍卖结束
                SetCurAuctionState(EAuctionState.End);
                End();
                return 0;
            }
            else
            {
                return mListAuctionItems[mCurAuctionIndex];
            }
        }

        public Sprite GetItemSprite(ulong aItemGUID)
        {
            var tmpInventory = CSingleton<Player>.GetSingleton().Inventory;
            // Returns null when the GUID is not in the inventory. Otherwise it returns the sprite
            // in the Goods atlas named by the goods row's Asset.
            if (!tmpInventory.ContainsKey(aItemGUID))
                return null;
            Item tmpItem = tmpInventory[aItemGUID];
            if (tmpItem == null)
                return null;
            var tmpGoodsTable = RofManager.GetSingleton().GoodsTable;
            var tmpRowData = tmpGoodsTable.GetDataByID(tmpItem.ID);
            return CSingleton<ResourcesManager>.GetSingleton().GetSpriteInAtlas(CommonDefine.AtlasName.Goods, tmpRowData.Asset);
        }

        public string GetFinalBidName()
        {
            // The winner is whichever bidder name the controller set last.
            return mAuctionGoingCtrl.GetCurBidName();
        }

        private void RegisterUI()
        {
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIAuctionMain", "UI/Prefab/Auction/ui_auction_main");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIAuctionReady", "UI/Prefab/Auction/ui_auction_ready");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIAuctionGoing", "UI/Prefab/Auction/ui_auction_going");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIAuctionDeal", "UI/Prefab/Auction/ui_auction_deal");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIAuctionEnd", "UI/Prefab/Auction/ui_auction_end");
        }

        private void UnregisterUI()
        {
            // Unregisters the pages in the reverse order of RegisterUI.
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIAuctionEnd");
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIAuctionDeal");
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIAuctionGoing");
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIAuctionReady");
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIAuctionMain");
        }
    }
}
