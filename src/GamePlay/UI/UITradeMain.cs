/*
 * Runs the bargaining page for one trade. OnInitialize pulls the current TradeDataClass from the
 * TradeManager singleton, picks the day or night set of sprite names, spawns the customer's role
 * prefab, fills every label and wires the buttons. Player actions go to TradeManager through
 * ChangePayPrice, ForceSetPayPrice, UseSkill and TryToDeal. The page then reacts after a
 * one-second coroutine delay by re-reading the shared trade data. The face, the floating
 * stat-change tip and the role's shake come from comparing current stat values with the mLast*
 * snapshot and from the mRoleMoveDir state that OnUpdate steps each frame. A mask page blocks
 * input while a reaction is pending, and OnClickBtnBack tears everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TFramework;
using TMPro;
using UnityEngine.UI;

namespace GamePlay.UI
{
    public class UITradeMain : TUIBasePage
    {
        /// <summary>
        /// Path prefix for full-screen images. Entries built on it go through GetFullImgSprite;
        /// bare names in RoomResource go through GetSpriteInAtlas instead.
        /// </summary>
        private readonly string FullImgPath = "UI/FullBG/Trade/trade_";
        /// <summary>
        /// Start and end anchored y of the floating stat-change tip. OnUpdate raises it by 50 units
        /// per second, so the 105-unit climb from 270 to 375 takes about 2.1 seconds before the tip
        /// hides.
        /// </summary>
        private readonly int mOgNodeStateChangePos = 270;
        private readonly int mTargetNodeStateChangePos = 375;

        /// <summary>
        /// One complete set of sprite names for the page. One instance is filled for day and one
        /// for night, and every view method picks between them with the same mDayTime test, so both
        /// sets must name the same kinds of asset.
        /// </summary>
        private struct RoomResource
        {
            public string BGRoom;
            public string GuiTai;
            public string BGTitle;
            public string State1;
            public string State2;
            public string BuffBG;
            public string DialogBG;
            public string DateBG;
            public string CurrencyIcon;
            public string SkillBG1;
            public string SkillBG2;
            public string SkillBG3;
            public string SkillBG4;
        }

        [UIItemRefFlag("ImgFullBG")]
        private Image mImgRoomBG;
        [UIItemRefFlag("TextDate")]
        private TextMeshProUGUI mTextDate;
        [UIItemRefFlag("TextTime")]
        private TextMeshProUGUI mTextTime;
        [UIItemRefFlag("RootRole")]
        private GameObject mRootRole;
        [UIItemRefFlag("ImgSoulIcon")]
        private Image mImgSoulIcon;
        [UIItemRefFlag("ImgGoodsIcon")]
        private Image mImgGoodsIcon;
        [UIItemRefFlag("ImgState1")]
        private Image mImgState1;
        [UIItemRefFlag("ImgState2")]
        private Image mImgState2;
        [UIItemRefFlag("TextState1")]
        private TextMeshProUGUI mTextState1;
        [UIItemRefFlag("TextState2")]
        private TextMeshProUGUI mTextState2;
        [UIItemRefFlag("ImgBGTitle")]
        private Image mImgBGTitle;
        [UIItemRefFlag("ImgBgDialog")]
        private Image mImgBgDialog;
        [UIItemRefFlag("ImgBGDate")]
        private Image mImgBGDate;
        [UIItemRefFlag("TextCustomerName")]
        private TextMeshProUGUI mTextCustomerName;
        [UIItemRefFlag("TextDialog")]
        private TextMeshProUGUI mTextDialog;
        [UIItemRefFlag("ImgGuiTai")]
        private Image mImgGuiTai;
        [UIItemRefFlag("TextPrice")]
        private TextMeshProUGUI mTextPayPrice;
        [UIItemRefFlag("TextType1")]
        private TextMeshProUGUI mTextType1;
        [UIItemRefFlag("TextType2")]
        private TextMeshProUGUI mTextType2;
        [UIItemRefFlag("TextType3")]
        private TextMeshProUGUI mTextType3;
        [UIItemRefFlag("TextGoodsName")]
        private TextMeshProUGUI mTextGoodsName;
        [UIItemRefFlag("TextRare")]
        private TextMeshProUGUI mTextOrder;
        [UIItemRefFlag("TextZhuangTai")]
        private TextMeshProUGUI mTextZhuangTai;
        [UIItemRefFlag("TextGuJia")]
        private TextMeshProUGUI mTextClerkPrice;
        [UIItemRefFlag("BtnConfirm")]
        private Button mBtnBid;
        [UIItemRefFlag("BtnJia")]
        private Button mBtnAdd;
        [UIItemRefFlag("BtnJian")]
        private Button mBtnReduce;
        [UIItemRefFlag("BtnSkill1")]
        private Button mBtnSkill1;
        [UIItemRefFlag("BtnSkill2")]
        private Button mBtnSkill2;
        [UIItemRefFlag("BtnSkill3")]
        private Button mBtnSkill3;
        [UIItemRefFlag("BtnSkill4")]
        private Button mBtnSkill4;
        /// <summary>
        /// Prefab cloned once per buff line and for the silence notice. It must carry a
        /// UIElementBuffDesc component, because both users call GetComponent on the clone without a
        /// null check.
        /// </summary>
        public GameObject mStateOriginItem;
        [UIItemRefFlag("RootState")]
        private GameObject mRootState;
        [UIItemRefFlag("RootOS")]
        private GameObject mRootOS;
        [UIItemRefFlag("RootAboveRole")]
        private GraphicRaycaster mRootAboveRole;
        [UIItemRefFlag("CurrencyTopBar")]
        private UIElementCurrencyTopBar mCurrencyTopBar;
        [UIItemRefFlag("ImgCurrencyIcon")]
        private Image ImgCurrencyIcon;
        [UIItemRefFlag("NodeStateChange")]
        private RectTransform mNodeStateChange;
        [UIItemRefFlag("TextStateChange")]
        private TextMeshProUGUI mTextStateChange;
        [UIItemRefFlag("NodeType")]
        private GameObject mNodeType;
        [UIItemRefFlag("RootEmployeeDialog")]
        private GameObject mRootEmployeeDialog;
        [UIItemRefFlag("TextEmployeeDialog")]
        private TextMeshProUGUI mTextEmployeeDialog;
        [UIItemRefFlag("InputFieldMoney")]
        private TMP_InputField mInputFieldMoney;

        /// <summary>
        /// Maps each face state to the child object that shows it. InitBaseView fills it from the
        /// spawned role, and only one entry is active at a time after RefreshCustomerFace or
        /// SetCustomerDealFace runs.
        /// </summary>
        private Dictionary<ECustomerState, GameObject> mCustomerFaceDic;
        /// <summary>
        /// Shared with TradeManager rather than copied here, so stats and PayPrice read after a
        /// TradeManager call already hold that call's result.
        /// </summary>
        private TradeManager.TradeDataClass mTradeData;
        private RoomResource mDayRoomResource;
        private RoomResource mNightRoomResource;
        private EDayTime mDayTime;
        private DateTime mDateTime;
        private GameObject mRoleGameObject;
        /// <summary>
        /// Snapshot of the four stats taken by RefreshOGStatePoint. RefreshCustomerFace diffs the
        /// live values against it to choose a face and tip, so it must be refreshed after every
        /// diff or the same change would show again.
        /// </summary>
        private int mLastXinQing;
        private int mLastXinRenDu;
        private int mLastYuWang;
        private int mLastKongJu;
        /// <summary>
        /// Counts skills used in this trade. RefreshSkillCanUseState compares it with
        /// CommonDefine.UseSkillLimitTimes.
        /// </summary>
        private int mUseSkillCount;
        /// <summary>
        /// One flag per skill button, indexed by skill number minus one, so each skill can be used
        /// at most once per trade.
        /// </summary>
        private List<bool> mSkillUsedList;
        /// <summary>
        /// Set by BuildStateChangeTip and cleared by OnUpdate when the tip reaches its top
        /// position.
        /// </summary>
        private bool mIsStateChangeMove;
        private RectTransform mRoleRect;
        private float RoleMoveHorDis = 0.1f;
        private float RoleMoveVerDis = 0.1f;
        /// <summary>
        /// Counts remaining bound crossings in one shake. Each crossing decrements it, and when it
        /// reaches zero the shake stops and the value resets to 4 for the next shake.
        /// </summary>
        private int RoleShakeTimes = 4;
        private float RoleShakeSpeed = 2f;
        /// <summary>
        /// Shake state stepped in OnUpdate: 1 moves the role up, 2 down, 3 left, 4 right, 0 idle. 1
        /// and 2 alternate as a vertical bob after a good change, and 3 and 4 alternate as a
        /// horizontal shake after a bad one.
        /// </summary>
        private int mRoleMoveDir;

        /// <summary>
        /// Blocking mask page. It is opened on first use, reused by later ShowMaskUI calls and
        /// closed only in OnClickBtnBack.
        /// </summary>
        private TUIBasePage mMaskUI;

        protected override void OnInitialize(params object[] aParams)
        {
            // Assumes TradeManager has already prepared TradeData for this trade; every view
            // method below reads from it.
            mTradeData = CSingleton<TradeManager>.GetSingleton().TradeData;
            mDayTime = mTradeData.DayTime;
            mDayRoomResource = new RoomResource();
            mNightRoomResource = new RoomResource();

            mDayRoomResource.BGRoom = FullImgPath + "background";
            mDayRoomResource.GuiTai = FullImgPath + "guitai";
            mDayRoomResource.BGTitle = "gukedi";
            mDayRoomResource.State1 = "xinlv";
            mDayRoomResource.State2 = "xinfu";
            mDayRoomResource.BuffBG = FullImgPath + $"gukezhuangtai";
            mDayRoomResource.DialogBG = FullImgPath + $"duihuxqipao";
            mDayRoomResource.DateBG = $"datetime";
            mDayRoomResource.SkillBG1 = $"jineng01";
            mDayRoomResource.SkillBG2 = $"jineng02";
            mDayRoomResource.SkillBG3 = $"jineng03";
            mDayRoomResource.SkillBG4 = $"jineng04";
            mDayRoomResource.CurrencyIcon = "qian";

            mNightRoomResource.BGRoom = FullImgPath + "background_ye";
            mNightRoomResource.GuiTai = FullImgPath + "guitai_ye";
            mNightRoomResource.BGTitle = "gukedi_ye";
            mNightRoomResource.State1 = "linshou";
            mNightRoomResource.State2 = "kulian";
            mNightRoomResource.BuffBG = FullImgPath + $"gukezhuangtai_ye";
            mNightRoomResource.DialogBG = FullImgPath + $"duihuxqipao_ye";
            mNightRoomResource.DateBG = $"datetime_ye";
            mNightRoomResource.SkillBG1 = $"yejianjineng01";
            mNightRoomResource.SkillBG2 = $"yejianjineng02";
            mNightRoomResource.SkillBG3 = $"yejianjineng03";
            mNightRoomResource.SkillBG4 = $"yejianjineng04";
            mNightRoomResource.CurrencyIcon = "qi";

            mCustomerFaceDic = new Dictionary<ECustomerState, GameObject>();
            mUseSkillCount = 0;
            // Four entries, one per skill button, all unused at the start.
            mSkillUsedList = new List<bool>() { false, false, false, false };

            mCurrencyTopBar.AwakeElement();
            // Day trades show Money in the top bar and night trades show Soul, matching the qian
            // and qi currency icons set up above.
            mCurrencyTopBar.SetData(mDayTime == EDayTime.Day ? ECurrencyType.MONEY : ECurrencyType.QIYUN);

            // Snapshots the stats before InitView. The first RefreshCustomerState then sees no
            // difference, so it shows the CHANGGUI face with no tip and no shake.
            RefreshOGStatePoint();
            InitEvent();
            InitView();
        }

        private void InitEvent()
        {
            mBtnAdd.onClick.AddListener(OnClickBtnAdd);
            mBtnReduce.onClick.AddListener(OnClickBtnReduce);
            mBtnBid.onClick.AddListener(OnClickBtnBid);
            mBtnSkill1.onClick.AddListener(() => OnClickBtnSkill(1));
            mBtnSkill2.onClick.AddListener(() => OnClickBtnSkill(2));
            mBtnSkill3.onClick.AddListener(() => OnClickBtnSkill(3));
            mBtnSkill4.onClick.AddListener(() => OnClickBtnSkill(4));
            // Typed input replaces the price directly. An empty field becomes 0, and text that
            // int.TryParse rejects also leaves intVal at 0, so ForceSetPayPrice always receives a
            // number.
            mInputFieldMoney.onValueChanged.AddListener((string val) =>
            {
                mInputFieldMoney.text = val;
                int intVal;
                if (string.IsNullOrEmpty(val))
                {
                    intVal = 0;
                }
                else
                {
                    int.TryParse(val, out intVal);
                }
                CSingleton<TradeManager>.GetSingleton().ForceSetPayPrice(intVal);
                mTextPayPrice.text = mTradeData.PayPrice.ToString();
            });
            // Advances the on-screen clock by one game minute per real second, starting one second
            // after the page opens. CancelInvoke in OnClickBtnBack is what stops it.
            InvokeRepeating("RefreshTimeText", 1, 1);
        }

        private void InitView()
        {
            InitBaseView();
            InitBuffsDesc();
            RefreshPayPrice();
            RefreshCustomerState();
            // The customer opens with a random WAITING line.
            RefreshCustomerDialog(EDialogType.WAITING);
        }

        private void InitBaseView()
        {

            ResourcesManager resourcesManager = CSingleton<ResourcesManager>.GetSingleton();
            RoomResource tarRoomResource = mDayTime == EDayTime.Day ? mDayRoomResource : mNightRoomResource;

            mImgRoomBG.sprite = resourcesManager.GetFullImgSprite(tarRoomResource.BGRoom);
            mImgGuiTai.sprite = resourcesManager.GetFullImgSprite(tarRoomResource.GuiTai);
            mImgBgDialog.sprite = resourcesManager.GetFullImgSprite(tarRoomResource.DialogBG);
            // The customer's Asset value selects the role prefab folder; with Asset 003 the day path
            // is Role/Role003/prefab_role_003_big and the night path adds the _ye suffix.
            var roleAsset = mTradeData.CustomerRof.Asset;
            if (mDayTime == EDayTime.Day)
            {
                mRoleGameObject = Instantiate(resourcesManager.GetResourceObject($"Role/Role{ roleAsset }/prefab_role_{ roleAsset }_big") as GameObject);
            }
            else
            {
                mRoleGameObject = Instantiate(resourcesManager.GetResourceObject($"Role/Role{ roleAsset }/prefab_role_{ roleAsset }_big_ye") as GameObject);
            }

            // Passing false keeps the prefab's own local layout under RootRole instead of
            // preserving its world position.
            mRoleGameObject.transform.SetParent(mRootRole.transform, false);
            // Cached for the shake in OnUpdate, which moves this rect and resets it to
            // Vector2.zero, so the role's resting anchored position is the origin.
            mRoleRect = mRoleGameObject.GetComponent<RectTransform>();
            // DateTime ticks are 100-nanosecond units, so multiplying by the long TicksPerSecond
            // treats GameTime as whole seconds. This local copy is advanced by RefreshTimeText and
            // never re-read from GameTimeManager.
            mDateTime = new DateTime(CSingleton<GameTimeManager>.GetSingleton().GameTime * TimeSpan.TicksPerSecond);

            mTextDate.text = mDateTime.ToString("M月dd日");
            mTextTime.text = mDateTime.ToString("HH:mm");
            mImgState1.sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.State1);
            mImgState2.sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.State2);
            mImgBGTitle.sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.BGTitle);
            mImgBGDate.sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.DateBG);
            ImgCurrencyIcon.sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.CurrencyIcon);

            mBtnSkill1.gameObject.GetComponent<Image>().sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.SkillBG1);
            mBtnSkill2.gameObject.GetComponent<Image>().sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.SkillBG2);
            mBtnSkill3.gameObject.GetComponent<Image>().sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.SkillBG3);
            mBtnSkill4.gameObject.GetComponent<Image>().sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Main, tarRoomResource.SkillBG4);

            mTextCustomerName.text = mTradeData.CustomerRof.Name;
            mTextType1.text = mTradeData.GoodsData.GoodsTypeName1;
            mTextType2.text = mTradeData.GoodsData.GoodsTypeName2;
            mTextType3.text = mTradeData.GoodsData.GoodsTypeName3;
            mTextGoodsName.text = mTradeData.GoodsData.GoodsRof.Name;
            mTextOrder.text = CommonDefine.GoodsOrderDesc[mTradeData.GoodsData.Order];
            string stateDesc = "";
            // Durability picks a condition text: below 41 gives index 3, 41 to 60 index 2, 61 to
            // 80 index 1, and 81 or more index 0. For example, durability 50 fails the first test
            // and passes the second, giving GoodsStateDesc[2].
            if (mTradeData.GoodsData.Durability < 41)
            {
                stateDesc = CommonDefine.GoodsStateDesc[3];
            }
            else if (mTradeData.GoodsData.Durability < 61)
            {
                stateDesc = CommonDefine.GoodsStateDesc[2];
            }
            else if (mTradeData.GoodsData.Durability < 81)
            {
                stateDesc = CommonDefine.GoodsStateDesc[1];
            }
            else
            {
                stateDesc = CommonDefine.GoodsStateDesc[0];
            }
            mTextZhuangTai.text = stateDesc;
            mTextClerkPrice.text = mTradeData.GoodsData.EmployeePrice.ToString();

            // The role prefab must hold children named changgui, gaoxing, qiexi, shengqi and
            // shiwang under its first child, because Find's result is used without a null check.
            mCustomerFaceDic.Add(ECustomerState.CHANGGUI, mRoleGameObject.transform.GetChild(0).Find("changgui").gameObject);
            mCustomerFaceDic.Add(ECustomerState.GAOXING, mRoleGameObject.transform.GetChild(0).Find("gaoxing").gameObject);
            mCustomerFaceDic.Add(ECustomerState.QIEXI, mRoleGameObject.transform.GetChild(0).Find("qiexi").gameObject);
            mCustomerFaceDic.Add(ECustomerState.SHENGQI, mRoleGameObject.transform.GetChild(0).Find("shengqi").gameObject);
            mCustomerFaceDic.Add(ECustomerState.SHIWANG, mRoleGameObject.transform.GetChild(0).Find("shiwang").gameObject);
            // Only day trades show the goods sprite; night trades show the soul icon instead.
            if (mDayTime == EDayTime.Day)
            {
                mImgSoulIcon.gameObject.SetActive(false);
                mImgGoodsIcon.gameObject.SetActive(true);
                mImgGoodsIcon.sprite = resourcesManager.GetSpriteInAtlas(CommonDefine.AtlasName.Goods, mTradeData.GoodsData.GoodsRof.Asset);
            }
            else
            {
                mImgSoulIcon.gameObject.SetActive(true);
                mImgGoodsIcon.gameObject.SetActive(false);
            }

            mNodeStateChange.gameObject.SetActive(false);
            // The three goods type labels appear only in day trades.
            mNodeType.SetActive(mDayTime == EDayTime.Day);
            HideEmployeeDialog();
        }

        private void InitBuffsDesc()
        {
            RoomResource tarRoomResource = mDayTime == EDayTime.Day ? mDayRoomResource : mNightRoomResource;
            Sprite itemBGSprite = CSingleton<ResourcesManager>.GetSingleton().GetFullImgSprite(tarRoomResource.BuffBG);
            // A Sex value of 2 sets isMale, which picks the pronoun used in each buff line.
            bool isMale = mTradeData.CustomerRof.Sex == 2;
            for (int i = 0; i < mTradeData.Buffs.Count; i++)
            {
                string str = string.Empty;
                // A buff type not listed here still creates a line item, with an empty string as
                // its text.
                switch (mTradeData.Buffs[i])
                {
                    case EBuffType.JIUGUI:
                        str = (isMale ? "他" : "她") + "似乎喝醉了";
                        break;
                    case EBuffType.BAOTU:
                        str = (isMale ? "他" : "她") + "看起不太好惹啊！";
                        break;
                    case EBuffType.XURONG:
                        str = "听说" + (isMale ? "他" : "她") + "很喜欢买超话~";
                        break;
                }
                var item = Instantiate(mStateOriginItem);
                item.transform.SetParent(mRootState.transform, false);
                var elemnet = item.GetComponent<UIElementBuffDesc>();
                elemnet.AwakeElement();
                elemnet.SetData(itemBGSprite, str);
            }

        }

        /// <summary>
        /// Invoked once per second by InvokeRepeating, so one real second counts as one displayed
        /// minute.
        /// </summary>
        private void RefreshTimeText()
        {
            mDateTime = mDateTime.AddMinutes(1);
            mTextDate.text = mDateTime.ToString("M月dd日");
            mTextTime.text = mDateTime.ToString("HH:mm");
        }

        private void RefreshPayPrice()
        {
            mTextPayPrice.text = mTradeData.PayPrice.ToString();
            // Keeps the input field in step with the label after a button or skill changes the
            // price.
            mInputFieldMoney.text = mTradeData.PayPrice.ToString();
        }

        /// <summary>
        /// Runs one second after a skill so the face, tip and shake appear after the dialog
        /// bubbles. RefreshCustomerState also hides the mask that OnClickBtnSkill showed.
        /// </summary>
        private IEnumerator DoRefreshCustomerStateCoroutime()
        {
            yield return new WaitForSeconds(1);
            RefreshCustomerState();
        }

        private void RefreshCustomerState()
        {
            // Day trades show XinQing and XinRenDu, night trades YuWang and KongJu, in the same
            // two labels.
            mTextState1.text = mDayTime == EDayTime.Day ? mTradeData.XinQing.ToString() : mTradeData.YuWang.ToString();
            mTextState2.text = mDayTime == EDayTime.Day ? mTradeData.XinRenDu.ToString() : mTradeData.KongJu.ToString();
            // The face has to be computed before RefreshOGStatePoint overwrites the snapshot, or
            // it would always see no change.
            RefreshCustomerFace();
            RefreshOGStatePoint();
            // While IsSelent is set, a notice is shown under RootOS for 10 seconds and all four
            // skill buttons are locked. RemoveSelent runs after the same 10 seconds and re-enables
            // only the skills that are still allowed.
            if (mTradeData.IsSelent)
            {
                RoomResource tarRoomResource = mDayTime == EDayTime.Day ? mDayRoomResource : mNightRoomResource;
                Sprite itemBGSprite = CSingleton<ResourcesManager>.GetSingleton().GetFullImgSprite(tarRoomResource.BuffBG);

                var item = Instantiate(mStateOriginItem);
                item.transform.SetParent(mRootOS.transform, false);
                var elemnet = item.GetComponent<UIElementBuffDesc>();
                elemnet.AwakeElement();
                elemnet.SetData(itemBGSprite, "别再多嘴，快点报价吧");
                elemnet.SetAutoDestorySelfDely(10);
                Invoke("RemoveSelent", 10);
                mBtnSkill1.interactable = false;
                mBtnSkill2.interactable = false;
                mBtnSkill3.interactable = false;
                mBtnSkill4.interactable = false;
            }

            HideMaskUI();
        }

        /// <summary>
        /// Picks one face from the first stat change in this order: XinQing rise, YuWang rise,
        /// XinQing fall, YuWang fall, XinRenDu rise, KongJu fall, XinRenDu fall, KongJu rise. Rises
        /// and the KongJu fall start the vertical bob (1); the others start the horizontal shake
        /// (3). With no change the face goes to CHANGGUI and no tip is built.
        /// </summary>
        private void RefreshCustomerFace()
        {
            ECustomerState tarState = ECustomerState.CHANGGUI;
            string strTip = string.Empty;
            // Example: snapshot XinQing 50 and live XinQing 45 while XinRenDu also rose. The two
            // rise tests below fail, the XinQing fall test wins, and the result is SHENGQI with a
            // red tip carrying 5; the XinRenDu change is not shown.
            if (mLastXinQing < mTradeData.XinQing)
            {
                tarState = ECustomerState.GAOXING;
                strTip = string.Format("<color=#28C828>心情+{0}</color>", Math.Abs(mTradeData.XinQing - mLastXinQing));
                mRoleMoveDir = 1;
            }
            else if (mLastYuWang < mTradeData.YuWang)
            {
                tarState = ECustomerState.GAOXING;
                strTip = string.Format("<color=#28C828>欲望+{0}</color>", Math.Abs(mTradeData.YuWang - mLastYuWang));
                mRoleMoveDir = 1;
            }
            else if (mLastXinQing > mTradeData.XinQing)
            {
                tarState = ECustomerState.SHENGQI;
                strTip = string.Format("<color=#CC2727>心情-{0}</color>", Math.Abs(mTradeData.XinQing - mLastXinQing));
                mRoleMoveDir = 3;
            }
            else if (mLastYuWang > mTradeData.YuWang)
            {
                tarState = ECustomerState.SHENGQI;
                strTip = string.Format("<color=#CC2727>欲望-{0}</color>", Math.Abs(mTradeData.YuWang - mLastYuWang));
                mRoleMoveDir = 3;
            }
            else if (mLastXinRenDu < mTradeData.XinRenDu)
            {
                tarState = ECustomerState.QIEXI;
                strTip = string.Format("<color=#28C828>信任+{0}</color>", Math.Abs(mTradeData.XinRenDu - mLastXinRenDu));
                mRoleMoveDir = 1;
            }
            else if (mLastKongJu > mTradeData.KongJu)
            {
                tarState = ECustomerState.QIEXI;
                strTip = string.Format("<color=#CC2727>恐惧-{0}</color>", Math.Abs(mTradeData.KongJu - mLastKongJu));
                mRoleMoveDir = 1;
            }
            else if (mLastXinRenDu > mTradeData.XinRenDu)
            {
                tarState = ECustomerState.SHIWANG;
                strTip = string.Format("<color=#CC2727>信任-{0}</color>", Math.Abs(mTradeData.XinRenDu - mLastXinRenDu));
                mRoleMoveDir = 3;
            }
            else if (mLastKongJu < mTradeData.KongJu)
            {
                tarState = ECustomerState.SHIWANG;
                strTip = string.Format("<color=#28C828>恐惧+{0}</color>", Math.Abs(mTradeData.KongJu - mLastKongJu));
                mRoleMoveDir = 3;
            }

            // Shows the chosen face and hides the rest; entries with the NONE key are left
            // untouched.
            foreach (var item in mCustomerFaceDic)
            {
                if (item.Key == ECustomerState.NONE)
                {
                    continue;
                }
                if (item.Key != tarState)
                {
                    item.Value.SetActive(false);
                }
                else
                {
                    item.Value.SetActive(true);
                }
            }
            if (!string.IsNullOrEmpty(strTip))
            {
                BuildStateChangeTip(strTip);
            }
        }

        private void BuildStateChangeTip(string aStr)
        {
            // Restarting from the bottom position lets a new change replace a tip that is still
            // rising.
            mNodeStateChange.anchoredPosition = new Vector2(mNodeStateChange.anchoredPosition.x, mOgNodeStateChangePos);
            mTextStateChange.text = aStr;
            mNodeStateChange.gameObject.SetActive(true);
            mIsStateChangeMove = true;
        }

        public override void OnUpdate()
        {
            if (mIsStateChangeMove)
            {
                // Moves the tip up 50 units per second, frame-rate independent through
                // Time.deltaTime.
                mNodeStateChange.anchoredPosition = new Vector2(mNodeStateChange.anchoredPosition.x, mNodeStateChange.anchoredPosition.y + Time.deltaTime * 50);
                if (mNodeStateChange.anchoredPosition.y >= mTargetNodeStateChangePos)
                {
                    mIsStateChangeMove = false;
                    mNodeStateChange.gameObject.SetActive(false);
                }
            }

            // Each branch moves the role 2 units per second along one axis. Once the distance from
            // the origin passes 0.1, it spends one of the four crossings and reverses. On the last
            // crossing it snaps back to the origin and goes idle.
            if (mRoleMoveDir == 3)
            {
                mRoleRect.anchoredPosition = new Vector2(mRoleRect.anchoredPosition.x - Time.deltaTime * RoleShakeSpeed, 0);
                if (RoleMoveHorDis < Math.Abs(mRoleRect.anchoredPosition.x))
                {
                    RoleShakeTimes--;
                    if (RoleShakeTimes == 0)
                    {
                        mRoleMoveDir = 0;
                        RoleShakeTimes = 4;
                        mRoleRect.anchoredPosition = Vector2.zero;
                    }
                    else
                    {
                        mRoleMoveDir = 4;
                    }
                }
            }
            else if (mRoleMoveDir == 4)
            {
                mRoleRect.anchoredPosition = new Vector2(mRoleRect.anchoredPosition.x + Time.deltaTime * RoleShakeSpeed, 0);
                if (RoleMoveHorDis < Math.Abs(mRoleRect.anchoredPosition.x))
                {
                    RoleShakeTimes--;
                    if (RoleShakeTimes == 0)
                    {
                        mRoleMoveDir = 0;
                        RoleShakeTimes = 4;
                        mRoleRect.anchoredPosition = Vector2.zero;
                    }
                    else
                    {
                        mRoleMoveDir = 3;
                    }
                }
            }
            else if (mRoleMoveDir == 1)
            {
                mRoleRect.anchoredPosition = new Vector2(0, mRoleRect.anchoredPosition.y + Time.deltaTime * RoleShakeSpeed);
                if (RoleMoveVerDis < Math.Abs(mRoleRect.anchoredPosition.y))
                {
                    RoleShakeTimes--;
                    if (RoleShakeTimes == 0)
                    {
                        mRoleMoveDir = 0;
                        RoleShakeTimes = 4;
                        mRoleRect.anchoredPosition = Vector2.zero;
                    }
                    else
                    {
                        mRoleMoveDir = 2;
                    }

                }
            }
            else if (mRoleMoveDir == 2)
            {
                mRoleRect.anchoredPosition = new Vector2(0, mRoleRect.anchoredPosition.y - Time.deltaTime * RoleShakeSpeed);
                if (RoleMoveVerDis < Math.Abs(mRoleRect.anchoredPosition.y))
                {
                    RoleShakeTimes--;
                    if (RoleShakeTimes == 0)
                    {
                        mRoleMoveDir = 0;
                        RoleShakeTimes = 4;
                        mRoleRect.anchoredPosition = Vector2.zero;
                    }
                    else
                    {
                        mRoleMoveDir = 1;
                    }
                }
            }
        }
        private IEnumerator DoSetCustomerDealFaceCoroutine(bool aSuccess)
        {
            yield return new WaitForSeconds(1);
            SetCustomerDealFace(aSuccess);
        }
        /// <summary>
        /// Runs one second after a bid. A failed bid always gives SHENGQI and the horizontal shake.
        /// A successful bid bobs and chooses the face by how PayPrice compares with the customer's
        /// price.
        /// </summary>
        private void SetCustomerDealFace(bool aSuccess)
        {
            if (aSuccess)
            {
                mRoleMoveDir = 1;
            }
            else
            {
                mRoleMoveDir = 3;
            }
            ECustomerState tarState = ECustomerState.CHANGGUI;
            long payPrice = mTradeData.PayPrice;
            long customPriceReal = mTradeData.GoodsData.CunstomerPrice;
            if (!aSuccess)
            {
                tarState = ECustomerState.SHENGQI;
            }
            else if (payPrice >= customPriceReal * 0.9f)
            {
                tarState = ECustomerState.GAOXING;
            }
            else if (payPrice >= customPriceReal * 0.7f)
            {
                tarState = ECustomerState.QIEXI;
            }
            else if (payPrice >= customPriceReal * 0.5f)
            {
                tarState = ECustomerState.CHANGGUI;
            }
            else
            {
                tarState = ECustomerState.SHIWANG;
            }

            foreach (var item in mCustomerFaceDic)
            {
                if (item.Key == ECustomerState.NONE)
                {
                    continue;
                }
                if (item.Key != tarState)
                {
                    item.Value.SetActive(false);
                }
                else
                {
                    item.Value.SetActive(true);
                }
            }
            // Releases the mask that OnClickBtnBid showed.
            HideMaskUI();
        }

        /// <summary>
        /// Called by Invoke ten seconds after the silence notice appears.
        /// </summary>
        private void RemoveSelent()
        {
            mTradeData.IsSelent = false;
            RefreshSkillCanUseState();
        }

        private IEnumerator DoRefreshCustomerDialogCoroutime(EDialogType aType, int aSkillIndex = 0)
        {
            yield return new WaitForSeconds(1);
            RefreshCustomerDialog(aType, aSkillIndex);
        }
        /// <summary>
        /// Customer lines are picked at random from the list for outcome types. Skill lines are
        /// indexed by skill number minus one, so skill 1 uses element 0. Any {0} in the chosen line
        /// is filled with the customer's price. The inline string is used only when aType matches
        /// no case, and each list used must hold at least one line.
        /// </summary>
        private void RefreshCustomerDialog(EDialogType aType, int aSkillIndex = 0)
        {
            var dialogStr = "看仔细了啊，我这可不是大路货，可别打了眼。您给<color=#FC0000>{0}</color>整就行，我赶时间。";
            var dialogDic = mTradeData.Dialogs;
            switch (aType)
            {
                case EDialogType.WAITING:
                case EDialogType.DEALFAILLowPrice:
                case EDialogType.DEALFAILLowXinQing:
                case EDialogType.DEALFAILLowXinRenDu:
                case EDialogType.DEALFAILLowYuWang:
                case EDialogType.DEALFAILLowKongJu:
                case EDialogType.DEALSUCCESS:
                    var ls = dialogDic[aType];
                    dialogStr = ls[UnityEngine.Random.Range(0, ls.Count)];
                    break;
                case EDialogType.SKILLFAIL:
                case EDialogType.SKILLSUCCESS:
                    dialogStr = dialogDic[aType][aSkillIndex - 1];
                    break;
            }
            mTextDialog.text = string.Format(dialogStr, mTradeData.GoodsData.CunstomerPrice.ToString());
        }

        private void RefreshOGStatePoint()
        {
            mLastXinQing = mTradeData.XinQing;
            mLastXinRenDu = mTradeData.XinRenDu;
            mLastYuWang = mTradeData.YuWang;
            mLastKongJu = mTradeData.KongJu;
        }

        /// <summary>
        /// A skill stays clickable only while the total use count is under the limit and that skill
        /// has not been used yet.
        /// </summary>
        private void RefreshSkillCanUseState()
        {
            bool state = mUseSkillCount < CommonDefine.UseSkillLimitTimes;
            mBtnSkill1.interactable = state && !mSkillUsedList[0];
            mBtnSkill2.interactable = state && !mSkillUsedList[1];
            mBtnSkill3.interactable = state && !mSkillUsedList[2];
            mBtnSkill4.interactable = state && !mSkillUsedList[3];
        }

        /// <summary>
        /// Reports the first unmet condition: price below the customer's price, then each stat
        /// below its Origin value in order. If every check passes it still reports the low-price
        /// reason.
        /// </summary>
        private EDialogType GetDealFailReason()
        {
            if (mTradeData.PayPrice < mTradeData.GoodsData.CunstomerPrice)
            {
                return EDialogType.DEALFAILLowPrice;
            }
            else if (mTradeData.XinQing < CommonDefine.OriginXinQing)
            {
                return EDialogType.DEALFAILLowXinQing;
            }
            else if (mTradeData.XinRenDu < CommonDefine.OriginXinRenDu)
            {
                return EDialogType.DEALFAILLowXinRenDu;
            }
            else if (mTradeData.YuWang < CommonDefine.OriginYuWang)
            {
                return EDialogType.DEALFAILLowYuWang;
            }
            else if (mTradeData.KongJu < CommonDefine.OriginKongJu)
            {
                return EDialogType.DEALFAILLowKongJu;
            }
            else
            {
                return EDialogType.DEALFAILLowPrice;
            }
        }

        /// <summary>
        /// Opens the mask page the first time and only re-shows it after that, so one instance
        /// serves the whole trade.
        /// </summary>
        private void ShowMaskUI()
        {
            if (mMaskUI == null)
            {
                mMaskUI = CSingleton<TUIManager>.GetSingleton().OpenUI("UITradeMask");
            }
            else
            {
                CSingleton<TUIManager>.GetSingleton().ShowUI(mMaskUI);
            }
        }

        private void HideMaskUI()
        {
            if (mMaskUI != null)
            {
                CSingleton<TUIManager>.GetSingleton().HideUI(mMaskUI);
            }
        }
    
        /// <summary>
        /// The worker's bubble lasts five seconds. Cancelling the pending hide first gives a new
        /// line its full five seconds instead of vanishing early. WAITING has no case, so it shows
        /// an empty bubble. Deal lines fill {0} with PayPrice; skill lines are used as written.
        /// </summary>
        private void ShowEmployeeDialog(EDialogType aType, int aSkillIndex = 0)
        {
            CancelInvoke("HideEmployeeDialog");
            mRootEmployeeDialog.SetActive(true);
            var dialogStr = string.Empty;
            var dialogDic = mTradeData.EmployeeDialogs;
            switch (aType)
            {
                case EDialogType.DEALFAILLowPrice:
                case EDialogType.DEALFAILLowXinQing:
                case EDialogType.DEALFAILLowXinRenDu:
                case EDialogType.DEALFAILLowYuWang:
                case EDialogType.DEALFAILLowKongJu:
                case EDialogType.DEALSUCCESS:
                    var ls = dialogDic[aType];
                    dialogStr = string.Format(ls[UnityEngine.Random.Range(0, ls.Count)], mTradeData.PayPrice.ToString());
                    break;
                case EDialogType.SKILLFAIL:
                case EDialogType.SKILLSUCCESS:
                    dialogStr = dialogDic[aType][aSkillIndex - 1];
                    break;
            }
            mTextEmployeeDialog.text = dialogStr;
            Invoke("HideEmployeeDialog", 5);
        }

        private void HideEmployeeDialog()
        {
            mRootEmployeeDialog.SetActive(false);
        }

        /// <summary>
        /// The label and field are refreshed only when ChangePayPrice reports the change was
        /// accepted.
        /// </summary>
        private void OnClickBtnAdd()
        {
            if (CSingleton<TradeManager>.GetSingleton().ChangePayPrice(true))
            {
                RefreshPayPrice();
            }
        }

        private void OnClickBtnReduce()
        {
            if (CSingleton<TradeManager>.GetSingleton().ChangePayPrice(false))
            {
                RefreshPayPrice();
            }
        }

        /// <summary>
        /// Disables raycasts on RootAboveRole, shows the worker's reaction at once, and delays the
        /// customer's line and face by one second. The page closes itself two seconds after the bid
        /// whatever the outcome.
        /// </summary>
        private void OnClickBtnBid()
        {
            mRootAboveRole.enabled = false;
            bool isSuccess = CSingleton<TradeManager>.GetSingleton().TryToDeal();
            if (isSuccess)
            {
                ShowEmployeeDialog(EDialogType.DEALSUCCESS);
                StartCoroutine(DoRefreshCustomerDialogCoroutime(EDialogType.DEALSUCCESS));
                Invoke("OnClickBtnBack", 2);
            }
            else
            {
                ShowEmployeeDialog(GetDealFailReason());
                StartCoroutine(DoRefreshCustomerDialogCoroutime(GetDealFailReason()));
                Invoke("OnClickBtnBack", 2);
            }

            ShowMaskUI();
            StartCoroutine(DoSetCustomerDealFaceCoroutine(isSuccess));
        }

        /// <summary>
        /// The skill is marked used and the buttons are refreshed before UseSkill runs, so it
        /// cannot be clicked twice. The customer's reply comes one second later through the dialog
        /// coroutine, and the stat refresh that lifts the mask arrives at the same delay.
        /// </summary>
        private void OnClickBtnSkill(int aIndex)
        {
            mSkillUsedList[aIndex - 1] = true;
            mUseSkillCount++;
            RefreshSkillCanUseState();
            if (CSingleton<TradeManager>.GetSingleton().UseSkill(aIndex))
            {
                ShowEmployeeDialog(EDialogType.SKILLSUCCESS, aIndex);
                StartCoroutine(DoRefreshCustomerDialogCoroutime(EDialogType.SKILLSUCCESS, aIndex));
            }
            else
            {
                ShowEmployeeDialog(EDialogType.SKILLFAIL, aIndex);
                StartCoroutine(DoRefreshCustomerDialogCoroutime(EDialogType.SKILLFAIL, aIndex));
            }
            ShowMaskUI();
            StartCoroutine(DoRefreshCustomerStateCoroutime());
            // Re-reads PayPrice after the skill call so the display matches the value TradeManager
            // now holds.
            RefreshPayPrice();
        }

        /// <summary>
        /// Public so other code can end the trade, and also invoked by name two seconds after a
        /// bid. Stopping coroutines and every Invoke, including the repeating clock and the pending
        /// silence and dialog timers, comes before the role is destroyed so no delayed callback
        /// touches it afterwards.
        /// </summary>
        public void OnClickBtnBack()
        {
            if (mMaskUI != null)
            {
                CSingleton<TUIManager>.GetSingleton().CloseUI(mMaskUI);
            }
            mMaskUI = null;
            StopAllCoroutines();
            CancelInvoke();
            Destroy(mRoleGameObject);
            CSingleton<TradeManager>.GetSingleton().EndFunc();
            Close();
        }
    }
}
