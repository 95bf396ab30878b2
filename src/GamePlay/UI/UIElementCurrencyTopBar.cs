/*
 * Shows one currency's icon and amount in a top bar, set up by SetData as either money or the
 * other type. OnInitialize subscribes the text refresh to the global currency-update event, so the
 * amount is re-read from the Player singleton on every update until OnClear removes the
 * subscription.
 */
using TFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlay.UI
{
    public class UIElementCurrencyTopBar : TUIBaseElement
    {
        [UIItemRefFlag("ImgIcon")]
        private Image mImgIcon;
        [UIItemRefFlag("TextCount")]
        private TextMeshProUGUI mTextCount;

        private ECurrencyType mType;

        protected override void OnInitialize()
        {
            GlobalEvent.Add(GlobalEventType.CURRENCYUPDATE, RefreshText);
        }

        protected override void OnClear()
        {
            GlobalEvent.RemoveEvent(GlobalEventType.CURRENCYUPDATE, RefreshText);
        }

        public void SetData(ECurrencyType aType)
        {
            mType = aType;
            SetIcon();
            RefreshText();
        }

        /// <summary>
        /// Every type other than MONEY gets the second sprite, so any further currency value would
        /// share that icon.
        /// </summary>
        private void SetIcon()
        {
            string iconName = string.Empty;
            if (mType == ECurrencyType.MONEY)
            {
                iconName = "qian";
            }
            else
            {
                iconName = "qi";
            }
            mImgIcon.sprite = CSingleton<ResourcesManager>.GetSingleton().GetSpriteInAtlas(CommonDefine.AtlasName.Main, iconName);
        }

        /// <summary>
        /// The params array only matches the event handler signature; the arguments are ignored and
        /// the amount is read fresh from Player each time.
        /// </summary>
        private void RefreshText(params object[] args)
        {
            if (mType == ECurrencyType.MONEY)
            {
                mTextCount.text = CSingleton<Player>.GetSingleton().GetMoney().ToString();
            }
            else
            {
                mTextCount.text = CSingleton<Player>.GetSingleton().GetQiYun().ToString();
            }
        }
    }
}
