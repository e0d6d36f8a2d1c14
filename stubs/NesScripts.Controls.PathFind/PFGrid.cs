// Replacement for the outside asset NesScripts PathFind (not available here), written from its callers: the walkable grid.
using System.Collections.Generic;
using UnityEngine;

namespace NesScripts.Controls.PathFind
{
    /// <summary>
    /// Walkable flags of a width x height grid. The list is read row by row, cell (x, y) at
    /// x + y * width, and copied, so later changes to the list do not reach the grid.
    /// </summary>
    public class PFGrid
    {
        public readonly int width;
        public readonly int height;
        private readonly bool[] walkable;

        public PFGrid(List<bool> walkable, int width, int height)
        {
            this.width = width;
            this.height = height;
            this.walkable = walkable.ToArray();
        }

        public bool GetGridCell(Vector2Int cell)
        {
            return walkable[cell.x + cell.y * width];
        }

        public void UpdateGridCell(Vector2Int cell, bool isWalkable)
        {
            walkable[cell.x + cell.y * width] = isWalkable;
        }

        internal bool IsInside(int x, int y)
        {
            return x >= 0 && y >= 0 && x < width && y < height;
        }
    }
}
