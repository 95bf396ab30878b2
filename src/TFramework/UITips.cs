/*
 * Floating tip page: it shows the text passed as its first argument, moves its background up 100
 * units per second, and closes itself after three seconds.
 */
using UnityEngine;
using TMPro;


namespace TFramework
{
    public class UITips : TUIBasePage
    {
        [UIItemRefFlag("NodeBG")]
        private GameObject      mNodeBG;
        [UIItemRefFlag("TextContent")]
        private TextMeshProUGUI mTextContent;

        private Vector3         mPosition;
        private float           mAliveTime;
        private bool            mAlive;


        protected override void OnInitialize(params object[] aParams)
        {
            // An empty argument list throws here, and a non-string argument leaves the text null.
            mTextContent.text = aParams[0] as string;
            mPosition = Vector3.zero;
            mAliveTime = 0;
            mAlive = true;
        }


        public override void OnUpdate()
        {
            // Movement continues after closing is requested, for as long as the manager still
            // updates the page.
            mPosition.y += Time.deltaTime * 100;
            mNodeBG.transform.localPosition = mPosition;

            if (!mAlive)
                return;
            mAliveTime += Time.deltaTime;
            // Frame times add up to 3 seconds. At 60 frames per second that is about 180 frames,
            // by which point the background has risen about 300 units.
            if (mAliveTime >= 3)
            {
                mAlive = false;
                Close();
            }
        }
    }
}
