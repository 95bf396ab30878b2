/*
 * Builds and runs the shop floor. Init reads the MapUnit decorations under the scene object named
 * Map. It also links the MapData walkable cells into an A* graph and makes one slot per
 * CommonDefine seat. Update ticks decorations and actors, then drops actors that asked to leave.
 * It then scrolls the camera from drag input and spawns a customer every 3 seconds while fewer
 * than 7 actors exist. Seats and the two trade counters are shared with ActorGuKe as free-or-taken
 * flags.
 */
using System.Collections.Generic;
using TFramework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GamePlay
{
    /// <summary>
    /// 与座位绑定
    /// </summary>
    public class MapSeatSlot
    {
        /// <summary>
        /// False from the moment EnterCustomer assigns the seat until its customer stands up for a
        /// counter.
        /// </summary>
        public CommonDefine.Seat        Seat;
        public bool                     Available;
    }

    public class Map
    {
        public GameObject                       MapRootObject;
        MapData                                 mData;
        TAStarManager                           mAStarManager;
        List<MapActor>                          mActorList = new List<MapActor>();
        /// <summary>
        /// Actors ask for removal inside their own Update, so removals are collected here and
        /// applied after the update loop.
        /// </summary>
        List<MapActor>                          mToDelActorList = new List<MapActor>();
        bool                                    mCanScrollMap;
        Vector3                                 mTouchPosition          = Vector2.zero;
        float                                   mCurEnterActorCD;
        List<MapSeatSlot>                       mSeatSlots              = new List<MapSeatSlot>();
        /// <summary>
        /// One flag per trade counter, true when free; index i matches
        /// CommonDefine.TradeCoordinate[i].
        /// </summary>
        bool[]                                  mTradeSlots             = new bool[] { true, true };
        ActorYingBin                            mActorYingBin;

        List<MapUnit> mListMapUnits = new List<MapUnit>();//store map unit data

        public void Init()
        {
            MapRootObject = GameObject.Find("Map");
            MapRootObject.transform.localPosition = Vector3.zero;

            // Only active MapUnit components are found; each is initialised and kept for per-frame
            // updates.
            MapUnit[] tMapUnits = MapRootObject.GetComponentsInChildren<MapUnit>();
            Debug.Log(string.Format("获取到地图单位数据个数为:{0}", tMapUnits.Length));

            mListMapUnits.Clear();//clear last data

            for (int idx = 0; idx < tMapUnits.Length; idx++)
            {
                tMapUnits[idx].Init();
                mListMapUnits.Add(tMapUnits[idx]);
            }

            mData = Resources.Load<MapData>("Map/MapData/Map");
            mAStarManager = new TAStarManager();
            // The first pass creates every node (z 0) so the second pass can find neighbours by
            // coordinate; neighbours outside AvailableGrids get no link.
            for (int idx = 0; idx < mData.AvailableGrids.Count; idx++)
            {
                var vector2 = mData.AvailableGrids[idx];
                TAStarMapNode node = new TAStarMapNode();
                node.Coordinate = (Vector3Int)vector2;//这里只是使用x和y即可
                mAStarManager.AddMapNode(node);
            }

            for (int idx = 0; idx < mData.AvailableGrids.Count; idx++)
            {
                Vector3Int position = (Vector3Int)mData.AvailableGrids[idx];
                TAStarMapNode node = mAStarManager.FindNode(position);
                for (int nearbyIdx = 0; nearbyIdx < LogicUtility.GridSideArray.Length; nearbyIdx++)
                {
                    Vector3Int nearbyVector = position + LogicUtility.GridSideArray[nearbyIdx];
                    TAStarMapNode nearNode = mAStarManager.FindNode(nearbyVector);
                    if (nearNode != null)
                    {
                        float distance = (nearbyIdx % 2) == 0 ? 1.4f : 1.0f;
                        node.AddNearbyNode(nearNode, distance);
                    }
                }
            }

            for (int idx = 0; idx < CommonDefine.SeatList.Count; idx++)
            {
                MapSeatSlot slot = new MapSeatSlot();
                slot.Seat = CommonDefine.SeatList[idx];
                slot.Available = true;
                mSeatSlots.Add(slot);
            }

        }

        public bool ContainsCoordinate(Vector3Int aCoordinate)
        {
            return mAStarManager.FindNode(aCoordinate) != null;
        }

        public List<Vector3Int> GetPath(Vector3Int aStart, Vector3Int aEnd)
        {
            return mAStarManager.CalculatePath(aStart, aEnd);
        }

        public Vector3 GetPosByCoordinate(Vector3Int aCoordinate)
        {
            // Cell centre: with origin (0,0) and side 1, cell (2,3) gives (2.5, 3.5, 0).
            return new Vector3()
            {
                x = mData.GridOriginPos.x + mData.GridSideLen / 2.0f + aCoordinate.x * mData.GridSideLen,
                y = mData.GridOriginPos.y + mData.GridSideLen / 2.0f + aCoordinate.y * mData.GridSideLen,
                z = 0.0f
            };
        }

        public void Update()
        {
            for (int i = 0; i < mListMapUnits.Count; i++)
            {
                mListMapUnits[i].OnUpdate();
            }

            for (int idx = 0; idx < mActorList.Count; idx++)
            {
                mActorList[idx].Update();
            }
            for (int idx = 0; idx < mToDelActorList.Count; idx++)
            {
                mActorList.Remove(mToDelActorList[idx]);
            }
            mToDelActorList.Clear();

            MoveMap();
            EnterCustomer();
        }

        void MoveMap()
        {
            if (Input.touchCount > 0)
            {
                // Touches that land on UI do not scroll the map.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return;
                }
            }
            if (LogicUtility.Press())
            {
                mCanScrollMap = true;
                mTouchPosition = LogicUtility.GetTouchPosition();
            }

            if (LogicUtility.Relese())
            {
                mCanScrollMap = false;
                mTouchPosition = Vector3.zero;
            }

            if (!mCanScrollMap)
            {
                return;
            }

            Vector3 movePos = LogicUtility.GetTouchPosition();
            // Drags within ScrollOffset are ignored and keep the old anchor; larger ones move the
            // camera opposite the drag at a fixed ScrollScreenSpeed, not by the drag distance.
            if (Mathf.Abs(movePos.x - mTouchPosition.x) <= Main.GetSingleton().ScrollOffset)
            {
                return;
            }
            Vector3 direction = Vector3.left;
            if (movePos.x < mTouchPosition.x)
            {
                direction = Vector3.right;
            }
            mTouchPosition = movePos;
            float curCameraPosX   = Main.GetSingleton().MainCamera.transform.position.x;
            //地图移动边界
            if ((direction == Vector3.right && curCameraPosX >= mData.RightBorderX))
            {
                // At a border the camera is snapped to it, with y and z set to 0.
                Main.GetSingleton().MainCamera.transform.position = new Vector3(mData.RightBorderX, 0, 0);
                return;
            }

            if ((direction == Vector3.left && curCameraPosX <= mData.LeftBorderX))
            {
                Main.GetSingleton().MainCamera.transform.position = new Vector3(mData.LeftBorderX, 0, 0);
                return;
            }

            Main.GetSingleton().MainCamera.transform.position += direction * Time.deltaTime * Main.GetSingleton().ScrollScreenSpeed;
        }

        public MapActor CreateActor(EMapActorType aType)
        {
            MapActor actor = null;
            switch (aType)
            {
                case EMapActorType.GU_KE:
                    actor = new ActorGuKe(this);
                    break;
                case EMapActorType.YING_BIN:
                    mActorYingBin = new ActorYingBin(this);
                    actor = mActorYingBin;
                    break;
                case EMapActorType.BAO_AN:
                    actor = new ActorBaoAn(this);
                    break;
                case EMapActorType.BAO_JIE:
                    actor = new ActorBaoJie(this);
                    break;
                default:
                    Debug.LogError("创建角色时找不到对应类型！");
                    return null;
            }
            actor.Init();
            mActorList.Add(actor);
            return actor;
        }

        public void RemoveActor(MapActor aActor)
        {
            mToDelActorList.Add(aActor);
        }

        public void EnterCustomer()
        {
            // The cap counts every actor in the list, of any type.
            if (mActorList.Count >= 7)
            {
                return;
            }
            mCurEnterActorCD += Time.deltaTime;
            if (mCurEnterActorCD < 3.0f)
            {
                return;
            }
            mCurEnterActorCD = 0;
            // The seat is reserved before the customer exists, so the next spawn cannot pick it.
            MapSeatSlot slot = RandomASeat();
            slot.Available = false;
            ActorGuKe actor = CreateActor(EMapActorType.GU_KE) as ActorGuKe;
            actor.SetCurCoordinate(CommonDefine.CustomerBornCoordinate);
            actor.SetDestinationCoordinate(slot.Seat.Coordinate);
            actor.MoveToDestination();
            // The customer walks from the spawn cell and sits on arrival; SeatSlot is first read
            // when SIT runs on a later frame.
            actor.SetNextState(EMapActorState.SIT);
            actor.SeatSlot = slot;
            if (mActorYingBin != null)
            {
                mActorYingBin.Talk();
            }
        }

        MapSeatSlot RandomASeat()
        {
            // Draws until a free slot comes up; the first draw is always replaced by the loop's.
            int idx = Random.Range(0, mSeatSlots.Count);
            do
            {
                idx = Random.Range(0, mSeatSlots.Count);
            } while (!mSeatSlots[idx].Available);
            return mSeatSlots[idx];
        }

        public int GetTradeCoordinate()
        {
            // Hands out the lowest free counter and marks it taken; -1 when every counter is
            // taken.
            for (int idx = 0; idx < mTradeSlots.Length; idx++)
            {
                if (mTradeSlots[idx])
                {
                    mTradeSlots[idx] = false;
                    return idx;
                }
            }
            return -1;
        }

        public void RefreshTradeCoordinate(int aIDX)
        {
            mTradeSlots[aIDX] = true;
        }

        public bool HasTradeState()
        {
            // True when any customer waits at a counter; MapManager.ShowTradePopTip builds on
            // this.
            for (int idx = 0; idx < mActorList.Count; idx++)
            {
                if (mActorList[idx].ActorType == EMapActorType.GU_KE)
                {
                    if (mActorList[idx].GetState() == EMapActorState.TRADE_WAIT)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void SetMapUnityDecorationTipsShow(bool aShow)
        {
            for (int i = 0; i < mListMapUnits.Count; i++)
            {
                if (aShow)
                {
                    mListMapUnits[i].ShowDecorationTips();
                }
                else
                {
                    mListMapUnits[i].HideDecorationTips();
                }
            }
        }
    }
}
