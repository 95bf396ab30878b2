/*
 * Hosts the employee screen: a back button, two currency bars, and tab buttons for the employee
 * list, job placement and recruiting. The active tab is held by EmployeeManager, not here. Clicks
 * only call SetUIShowType, and the page redraws itself when the EMPLOYEE_SHOW_TYPE_CHANGE global
 * event arrives. Each redraw hides the active tab's button and replaces the single child page kept
 * in mUISubPage. OnClear unsubscribes first, then closes that child page and removes the button
 * listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using TFramework;

namespace GamePlay.UI
{
    public class UIEmployeeMain : TUIBasePage
    {
        [UIItemRefFlag("BtnGoBack")]
        private Button mBtnGoBack;

        [UIItemRefFlag("UICurrencyQiYun")]
        private UIElementCurrencyTopBar mTopQiYun;

        [UIItemRefFlag("UICurrencyMoney")]
        private UIElementCurrencyTopBar mTopMoney;

        [UIItemRefFlag("BtnEmployeeInfo")]
        private Button mBtnEmployeeInfo;

        [UIItemRefFlag("BtnJobPlacement")]
        private Button mBtnJobPlacement;

        [UIItemRefFlag("BtnRecruit")]
        private Button mBtnRecruit;

        /// <summary>
        /// The one child page opened for the active tab. This page owns it and closes it before
        /// opening another one or when it is cleared.
        /// </summary>
        private TUIBasePage mUISubPage;

        protected override void OnInitialize(params object[] aParams)
        {
            mBtnGoBack.onClick.AddListener(OnBtnGoBack);
            mTopQiYun.SetData(ECurrencyType.QIYUN);
            mTopMoney.SetData(ECurrencyType.MONEY);
            mBtnEmployeeInfo.onClick.AddListener(OnBtnEmployeeInfo);
            mBtnJobPlacement.onClick.AddListener(OnBtnJobPlacement);
            mBtnRecruit.onClick.AddListener(OnBtnRecruit);

            // The first state is drawn directly here, because the event handler subscribed below
            // only reacts to later changes.
            RefreshTabButton();
            RefreshSubPage();

            GlobalEvent.Add(GlobalEventType.EMPLOYEE_SHOW_TYPE_CHANGE, OnEventShowTypeChange);
        }

        public override void OnClear()
        {
            // Removing the handler first means no show-type change can open a new child page after
            // this page is cleared.
            GlobalEvent.RemoveEvent(GlobalEventType.EMPLOYEE_SHOW_TYPE_CHANGE, OnEventShowTypeChange);

            if (mUISubPage != null)
            {
                mUISubPage.Close();
                mUISubPage = null;
            }

            mBtnRecruit.onClick.RemoveAllListeners();
            mBtnJobPlacement.onClick.RemoveAllListeners();
            mBtnEmployeeInfo.onClick.RemoveAllListeners();
            mBtnGoBack.onClick.RemoveAllListeners();
        }

        private void RefreshTabButton()
        {
            EEmployeeShowType type = EmployeeManager.GetSingleton().GetUIShowType();

            // A tab's button is visible only while that tab is not active. For example, on Recruit
            // the info and placement buttons show and the recruit button hides.
            mBtnEmployeeInfo.gameObject.SetActive(type != EEmployeeShowType.EmployeeInfo);
            mBtnJobPlacement.gameObject.SetActive(type != EEmployeeShowType.JobPlacement);
            mBtnRecruit.gameObject.SetActive(type != EEmployeeShowType.Recruit);
        }

        private void RefreshSubPage()
        {
            // Closing the old child first keeps at most one child page open at a time.
            if (mUISubPage != null)
            {
                mUISubPage.Close();
                mUISubPage = null;
            }

            EEmployeeShowType type = EmployeeManager.GetSingleton().GetUIShowType();

            // Only EmployeeInfo and Recruit open a child page. For JobPlacement, mUISubPage stays
            // null once the old page is closed.
            if (type == EEmployeeShowType.EmployeeInfo)
            {
                mUISubPage = TUIManager.GetSingleton().OpenUI("UIEmployeeInfo");
                return;
            }

            if (type == EEmployeeShowType.Recruit)
            {
                mUISubPage = TUIManager.GetSingleton().OpenUI("UIEmployeeRecruit");
                return;
            }
        }

        #region 事件

        private void OnBtnGoBack()
        {
            // Leaving goes through EmployeeManager instead of closing this page directly.
            EmployeeManager.GetSingleton().End();
        }

        private void OnBtnEmployeeInfo()
        {
            EmployeeManager.GetSingleton().SetUIShowType(EEmployeeShowType.EmployeeInfo);
        }

        private void OnBtnJobPlacement()
        {
            EmployeeManager.GetSingleton().SetUIShowType(EEmployeeShowType.JobPlacement);
        }

        private void OnBtnRecruit()
        {
            EmployeeManager.GetSingleton().SetUIShowType(EEmployeeShowType.Recruit);
        }

        #endregion

        #region 全局事件

        private void OnEventShowTypeChange(params object[] args)
        {
            RefreshTabButton();
            RefreshSubPage();
        }

        #endregion
    }
}
