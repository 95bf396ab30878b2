/*
 * Shows a speech bubble with the text given as the first parameter and sizes its background to the
 * text length. SetPosition places the bubble 0.3 units right of and 1.6 units above a world point.
 */
namespace GamePlay
{
    using TFramework;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    public class UIMapTalkPop : TUIBasePage
    {
        [UIItemRefFlag("Image")]
        private Image mImgBG;
        [UIItemRefFlag("Text")]
        private TextMeshProUGUI mText;
        protected override void OnInitialize(params object[] aParams)
        {
            mText.text = (string)aParams[0];
            int tTextLength = mText.text.Length;
            float tImgWidth = 200f;
            float tImgheight = 70f;
            // Up to 9 characters, the width scales per character and the height is one third of
            // 70. From 10 to 18 characters the width is 200 and the height two thirds of 70.
            // Longer text gets 200 by 70. Padding of 30 and 25 is then added, so 6 characters give
            // about 163 by 48.
            if (tTextLength <= 9)
            {
                tImgWidth = tImgWidth / 9f * tTextLength;
                tImgheight = tImgheight / 3;
            }
            if (tTextLength > 9 && tTextLength <= 18)
            {
                tImgheight = tImgheight / 3f * 2f;
            }
            tImgWidth = tImgWidth + 30;
            tImgheight = tImgheight + 25f;
            mImgBG.rectTransform.sizeDelta = new Vector2(tImgWidth, tImgheight);
            
        }

        public void SetPosition(Vector3 aPos)
        {
            this.transform.position = aPos + new Vector3(0.3f, 1.6f, 0);
        }
    }
}
