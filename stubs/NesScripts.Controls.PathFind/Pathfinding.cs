// Replacement for the outside asset NesScripts PathFind (not available here), written from its callers: A* search.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NesScripts.Controls.PathFind
{
    public static class Pathfinding
    {
        /// <summary>
        /// Euclidean: eight neighbours, diagonal steps cost sqrt(2). Manhattan: four neighbours.
        /// </summary>
        public enum DistanceType
        {
            Euclidean,
            Manhattan
        }

        /// <summary>
        /// Shortest path over walkable cells, as the cells from start to target, both included
        /// (one cell when they are the same). Empty when there is none, when either end is outside
        /// the grid or when the target is not walkable; the start itself need not be walkable.
        /// The grid has no cell prices, so ignorePrices changes nothing.
        /// </summary>
        public static List<Vector2Int> FindPathV2(PFGrid grid, Point from, Point to, DistanceType distance, bool ignorePrices)
        {
            var path = new List<Vector2Int>();
            if (!grid.IsInside(from.x, from.y) || !grid.IsInside(to.x, to.y) || !grid.GetGridCell(new Vector2Int(to.x, to.y)))
            {
                return path;
            }
            int w = grid.width;
            int start = from.x + from.y * w;
            int target = to.x + to.y * w;
            var cost = new float[w * grid.height];
            var cameFrom = new int[cost.Length];
            var closed = new bool[cost.Length];
            Array.Fill(cost, float.PositiveInfinity);
            cost[start] = 0f;
            var open = new PriorityQueue<int, (float, float, long)>();
            long order = 0;
            open.Enqueue(start, (0f, 0f, order++));
            while (open.TryDequeue(out int cur, out _))
            {
                if (closed[cur])
                {
                    continue;
                }
                closed[cur] = true;
                if (cur == target)
                {
                    for (int c = target; c != start; c = cameFrom[c])
                    {
                        path.Add(new Vector2Int(c % w, c / w));
                    }
                    path.Add(new Vector2Int(from.x, from.y));
                    path.Reverse();
                    return path;
                }
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        bool diagonal = dx != 0 && dy != 0;
                        if ((dx == 0 && dy == 0) || (diagonal && distance == DistanceType.Manhattan))
                        {
                            continue;
                        }
                        int x = cur % w + dx;
                        int y = cur / w + dy;
                        int next = x + y * w;
                        if (!grid.IsInside(x, y) || closed[next] || !grid.GetGridCell(new Vector2Int(x, y)))
                        {
                            continue;
                        }
                        float g = cost[cur] + (diagonal ? 1.41421356f : 1f);
                        if (g < cost[next])
                        {
                            cost[next] = g;
                            cameFrom[next] = cur;
                            float h = Estimate(x - to.x, y - to.y, distance);
                            open.Enqueue(next, (g + h, h, order++));
                        }
                    }
                }
            }
            return path;
        }

        private static float Estimate(int dx, int dy, DistanceType distance)
        {
            if (distance == DistanceType.Manhattan)
            {
                return Math.Abs(dx) + Math.Abs(dy);
            }
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
