/*
 * Hosts the auction screen. It ticks AuctionManager every frame and swaps a child page to match
 * the auction state: it opens UIAuctionReady or UIAuctionGoing and closes whichever page was open
 * before. The swap runs at start and on every AUCTION_STATE_CHANGE event. OnClear unsubscribes
 * from the event and closes the child page.
 */
using TFramework;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlay.UI
{
    public class UIAuctionMain : TUIBasePage
    {
        [UIItemRefFlag( "BtnGoBack" )]
        private Button mBtnGoBack;
        [UIItemRefFlag( "UICurrencyQiYun" )]
        private UIElementCurrencyTopBar mTopQiYun;
        [UIItemRefFlag( "UICurrencyMoney" )]
        private UIElementCurrencyTopBar mTopMoney;

        /// <summary>
        /// The child page opened for the current state, or null when none is open.
        /// </summary>
        private TUIBasePage mUISubPage;
        protected override void OnInitialize( params object[] aParams )
        {
            mBtnGoBack.onClick.AddListener( OnBtnGoBack );
            mTopQiYun.SetData( ECurrencyType.QIYUN );
            mTopMoney.SetData( ECurrencyType.MONEY );
            Refresh();
            GlobalEvent.Add( GlobalEventType.AUCTION_STATE_CHANGE, OnEventAuctionStateUpdate );
        }
        public override void OnClear()
        {
            GlobalEvent.RemoveEvent( GlobalEventType.AUCTION_STATE_CHANGE, OnEventAuctionStateUpdate );
            mBtnGoBack.onClick.RemoveAllListeners();
            if( mUISubPage != null )
            {
                mUISubPage.Close();
                mUISubPage = null;
            }
        }
        public override void OnUpdate()
        {
            // The manager is only advanced while this page is open and updating.
            CSingleton<AuctionManager>.GetSingleton().OnUpdate();
        }
        private void Refresh()
        {
            UpdateAuctionState();
        }
        private void UpdateAuctionState()
        {
            // Closes the old child first, so two state pages are never open together; this happens
            // even when the state has not changed.
            if( mUISubPage != null )
            {
                mUISubPage.Close();
                mUISubPage = null;
            }
            switch( CSingleton<AuctionManager>.GetSingleton().GetCurAuctionState() )
            {
                case EAuctionState.Ready:
                    mUISubPage = CSingleton<TUIManager>.GetSingleton().OpenUI( "UIAuctionReady" );
                    break;
                case EAuctionState.Auction:
                    mUISubPage = CSingleton<TUIManager>.GetSingleton().OpenUI( "UIAuctionGoing" );
                    break;
                // End opens no child page, so after the close above none is shown.
                case EAuctionState.End:
                    break;
                default:
                    break;
            }
        }
        private void OnBtnGoBack()
        {
            CSingleton<AuctionManager>.GetSingleton().End();
        }
        private void OnEventAuctionStateUpdate( object[] args )
        {
            UpdateAuctionState();
        }
    }
}
