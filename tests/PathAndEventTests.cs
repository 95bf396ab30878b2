/*
 * The framework rules the map and the pages rest on: A* paths over linked cells and the global
 * event table under changes made while it dispatches.
 */
using System.Collections.Generic;
using GamePlay;
using TFramework;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PathAndEventTests
    {
        /// <summary>
        /// A 5 x 3 grid linked as Map.Init links it, with a wall at x 2 on the two lower rows.
        /// </summary>
        private static TAStarManager BuildGrid()
        {
            // Builds 15 candidate cells, x 0 to 4 and y 0 to 2, then keeps 13 of them after
            // skipping the wall.
            TAStarManager tManager = new TAStarManager();
            List<Vector3Int> tCells = new List<Vector3Int>();
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 3; y++)
                {
                    // Skips (2,0) and (2,1), so (2,2) is the only open cell in column 2 and every
                    // route from the left half to the right half must pass through it.
                    if (x == 2 && y < 2)
                        continue;
                    tCells.Add(new Vector3Int(x, y, 0));
                    tManager.AddMapNode(new TAStarMapNode() { Coordinate = new Vector3Int(x, y, 0) });
                }
            }
            foreach (Vector3Int tCell in tCells)
            {
                // Links are made only after every node exists, because FindNode can only return
                // cells already added.
                for (int i = 0; i < LogicUtility.GridSideArray.Length; i++)
                {
                    TAStarMapNode tNear = tManager.FindNode(tCell + LogicUtility.GridSideArray[i]);
                    // FindNode gives null for the wall cells and for offsets past the grid edge,
                    // so those are never linked. Even indices of GridSideArray get cost 1.4 and
                    // odd indices 1.0.
                    if (tNear != null)
                        tManager.FindNode(tCell).AddNearbyNode(tNear, i % 2 == 0 ? 1.4f : 1.0f);
                }
            }
            return tManager;
        }

        [Fact]
        public void PathGoesTheShortestWayAroundBlockedCells()
        {
            // From (0,0) to (4,0) the route has to climb to (2,2) over the wall and come back
            // down, taking one cell per column.
            List<Vector3Int> tPath = BuildGrid().CalculatePath(new Vector3Int(0, 0, 0), new Vector3Int(4, 0, 0));

            Assert.Equal(new List<Vector3Int>
            {
                new Vector3Int(0, 0, 0), new Vector3Int(1, 1, 0), new Vector3Int(2, 2, 0), new Vector3Int(3, 1, 0), new Vector3Int(4, 0, 0),
            }, tPath);
        }

        [Fact]
        public void PathFromACellToItselfIsThatCell()
        {
            TAStarManager tManager = BuildGrid();

            // When start and goal are the same cell, the path is a list holding just that cell.
            Assert.Equal(new List<Vector3Int> { new Vector3Int(3, 2, 0) }, tManager.CalculatePath(new Vector3Int(3, 2, 0), new Vector3Int(3, 2, 0)));
            // (2,0) is a wall cell that was never added as a node, so no path to it exists and
            // CalculatePath returns null.
            Assert.Null(tManager.CalculatePath(new Vector3Int(0, 0, 0), new Vector3Int(2, 0, 0)));
        }

        [Fact]
        public void HandlerRemovedDuringADispatchIsNotCalledAgain()
        {
            GameBoot.Reset();
            List<string> tCalls = new List<string>();
            // tSecond is declared as null first so that tFirst's lambda can capture the variable
            // and see the handler assigned to it afterwards.
            GlobalEventHandler tSecond = null;
            GlobalEventHandler tFirst = aArgs =>
            {
                tCalls.Add("first " + aArgs[0]);
                // Removes tSecond while the first dispatch is still running through the handler
                // list.
                GlobalEvent.RemoveEvent(GlobalEventType.CURRENCYUPDATE, tSecond);
            };
            tSecond = aArgs => tCalls.Add("second " + aArgs[0]);
            GlobalEvent.Add(GlobalEventType.CURRENCYUPDATE, tFirst);
            GlobalEvent.Add(GlobalEventType.CURRENCYUPDATE, tSecond);

            GlobalEvent.Dispatch(GlobalEventType.CURRENCYUPDATE, 1);
            GlobalEvent.Dispatch(GlobalEventType.CURRENCYUPDATE, 2);

            // "second 1" is missing, so the removal already applies to the dispatch in progress.
            // tFirst stays registered and runs on both dispatches.
            Assert.Equal(new List<string> { "first 1", "first 2" }, tCalls);
        }
    }
}
