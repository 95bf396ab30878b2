/*
 * Displays up to three slot icons for the items the AuctionManager has queued for sale, and
 * redraws them whenever the AUCTION_SELECT_READY_ITEM global event fires. The slots are built once
 * in OnInitialize. Dispose must be called to unsubscribe the event handler.
 */
using System.Collections.Generic;
using TFramework;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlay.UI
{
    public class UIAuctionReadyItems : TUIBaseElement
    {
        [UIItemRefFlag("NodeReadyItem1")]
        private GameObject mReadyItem1;
        [UIItemRefFlag("NodeReadyItem2")]
        private GameObject mReadyItem2;
        [UIItemRefFlag("NodeReadyItem3")]
        private GameObject mReadyItem3;
        /// <summary>
        /// Always holds exactly three entries, indexed 0 to 2 to match the three slot nodes.
        /// </summary>
        private List<UIReadyItem> mListUIItem;
        protected override void OnInitialize()
        {
            mListUIItem = new List<UIReadyItem>();
            mListUIItem.Add( new UIReadyItem( 0, mReadyItem1 ) );
            mListUIItem.Add( new UIReadyItem( 1, mReadyItem2 ) );
            mListUIItem.Add( new UIReadyItem( 2, mReadyItem3 ) );
            Refresh();
            GlobalEvent.Add( GlobalEventType.AUCTION_SELECT_READY_ITEM, OnEventSelectAuctionItem );
        }
        public void Dispose()
        {
            GlobalEvent.RemoveEvent( GlobalEventType.AUCTION_SELECT_READY_ITEM, OnEventSelectAuctionItem );
            mListUIItem.Clear();
        }
        public void Refresh()
        {
            RefreshItem();
        }
        private void RefreshItem()
        {
            List<ulong> tmpItems = CSingleton<AuctionManager>.GetSingleton().GetAuctionItems();
            // Fills slots in queue order: with 2 queued items, slot 2 is cleared, and items past
            // the third are never shown.
            for( int i = 0; i < 3; i++ )
            {
                if( i < tmpItems.Count )
                {
                    mListUIItem[i].SetSprite( CSingleton<AuctionManager>.GetSingleton().GetItemSprite( tmpItems[i] ) );
                }
                else
                {
                    mListUIItem[i].SetSprite( null );
                }
            }
        }
        private void OnEventSelectAuctionItem( object[] args )
        {
            RefreshItem();
        }
        private class UIReadyItem
        {
            private GameObject mRoot;
            private Image mImgItem;
            private int mIndex;
            public UIReadyItem( int aIndex, GameObject aNode )
            {
                mIndex = aIndex;
                mRoot = aNode;
                // Expects the icon Image on the node's first child.
                mImgItem = aNode.transform.GetChild( 0 ).GetComponent<Image>();
            }
            public void SetSprite( Sprite aSprite )
            {
                // A null sprite marks an empty slot and hides the icon instead of showing a blank
                // image.
                if( aSprite == null )
                {
                    mImgItem.gameObject.SetActive( false );
                    return;
                }
                mImgItem.sprite = aSprite;
                // Resizes the icon to the sprite's own pixel size, so item art of different sizes
                // is not stretched to one frame.
                mImgItem.SetNativeSize();
                mImgItem.gameObject.SetActive( true );
            }
        }
    }
}
