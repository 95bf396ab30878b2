/*
 * A* path search over linked map nodes. Nodes are found by coordinate; CalculatePath returns the
 * cells from start to end, both included (a single cell when they are the same), or null when
 * either end is not a node or no path joins them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace TFramework
{
    public class TAStarManager
    {
        /// <summary>
        /// Keyed by coordinate, so adding a second node at the same coordinate replaces the first
        /// in this table.
        /// </summary>
        private Dictionary<Vector3Int, TAStarMapNode>   mNodes = new Dictionary<Vector3Int, TAStarMapNode>();  //所有节点


        public void AddMapNode(TAStarMapNode aNode)
        {
            mNodes[aNode.Coordinate] = aNode;
        }


        public TAStarMapNode FindNode(Vector3Int aCoordinate)
        {
            TAStarMapNode tNode;
            // A coordinate with no node leaves tNode null, which CalculatePath treats as no path.
            mNodes.TryGetValue(aCoordinate, out tNode);
            return tNode;
        }


        public List<Vector3Int> CalculatePath(Vector3Int aStart, Vector3Int aEnd)
        {
            TAStarMapNode tStart = FindNode(aStart);
            TAStarMapNode tEnd = FindNode(aEnd);
            if (tStart == null || tEnd == null)
                return null;

            // tCost holds the cheapest cost known so far from the start, and tCameFrom the step
            // that gave it; a node in tClosed is finished and is never reopened.
            Dictionary<TAStarMapNode, float> tCost = new Dictionary<TAStarMapNode, float>();
            Dictionary<TAStarMapNode, TAStarMapNode> tCameFrom = new Dictionary<TAStarMapNode, TAStarMapNode>();
            List<TAStarMapNode> tOpen = new List<TAStarMapNode>();
            HashSet<TAStarMapNode> tClosed = new HashSet<TAStarMapNode>();
            tCost[tStart] = 0;
            tOpen.Add(tStart);

            while (tOpen.Count > 0)
            {
                // The open node with the lowest cost plus estimate goes next.
                TAStarMapNode tCur = tOpen[0];
                // A linear scan of the open list; on a tie the earlier node stays chosen.
                for (int i = 1; i < tOpen.Count; i++)
                {
                    if (tCost[tOpen[i]] + Estimate(tOpen[i], tEnd) < tCost[tCur] + Estimate(tCur, tEnd))
                        tCur = tOpen[i];
                }
                // The end is tested when it is chosen, not when first reached, so a cheaper route
                // found in the meantime can still replace it. When start and end are the same node
                // this returns at once with one cell.
                if (tCur == tEnd)
                    return BuildPath(tCameFrom, tEnd);

                tOpen.Remove(tCur);
                tClosed.Add(tCur);
                foreach (KeyValuePair<TAStarMapNode, float> tNearby in tCur.NearbyNodes)
                {
                    if (tClosed.Contains(tNearby.Key))
                        continue;
                    float tNewCost = tCost[tCur] + tNearby.Value;
                    float tOldCost;
                    // Only a strictly cheaper cost updates a node; an equal cost keeps the first
                    // route found.
                    if (tCost.TryGetValue(tNearby.Key, out tOldCost) && tOldCost <= tNewCost)
                        continue;
                    tCost[tNearby.Key] = tNewCost;
                    tCameFrom[tNearby.Key] = tCur;
                    if (!tOpen.Contains(tNearby.Key))
                        tOpen.Add(tNearby.Key);
                }
            }
            return null;
        }


        /// <summary>
        /// 估价：斜走1.4，直走1.0
        /// </summary>
        private float Estimate(TAStarMapNode aFrom, TAStarMapNode aTo)
        {
            int tDx = Math.Abs(aFrom.Coordinate.x - aTo.Coordinate.x);
            int tDy = Math.Abs(aFrom.Coordinate.y - aTo.Coordinate.y);
            // Diagonal steps cover the smaller offset and straight steps the rest: for dx 3 and dy
            // 1 this gives 1.4 × 1 + 1.0 × 2 = 3.4.
            return 1.4f * Math.Min(tDx, tDy) + 1.0f * Math.Abs(tDx - tDy);
        }


        private List<Vector3Int> BuildPath(Dictionary<TAStarMapNode, TAStarMapNode> aCameFrom, TAStarMapNode aEnd)
        {
            List<Vector3Int> tPath = new List<Vector3Int>();
            TAStarMapNode tNode = aEnd;
            tPath.Add(tNode.Coordinate);
            // The start has no entry in aCameFrom, so the walk stops after adding it; the list is
            // built end first, hence the reverse below.
            while (aCameFrom.TryGetValue(tNode, out tNode))
                tPath.Add(tNode.Coordinate);
            tPath.Reverse();
            return tPath;
        }

    } /* class TAStarManager */
} /* namespace TFramework */
