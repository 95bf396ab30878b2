/*
 * Runs the staff screen session and recruitment. Start resets the view to EmployeeInfo, registers
 * the five staff UI names with their prefab paths and opens the main page; End closes that page
 * and unregisters the names. A recruit asks Player for the next employee, shows the success page,
 * spawns a map actor for majors 2 to 4, and then raises EMPLOYEE_RECRUIT. A view switch raises
 * EMPLOYEE_SHOW_TYPE_CHANGE only when the view really changes. Portraits, heads and major names
 * are looked up from the table ID or the major code.
 */
using GamePlay.UI;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class EmployeeManager : CSingleton<EmployeeManager>
    {
        private TUIBasePage mUIPageMain;
        private EEmployeeShowType mUIShowType;

        public void Start()
        {
            mUIShowType = EEmployeeShowType.EmployeeInfo;
            // Registration happens before OpenUI so that UIEmployeeMain already maps to its prefab
            // path when the page is opened.
            RegisterUI();
            mUIPageMain = CSingleton<TUIManager>.GetSingleton().OpenUI("UIEmployeeMain");
        }

        public void End()
        {
            if (mUIPageMain != null)
            {
                mUIPageMain.Close();
                mUIPageMain = null;
            }
            // The page is closed before the names are unregistered, and the names are removed in
            // the reverse of the order Start added them.
            UnregisterUI();
        }

        public void SetUIShowType(EEmployeeShowType aShowtype)
        {
            // Skipping an unchanged value keeps listeners from refreshing for nothing.
            if (mUIShowType == aShowtype)
            {
                return;
            }
            mUIShowType = aShowtype;
            GlobalEvent.Dispatch(GlobalEventType.EMPLOYEE_SHOW_TYPE_CHANGE);
        }

        public EEmployeeShowType GetUIShowType()
        {
            return mUIShowType;
        }

        public void Recruit()
        {
            // Once every entry in Player's recruit list has been used, this returns silently: no
            // page opens and no event fires.
            if (!CSingleton<Player>.GetSingleton().CanRecruit())
            {
                return;
            }
            var employee = CSingleton<Player>.GetSingleton().AddEmployee();
            if (employee == null)
            {
                Debug.LogError("招募雇员出错");
                return;
            }

            // The new employee is passed as the page's data argument.
            CSingleton<TUIManager>.GetSingleton().OpenUI("UIEmployeeRecruitSuccess", employee);
            // Major 1 and unknown codes add no map actor; 2, 3 and 4 give YING_BIN, BAO_JIE and
            // BAO_AN, the same codes that GetMajorName labels.
            switch (employee.RofCfg.Major)
            {
                case 1:
                    break;
                case 2:
                    CSingleton<MapManager>.GetSingleton().CreateActor(EMapActorType.YING_BIN);
                    break;
                case 3:
                    CSingleton<MapManager>.GetSingleton().CreateActor(EMapActorType.BAO_JIE);
                    break;
                case 4:
                    CSingleton<MapManager>.GetSingleton().CreateActor(EMapActorType.BAO_AN);
                    break;
                default:
                    break;
            }

            // This event fires last, after the page and actor exist, so listeners see a finished
            // recruitment.
            GlobalEvent.Dispatch(GlobalEventType.EMPLOYEE_RECRUIT);
        }

        public void ShowEmployeeDetail(Employee aEmployee)
        {
            if(aEmployee == null)
            {
                return;
            }
            CSingleton<TUIManager>.GetSingleton().OpenUI("UIEmployeeInfoDetail", aEmployee);
        }

        /// <summary>
        /// Loads by table ID on every call, e.g. ID 7 loads UI/Texture/Employee/guyuan_7;
        /// Resources.Load returns null if no such sprite exists.
        /// </summary>
        public Sprite GetCharacterPic(int aTableID)
        {
            return Resources.Load<Sprite>($"UI/Texture/Employee/guyuan_{aTableID}");
        }

        public Sprite GetCharacterHead(int aTableID)
        {
            return Resources.Load<Sprite>($"UI/Texture/Employee/touxiang_{aTableID}");
        }

        /// <summary>
        /// The codes match the switch in Recruit; anything outside 1 to 4 gives the fallback label.
        /// </summary>
        public string GetMajorName(int aMajor)
        {
            switch (aMajor)
            {
                case 1:
                    return ("典当师");
                case 2:
                    return ("迎宾");
                case 3:
                    return ("保洁");
                case 4:
                    return ("保安");
                default:
                    return ("未定义");
            }
        }

        private void RegisterUI()
        {
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIEmployeeMain", "UI/Prefab/Employee/ui_employee_main");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIEmployeeInfo", "UI/Prefab/Employee/ui_employee_info");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIEmployeeInfoDetail", "UI/Prefab/Employee/ui_employee_info_detail");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIEmployeeRecruit", "UI/Prefab/Employee/ui_employee_recruit");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIEmployeeRecruitSuccess", "UI/Prefab/Employee/ui_employee_recruit_success");
        }

        private void UnregisterUI()
        {
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIEmployeeRecruitSuccess");
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIEmployeeRecruit");
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIEmployeeInfoDetail");
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIEmployeeInfo");
            CSingleton<TUIManager>.GetSingleton().UnRegisterUI("UIEmployeeMain");
        }
    }
}
