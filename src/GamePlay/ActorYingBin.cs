/*
 * Places a fixed greeter at CommonDefine.YingBinPos and, on each Talk call, shows a day or night
 * greeting bubble for two seconds while animation 1 plays.
 */
using System.Threading.Tasks;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class ActorYingBin : MapActor
    {
        UIMapTalkPop                mTalkUI;
        public ActorYingBin(Map aBelongMap) : base(EMapActorType.YING_BIN, aBelongMap)
        {
        }

        public override void Init()
        {
            CreateAvatar("Role/Role009/prefab_role_009");
            SetState(EMapActorState.IDLE);
            SetAnimation(0);
            mAvatar.transform.localPosition = mBelongMap.GetPosByCoordinate(CommonDefine.YingBinPos);
        }

        /// <summary>
        /// async void, so the caller continues at once; the part after the 2000 ms delay resumes on
        /// Unity's main thread.
        /// </summary>
        public async void Talk()
        {
            if (CSingleton<GameTimeManager>.GetSingleton().GetEDayTime() == EDayTime.Day)
            {
                mTalkUI = CSingleton<TUIManager>.GetSingleton().OpenSceneUI("UIMapPopTalk", "如花欢迎您，有梦想谁都了不起！") as UIMapTalkPop;
            }
            else
            {
                mTalkUI = CSingleton<TUIManager>.GetSingleton().OpenSceneUI("UIMapPopTalk", "不需要的灵魂拿来换不锈钢盆Skr~") as UIMapTalkPop;
            }
            // The bubble is placed once and does not follow the avatar.
            mTalkUI.SetPosition(mAvatar.transform.position);
            // A later Talk replaces mTalkUI during the delay, so each call closes its own bubble.
            UIMapTalkPop tTalkUI = mTalkUI;
            SetAnimation(1);
            await Task.Delay((int)(2.0f * 1000.0f));
            SetAnimation(0);
            CSingleton<TUIManager>.GetSingleton().CloseUI(tTalkUI);
            mTalkUI = null;
        }
    }
}
