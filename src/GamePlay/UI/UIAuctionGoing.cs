/*
 * Drives the live bidding screen. Each frame it polls the AuctionGoingCtrl for the lot icon, the
 * current price, the bid countdown and whether the skill can be used, while global events push new
 * rounds and bids. A bid enlarges the price text, pops one of three price tips and sets a
 * two-second announcer line. A new round announces the starting price and reloads the lot details.
 * OnUpdate also ticks the three tip elements, which do not update themselves.
 */
using TFramework;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

namespace GamePlay.UI
{
    public class UIAuctionGoing : TUIBasePage
    {
        [UIItemRefFlag( "NodeSpeak" )]
        private GameObject mNodeSpeak;
        [UIItemRefFlag( "TextSpeakContent" )]
        private TextMeshProUGUI mTextSpeakContent;
        /// <summary>
        /// Seconds left before the announcer bubble hides; a value at or below zero means no timer
        /// is running.
        /// </summary>
        private float mSpeakShowTime;

        [UIItemRefFlag( "ImgAuctionItem" )]
        private Image mImgAuctionItem;
        [UIItemRefFlag( "TextItemName" )]
        private TextMeshProUGUI mTextItemName;
        [UIItemRefFlag( "TextOrder" )]
        private TextMeshProUGUI mTextItemOrder;
        [UIItemRefFlag( "TextEvaluate" )]
        private TextMeshProUGUI mTextEvaluate;
        [UIItemRefFlag( "TextCurPrice" )]
        private TextMeshProUGUI mTextCurPrice;
        /// <summary>
        /// Scale applied to the price text; it is set to 1.5 on each bid and eased back to 1 in
        /// Refresh.
        /// </summary>
        private Vector3 mCurPriceScale;
        [UIItemRefFlag( "ImgProgress" )]
        private Image mImgProgress;

        [UIItemRefFlag( "BtnSkill1" )]
        private Button mBtnSkill1;

        /// <summary>
        /// Bar colours for the three countdown bands chosen in RefreshProgressColor.
        /// </summary>
        private Color mProgressColorGreen = new Color( 93f / 255f, 203f / 255f, 163f / 255f );
        private Color mProgressColorYellow = new Color( 237f / 255f, 202f / 255f, 94f / 255f );
        private Color mProgressColorRed = new Color( 237f / 255f, 94f / 255f, 94f / 255f );

