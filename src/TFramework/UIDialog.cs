/*
 * Confirm dialog page. Its text and button fields are filled by child name, the button is wired on
 * initialize and unwired on clear, and pressing it closes the page before running the optional
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace TFramework
{
    public class UIDialog : TUIBasePage
    {
        [UIItemRefFlag("TextContent")]
        private TextMeshProUGUI     mTextContent;
        [UIItemRefFlag("BtnConfirm")]
        private Button              mBtnConfirm;

        private Action              mConfirmCallback = null;


        protected override void OnInitialize(params object[] aParams)
        {
            mBtnConfirm.onClick.AddListener(OnBtnConfirm);
        }


        public override void OnClear()
        {
            mBtnConfirm.onClick.RemoveAllListeners();
        }


        public void SetContentText(string aContent)
        {
            mTextContent.text = aContent;
        }


        public void SetConfirmCallbackHandler(Action aHandler)
        {
            mConfirmCallback = aHandler;
        }


        void OnBtnConfirm()
        {
            // Close runs before the callback check, so a dialog without a callback still closes
            // when the button is pressed.
            Close();

            if (mConfirmCallback == null)
                return;
            mConfirmCallback();
        }

    } /* class UIDialog */
} /* namespace TFramework */
