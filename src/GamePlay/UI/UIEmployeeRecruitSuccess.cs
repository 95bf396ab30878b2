/*
 * Shows the card of a newly recruited employee with a two-step reveal. OnInitialize fills the card
 * from the Employee's config row, turns the card node 90 degrees about Z, and hides the title at
 * five times its size. Each OnUpdate first swings the card toward -2 degrees. When it lands,
 * DoRotate shows the title and hands over to DoScale, which shrinks the title to normal size. Once
 * both finish, the update does nothing, and the close button closes the page.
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
    public class UIEmployeeRecruitSuccess : TUIBasePage
    {
        [UIItemRefFlag("BtnClose")]
        private Button mBtnClose;
        [UIItemRefFlag("NodeRotate")]
        private GameObject mNodeRotate;
        [UIItemRefFlag("ImgTitle")]
        private GameObject mImgTitle;
        [UIItemRefFlag("ImgCharacter")]
        private Image mImgCharacter;
        [UIItemRefFlag("TextName")]
        private TextMeshProUGUI mTextName;
        [UIItemRefFlag("TextMajor")]
        private TextMeshProUGUI mTextMajor;
        [UIItemRefFlag("TextSalary")]
        private TextMeshProUGUI mTextSalary;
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
        private Vector3 mTitleScale;
        private bool mIsRotate;
        /// <summary>
        /// This flag is set only by DoRotate when the card lands, so the title shrink always
        /// follows the rotation and never overlaps it.
        /// </summary>
        private bool mIsTitleScale;

        protected override void OnInitialize(params object[] aParams)
        {
            mEmployee = aParams[0] as Employee;
            mBtnClose.onClick.AddListener(Close);

            mAngle = 90;
            mRotation = Quaternion.AngleAxis(mAngle, Vector3.forward);
            mNodeRotate.transform.localRotation = mRotation;

            // The title starts hidden at scale 5 so it can shrink into place once the card has
            // settled.
            mTitleScale = Vector3.one * 5;
            mImgTitle.transform.localScale = mTitleScale;
            mImgTitle.SetActive(false);

            Refresh();

            mIsRotate = true;
            mIsTitleScale = false;
        }

        public override void OnClear()
        {
            mBtnClose.onClick.RemoveAllListeners();
        }

        public override void OnUpdate()
        {
            // Order matters: DoRotate may turn scaling on, and DoScale then takes its first step
            // in the same frame.
            DoRotate();
            DoScale();
        }

        private void DoRotate()
        {
            if (mIsRotate == false)
                return;

            // At 1000 degrees per second, the 92 degrees from 90 to -2 take about 0.09 s.
            mAngle -= Time.deltaTime * 1000;

            if (mAngle <= -2)
            {
                mAngle = -2;
                mIsRotate = false;
                mIsTitleScale = true;
                mImgTitle.SetActive(true);
            }

            mRotation = Quaternion.AngleAxis(mAngle, Vector3.forward);
            mNodeRotate.transform.localRotation = mRotation;
        }

        private void DoScale()
        {
            if (mIsTitleScale == false)
                return;

            // The title shrinks 50 units per second, so going from 5 to 1 takes 0.08 s, about five
            // frames at 60 fps.
            float offset = Time.deltaTime * 50;    

            // Only x and y shrink, and z keeps the starting value of 5.
            mTitleScale.x -= offset;
            mTitleScale.y -= offset;
            

            // Only x is tested because x and y always change together. Both are clamped to 1, so
            // the title ends at its normal width and height.
            if (mTitleScale.x <= 1)
            {
                mTitleScale.x = 1;
                mTitleScale.y = 1;
                
                mIsTitleScale = false;
            }

            mImgTitle.transform.localScale = mTitleScale;
        }

        private void Refresh()
        {
            RofEmployeeRow cfg = mEmployee.RofCfg;

            mImgCharacter.sprite = EmployeeManager.GetSingleton().GetCharacterPic(mEmployee.TableID);

            mTextName.text = cfg.Name;
            mTextMajor.text = EmployeeManager.GetSingleton().GetMajorName(cfg.Major);
            mTextSalary.text = $"￥{cfg.Salary}/天";
            mTextDesc.text = cfg.Des1;

            // Each badge shows only when the trait list contains that exact ID, and a null list
            // hides all three.
            mNodeLabel1.SetActive(ContainTraitLabel(2001, cfg.Trait));
            mNodeLabel2.SetActive(ContainTraitLabel(2002, cfg.Trait));
            mNodeLabel3.SetActive(ContainTraitLabel(2003, cfg.Trait));
        }

        private bool ContainTraitLabel(int aValue, List<int> aListTrait)
        {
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
