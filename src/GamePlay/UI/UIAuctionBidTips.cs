/*
 * Shows a bid price pop-up that starts at double size, shrinks back to normal and hides itself
 * after 1.5 seconds. ShowTips restarts it, and the owner must call OnUpdate every frame, because
 * the element does no ticking of its own.
 */
using TFramework;
using UnityEngine;
using TMPro;

namespace GamePlay.UI
{
    public class UIAuctionBidTips : TUIBaseElement
    {
        [UIItemRefFlag("TextBidPrice")]
        private TextMeshProUGUI mTextBidPrice;
        private bool mIsShow;
        private float mShowElapseTime;
        private Vector3 mCurScale;
        protected override void OnInitialize()
        {
            mIsShow = false;
            mShowElapseTime = 0f;
            mCurScale = Vector3.one;
            gameObject.SetActive( false );
        }
        public void Dispose()
        {
            gameObject.SetActive( false );
        }
        public void OnUpdate()
        {
            if( !mIsShow )
                return;
            mShowElapseTime += Time.deltaTime;
            // Once past 1.5 seconds the tip hides and IsShow turns false, which frees it for the
            // next bid.
            if( mShowElapseTime > 1.5f )
            {
                mIsShow = false;
                gameObject.SetActive( false );
                return;
            }
            // Shrinks at 3 units per second, so from 2 it reaches 1 after about 0.33 seconds and
            // then holds there until the tip hides.
            mCurScale.x -= Time.deltaTime * 3f;
            mCurScale.y -= Time.deltaTime * 3f;
            if( mCurScale.x <= 1f )
            {
                mCurScale.x = 1f;
                mCurScale.y = 1f;
            }
            transform.localScale = mCurScale;
        }
        public bool IsShow()
        {
            return mIsShow;
        }
        public void ShowTips( string aContent )
        {
            mTextBidPrice.text = aContent;
            mIsShow = true;
            mShowElapseTime = 0f;
            mCurScale.x = 2f;
            mCurScale.y = 2f;
            gameObject.SetActive( true );
        }
    }
}
