/*
 * Base for everything that walks on the map. It owns the avatar object and its Animator, a current
 * state with a queued next state, and a grid path. Map calls Update once per frame, which runs the
 * current state's handler and then OnUpdate. Subclasses override the handlers and OnArrived to
 * chain states; walking follows mPath cell by cell.
 */
using System.Collections.Generic;
using TFramework;
using UnityEngine;

namespace GamePlay
{
    public class MapActor
    {
        public  EMapActorType       ActorType;
        protected Map               mBelongMap;
        protected float             mSpeed;
        protected GameObject        mAvatar;
        protected EMapActorState    mState;
        /// <summary>
        /// Queued state for a subclass's OnArrived to apply; nothing in this class reads it.
        /// </summary>
        protected EMapActorState    mNextState;
        protected Animator          mAnimator;
        /// <summary>
        /// Index of the path cell being walked toward; set to 0 whenever a new path is assigned.
        /// </summary>
        protected int               mCurPathIDX;
        protected List<Vector3Int>  mPath;

        public MapActor(EMapActorType aType, Map aBelongMap)
        {
            ActorType = aType;
            mBelongMap = aBelongMap;
        }

        public virtual void Init()
        {

        }

        protected virtual void OnUpdate()
        {

        }

        protected virtual void OnArrived(Vector3Int aCoordinate)
        {

        }

        protected virtual void OnIdleState()
        {

        }

        protected virtual void OnSitState()
        {

        }

        protected virtual void OnSitWaitState()
        {

        }

        protected virtual void OnTradeState()
        {

        }

        protected virtual void OnTradeWaitState()
        {

        }

        protected virtual void OnExitState()
        {

        }

        protected virtual void OnDestroyState()
        {

        }

        public void CreateAvatar(string aAssetPath)
        {
            // Instantiates the Resources prefab under the map root, keeping local coordinates, and
            // takes the first Animator among its children.
            GameObject assetBase = Resources.Load<GameObject>(aAssetPath);
            mAvatar = GameObject.Instantiate(assetBase);
            mAvatar.transform.SetParent(mBelongMap.MapRootObject.transform, false);
            mAnimator = mAvatar.GetComponentInChildren<Animator>();
        }

        public void SetAnimation(int aValue)
        {
            // Only the integer Animator parameter named state is set.
            mAnimator.SetInteger("state", aValue);
        }

        public void SetState(EMapActorState aState)
        {
            mState = aState;
        }

        public EMapActorState GetState()
        {
            return mState;
        }

        public void SetNextState(EMapActorState aState)
        {
            mNextState = aState;
        }

        public void Update()
        {
            // States without a case, such as INVALID, do nothing here; OnUpdate still runs in
            // every state.
            switch (mState)
            {
                case EMapActorState.IDLE:
                    OnIdleState();
                    break;
                case EMapActorState.MOVE:
                    OnMoveState();
                    break;
                case EMapActorState.SIT:
                    OnSitState();
                    break;
                case EMapActorState.SIT_WAIT:
                    OnSitWaitState();
                    break;
                case EMapActorState.TRADE:
                    OnTradeState();
                    break;
                case EMapActorState.TRADE_WAIT:
                    OnTradeWaitState();
                    break;
                case EMapActorState.EXIT:
                    OnExitState();
                    break;
                case EMapActorState.DESTROY:
                    OnDestroyState();
                    break;
                default:
                    break;
            }
            OnUpdate();
        }

        protected virtual void OnMoveState()
        {
            Vector3 curPos = mAvatar.transform.localPosition;
            Vector3Int curCoordinate = mPath[mCurPathIDX];
            Vector3 destination = mBelongMap.GetPosByCoordinate(curCoordinate);
            // Within 0.05 units the avatar snaps onto the cell and targets the next. After the
            // last cell, mCurPathIDX equals mPath.Count, so OnArrived has to leave MOVE before the
            // next Update indexes mPath again.
            if (Vector3.Distance(curPos, destination) <= 0.05f)
            {
                mAvatar.transform.localPosition = destination;
                mCurPathIDX++;
                if (mCurPathIDX >= mPath.Count)
                {
                    OnArrived(curCoordinate);
                }
                return;
            }

            // Moves mSpeed units per second in x and y only; at 1.3 and 60 frames per second that
            // is about 0.022 a frame, inside the 0.05 snap radius.
            Vector2 speedVector = (Vector2)(destination - curPos).normalized * mSpeed * Time.deltaTime;
            // Moving right or straight vertically turns the avatar 180 degrees about y; moving
            // left keeps the default facing.
            if (destination.x >= curPos.x)
            {
                mAvatar.transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                mAvatar.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            mAvatar.transform.localPosition += new Vector3(speedVector.x, speedVector.y, 0);
        }
    }
}
