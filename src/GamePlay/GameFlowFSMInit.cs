/*
 * First game-flow state. It sets up the UI manager and helper, loads every table asset from the
 * Rof resources folder, lets the table manager pull bytes by asset name, then starts resources and
 * the SDK.
 */
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class GameFlowFSMInit : TFSMStateBase
    {
        private TextAsset[] mRofAssets;

        public GameFlowFSMInit()
            : base((int)EGameFlowState.INIT)
        {

        }

        public override void OnEnterState()
        {
            CSingleton<TUIManager>.GetSingleton().Init();
            TUIHelper.Init();

            //读表部分开始
            mRofAssets = Resources.LoadAll<TextAsset>("Rof");
            // The delegate searches mRofAssets, so the assets are loaded before Initialize can
            // call it.
            RofManager.GetSingleton().DelegateGetRofBytes = this.GetRofBytes;
            RofManager.GetSingleton().Initialize();
            //读表部分结束

            CSingleton<ResourcesManager>.GetSingleton().Initialize();
            CSingleton<SDKManager>.GetSingleton().SetRealNameCallback();
            CSingleton<SDKManager>.GetSingleton().InitSDK();
        }

        public override void OnUpdateState()
        {
            CSingleton<TUIManager>.GetSingleton().Update(); 
        }

        public override void OnExitState()
        {

        }

        /// <summary>
        /// Linear search by asset name that returns the first match's bytes, or null if no asset
        /// matches.
        /// </summary>
        private byte[] GetRofBytes(string aRofName)
        {
            for (int i = 0; i < mRofAssets.Length; i++)
            {
                TextAsset asset = mRofAssets[i];
                if (asset == null)
                    continue;
                if (asset.name != aRofName)
                    continue;
                return asset.bytes;
            }
            return null;
        }
    }
}
