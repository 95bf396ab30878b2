/*
 * Waits one second after opening, then calls AuctionManager.End exactly once; the mIsEnd flag
 * stops later frames from calling it again.
 */
using TFramework;

using UnityEngine;

namespace GamePlay.UI
{
    public class UIAuctionEnd : TUIBasePage
    {
        private bool mIsEnd;
        private float mElapseTime;
        private float mEndTimeOut;
        protected override void OnInitialize( params object[] aParams )
        {
            mIsEnd = false;
            mElapseTime = 0f;
            mEndTimeOut = 1f;
        }
        public override void OnUpdate()
        {
            if( mIsEnd )
                return;
            mElapseTime += Time.deltaTime;
            // With mEndTimeOut at 1, End runs on the first frame whose total elapsed time reaches
            // one second.
            if( mElapseTime < mEndTimeOut )
                return;
            mIsEnd = true;
            DoEnd();
        }
        private void DoEnd()
        {
            CSingleton<AuctionManager>.GetSingleton().End();
        }
    }
}
