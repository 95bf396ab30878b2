/*
 * Lists the player's inventory items that are not already queued for auction as clickable icons in
 * a scroll view. Clicking one asks AuctionManager to queue it, and the Start button begins the
 * auction. Any AUCTION_SELECT_READY_ITEM event rebuilds the whole list, so a queued item drops out
 * of it. Rows are cloned from a hidden template and destroyed on each rebuild and in Dispose.
 */
using TFramework;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GamePlay.UI
{
    public class UIAuctionSelectReadyItems : TUIBaseElement
    {
        [UIItemRefFlag("BtnStart")]
        private Button mBtnStart;
        [UIItemRefFlag("InventoryItemTemp")]
        private GameObject mItemTemp;
        [UIItemRefFlag("SVSelectItem")]
        private GameObject mNodeSVRoot;
        private Transform mNodeItemsContentRoot;
        protected override void OnInitialize()
        {
            // The template stays hidden and is only used as the clone source for rows.
            mItemTemp.SetActive( false );
            mBtnStart.onClick.AddListener( OnBtnStart );
            // Assumes the content transform is the first child of the scroll view's first child.
            mNodeItemsContentRoot = mNodeSVRoot.transform.GetChild( 0 ).GetChild( 0 );
            mListSVItem.Clear();
            Refresh();
            GlobalEvent.Add( GlobalEventType.AUCTION_SELECT_READY_ITEM, OnEventSelectAuctionItem );
        }
        public void Dispose()
        {
            GlobalEvent.RemoveEvent( GlobalEventType.AUCTION_SELECT_READY_ITEM, OnEventSelectAuctionItem );
            mBtnStart.onClick.RemoveAllListeners();
            for( int i = 0; i < mListSVItem.Count; i++ )
            {
                mListSVItem[i].Dispose();
            }
        }
        public void OnBtnStart()
        {
            CSingleton<AuctionManager>.GetSingleton().StartAuction();
        }
        private void Refresh()
        {
            RefreshSVItems();
        }
        private void RefreshSVItems()
        {
            // Destroys every previous row before rebuilding, so the list never holds duplicates.
            for( int i = 0; i < mListSVItem.Count; i++ )
            {
                mListSVItem[i].Dispose();
            }
            mListSVItem.Clear();
            List<ulong> tmpItems = new List<ulong>();
            // Inventory keys are the item GUIDs; items that IsAuctionItem reports as queued are
            // left out.
            foreach( var item in CSingleton<Player>.GetSingleton().Inventory )
            {
                if( !CSingleton<AuctionManager>.GetSingleton().IsAuctionItem( item.Key ) )
                {
                    tmpItems.Add( item.Key );
                }
            }
            for( int i = 0; i < tmpItems.Count; i++ )
            {
                GameObject go = GameObject.Instantiate<GameObject>( mItemTemp );
                go.SetActive( true );
                UISVItem sv = new UISVItem( go, tmpItems[i] );
                // Passing false keeps the template's local layout values instead of its world
                // position.
                sv.SetParent( mNodeItemsContentRoot );
                mListSVItem.Add( sv );
            }
        }
        private void OnEventSelectAuctionItem( object[] args )
        {
            RefreshSVItems();
        }
        List<UISVItem> mListSVItem = new List<UISVItem>();
        private class UISVItem
        {
            private GameObject mRoot;
            private Image mImgItem;
            private Button mBtnItem;
            private ulong mItemGUID;
            public UISVItem( GameObject aNode, ulong aItemGUID )
            {
                mRoot = aNode;
                mItemGUID = aItemGUID;
                mBtnItem = mRoot.GetComponent<Button>();
                mImgItem = mRoot.transform.GetChild( 0 ).GetComponent<Image>();
                mImgItem.sprite = CSingleton<AuctionManager>.GetSingleton().GetItemSprite( mItemGUID );
                mBtnItem.onClick.AddListener( OnBtnItem );
            }
            public void Dispose()
            {
                // Detaches first so the row leaves the layout at once, since Destroy only takes
                // effect at the end of the frame.
                mRoot.transform.SetParent( null );
                mBtnItem.onClick.RemoveAllListeners();
                GameObject.Destroy( mRoot );
            }
            public void SetParent( Transform aParent )
            {
                mRoot.transform.SetParent( aParent, false );
            }
            private void OnBtnItem()
            {
                // Only asks the manager to queue the item; this list changes only when the
                // AUCTION_SELECT_READY_ITEM event arrives, not here.
                CSingleton<AuctionManager>.GetSingleton().AddAuctionItems( mItemGUID );
            }
        }
    }
}
