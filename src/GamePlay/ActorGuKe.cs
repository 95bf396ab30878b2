/*
 * Runs one customer's visit. The customer spawns with a random look, walks to a seat it was given,
 * sits for 1.5 seconds, then claims a free trade counter. It waits there while a trade tip is
 * shown, then walks back to its spawn cell and removes itself. Each phase is an EMapActorState
 * handled once per frame by MapActor.Update; walks chain on through SetNextState, which OnArrived
 * applies at the path end. The seat slot and the counter index are shared with Map and handed back
 * when left.
 */
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class ActorGuKe : MapActor
    {
        /// <summary>
        /// Random 1 to 5; picks the prefab folder and the row CommonDefine.CustomerTalk[TableID -
        /// 1], and is passed to the trade tip.
        /// </summary>
        public int                  TableID;
        /// <summary>
        /// Assigned by Map.EnterCustomer after it marks the slot taken; read in SIT and freed when
        /// the customer heads for a counter.
        /// </summary>
        public MapSeatSlot          SeatSlot;
        Vector3Int                  mStartCoordinate;
        Vector3Int                  mEndCoordinate;
        float                       mSitWaitTime;
        float                       mTradeWaitTime;
        /// <summary>
        /// Index into CommonDefine.TradeCoordinate and Map's counter flags; -1 while no counter is
        /// held.
        /// </summary>
        int                         mTradeCoordinateIDX = -1;
        UIMapTradeTip               mTradeUI;
        UIMapTalkPop                mTalkUI;
        /// <summary>
        /// Random gap before the next bubble; mCurTalkSpan counts toward it, mCurTalkShowTime times
        /// the open bubble.
        /// </summary>
        float                       mTalkSpan;
        float                       mCurTalkSpan;
        float                       mCurTalkShowTime;

        public ActorGuKe(Map aBelongMap) : base(EMapActorType.GU_KE, aBelongMap)
        {
        }

        public override void Init()
        {
            // Integer Random.Range excludes the upper bound, so with TableID 3 the path ends in
            // Role003/prefab_role_003.
            TableID = Random.Range(1, 6);
            string assetFullName = string.Format("Role/Role00{0}/prefab_role_00{1}", TableID, TableID);
            CreateAvatar(assetFullName);
            mSpeed = 1.3f;
            mTalkSpan = Random.Range(4.0f, 8.0f);
        }

        protected override void OnUpdate()
        {
            // No talking while waiting at the counter or after destruction, when the avatar is
            // gone.
            if (mState == EMapActorState.INVALID || mState == EMapActorState.TRADE_WAIT)
            {
                return;
            }
            Talk();
            if (mTalkUI != null)
            {
                mTalkUI.SetPosition(mAvatar.transform.position);
            }
        }

        /// <summary>
        /// Sets both the path start and the avatar's position, so it must precede
        /// MoveToDestination.
        /// </summary>
        public void SetCurCoordinate(Vector3Int aCoordinate)
        {
            mStartCoordinate = aCoordinate;
            mAvatar.transform.localPosition = mBelongMap.GetPosByCoordinate(mStartCoordinate);
        }

        public void SetDestinationCoordinate(Vector3Int aCoordinate)
        {
            mEndCoordinate = aCoordinate;
        }

        public void MoveToDestination()
        {
            mCurPathIDX = 0;
            mPath       = mBelongMap.GetPath(mStartCoordinate, mEndCoordinate);
            SetState(EMapActorState.MOVE);
            SetAnimation(1);
        }

        protected override void OnArrived(Vector3Int aCoordinate)
        {
            // With nothing queued the customer stands idle; otherwise the queued SIT, TRADE or
            // DESTROY runs from the next Update.
            if (mNextState == EMapActorState.INVALID)
            {
                SetState(EMapActorState.IDLE);
                return;
            }
            SetState(mNextState);
        }

        protected override void OnIdleState()
        {

        }

        protected override void OnSitState()
        {
            SetAnimation(2);
            mAvatar.transform.localPosition = SeatSlot.Seat.Position;
            // LeftOrRight 0 keeps the default facing; any other value turns the avatar 180 degrees
            // about y.
            if (SeatSlot.Seat.LeftOrRight == 0)
            {
                mAvatar.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                mAvatar.transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            SetState(EMapActorState.SIT_WAIT);
        }

        protected override void OnSitWaitState()
        {
            mSitWaitTime += Time.deltaTime;
            // mSitWaitTime is never reset, so after the first 1.5 seconds a counter is polled
            // every frame until one is free.
            if (mSitWaitTime < 1.5f)
            {
                return;
            }
            mTradeCoordinateIDX = mBelongMap.GetTradeCoordinate();
            if (mTradeCoordinateIDX == -1)
            {
                return;
            }
            SetCurCoordinate(SeatSlot.Seat.Coordinate);
            SetDestinationCoordinate(CommonDefine.TradeCoordinate[mTradeCoordinateIDX]);
            MoveToDestination();
            // The seat is freed as the walk starts, so a new customer can be given it meanwhile.
            SeatSlot.Available = true;
            SetNextState(EMapActorState.TRADE);
        }

        protected override void OnTradeState()
        {
            // Talk is suspended in TRADE_WAIT and would never close this bubble, so it is closed
            // on arrival.
            if (mTalkUI != null)
            {
                CSingleton<TUIManager>.GetSingleton().CloseUI(mTalkUI);
                mTalkUI = null;
            }
            SetAnimation(0);
            SetState(EMapActorState.TRADE_WAIT);
            // The tip sits 0.8 right of and 2.0 above the avatar.
            Vector3 tradePopTipPos = mAvatar.transform.position + new Vector3(0.8f, 2.0f, 0);
            mTradeUI = CSingleton<TUIManager>.GetSingleton().OpenSceneUI("UIMapTradeTip", TableID, tradePopTipPos, this) as UIMapTradeTip;
        }

        protected override void OnTradeWaitState()
        {
            if (mTradeWaitTime < CommonDefine.MaxTradeTime)
            {
                mTradeWaitTime += Time.deltaTime;
            }
            else
            {
                mTradeWaitTime = 0;
                SetState(EMapActorState.EXIT);
            }
        }

        protected override void OnExitState()
        {
            // The counter is released as the walk back starts, so a seated customer can claim it
            // at once.
            SetCurCoordinate(CommonDefine.TradeCoordinate[mTradeCoordinateIDX]);
            SetDestinationCoordinate(CommonDefine.CustomerBornCoordinate);
            MoveToDestination();
            mBelongMap.RefreshTradeCoordinate(mTradeCoordinateIDX);
            mTradeCoordinateIDX = -1;
            SetNextState(EMapActorState.DESTROY);
            CSingleton<TUIManager>.GetSingleton().CloseUI(mTradeUI);
        }

        protected override void OnDestroyState()
        {
            // RemoveActor only queues removal; Map applies it after all actors have updated, and
            // INVALID stops further state work.
            GameObject.Destroy(mAvatar);
            CSingleton<TUIManager>.GetSingleton().CloseUI(mTalkUI);
            mTalkUI = null;
            mBelongMap.RemoveActor(this);
            SetState(EMapActorState.INVALID);
        }

        protected void Talk()
        {
            // A bubble stays just over 3 seconds, then a new 4 to 8 second gap starts; the gap
            // only counts while no bubble is open.
            if (mTalkUI != null)
            {
                mCurTalkShowTime += Time.deltaTime;
                if (mCurTalkShowTime > 3.0f)
                {
                    CSingleton<TUIManager>.GetSingleton().CloseUI(mTalkUI);
                    mTalkUI = null;
                    mTalkSpan = Random.Range(4.0f, 8.0f);
                    mCurTalkShowTime = 0;
                }
            }
            else
            {
                if (mCurTalkSpan < mTalkSpan)
                {
                    mCurTalkSpan += Time.deltaTime;
                }
                else
                {
                    mCurTalkSpan = 0.0f;
                    int customerIDX = TableID - 1;
                    // One of the first five lines of this customer's talk row.
                    int talkIDX = Random.Range(0, 5);
                    string talk = CommonDefine.CustomerTalk[customerIDX][talkIDX];
                    mTalkUI = CSingleton<TUIManager>.GetSingleton().OpenSceneUI("UIMapPopTalk", talk) as UIMapTalkPop;
                }
            }
        }
    }
}
