/*
 * Drives the recruiting tab. It wires a specialty tab strip and a button that asks EmployeeManager
 * to recruit. It hides the recruit cost and that button once the player can no longer recruit,
 * checking at start and again on every EMPLOYEE_RECRUIT global event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using TFramework;

namespace GamePlay.UI
{
    public class UIEmployeeRecruit : TUIBasePage
    {
        [UIItemRefFlag("NodeRecruitCost")]
        private GameObject mNodeRecruitCost;
        [UIItemRefFlag("TextRecruitCost")]
        private TextMeshProUGUI mTextRecruitCost;
        [UIItemRefFlag("BtnGainResumes")]
        private Button mBtnGainResumes;
        [UIItemRefFlag("NodeTabMajor")]
        private UIEmployeeMajorTab mMajorTab;

        protected override void OnInitialize(params object[] aParams)
        {
            mMajorTab.SetMajorSelectCallback(MajorTabChange);

            RefreshGainInfo();

            mBtnGainResumes.onClick.AddListener(OnBtnGainEmployee);
            GlobalEvent.Add(GlobalEventType.EMPLOYEE_RECRUIT, OnEventRecruit);
        }

        public override void OnClear()
        {
            GlobalEvent.RemoveEvent(GlobalEventType.EMPLOYEE_RECRUIT, OnEventRecruit);
            mBtnGainResumes.onClick.RemoveAllListeners();

            // The tab strip is released here together with the event and the button listener.
            mMajorTab.Dispose();
        }

        private void RefreshGainInfo()
        {
            // Nothing here shows the cost or the button again. They keep their prefab state while
            // recruiting is allowed and stay hidden once it is not.
            if (Player.GetSingleton().CanRecruit() == true)
                return;

            mNodeRecruitCost.SetActive(false);
            mBtnGainResumes.gameObject.SetActive(false);
        }

        private void MajorTabChange(int aProfession)
        {

        }

        private void OnBtnGainEmployee()
        {
            EmployeeManager.GetSingleton().Recruit();
        }

        #region 全局消息

        private void OnEventRecruit(params object[] args)
        {
            RefreshGainInfo();
        }

        #endregion
    }
}
