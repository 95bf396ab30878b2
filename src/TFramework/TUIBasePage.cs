/*
 * Base for every page the UI manager drives. AwakePage keeps the caller's arguments, lets the
 * element base fill the tagged fields and then hands the arguments to OnInitialize. The manager
 * calls OnUpdate every frame while the page is shown, OnShow and OnHide when it shows or hides it,
 * and OnClear when the page is closed.
 */
using UnityEngine;


namespace TFramework
{
    /// <summary>
    /// UI页面基类
    /// </summary>
    public class TUIBasePage : TUIBaseElement
    {
        public string       UIName;                     //UI名称
        public EUILayer     UILayer = EUILayer.Normal;  //所在层级

        private object[]    mAwakeParams;               //打开时的参数


        public void AwakePage(params object[] aParams)
        {
            mAwakeParams = aParams;
            AwakeElement();
        }


        protected override void OnInitialize()
        {
            OnInitialize(mAwakeParams);
        }


        protected virtual void OnInitialize(params object[] aParams) { }


        public virtual void OnUpdate() { }


        public virtual void OnShow() { }


        public virtual void OnHide() { }


        /// <summary>
        /// 关闭时由UI管理器调用
        /// </summary>
        public new virtual void OnClear() { }


        public void Close()
        {
            CSingleton<TUIManager>.GetSingleton().CloseUI(this);
        }

    } /* class TUIBasePage */
} /* namespace TFramework */
