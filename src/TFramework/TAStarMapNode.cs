/*
 * One walkable cell of the A* graph: its coordinate and the step length to each linked neighbour.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TFramework
{
    public class TAStarMapNode
    {
        public Vector3Int                           Coordinate;                                         //格子坐标
        public Dictionary<TAStarMapNode, float>     NearbyNodes = new Dictionary<TAStarMapNode, float>();   //相邻节点及距离


        public void AddNearbyNode(TAStarMapNode aNode, float aDistance)
        {
            NearbyNodes[aNode] = aDistance;
        }

    } /* class TAStarMapNode */
} /* namespace TFramework */
