/*
 * Runs the start screen from per-frame timers in OnUpdate. A health notice stays fully visible for
 * five seconds, then fades out and reveals the play button and the protocol area. A real-name
 * fetch is sent to SDKManager once, three seconds after the page opens. Five taps on a device
 * button, each within half a second of the last, show the device ID. GameStartManager holds the
 * protocol consent, and this page only toggles it and mirrors it in a check mark.
 */
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlay.UI
{
    public class UIStart : TUIBasePage
    {
        [UIItemRefFlag("NodeHealthAdvice")]
        private GameObject mNodeHealthAdvice;
        /// <summary>
        /// The CanvasGroup on the notice node, fetched in OnInitialize before ShowHealthAdvice
        /// needs it; its alpha drives the fade.
        /// </summary>
        private CanvasGroup mNodeHealthCG;
        private bool mIsHealthAdviceAlive;
        private float mHealthAdviceAliveTime;

        [UIItemRefFlag("BtnAgeLevel")]
        private Button mBtnAgeLevel;
        [UIItemRefFlag("BtnPlayGame")]
        private Button mBtnPlayGame;
        [UIItemRefFlag("NodeProtocol")]
        private GameObject mNodeProtocol;
        [UIItemRefFlag("BtnAgreeProtocol")]
        private Button mBtnAgreeProtocol;
        [UIItemRefFlag("ImgAgreeProtocolSelect")]
        private GameObject mImgAgreeProtocolSelect;
        [UIItemRefFlag("BtnUserProtocol")]
        private Button mBtnUserProtocol;
        [UIItemRefFlag("BtnPrivacyProtocol")]
        private Button mBtnPrivacyProtocol;
        [UIItemRefFlag("BtnDeviceID")]
        private Button mBtnDevice;
        [UIItemRefFlag("NodeDeviceID")]
        private GameObject mNodeDevice;
        [UIItemRefFlag("TextDeviceID")]
        private TextMeshProUGUI mTextDeviceID;

        /// <summary>
        /// Once this is true the device ID stays shown, and both the tap handler and the tap timer
        /// do nothing.
        /// </summary>
        private bool mIsShowDeviceID;
        private int mTouchNum;
        private float mTouchIntervalTime;

        private float mRealNameDelayTime;
        /// <summary>
        /// Set when the fetch is made, so DelayRealNameCheck calls SDKManager only once per page
        /// initialization.
        /// </summary>
        private bool mIsRealNameFeach;

        protected override void OnInitialize(params object[] aParams)
        {
            mNodeHealthCG = mNodeHealthAdvice.GetComponent<CanvasGroup>();
            ShowHealthAdvice();

            mNodeDevice.SetActive(false);
            mIsShowDeviceID = false;
            mTouchNum = 0;
            mTouchIntervalTime = 0f;

            mBtnAgeLevel.onClick.AddListener(OnBtnAgeLevel);
            mBtnPlayGame.onClick.AddListener(OnBtnPlayGame);
            mBtnAgreeProtocol.onClick.AddListener(OnBtnAgreeProtocol);
            mBtnUserProtocol.onClick.AddListener(OnBtnUserProtocol);
            mBtnPrivacyProtocol.onClick.AddListener(OnBtnPrivacyProtocol);
            mBtnDevice.onClick.AddListener(OnBtnDeviceID);
            UpdateProtocolSelectPic();

            mRealNameDelayTime = 0f;
            mIsRealNameFeach = false;
        }

        public override void OnClear()
        {
            mBtnDevice.onClick.RemoveAllListeners();
            mBtnPrivacyProtocol.onClick.RemoveAllListeners();
            mBtnUserProtocol.onClick.RemoveAllListeners();
            mBtnAgreeProtocol.onClick.RemoveAllListeners();
            mBtnAgeLevel.onClick.RemoveAllListeners();
            mBtnPlayGame.onClick.RemoveAllListeners();
        }

        public override void OnUpdate()
        {
            UpdateHealthNode();
            UpdateTouchNum();
            DelayRealNameCheck();
        }

        private void DelayRealNameCheck()
        {
            if (mIsRealNameFeach)
                return;

            // Time accumulates only until the fetch is made; at 60 frames per second the call
            // happens on about the 180th frame.
            mRealNameDelayTime += Time.deltaTime;
            if (mRealNameDelayTime < 3f)
                return;

            mIsRealNameFeach = true;
            CSingleton<SDKManager>.GetSingleton().FetchDeviceRealName();
        }

        private void UpdateTouchNum()
        {
            if (mIsShowDeviceID)
            {
                return;
            }

            // No timer runs until the first tap. Each tap resets mTouchIntervalTime, so a pending
            // count is dropped once 0.5 seconds pass with no tap.
            if (mTouchNum <= 0)
            {
                return;
            }

            mTouchIntervalTime += Time.deltaTime;
            if (mTouchIntervalTime < 0.5f)
            {
                return;
            }

            mTouchNum = 0;
        }

        private void ShowHealthAdvice()
        {
            mNodeHealthAdvice.SetActive(true);
            mNodeHealthCG.alpha = 1f;
            mIsHealthAdviceAlive = true;
            mHealthAdviceAliveTime = 0f;
            // The play and protocol controls stay hidden while the notice shows, so the game
            // cannot be started before the notice finishes.
            mBtnPlayGame.gameObject.SetActive(false);
            mNodeProtocol.SetActive(false);
        }

        private void HideHealthAdvice()
        {
            mIsHealthAdviceAlive = false;
            mNodeHealthAdvice.SetActive(false);
            mBtnPlayGame.gameObject.SetActive(true);
            mNodeProtocol.SetActive(true);
        }

        private void UpdateHealthNode()
        {
            if (mIsHealthAdviceAlive == false)
            {
                return;
            }
            mHealthAdviceAliveTime += Time.deltaTime;
            if (mHealthAdviceAliveTime < 5f)
                return;

            // Fades at one alpha unit per second. After the 5-second hold, the notice hides about
            // 0.95 seconds later, when alpha reaches 0.05 or less, for about six seconds in total.
            mNodeHealthCG.alpha -= Time.deltaTime * 1f;
            if (mNodeHealthCG.alpha > 0.05f)
                return;

            HideHealthAdvice();
        }

        private void UpdateProtocolSelectPic()
        {
            bool isAgree = CSingleton<GameStartManager>.GetSingleton().IsAgreeProtocol;
            mImgAgreeProtocolSelect.SetActive(isAgree);
        }

        private void OnBtnAgeLevel()
        {
            CSingleton<GameStartManager>.GetSingleton().OpenAgeLevel();
        }

        private void OnBtnPlayGame()
        {
            CSingleton<GameStartManager>.GetSingleton().PlayGame();
        }

        /// <summary>
        /// Flips the stored consent, then redraws the check mark from the stored value rather than
        /// from the local flip.
        /// </summary>
        private void OnBtnAgreeProtocol()
        {
            bool isAgree = CSingleton<GameStartManager>.GetSingleton().IsAgreeProtocol;
            CSingleton<GameStartManager>.GetSingleton().SetAgreeProtocolValue(!isAgree);
            UpdateProtocolSelectPic();
        }

        private void OnBtnUserProtocol()
        {
            CSingleton<GameStartManager>.GetSingleton().OpenUserProtocol();
        }

        private void OnBtnPrivacyProtocol()
        {
            CSingleton<GameStartManager>.GetSingleton().OpenPrivacyProtocol();
        }

        private void OnBtnDeviceID()
        {
            if (mIsShowDeviceID)
            {
                return;
            }

            // Each tap restarts the half-second window. Taps at 0, 0.3, 0.6, 0.9 and 1.2 seconds
            // reveal the ID on the fifth, while a gap of 0.6 seconds clears the count before the
            // next tap.
            mTouchNum++;
            mTouchIntervalTime = 0f;
            if (mTouchNum < 5)
            {
                return;
            }

            mIsShowDeviceID = true;
            mNodeDevice.SetActive(true);
            mTextDeviceID.text = $"设备ID：{MBSingleton<Main>.GetSingleton().DeviceID}";
        }
    }
}
