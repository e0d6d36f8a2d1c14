/*
 * Checks the grid and footprint rules directly on small scenes built with the Scene helpers,
 * without the command script. It covers which cells InitGrid frees and their heights, how a
 * footprint turns and is checked against and claimed on a BoxGrid, and path finding onto claimed
 * cells. It also covers stepping along a WayPointLine and the extra points RepopulateRoadData puts
 * before corners.
 */
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GridRulesTests
    {
        [Fact]
        public void InitGrid_FreesCellsOnLevelGroundOnly_WithEvenSize()
        {
            // Declared outside the callback so the grid created inside Build can be used after it.
            BoxGrid grid = null;
            Scene.Build(() =>
            {
                Scene.Ground(0f, 4f, 0f, 4f, 1f);
                Scene.Ground(0f, 1.5f, 0f, 4f, 2f);
                grid = new GameObject("Grid").AddComponent<BoxGrid>();
            });

            grid.InitGrid(5f, 2.6f);

            Assert.Equal(6, grid.data.Width);
            Assert.Equal(4, grid.data.Height);
            // Column 0 stands on the upper step, column 1 straddles the edge, 2 and 3 are level.
            for (int y = 0; y < 4; y++)
            {
                Assert.True(grid.tryGetCellValue(grid.GridCoordToLinearCoord(0, y)));
                // Each free cell stores its ground height: 2 on the upper step and 1 on the level
                // ground.
                Assert.Equal(2f, grid.data.Heights[grid.GridCoordToLinearCoord(0, y)], 3);
                Assert.False(grid.tryGetCellValue(grid.GridCoordToLinearCoord(1, y)));
                Assert.True(grid.tryGetCellValue(grid.GridCoordToLinearCoord(3, y)));
                Assert.Equal(1f, grid.data.Heights[grid.GridCoordToLinearCoord(3, y)], 3);
                Assert.False(grid.tryGetCellValue(grid.GridCoordToLinearCoord(4, y)));
            }
            // Twelve free cells: the three free columns 0, 2 and 3, times four rows.
            Assert.Equal(12, grid.data.LinearSize);
            Assert.Equal(12, grid.data.FullLinearSize);

            // Rebuilt at its stored size, it keeps that size.
            grid.sLoadTest();
            Assert.Equal(6, grid.data.Width);
            Assert.Equal(4, grid.data.Height);
        }

        [Fact]
        public void RotatedFootprint_IsCheckedAgainstLockedCells()
        {
            BoxGrid grid = Scene.FlatGrid();
            BuildingObject.BuildingGridData footprint = new BuildingObject.BuildingGridData();
            footprint.greedUseData[footprint.GetLinearCoord(0, 0)] = true;
            footprint.greedUseData[footprint.GetLinearCoord(1, 0)] = true;

            // Rotation 1 takes the cell at (1, 0) to (0, -1), rotation 2 takes it to (-1, 0), and
            // rotation 4 brings it back to (1, 0), as quarter turns would.
            BuildingObject.BuildingGridData turned = footprint.GetRotatedData(1);
            Assert.True(turned.GetUseDataByCoord(0, 0));
            Assert.True(turned.GetUseDataByCoord(0, -1));
            Assert.False(turned.GetUseDataByCoord(1, 0));
            Assert.True(footprint.GetRotatedData(4).GetUseDataByCoord(1, 0));
            Assert.True(footprint.GetRotatedData(2).GetUseDataByCoord(-1, 0));

            // At (5, 5) the turned footprint covers (5, 5) and (5, 4). Claiming (5, 4) makes it
            // fail, while the unturned footprint, on (5, 5) and (6, 5), still fits.
            Vector2Int place = new Vector2Int(5, 5);
            Assert.True(turned.CheckGrid(grid, place));
            grid.tryAssignCell(grid.GridCoordToLinearCoord(5, 4));
            Assert.False(turned.CheckGrid(grid, place));
            Assert.True(footprint.CheckGrid(grid, place));
            // Past the last cell of the grid nothing is free.
            Assert.False(footprint.CheckGrid(grid, new Vector2Int(15, 15)));
        }

        [Fact]
        public void PlacedFootprint_MakesRoadCellsThatPathsRunOver()
        {
            BoxGrid grid = Scene.FlatGrid();
            BuildingObject.BuildingGridData footprint = new BuildingObject.BuildingGridData();
            footprint.greedUseData[footprint.GetLinearCoord(0, 0)] = true;

            // AssignGrid claims the cell, so it is no longer free. A path from (4, 4) still
            // reaches it, starting and ending on the two given cells.
            footprint.AssignGrid(grid, new Vector2Int(5, 5));

            Assert.False(grid.tryGetCellValue(grid.GridCoordToLinearCoord(5, 5)));
            List<Vector2Int> path = grid.TryFindPath(new Vector2Int(4, 4), new Vector2Int(5, 5));
            Assert.Equal(new Vector2Int(4, 4), path[0]);
            Assert.Equal(new Vector2Int(5, 5), path[path.Count - 1]);
            // Where no path is found, the result is an empty list, not null.
            Assert.Empty(grid.TryFindPath(new Vector2Int(4, 4), new Vector2Int(9, 9)));
        }

        [Fact]
        public void WayPointLine_CarriesTheStepAcrossCornersAndStopsAtTheEnd()
        {
            BoxGrid.WayPointLine line = new BoxGrid.WayPointLine();
            // Three points: a leg of 1 along x, then 2 along z, for 3 units in all.
            line.WayPoints = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 2) };
            line.Reset();

            // A step of two units from the start carries one unit past the corner, to (1, 0, 1).
            // The next two units would pass the end at 3, so the line stops on the last point and
            // reports that it has ended.
            line.Advance(1f, 2f);
            Assert.Equal(new Vector3(1, 0, 1), line.Position);
            Assert.False(line.IsPathEnded);

            line.Advance(1f, 2f);
            Assert.True(line.IsPathEnded);
            Assert.Equal(new Vector3(1, 0, 2), line.Position);
        }

        [Fact]
        public void RoadData_GetsALeadInPointBeforeEachCorner()
        {
            BoxGrid grid = Scene.FlatGrid();
            // One point is added before the corner at (5, 0, 5), 0.25 short of it along x and
            // 0.125 short along z. The two end points get no added point.
            List<Vector3> walk = grid.RepopulateRoadData(new List<Vector3> { new Vector3(4, 0, 5), new Vector3(5, 0, 5), new Vector3(5, 0, 6) });
            Assert.Equal(new[] { new Vector3(4, 0, 5), new Vector3(4.75f, 0, 4.875f), new Vector3(5, 0, 5), new Vector3(5, 0, 6) }, walk);

            TerrainRoads_Root roads = new GameObject("Roads").AddComponent<TerrainRoads_Root>();
            // Four points become six, with the first and last kept as they were. The jitter means
            // the inner ones can only be checked by range.
            List<Vector3> road = roads.RepopulateRoadData(new List<Vector3> { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 1) });
            Assert.Equal(6, road.Count);
            Assert.Equal(new Vector3(0, 0, 0), road[0]);
            Assert.Equal(new Vector3(2, 0, 1), road[5]);
            // The lead-in of the straight middle point lies 0.375 short of it, plus a jitter up to HalfDist.
            Assert.InRange(road[1].x, 0.625f, 0.875f);
            Assert.InRange(road[2].x, 1f, 1.25f);
        }
    }
}
