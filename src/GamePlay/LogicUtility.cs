/*
 * Grid and pointer helpers for the map: the eight neighbour offsets of a cell (diagonals at even
 * indexes, straight steps at odd ones) and the pointer's press, release and position.
 */
using UnityEngine;

namespace GamePlay
{
    public static class LogicUtility
    {
        public static readonly Vector3Int[] GridSideArray = new Vector3Int[]
        {
            new Vector3Int(-1, 1, 0),
            new Vector3Int(0, 1, 0),
            new Vector3Int(1, 1, 0),
            new Vector3Int(1, 0, 0),
            new Vector3Int(1, -1, 0),
            new Vector3Int(0, -1, 0),
            new Vector3Int(-1, -1, 0),
            new Vector3Int(-1, 0, 0),
        };

        public static bool Press()
        {
            return Input.GetMouseButtonDown(0);
        }

        public static bool Relese()
        {
            return Input.GetMouseButtonUp(0);
        }

        public static Vector3 GetTouchPosition()
        {
            return Input.mousePosition;
        }
    }
}
