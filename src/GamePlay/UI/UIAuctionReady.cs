/*
 * Groups the queued-item slots and the inventory picker for the preparation phase. On clear it
 * calls their Dispose, so their event handlers and rows are released.
 */
using TFramework;

using UnityEngine;

namespace GamePlay.UI
{
    public class UIAuctionReady : TUIBasePage
    {
        [UIItemRefFlag("NodeReadyItems")]
        private UIAuctionReadyItems mAuctionReadyItems;
        [UIItemRefFlag( "NodeSelectOperate" )]
        private UIAuctionSelectReadyItems mAuctionSelectReadyItems;
        protected override void OnInitialize( params object[] aParams )
        {
        }
        public override void OnClear()
        {
            mAuctionReadyItems.Dispose();
            mAuctionSelectReadyItems.Dispose();
        }
    }
}
