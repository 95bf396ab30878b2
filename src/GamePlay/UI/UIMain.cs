/*
 * Drives the main screen. OnInitialize wires the buttons, starts a once-per-second clock refresh
 * and binds the two currency top bars, and OnUpdate shows or hides the trade tip each frame
 * according to MapManager. Game time is converted to a DateTime, which draws the date and time
 * text and switches the date background between day and night sprites; mDayTime caches the current
 * phase so a sprite is loaded only when the phase changes. A hidden panel lets the player type
 * money and QiYun values that are written to Player on confirm.
 */
using System;
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlay.UI
{
    public class UIMain : TUIBasePage
    {
        [UIItemRefFlag("BtnAuction")]
        private Button mBtnAuction;
        [UIItemRefFlag("BtnEmployee")]
        private Button mBtnEmployee;
        [UIItemRefFlag("BtnZhuangXiu")]
        private Button mBtnZhuangXiu;
        [UIItemRefFlag("ImgBGDate")]
        private Image mImgBGDate;
        [UIItemRefFlag("TextDate")]
        private TextMeshProUGUI mTextDate;
        [UIItemRefFlag("TextTime")]
        private TextMeshProUGUI mTextTime;
        [UIItemRefFlag("BtnCheat")]
        private Button mBtnCheat;
        [UIItemRefFlag("BtnConfirmCheat")]
        private Button mBtnConfirmCheat;
        [UIItemRefFlag("BtnCancelCheat")]
        private Button mBtnCancelCheat;
        [UIItemRefFlag("NodeCheat")]
        private GameObject mNodeCheat;
        [UIItemRefFlag("InputFieldMoney")]
        private TMP_InputField mInputFieldMoney;
        [UIItemRefFlag("InputFieldQiYun")]
        private TMP_InputField mInputFieldQiYun;
        [UIItemRefFlag("MoneyTopBar")]
        private UIElementCurrencyTopBar mMoneyTopBar;
        [UIItemRefFlag("QiYunTopBar")]
        private UIElementCurrencyTopBar mQiYunTopBar;
        [UIItemRefFlag("MapTradeTip")]
        private Button mMapTradeTip;

        /// <summary>
        /// Reset to None in InitTimeEvent so the first refresh always loads a sprite; after that
        /// only a change of phase reloads it.
        /// </summary>
        private EDayTime mDayTime;

        protected override void OnInitialize(params object[] aParams)
        {
            InitEvent();
            InitTimeEvent();
            mNodeCheat.SetActive(false);

            // AwakeElement is called on each bar before SetData, and the two bars differ only in
            // the currency type they are given.
            mMoneyTopBar.AwakeElement();
            mMoneyTopBar.SetData(ECurrencyType.MONEY);
            mQiYunTopBar.AwakeElement();
            mQiYunTopBar.SetData(ECurrencyType.QIYUN);
            mMapTradeTip.gameObject.SetActive(false);
        }

        private void InitEvent()
        {
            mBtnAuction.onClick.AddListener(OnBtnAuction);
            mBtnEmployee.onClick.AddListener(OnBtnEmployee);
            mBtnZhuangXiu.onClick.AddListener(OnBtnZhuangXiu);
            mBtnCheat.onClick.AddListener(OnClickBtnCheat);
            mBtnConfirmCheat.onClick.AddListener(OnClickBtnConfirmCheat);
            mBtnCancelCheat.onClick.AddListener(OnClickBtnCancelCheat);
            mInputFieldMoney.onValueChanged.AddListener((val)=> 
            {
                mInputFieldMoney.text = val;
            });
            mInputFieldQiYun.onValueChanged.AddListener((val) =>
            {
                mInputFieldQiYun.text = val;
            });

            mMapTradeTip.onClick.AddListener(()=> 
            {
                // Moves the camera to x 8.5 and z 0 and keeps its current height.
                MBSingleton<Main>.GetSingleton().MainCamera.transform.position = new Vector3(8.5f, MBSingleton<Main>.GetSingleton().MainCamera.transform.position.y, 0);
            });
        }

        private void InitTimeEvent()
        {
            // GameTime is treated as seconds, and multiplying by TicksPerSecond (10,000,000) gives
            // DateTime ticks. For example, 3600 gives 01:00 on the first day of year 1, and the
            // date text shows month 1, day 01.
            DateTime timeNow = new DateTime(CSingleton<GameTimeManager>.GetSingleton().GameTime * TimeSpan.TicksPerSecond);
            mTextDate.text = timeNow.ToString("M月dd日");
            mTextTime.text = timeNow.ToString("HH:mm");
            // Calls RefreshTimeText by name after 1 second and then every second, so the string
            // must match the method name; CancelInvoke in OnClear stops the calls.
            InvokeRepeating("RefreshTimeText", 1.0f, 1f);

            mDayTime = EDayTime.None;
            RefreshTimeText();
            // Clicking the date background asks GameTimeManager to switch day to night and redraws
            // at once, so the change appears without waiting up to a second for the repeating
            // refresh.
            mImgBGDate.GetComponent<Button>().onClick.AddListener(()=> 
            {
                CSingleton<GameTimeManager>.GetSingleton().ChangeDayToNight();
                RefreshTimeText();
            });
        }

        public override void OnClear()
        {
            mBtnZhuangXiu.onClick.RemoveAllListeners();
            mBtnEmployee.onClick.RemoveAllListeners();
            mBtnAuction.onClick.RemoveAllListeners();
            CancelInvoke();
        }

        public override void OnUpdate()
        {
            mMapTradeTip.gameObject.SetActive(CSingleton<MapManager>.GetSingleton().ShowTradePopTip());
        }

        private void OnBtnAuction()
        {
            CSingleton<MapManager>.GetSingleton().SetPause(true);
            CSingleton<AuctionManager>.GetSingleton().Start();
        }

        private void OnBtnEmployee()
        {
            CSingleton<EmployeeManager>.GetSingleton().Start();
        }

        private void OnBtnZhuangXiu()
        {
            CSingleton<DecorationManager>.GetSingleton().OpenDecorationInfo();
        }

        private void RefreshTimeText()
        {            
            DateTime timeNow = new DateTime(CSingleton<GameTimeManager>.GetSingleton().GameTime * TimeSpan.TicksPerSecond);
            mTextDate.text = timeNow.ToString("M月dd日");
            mTextTime.text = timeNow.ToString("HH:mm");
            // Daytime is the half-open hour range from DayTimeStart up to but not including
            // NightTimeStart; every other hour, including the hours after midnight, counts as
            // night.
            if (timeNow.Hour >= CommonDefine.DayTimeStart && timeNow.Hour < CommonDefine.NightTimeStart)
            {
                if (mDayTime != EDayTime.Day)
                {
                    mImgBGDate.sprite = CSingleton<ResourcesManager>.GetSingleton().GetSpriteInAtlas(CommonDefine.AtlasName.Main, "datetime");
                    mDayTime = EDayTime.Day;
                }                
            }
            else
            {
                if (mDayTime != EDayTime.Night)
                {
                    mImgBGDate.sprite = CSingleton<ResourcesManager>.GetSingleton().GetSpriteInAtlas(CommonDefine.AtlasName.Main, "datetime_ye");
                    mDayTime = EDayTime.Night;
                }
            }
        }

        private void OnClickBtnCheat()
        {
            mNodeCheat.SetActive(true);
        }

        /// <summary>
        /// Blank fields become 0. Text that int.TryParse rejects also leaves 0, because TryParse
        /// sets its out value to 0 on failure, so "abc" or "99999999999" sets that currency to 0.
        /// </summary>
        private void OnClickBtnConfirmCheat()
        {
            string moneystr = mInputFieldMoney.text.Trim();
            int money = 0;
            if (string.IsNullOrEmpty(moneystr))
            {
                money = 0;
            }
            else
            {
                int.TryParse(moneystr, out money);
            }

            string qiyunstr = mInputFieldQiYun.text.Trim();
            int qiyun = 0;
            if (string.IsNullOrEmpty(qiyunstr))
            {
                qiyun = 0;
            }
            else
            {
                int.TryParse(qiyunstr, out qiyun);
            }

            CSingleton<Player>.GetSingleton().SetMoney(money);
            CSingleton<Player>.GetSingleton().SetQiYun(qiyun);
            // The fields are cleared and the panel hidden, so the next time it opens it starts
            // blank.
            mInputFieldMoney.text = string.Empty;
            mInputFieldQiYun.text = string.Empty;
            mNodeCheat.SetActive(false);
        }

        private void OnClickBtnCancelCheat()
        {
            mInputFieldMoney.text = string.Empty;
            mInputFieldQiYun.text = string.Empty;
            mNodeCheat.SetActive(false);
        }
    }
}
