/*
 * Map settings stored as an asset, created from the TTool/MapData menu and loaded by Map from
 * Map/MapData/Map.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    [CreateAssetMenu(fileName = "MapData", menuName = "TTool/MapData")]
    public class MapData : ScriptableObject
    {
        /// <summary>
        /// LeftBorderX and RightBorderX clamp the camera's x while scrolling.
        /// </summary>
        [SerializeField]
        public float                LeftBorderX;
        [SerializeField]
        public float                RightBorderX;
        [SerializeField]
        public Vector2              GridOriginPos                          = Vector2.zero;
        [SerializeField]
        public float                GridSideLen                            = 1.0f;
        [SerializeField]
        public Vector2Int           GridSize                               = Vector2Int.one;
        /// <summary>
        /// Walkable cells; only these become path-finding nodes, using x and y.
        /// </summary>
        [SerializeField]
        public List<Vector2Int>     AvailableGrids                         = new List<Vector2Int>();
    }
}
