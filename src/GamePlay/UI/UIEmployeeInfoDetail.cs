/*
 * Shows one employee's card. OnInitialize takes the Employee from the first parameter and fills
 * the portrait, name, specialty, daily wage, description and three trait badges from its config
 * row, once. It then starts a swing-in: the card node begins turned 90 degrees about Z, and
 * OnUpdate turns it back each frame until it settles at -2 degrees. After that, the update does
 * nothing. The close button closes the page, and OnClear removes that listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using TFramework;
using Hotfix.Rof;

namespace GamePlay.UI
{
    public class UIEmployeeInfoDetail : TUIBasePage
    {
        [UIItemRefFlag("BtnClose")]
        private Button mBtnClose;
        [UIItemRefFlag("NodeRotate")]
        private GameObject mNodeRotate;
        [UIItemRefFlag("ImgCharacter")]
        private Image mImgCharacter;
        [UIItemRefFlag("TextName")]
        private TextMeshProUGUI mTextName;
        [UIItemRefFlag("TextMajor")]
        private TextMeshProUGUI mTextMajor;
        [UIItemRefFlag("TextSalary")]
        private TextMeshProUGUI mTextSalary;
        [UIItemRefFlag("TextJob")]
        private TextMeshProUGUI mTextJob;
        [UIItemRefFlag("TextDesc")]
        private TextMeshProUGUI mTextDesc;
        [UIItemRefFlag("NodeLabel1")]
        private GameObject mNodeLabel1;
        [UIItemRefFlag("NodeLabel2")]
        private GameObject mNodeLabel2;
        [UIItemRefFlag("NodeLabel3")]
        private GameObject mNodeLabel3;

        private Employee mEmployee;
        private Quaternion mRotation;
        private float mAngle;
        private bool mIsRotate;

        protected override void OnInitialize(params object[] aParams)
        {
            // The page expects an Employee as its first parameter, and Refresh reads mEmployee
            // without a null check.
            mEmployee = aParams[0] as Employee;
            mBtnClose.onClick.AddListener(Close);

            mAngle = 90;
            mRotation = Quaternion.AngleAxis(mAngle, Vector3.forward);
            mNodeRotate.transform.localRotation = mRotation;

            Refresh();

            mIsRotate = true;
        }

        public override void OnClear()
        {
            mBtnClose.onClick.RemoveAllListeners();
        }

        public override void OnUpdate()
        {
            DoRotate();
        }

        private void DoRotate()
        {
            if (mIsRotate == false)
                return;

            // The card turns at 1000 degrees per second. Going from 90 to -2 is 92 degrees, about
            // 0.09 s, or roughly six frames at 60 fps, each taking off about 16.7.
            mAngle -= Time.deltaTime * 1000;

            // The clamp holds the final pose at exactly -2 degrees whatever the frame time.
            // Clearing mIsRotate stops any further turning.
            if (mAngle <= -2)
            {
                mAngle = -2;
                mIsRotate = false;
            }

            mRotation = Quaternion.AngleAxis(mAngle, Vector3.forward);
            mNodeRotate.transform.localRotation = mRotation;
        }

        private void Refresh()
        {
            RofEmployeeRow cfg = mEmployee.RofCfg;

            mImgCharacter.sprite = EmployeeManager.GetSingleton().GetCharacterPic(mEmployee.TableID);

            mTextName.text = cfg.Name;
            mTextMajor.text = EmployeeManager.GetSingleton().GetMajorName(cfg.Major);
            mTextSalary.text = $"￥{cfg.Salary}/天";
            // The job line repeats the specialty name set just above, so it has to come after
            // mTextMajor is filled.
            mTextJob.text = mTextMajor.text;
            mTextDesc.text = cfg.Des1;

            // Each badge node is shown only when the config's trait list holds that exact ID.
            mNodeLabel1.SetActive(ContainTraitLabel(2001, cfg.Trait));
            mNodeLabel2.SetActive(ContainTraitLabel(2002, cfg.Trait));
            mNodeLabel3.SetActive(ContainTraitLabel(2003, cfg.Trait));
        }

        private bool ContainTraitLabel(int aValue, List<int> aListTrait)
        {
            // A missing trait list hides every badge instead of throwing.
            if (aListTrait == null)
                return false;

            for (int i = 0; i < aListTrait.Count; i++)
            {
                if (aListTrait[i] == aValue)
                    return true;
            }

            return false;
        }
    }
}
