/*
 * A short buff note that shows a background sprite and text and can remove itself after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using TFramework;
using TMPro;

namespace GamePlay.UI
{
    public class UIElementBuffDesc : TUIBaseElement
    {
        [UIItemRefFlag("Text")]
        private TextMeshProUGUI mText;

        public void SetData(Sprite aBG , string aContent)
        {
            gameObject.GetComponent<Image>().sprite = aBG;

            mText.text = aContent;
        }

        public void SetAutoDestorySelfDely(int aSecond)
        {
            // Invoke finds the method by its name string, so renaming DestorySelf breaks this
            // without a compile error. OnClear cancels the pending call.
            Invoke("DestorySelf", aSecond);
        }

        private void DestorySelf()
        {
            Destroy(gameObject);
        }

        protected override void OnClear()
        {
            CancelInvoke("DestorySelf");
        }
    }
}
