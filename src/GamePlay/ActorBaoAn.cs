/*
 * A guard actor that wanders the map without end. It spawns on a random cell inside
 * CommonDefine.BaoAnPathRange and walks a map path to another random cell. On each arrival it asks
 * the map for a new path from where it stands to a fresh random target. Its own OnUpdate adds
 * nothing per frame.
 */
namespace GamePlay
{
    using UnityEngine;
    using TFramework;
    public class ActorBaoAn : MapActor
    {
        public ActorBaoAn(Map aBelongMap) : base(EMapActorType.BAO_AN, aBelongMap)
        {
        }

        public override void Init()
        {
            this.CreateAvatar("Role/Role006/prefab_role_006");
            mSpeed = 0.8f;
            SetState(EMapActorState.MOVE);
            SetAnimation(1);
            
            //随机起点 和 终点
            Vector3Int tStartCoordinate = RandomCoordinate();
            Vector3Int tEndCoordinate = RandomCoordinate();
            // The avatar is placed on the start cell of the new path, and mCurPathIDX 0 points at
            // the path's first node, so the walk starts where the path does.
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
            // Integer Random.Range excludes the upper corner. Draws repeat until
            // ContainsCoordinate accepts one, so the range must contain at least one map cell.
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
            return;
        }

        protected override void OnArrived(Vector3Int aCoordinate)
        {
            //随机下一个目的地
            Vector3Int tStartCoordinate = aCoordinate;
            Vector3Int tEndCoordinate = RandomCoordinate();
            // The arrival cell becomes the new start, so the next path continues without a jump.
            mPath = mBelongMap.GetPath(tStartCoordinate, tEndCoordinate);
            mCurPathIDX = 0;
        }
    }
}
