using ByteDance.Union;
using ByteDance.Union.LGSDKDevKit;
using ByteDance.Union.PersonalPrivacySetting;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class SDKManager : CSingleton<SDKManager>
    {
        private LGAbsRealName mRealName = GetRealNameObj();
        private IPersonalPrivacySetting mPersonalPrivacyService = GetPersonalPrivacyService();
        #region 获取对象
        private static LGAbsRealName GetRealNameObj()
        {
#if UNITY_ANDROID
            return new LGAndroidRealName();
#elif UNITY_IPHONE
            return new LGIOSRealName();
#else
            return null;
#endif
        }
        private static IPersonalPrivacySetting GetPersonalPrivacyService()
        {
#if UNITY_ANDROID
            return new LGAndroidPersonalPrivacySetting();
#elif UNITY_IPHONE
            return new LGIOSPersonalPrivacySetting();
#else
            return null;
#endif
        }
        #endregion
        #region SDK初始化
        /// <summary>
        /// 初始化SDK
        /// </summary>
        public void InitSDK()
        {
            LGSDKCore.Init(InitSuccess, InitFail);
        }
        #endregion
        #region SDK初始化 回调
        private void InitSuccess(LGInitSuccessInfo initSuccessInfo)
        {
            Debug.Log($"sdk 初始化成功!!! 设备ID:{initSuccessInfo.DeviceID}");
            Main.GetSingleton().DeviceID = initSuccessInfo.DeviceID;
            Main.GetSingleton().SetState(EGameFlowState.GAMEENTER);
        }

        private void InitFail(int code, string message)
        {
            Debug.Log($"sdk 初始化失败!!! code:{code} message:{message}");
            TUIHelper.ShowDialog("初始化失败！ 请确保网络连接正常后重启游戏！！！", () =>
            {
                Main.GetSingleton().QuitApp();
            });
            
        }
        #endregion

        public void SetRealNameCallback()
        {
            LGAbsRealName.AntiAddictionCallback = ()=>
            {
                Debug.Log("绑定防沉迷弹窗已自动弹出，游戏可关闭应用");
                TUIHelper.ShowDialog("防沉迷系统检测到您已经超出了国家规定的游玩时间，点击确定退出游戏！", () =>
                {
                    Main.GetSingleton().QuitApp();
                });
            };
            LGAbsRealName.GlobalRealNameSuccessCallback = (isAdult, rewardInfo) =>
            {
                Debug.Log($"绑定实名认证成功! isAdult:{isAdult} {(object)rewardInfo ?? string.Empty}");
                TUIHelper.ShowTips($"实名认证成功");
                FetchDeviceRealName();
            };
            LGAbsRealName.GlobalRealNameFailCallback = (errorCode, errorMessage) =>
            {
                string strShow = $"绑定实名认证失败! 错误码:{errorCode} 消息:{errorMessage}";
                Debug.Log(strShow);
                TUIHelper.ShowTips(strShow);
                TUIHelper.ShowDialog("实名认证失败，点击确定退出游戏！", () =>
                {
                    Main.GetSingleton().QuitApp();
                });
            };
        }

        public void FetchDeviceRealName()
        {
            mRealName.FetchDeviceRealName(
                (isAdult, isRealNameVerified) =>
                {
                    Debug.Log($"已成功认证 是否成年:{isAdult} 是否实名：{isRealNameVerified}");
                    if (isRealNameVerified)
                    {
                        GameStartManager.GetSingleton().PlayGame();
                    }
                },
                (errorCode, errorMessage) =>
                {
                    string str = $"认证失败 错误码：{errorCode} 消息:{errorMessage}";
                    TUIHelper.ShowDialog("实名认证失败，点击确定退出游戏！", () =>
                    {
                        Main.GetSingleton().QuitApp();
                    });
                });
        }

        public void SetPrivacyServiceCallback()
        {
            mPersonalPrivacyService.OnShow = () =>
            {
                TUIHelper.ShowTips("个保法页面显示！！！");
            };
            mPersonalPrivacyService.OnClose = () =>
            {
                TUIHelper.ShowTips("个保法页面隐藏!!!");
            };
        }
        public void OpenPersonalPrivacySettingsWindow()
        {
            mPersonalPrivacyService.OpenPersonalPrivacySettingsWindow();
        }

        public void OpenAgeLevelWnd()
        {
            DevKitBaseService.FetchAgeLimitTips();
        }
        public void OpenUserProtocolWnd()
        {
            DevKitBaseService.OpenUserProtocol();
        }
        public void OpenPrivacyProtocolWnd()
        {
            DevKitBaseService.OpenPrivacyProtocol();
        }
        public void OpenIdentifyProtocol()
        {
            DevKitBaseService.OpenIdentifyProtocol();
        }
    }
}