        [UIItemRefFlag( "NodeBid1" )]
        private UIAuctionBidTips mBidTips1;
        [UIItemRefFlag( "NodeBid2" )]
        private UIAuctionBidTips mBidTips2;
        [UIItemRefFlag( "NodeBid3" )]
        private UIAuctionBidTips mBidTips3;
        /// <summary>
        /// The tip used for the most recent bid, kept so that the next bid pops a different one.
        /// </summary>
        private UIAuctionBidTips mLastBidTips;
        protected override void OnInitialize( params object[] aParams )
        {
            mBtnSkill1.onClick.AddListener( OnBtnSkill1 );
            mCurPriceScale = Vector3.one;
            Refresh();
            RefreshAuctionItemInfo();
            RefreshSpeakContent( "" );
            // RefreshSpeakContent already sets -1 for empty text; both calls leave the timer idle.
            mSpeakShowTime = -1f;
            mLastBidTips = null;
            GlobalEvent.Add( GlobalEventType.AUCTION_NEW_BID_ROUND, OnEventNewBidRound );
            GlobalEvent.Add( GlobalEventType.AUCTION_BID, OnEventBid );
        }
        public override void OnClear()
        {
            GlobalEvent.RemoveEvent( GlobalEventType.AUCTION_BID, OnEventBid );
            GlobalEvent.RemoveEvent( GlobalEventType.AUCTION_NEW_BID_ROUND, OnEventNewBidRound );
            mBtnSkill1.onClick.RemoveAllListeners();
            mBidTips1.Dispose();
            mBidTips2.Dispose();
            mBidTips3.Dispose();
        }
        public override void OnUpdate()
        {
            Refresh();
            UpdateSpeakShowTime();
            mBidTips1.OnUpdate();
            mBidTips2.OnUpdate();
            mBidTips3.OnUpdate();
        }
        private void UpdateSpeakShowTime()
        {
            // Nothing to count while idle, so the bubble is hidden only once, on the frame the
            // timer crosses zero.
            if( mSpeakShowTime <= 0f )
                return;
            mSpeakShowTime -= Time.deltaTime;
            if( mSpeakShowTime <= 0f )
            {
                mNodeSpeak.SetActive( false );
            }
        }
        private void Refresh()
        {
            RefreshAuctionItemIcon();
            RefreshCurPrice();
            RefreshProgress();
            RefreshSkillBtn();
            // Eases the scale down by one unit per second, so from 1.5 it reaches 1 after about
            // half a second; RefreshCurPrice applies the new value on its next call.
            if( mCurPriceScale.x <= 1f )
                return;
            mCurPriceScale.x -= Time.deltaTime;
            mCurPriceScale.y -= Time.deltaTime;
            if( mCurPriceScale.x < 1f )
            {
                mCurPriceScale.x = 1f;
                mCurPriceScale.y = 1f;
            }
        }
        private void RefreshSpeakContent( string aContent )
        {
            // Empty or null text hides the bubble and stops the timer, instead of showing an empty
            // bubble.
            if( string.IsNullOrEmpty( aContent ) )
            {
                mSpeakShowTime = -1f;
                mNodeSpeak.SetActive( false );
                return;
            }
            mTextSpeakContent.text = aContent;
            mNodeSpeak.SetActive( true );
            // Each new line restarts the two-second display and replaces any line still shown.
            mSpeakShowTime = 2f;
        }
        private void RefreshAuctionItemInfo()
        {
            AuctionGoingCtrl ctrl = CSingleton<AuctionManager>.GetSingleton().GetAuctionGoingCtrl();
            string strItemName = ctrl.GetCurItemName();
            mTextItemName.text = strItemName;
            string strOrderDesc = ctrl.GetCurItemOrderDesc();
            mTextItemOrder.text = "稀有度：" + strOrderDesc;
            int iEvaluate = ctrl.GetCurItemEvaluate();
            mTextEvaluate.text = $"估价：{iEvaluate}";
        }
        private void RefreshCurPrice()
        {
            int iCurPrice = CSingleton<AuctionManager>.GetSingleton().GetAuctionGoingCtrl().GetCurPrice();
            mTextCurPrice.text = $"现价：{iCurPrice}";
            mTextCurPrice.transform.localScale = mCurPriceScale;
        }
        private void RefreshAuctionItemIcon()
        {
            ulong guid = CSingleton<AuctionManager>.GetSingleton().GetCurAuctionItemGUID();
            // Hides the icon when the GUID is 0 or the item has no sprite.
            if( guid == 0 )
            {
                mImgAuctionItem.gameObject.SetActive( false );
                return;
            }
            Sprite sp = CSingleton<AuctionManager>.GetSingleton().GetItemSprite( guid );
            if( sp == null )
            {
                mImgAuctionItem.gameObject.SetActive( false );
                return;
            }
            mImgAuctionItem.sprite = sp;
            mImgAuctionItem.SetNativeSize();
            mImgAuctionItem.gameObject.SetActive( true );
        }
        private void RefreshProgress()
        {
            // Clamped at 1 so the fill amount 1 - progress never drops below zero; for example,
            // progress 0.3 gives a bar that is 70% full and green.
            float progress = CSingleton<AuctionManager>.GetSingleton().GetAuctionGoingCtrl().GetCurBidProgress();
            if( progress > 1.0f )
            {
                progress = 1.0f;
            }
            RefreshProgressColor( progress );
            mImgProgress.fillAmount = 1f - progress;
        }
        private void RefreshProgressColor( float aProgress )
        {
            // Bands: below 0.5 is green, 0.5 up to 0.8 is yellow, and 0.8 and above is red; for
            // example, 0.65 is yellow.
            if( aProgress < 0.5f )
            {
                mImgProgress.color = mProgressColorGreen;
                return;
            }
            if( aProgress < 0.8f )
            {
                mImgProgress.color = mProgressColorYellow;
                return;
            }
            mImgProgress.color = mProgressColorRed;
        }
        private void RefreshSkillBtn()
        {
            // Polled every frame, so the button enables as soon as skill 0 becomes usable.
            mBtnSkill1.interactable = CSingleton<AuctionManager>.GetSingleton().GetAuctionGoingCtrl().CanUseSkill( 0 );
        }
        private void OnBtnSkill1()
        {
            CSingleton<AuctionManager>.GetSingleton().GetAuctionGoingCtrl().TriggerSkill( 0 );
        }
        private void OnEventNewBidRound( object[] args )
        {
            int iBasePrice = CSingleton<AuctionManager>.GetSingleton().GetAuctionGoingCtrl().GetCurItemEvaluate();
            RefreshSpeakContent( $"此件拍卖品的起拍价格为{iBasePrice}，下面请开始竞拍" );
            RefreshAuctionItemInfo();
        }
        private void OnEventBid( object[] args )
        {
            // Expects args[0] to be the price as a boxed int and args[1] the bidder's name; a
            // price that is not an int throws.
            int price = (int)args[0];
            string strName = args[1] as string;
            mCurPriceScale.x = 1.5f;
            mCurPriceScale.y = 1.5f;
            ShowBidTips( price );
            RefreshSpeakContent( $"{strName} 出价 {price} ,有没有人出更高的价格!!!" );
        }
        private void ShowBidTips( int aPrice )
        {
            // Picks only tips that are hidden and are not the last one used, so consecutive bids
            // appear in different spots.
            List<UIAuctionBidTips> tmpList = new List<UIAuctionBidTips>();
            if( mBidTips1 != mLastBidTips && !mBidTips1.IsShow() )
            {
                tmpList.Add( mBidTips1 );
            }
            if( mBidTips2 != mLastBidTips && !mBidTips2.IsShow() )
            {
                tmpList.Add( mBidTips2 );
            }
            if( mBidTips3 != mLastBidTips && !mBidTips3.IsShow() )
            {
                tmpList.Add( mBidTips3 );
            }
            // If every tip is busy, or only the last-used one is free, this bid gets no pop-up.
            if( tmpList.Count <= 0 )
                return;
            // Random.Range with int bounds excludes the maximum, so the index always falls inside
            // tmpList.
            int randomIndex = Random.Range( 0, tmpList.Count );
            mLastBidTips = tmpList[randomIndex];
            mLastBidTips.ShowTips( aPrice.ToString() );
        }
    }
}
