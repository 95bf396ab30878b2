/*
 * Unity entry object that owns the game-flow state machine. Start registers the Init, GameEnter
 * and GamePlay states and enters Init, and Update drives whichever state is current. Main-UI show
 * and hide calls are passed on only while GamePlay is active.
 */
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class Main : MBSingleton<Main>
    {
        //主摄像机
        public Camera MainCamera;
        //屏幕滑动速度
        public float ScrollScreenSpeed = 7.0f;
        //屏幕滑动偏移值
        public float ScrollOffset = 5.0f;

        public string DeviceID;
        private TFSM mFSM = new TFSM();

        /// <summary>
        /// ScrollOffset is recomputed from screen width, overriding the inspector value: a
        /// 1536-pixel-wide screen gives 1536 / 768 * 10 = 20. The states must be registered before
        /// SetState can switch to them.
        /// </summary>
        void Start()
        {
            //=======
            //设置
            //=======
            ScrollOffset = 1f * Screen.width / 768f * 10f;

            //=======
            //游戏状态配置
            //=======
            mFSM.RegisterState(new GameFlowFSMInit());
            mFSM.RegisterState(new GameFlowFSMGameEnter());
            mFSM.RegisterState(new GameFlowFSMGamePlay());
            mFSM.SetState((int)EGameFlowState.INIT);

            // Replaces any inspector-assigned camera with the object named Main Camera.
            MainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        }

        void Update()
        {
            mFSM.Update();
        }

        /// <summary>
        /// Play ends with the application: the current state exits, so GamePlay saves game time.
        /// </summary>
        void OnApplicationQuit()
        {
            mFSM.GetStateObj().OnExitState();
        }

        public void SetState(EGameFlowState aState)
        {
            mFSM.SetState((int)aState);
        }

        public void HideMainUI() 
        {
            TFSMStateBase tmpStateBase = mFSM.GetStateObj();
            // Other states return here, so the cast below is made only when the current state is
            // GamePlay.
            if (tmpStateBase.GetState() != (int)EGameFlowState.GAMEPLAY)
                return;
            GameFlowFSMGamePlay tmpObj = tmpStateBase as GameFlowFSMGamePlay;
            tmpObj.HideMainUI();
        }

        public void ShowMainUI() 
        {
            TFSMStateBase tmpStateBase = mFSM.GetStateObj();
            if (tmpStateBase.GetState() != (int)EGameFlowState.GAMEPLAY)
                return;
            GameFlowFSMGamePlay tmpObj = tmpStateBase as GameFlowFSMGamePlay;
            tmpObj.ShowMainUI();
        }

        public void QuitApp()
        {
            Application.Quit();
        }
    }
}
