/*
 * Game-flow state that starts the start-up manager on entry and ends it on exit, ticking the UI
 * manager every frame in between.
 */
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class GameFlowFSMGameEnter : TFSMStateBase
    {
        public GameFlowFSMGameEnter()
            : base((int)EGameFlowState.GAMEENTER)
        {

        }

        public override void OnEnterState()
        {
            CSingleton<GameStartManager>.GetSingleton().Start();
        }

        public override void OnUpdateState()
        {
            CSingleton<TUIManager>.GetSingleton().Update(); 
        }

        public override void OnExitState()
        {
            CSingleton<GameStartManager>.GetSingleton().End();
        }
    }
}
