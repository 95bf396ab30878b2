/*
 * Static shortcuts for the built-in tip and dialog pages. Init registers both prefab paths and
 * must run before ShowTips or ShowDialog, which open those pages and ignore null or empty text.
 */
using System;
using UnityEngine;

namespace TFramework
{
    public static class TUIHelper
    {
        public static void Init()
        {
            //注册内置UI
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UITips", "UI/Prefab/MainUI/ui_tips");
            CSingleton<TUIManager>.GetSingleton().RegisterUI("UIDialog", "UI/Prefab/MainUI/ui_dialog");
        }       


        public static void ShowTips(string aTips)
        {
            if (string.IsNullOrEmpty(aTips))
                return;

            // The text becomes the page's first argument, which UITips reads during
            // initialization.
            CSingleton<TUIManager>.GetSingleton().OpenUI("UITips", aTips);
        }


        public static void ShowDialog(string aContent, Action aConfirmCallback = null)
        {
            if (string.IsNullOrEmpty(aContent))
                return;

            // Text and callback are set after OpenUI, which has already awakened the page. The
            // dialog becomes visible on the manager's next Update.
            UIDialog mDialog = CSingleton<TUIManager>.GetSingleton().OpenUI("UIDialog") as UIDialog;
            mDialog.SetConfirmCallbackHandler(aConfirmCallback);
            mDialog.SetContentText(aContent);
        }

    } /* class TUIHelper */
} /* namespace TFramework */
