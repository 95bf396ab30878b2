/*
 * A cleaner actor that wanders like the guard, drawing cells from the same BaoAnPathRange, but
 * stops for three seconds at each destination. On arrival it plans the next path, switches to IDLE
 * with animation 0 and sets mSaoDi. OnUpdate counts time only while that flag is set, and after
 * three seconds it goes back to MOVE with animation 1.
 */
namespace GamePlay
{
    using TFramework;
    using UnityEngine;
    public class ActorBaoJie : MapActor
    {
        public ActorBaoJie(Map aBelongMap) : base(EMapActorType.BAO_JIE, aBelongMap)
        {

        }
        /// <summary>
        /// True while the cleaner is stopped. mSaoDiTime is the time spent in the current stop and
        /// is reset to 0 when the stop ends.
        /// </summary>
        private bool mSaoDi;
        private float mSaoDiTime;
        public override void Init()
        {
            this.CreateAvatar("Role/Role007/prefab_role_007");
            mSpeed = 0.8f;
            SetState(EMapActorState.MOVE);
            SetAnimation(1);

            //随机起点 和 终点
            Vector3Int tStartCoordinate = RandomCoordinate();
            Vector3Int tEndCoordinate = RandomCoordinate();
            mPath = mBelongMap.GetPath(tStartCoordinate, tEndCoordinate);
            mCurPathIDX = 0;
            mAvatar.transform.localPosition = mBelongMap.GetPosByCoordinate(tStartCoordinate);
        }
        /// <summary>
        /// 在给定范围内随机产生坐标
        /// </summary>
        /// <returns></returns>
        private Vector3Int RandomCoordinate()
        {
            // Draws repeat until the map contains the cell, and integer Random.Range excludes the
            // upper corner.
            int tRandomX = Random.Range(CommonDefine.BaoAnPathRange[0].x, CommonDefine.BaoAnPathRange[1].x);
            int tRandomY = Random.Range(CommonDefine.BaoAnPathRange[0].y, CommonDefine.BaoAnPathRange[1].y);
            Vector3Int tRandomCoordinate = new Vector3Int(tRandomX, tRandomY, 0);
            bool tIsContains = mBelongMap.ContainsCoordinate(tRandomCoordinate);
            while (!tIsContains)
            {
                tRandomX = Random.Range(CommonDefine.BaoAnPathRange[0].x, CommonDefine.BaoAnPathRange[1].x);
                tRandomY = Random.Range(CommonDefine.BaoAnPathRange[0].y, CommonDefine.BaoAnPathRange[1].y);
                tRandomCoordinate = new Vector3Int(tRandomX, tRandomY, 0);
                tIsContains = mBelongMap.ContainsCoordinate(tRandomCoordinate);
            }
            return tRandomCoordinate;
        }

        protected override void OnUpdate()
        {
            if (!mSaoDi)
            {
                return;
            }
            mSaoDiTime = mSaoDiTime + Time.deltaTime;
            if (mSaoDiTime < 3f)
            {
                return;
            }
            mSaoDiTime = 0;
            mSaoDi = false;
            SetState(EMapActorState.MOVE);
            SetAnimation(1);
        }

        /// <summary>
        /// The next path is stored before switching to IDLE, so the route is already set when the
        /// three-second stop ends.
        /// </summary>
        protected override void OnArrived(Vector3Int aCoordinate)
        {
            mSaoDi = true;
            //随机下一个目的地
            Vector3Int tStartCoordinate = aCoordinate;
            Vector3Int tEndCoordinate = RandomCoordinate();
            mPath = mBelongMap.GetPath(tStartCoordinate, tEndCoordinate);
            mCurPathIDX = 0;
            SetState(EMapActorState.IDLE);
            SetAnimation(0);
        }
    }
}
