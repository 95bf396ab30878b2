/*
 * Announces the sale of a lot with the winning bidder's name and price, which are passed in when
 * the page opens. Closing it starts the next round of the ongoing auction.
 */
using TFramework;

using TMPro;
using UnityEngine.UI;

namespace GamePlay.UI
{
    public class UIAuctionDeal : TUIBasePage
    {
        [UIItemRefFlag("TextContent")]
        private TextMeshProUGUI mTextContent;
        [UIItemRefFlag("BtnClose")]
        private Button mBtnClose;

        private string mStrPersonName;
        private int mDealPrice;
        protected override void OnInitialize( params object[] aParams )
        {
            // Expects aParams[0] to be the name string and aParams[1] a boxed int; any other type
            // in the second slot throws on the cast.
            mStrPersonName = aParams[0] as string;
            mDealPrice = (int)aParams[1];
            mBtnClose.onClick.AddListener( OnBtnClose );
            Refresh();
        }
        public override void OnClear()
        {
            mBtnClose.onClick.RemoveAllListeners();
        }
        private void Refresh()
        {
            mTextContent.text = $"{mStrPersonName} 斥￥{mDealPrice}巨资拍下该物品！";
        }
        private void OnBtnClose()
        {
            Close();
            CSingleton<AuctionManager>.GetSingleton().GetAuctionGoingCtrl().NextRound();
        }
    }
}
