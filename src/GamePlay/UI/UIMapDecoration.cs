/*
 * Lets the player switch and unlock the two decoration styles of one map tile. This happens on a
 * panel that slides open by growing its height. SetDataAndRefresh binds the tile and starts the
 * opening, the close-panel button starts the closing, and OnUpdate steps whichever move is active.
 * The state is three flags: mIsPanelUp is true from fully open until fully closed, and at most one
 * moving flag is set at a time. The style and unlock buttons call the tile and redraw the panel,
 * while the close button goes through DecorationManager.
 */
using UnityEngine;
using TFramework;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GamePlay.UI
{
    public class UIMapDecoration : TUIBasePage
    {
        [UIItemRefFlag("BtnCloce")]
        private Button mBtnClose;
        [UIItemRefFlag("NodePanelArea")]
        private GameObject mNodePanelArea;
        [UIItemRefFlag("BtnGenHuan0")]
        private Button mBtnGenHuan0;
        [UIItemRefFlag("BtnUnlock0")]
        private Button mBtnUnlock0;
        [UIItemRefFlag("ImgItem0")]
        private Image mImgItem0;
        [UIItemRefFlag("BtnGenHuan1")]
        private Button mBtnGenHuan1;
        [UIItemRefFlag("BtnUnlock1")]
        private Button mBtnUnlock1;
        [UIItemRefFlag("ImgItem1")]
        private Image mImgItem1;
        [UIItemRefFlag("BtnClosePanel")]
        private Button mBtnClosePanel;

        /// <summary>
        /// mIsPanelUp stays true through the closing slide and becomes false only at height 0.
        /// PanleMoveUp and PanelMoveDown both check it to decide which of them may run.
        /// </summary>
        private bool mIsPanelUp;
        private bool mIsPanelMovingUp;
        private bool mIsPanelMovingDown;
        private RectTransform mRectPanelArea;
        /// <summary>
        /// Working copy of the panel size. Only y is animated; the width keeps the prefab's value.
        /// </summary>
        private Vector2 mRectPanelSize;
        /// <summary>
        /// Set only by SetDataAndRefresh. RefreshPanel and the style and unlock handlers read it,
        /// so that call has to come before any button is used.
        /// </summary>
        private MapUnit mMapUnit;

        protected override void OnInitialize(params object[] aParams)
        {
            mBtnClose.onClick.AddListener(OnBtnClose);

            mIsPanelUp = false;
            mIsPanelMovingUp = false;
            mIsPanelMovingDown = false;
            mRectPanelArea = mNodePanelArea.GetComponent<RectTransform>();
            mRectPanelSize = mRectPanelArea.sizeDelta;
            // The panel starts collapsed to zero height.
            mRectPanelSize.y = 0;
            mRectPanelArea.sizeDelta = mRectPanelSize;

            mBtnGenHuan0.onClick.AddListener(OnBtnGenHuan0);
            mBtnGenHuan1.onClick.AddListener(OnBtnGenHuan1);
            mBtnUnlock0.onClick.AddListener(OnBtnUnlock0);
            mBtnUnlock1.onClick.AddListener(OnBtnUnlock1);
            mBtnClosePanel.onClick.AddListener(OnBtnClosePanel);
        }

        public override void OnClear()
        {
            mBtnGenHuan0.onClick.RemoveAllListeners();
            mBtnGenHuan1.onClick.RemoveAllListeners();
            mBtnUnlock0.onClick.RemoveAllListeners();
            mBtnUnlock1.onClick.RemoveAllListeners();
            mBtnClosePanel.onClick.RemoveAllListeners();
            mBtnClose.onClick.RemoveAllListeners();
        }

        public override void OnUpdate()
        {
            PanleMoveUp();
            PanelMoveDown();
        }

        public void SetDataAndRefresh(MapUnit aMapUnit)
        {
            mMapUnit = aMapUnit;

            // If the panel is closed, it starts opening from its current height.
            if (mIsPanelUp == false)
            {
                mIsPanelMovingDown = false;
                mIsPanelMovingUp = true;
            }

            // If a close is in progress, it is reversed. mIsPanelUp is cleared so PanleMoveUp may
            // run, and the height climbs from wherever the slide had reached. A fully open, idle
            // panel keeps its state and only redraws.
            if (mIsPanelMovingDown == true)
            {
                mIsPanelUp = false;
                mIsPanelMovingDown = false;
                mIsPanelMovingUp = true;
            }
               
            RefreshPanel();
        }

        private void RefreshPanel()
        {
            // A style's switch button is hidden while that style is in use. For example, with
            // AssetUseIndex 1 only the button for style 0 shows.
            mBtnGenHuan0.gameObject.SetActive(mMapUnit.AssetUseIndex != 0);
            mBtnGenHuan1.gameObject.SetActive(mMapUnit.AssetUseIndex != 1);
            // An unlock button shows only while its style is still locked.
            mBtnUnlock0.gameObject.SetActive(mMapUnit.IsUnlockSkill(0) == false);
            mBtnUnlock1.gameObject.SetActive(mMapUnit.IsUnlockSkill(1) == false);

            mImgItem0.sprite = mMapUnit.AssetsSprites[0];
            mImgItem1.sprite = mMapUnit.AssetsSprites[1];
        }

        private void PanleMoveUp()
        {
            if (mIsPanelUp == true)
                return;

            if (mIsPanelMovingUp == false)
                return;

            if (mIsPanelMovingDown == true)
                return;

            // The panel grows 2500 units per second, so going from 0 to the full 532 takes about
            // 0.21 s.
            mRectPanelSize.y += Time.deltaTime * 2500;

            // Clamping to 532 fixes the open height and marks the panel as open.
            if(mRectPanelSize.y >= 532)
            {
                mRectPanelSize.y = 532;
                mIsPanelUp = true;
                mIsPanelMovingUp = false;
            }    
            
            mRectPanelArea.sizeDelta = mRectPanelSize;
        }

        private void PanelMoveDown()
        {
            if (mIsPanelUp == false)
                return;

            if (mIsPanelMovingDown == false)
                return;

            if (mIsPanelMovingUp == true)
                return;

            // The panel shrinks at the same speed. At 0 it counts as closed, and SetDataAndRefresh
            // can open it again.
            mRectPanelSize.y -= Time.deltaTime * 2500;
            if (mRectPanelSize.y <= 0)
            {
                mRectPanelSize.y = 0;
                mIsPanelUp = false;
                mIsPanelMovingDown = false;
            }
            mRectPanelArea.sizeDelta = mRectPanelSize;
        }

        private void OnBtnClose()
        {
            DecorationManager.GetSingleton().CloseDecorationInfo();
        }

        private void OnBtnClosePanel()
        {
            // A close is accepted only once the panel is fully open, so a press during the opening
            // slide is ignored.
            if (mIsPanelUp == false)
                return;

            if (mIsPanelMovingUp == true)
                return;

            mIsPanelMovingDown = true;
        }

        private void OnBtnGenHuan0()
        {
            // Each action redraws so the switch and unlock buttons match the tile's new state.
            mMapUnit.SetSkill(0);
            RefreshPanel();
        }

        private void OnBtnGenHuan1()
        {
            mMapUnit.SetSkill(1);
            RefreshPanel();
        }

        private void OnBtnUnlock0()
        {
            mMapUnit.UnlockSkill(0);
            RefreshPanel();
        }

        private void OnBtnUnlock1()
        {
            mMapUnit.UnlockSkill(1);
            RefreshPanel();
        }
    }
}
