/*
 * Holds a path as a list of 2D points between a start ID and an end ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePlay
{
    public class PathData
    {
        public int StartID;
        public int EndID;
        public List<Vector2> Path;
    }
}
