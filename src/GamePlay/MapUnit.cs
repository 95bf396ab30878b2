/*
 * Makes a scene sprite a decoration whose look can change. It holds a sprite list, the index in
 * use and the unlocked indexes, and can open a tips page over itself. Picking a new index starts a
 * frame-driven scale animation, stepped by Map through OnUpdate, that swaps the sprite at its
 * smallest point. Each animation step sets the next step's flag. DecorationManager's info is
 * hidden when the animation starts and shown again when it ends.
 */
using System.Collections.Generic;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class MapUnit : MonoBehaviour
    {
        public bool IsCanDecorate = true;

        /// <summary>
        /// Added to the world position where the tips page opens.
        /// </summary>
        public Vector3 PosOffset = Vector3.zero;

        /// <summary>
        /// Index into AssetsSprites; starts at 0 and changes only through SetSkill.
        /// </summary>
        [HideInInspector] public int AssetUseIndex { get; private set; }

        public string DecorateName = "装饰";

        public List<Sprite> AssetsSprites;

        /// <summary>
        /// Index 0 is unlocked from the start.
        /// </summary>
        [HideInInspector] private List<int> UnlockAssetsIndex = new List<int>() { 0 };



        /// <summary>
        /// The open tips page, kept so it opens once and can be closed later.
        /// </summary>
        [HideInInspector] private TUIBasePage mUI;

        #region 动画参数
        private Vector3 mCurentScale = Vector3.one;

        private bool mIsAnimationPlaying = false;

        private bool mIsWaitToAniPlaying = false;

        private float mWaitElapseTimeToAni = 0f;

        private bool mIsShrinkSizeToHalf = false;

        private bool mIsEnlargeSize = false;

        private bool mIsShrinkSize = false;

        private bool mIsWaitToShowDecoration = false;

        private float mWaitElapseTime = 0f;
        #endregion

        public void Init()
        {
            mUI = null;
            mCurentScale = Vector3.one;
            this.transform.localScale = mCurentScale;

            mIsAnimationPlaying = false;
        }

        public void OnUpdate()
        {
            DoAnimation();
        }

        
        /// <summary>
        /// 动画放置
        /// </summary>
        private void DoAnimation()
        {
            if (!mIsAnimationPlaying)
            {
                return;
            }
            // Steps run in this order every frame; a step that finishes sets the next flag, so the
            // next step can run in the same frame.
            WaitToAniPlaying();
            DoShrinkToHalf();
            DoEnlarge();
            DoShrink();
            WaitToShowDecoration();
        }

        private void WaitToAniPlaying()
        {
            if (!mIsWaitToAniPlaying)
            {
                return;
            }
            mWaitElapseTimeToAni += Time.deltaTime;
            // After 0.5 seconds the scale resets to 1 and shrinking starts.
            if (mWaitElapseTimeToAni >= 0.5f)
            {
                 mIsWaitToAniPlaying = false;
                 mIsShrinkSizeToHalf = true;
                 mCurentScale.x = 1f;
                 mCurentScale.y = 1f;
                 mCurentScale.z = 1f;
                 this.transform.localScale = mCurentScale;
            }
        }

        private void DoShrinkToHalf()
        {
            if (!mIsShrinkSizeToHalf)
            {
                return;
            }
            // x and y drop by 3 per second, so 1 to 0.3 takes about 0.23 seconds; z stays 1.
            float chageVal = Time.deltaTime * 3f;
            mCurentScale.x -= chageVal;
            mCurentScale.y -= chageVal;
            if (mCurentScale.x <= 0.3f)
            {
                mIsShrinkSizeToHalf = false;
                mIsEnlargeSize = true;
                // The new sprite appears at the smallest point and the scale jumps to 0.5 before
                // growing.
                this.GetComponent<SpriteRenderer>().sprite = this.AssetsSprites[this.AssetUseIndex];
                mCurentScale.x = 0.5f;
                mCurentScale.y = 0.5f;
            }
            this.transform.localScale = mCurentScale;
        }

        private void DoEnlarge()
        {
            if (!mIsEnlargeSize)
            {
                return;
            }
            float chageVal = Time.deltaTime * 3f;
            mCurentScale.x += chageVal;
            mCurentScale.y += chageVal;
            // 0.5 to 1.5 takes about a third of a second; 1.5 back to 1 then takes about 0.17,
            // about 1.7 seconds overall with both waits.
            if (mCurentScale.x >= 1.5f)
            {
                mIsEnlargeSize = false;
                mIsShrinkSize = true;
                mCurentScale.x = 1.5f;
                mCurentScale.y = 1.5f;
            }
            this.transform.localScale = mCurentScale;
        }

        private void DoShrink()
        {
            if (!mIsShrinkSize)
            {
                return;
            }
            float chageVal = Time.deltaTime * 3f;
            mCurentScale.x -= chageVal;
            mCurentScale.y -= chageVal;
            if (mCurentScale.x <= 1f)
            {
                mIsShrinkSize = false;
                mIsWaitToShowDecoration = true;
                mCurentScale.x = 1f;
                mCurentScale.y = 1f;
            }
            this.transform.localScale = mCurentScale;
        }

        private void WaitToShowDecoration()
        {
            if (!mIsWaitToShowDecoration)
            {
                return;
            }
            mWaitElapseTime += Time.deltaTime;
            if (mWaitElapseTime >= 0.5f)
            {
                // With every flag cleared, DoAnimation returns early until StartAnimation runs
                // again.
                mIsEnlargeSize = false;
                mIsShrinkSize = false;
                mIsWaitToShowDecoration = false;
                mIsAnimationPlaying = false;
                CSingleton<DecorationManager>.GetSingleton().ShowDecorationInfo();
            }
        }

        /// <summary>
        /// 开始播放动画
        /// </summary>
        private void StartAnimation()
        {
            // Resetting every flag and both timers means a call mid-animation restarts it from the
            // first wait.
            mIsAnimationPlaying = true;
            mIsWaitToAniPlaying = true;
            mIsShrinkSizeToHalf = false;
            mIsEnlargeSize = false;
            mIsShrinkSize = false;
            mIsWaitToShowDecoration = false;
            mWaitElapseTimeToAni = 0f;
            mWaitElapseTime = 0f;

            CSingleton<DecorationManager>.GetSingleton().HideDecorationInfo();
        }

        public void ShowDecorationTips()
        {
            // At most one tips page per unit, and none for units that cannot be decorated.
            if (!this.IsCanDecorate)
            {
                return;
            }
            if (mUI != null)
            {
                return;
            }
            Vector3 pos = this.transform.position + PosOffset;
            mUI = CSingleton<TUIManager>.GetSingleton().OpenSceneUI("UIMapDecorationTips", pos,this);
        }

        public void HideDecorationTips()
        {
            if (mUI == null)
            {
                return;
            }
            mUI.Close();
            mUI = null;
        }

        public void SetSkill(int aSkillIndex)
        {
            // Ignores indexes outside AssetsSprites and the one already shown; the unlocked list
            // is not checked here.
            if (aSkillIndex < 0)
            {
                return;
            }
            if (aSkillIndex >= this.AssetsSprites.Count)
            {
                return;
            }
            if (AssetUseIndex == aSkillIndex)
            {
                return;
            }
            AssetUseIndex = aSkillIndex;
            StartAnimation();
        }

        public void UnlockSkill(int aSkill)
        {
            // An index is stored once; unlocking it also switches to it and plays the animation.
            if (IsUnlockSkill(aSkill))
            {
                return;
            }
            UnlockAssetsIndex.Add(aSkill);
            SetSkill(aSkill);
        }

        public bool IsUnlockSkill(int aSkillIndex)
        {
            for (int i = 0; i < UnlockAssetsIndex.Count; i++)
            {
                if (aSkillIndex == UnlockAssetsIndex[i])
                {
                    return true;
                }
            }
            return false;
        }
    }   
}
