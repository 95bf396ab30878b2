/*
 * Drives the start screen. Start registers and opens its UI with the agreement flag set to true,
 * and the UI's links open the SDKManager pages. PlayGame moves the game to GAMEPLAY only while
 * that flag is true.
 */
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class GameStartManager : CSingleton<GameStartManager>
    {
        /// <summary>
        /// The setter discards its value; change the flag through SetAgreeProtocolValue.
        /// </summary>
        public bool IsAgreeProtocol { get { return mIsAgreeProtocol; } set { } }

        private TUIBasePage mUIStart;
        private bool mIsAgreeProtocol;

        public void Start()
        {
            mIsAgreeProtocol = true;
            TUIManager.GetSingleton().RegisterUI("UIStart", "UI/Prefab/MainUI/ui_start");
            mUIStart = TUIManager.GetSingleton().OpenUI("UIStart");
        }

        public void End()
        {
            // With no open page, only the unregister runs.
            if (mUIStart != null)
            {
                mUIStart.Close();
                mUIStart = null;
            }
            TUIManager.GetSingleton().UnRegisterUI("UIStart");
        }

        public void SetAgreeProtocolValue(bool aAgree)
        {
            mIsAgreeProtocol = aAgree;
        }
        
        public void PlayGame()
        {
            // SDKManager also calls this after a verified real-name fetch, so a withdrawn
            // agreement blocks play there too and shows a tip instead.
            if (!mIsAgreeProtocol)
            {
                TUIHelper.ShowTips("请仔细阅读用户隐私协议条款，同意后再开始游戏");
                return;
            }
            Main.GetSingleton().SetState(EGameFlowState.GAMEPLAY);
        }

        public void OpenAgeLevel()
        {
            Debug.Log("打开适龄界面");
            SDKManager.GetSingleton().OpenAgeLevelWnd();
        }

        public void OpenUserProtocol()
        {
            Debug.Log("打开用户协议");
            SDKManager.GetSingleton().OpenUserProtocolWnd();
        }

        public void OpenPrivacyProtocol()
        {
            Debug.Log("打开隐私协议");
            SDKManager.GetSingleton().OpenPrivacyProtocolWnd();
        }
    }
}
