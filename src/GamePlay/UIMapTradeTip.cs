/*
 * A map prompt for one waiting customer, placed at a world position. It takes the customer table
 * ID, the position and the actor, in that order, as its parameters. Its slider fills with elapsed
 * time over CommonDefine.MaxTradeTime. Clicking the button starts the trade and pauses the map,
 * and TradeManager.EndFunc unpauses it.
 */
namespace GamePlay
{
    using TFramework;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIMapTradeTip : TUIBasePage
    {
        [UIItemRefFlag("Slider")]
        private Slider mSlider;
        [UIItemRefFlag("Button")]
        private Button mButton;
        private Vector3 mPosition;
        private int mCustomerTableID;
        private ActorGuKe mActor;
        private float mCurTime;

        protected override void OnInitialize(params object[] aParams)
        {
            mCustomerTableID = (int)aParams[0];
            mPosition = (Vector3)aParams[1];
            mActor = (ActorGuKe)aParams[2];
            this.transform.position = mPosition;
            mButton.onClick.AddListener(OnClickTrade);//绑定交易按钮的点击事件
        }
        public override void OnUpdate()
        {
            if (CSingleton<MapManager>.GetSingleton().GetPause())
            {
                return;
            }

            // Time only accumulates while the map is unpaused, so a trade in progress does not
            // advance the bar.
            mCurTime = mCurTime + Time.deltaTime;
            mSlider.value = mCurTime / CommonDefine.MaxTradeTime;
        }
        private void OnClickTrade()
        {
            CSingleton<TradeManager>.GetSingleton().StartFunc(mCustomerTableID, mActor);
            CSingleton<MapManager>.GetSingleton().SetPause(true);
        }
    }
}
