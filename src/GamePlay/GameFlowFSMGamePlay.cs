/*
 * Game-flow state for the main screen. On entry it sets up the map and game clock, opens the main
 * UI, adds two employees and refills the inventory. Each frame it ticks the UI, map and clock, and
 * on exit it unregisters the main UI and saves game time.
 */
using TFramework;

namespace GamePlay
{
    public class GameFlowFSMGamePlay : TFSMStateBase
    {
        private TUIBasePage mUIMain;

        public GameFlowFSMGamePlay()
            : base((int)EGameFlowState.GAMEPLAY)
        {

        }

        public override void OnEnterState()
        {
            CSingleton<MapManager>.GetSingleton().Init();
            CSingleton<GameTimeManager>.GetSingleton().Init();

            // The page must be registered under this name before OpenUI can open it.
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIMain", "UI/Prefab/MainUI/ui_main");
            mUIMain = CSingleton<TUIManager>.GetSingleton().OpenUI("UIMain");
            CSingleton<Player>.GetSingleton().AddEmployee();
            CSingleton<Player>.GetSingleton().AddEmployee();

            CSingleton<AuctionManager>.GetSingleton().AddInventoryItem();
        }

        public override void OnUpdateState()
        {
            CSingleton<TUIManager>.GetSingleton().Update(); 

            CSingleton<MapManager>.GetSingleton().Update();
            CSingleton<GameTimeManager>.GetSingleton().Update();
        }

        public override void OnExitState()
        {
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIMain");
            CSingleton<GameTimeManager>.GetSingleton().SaveGameTime();
        }

        public void ShowMainUI()
        {
            // Does nothing until OnEnterState has opened the page; HideMainUI has the same guard.
            if (mUIMain == null)
                return;
            CSingleton<TUIManager>.GetSingleton().ShowUI(mUIMain);
        }

        public void HideMainUI()
        {
            if (mUIMain == null)
                return;
            CSingleton<TUIManager>.GetSingleton().HideUI(mUIMain);
        }
    }
}
