/*
 * A floating label placed over a map tile. It shows the tile's decoration name and, when pressed,
 * asks DecorationManager to open decoration info for that tile.
 */
using UnityEngine;
using TFramework;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GamePlay.UI
{
    public class UIMapDecorationTips : TUIBasePage
    {
        [UIItemRefFlag("TextDesc")]
        private TextMeshProUGUI mTextDesc;
        [UIItemRefFlag("Button")]
        private Button mBtnDecorate;

        private Vector3 mPosition;
        private MapUnit mMapUnit;

        protected override void OnInitialize(params object[] aParams)
        {
            // The parameters are a boxed Vector3 world position followed by the MapUnit, and the
            // cast fails for any other type.
            mPosition = (Vector3)aParams[0];
            mMapUnit = aParams[1] as MapUnit;

            // The object is named after its tile, so each tip can be told apart in the hierarchy.
            name = "UI:" + mMapUnit.name;
            mTextDesc.text = mMapUnit.DecorateName;
            transform.position = mPosition;

            mBtnDecorate.onClick.AddListener(OnBtnDecorate);
        }

        public override void OnClear()
        {
            mBtnDecorate.onClick.RemoveAllListeners();
        }

        private void OnBtnDecorate()
        {
            DecorationManager.GetSingleton().SetDecorationInfo(mMapUnit);
        }
    }
}
