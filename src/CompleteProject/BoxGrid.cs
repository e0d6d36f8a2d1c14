/*
 * Keeps a cell grid over the terrain under this object. It tracks which cells are flat free
 * ground, which are occupied by buildings, which are roads, and which road cells are completed and
 * linked to neighbours in eight directions. InitGrid must run first: it sizes every list, builds
 * both PFGrid pathfinding grids and raycasts the ground. After that, placement, road and route
 * methods read and write the shared GridData. Most road and road-link writes first send the prior
 * value to Statistics so a matching RevertDataFromMemory overload can restore it. Completed roads
 * are then walked at random into WayPointLine routes that move a point along the road at a given
 * speed.
 */
using NesScripts.Controls.PathFind;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace CompleteProject
{
    /// <summary>
    /// The high execution order value makes this Awake, which registers the grid with Statistics,
    /// run after scripts with lower order values.
    /// </summary>
    [DefaultExecutionOrder(19000)]// Needed, ability to find ground
    public class BoxGrid : MonoBehaviour
    {
        /// <summary>
        /// All per-cell lists are flat and row-major, indexed by y * Width + x, as computed by
        /// GridCoordToLinearCoord.
        /// </summary>
        [Serializable]
        public class GridData
        {
            /// <summary>
            /// InitGrid rounds this up to an even number.
            /// </summary>
            [ReadOnlyAttribute] public int Width;
            [ReadOnlyAttribute] public int Height;
            /// <summary>
            /// Count of cells that are currently free: tryAssignCell lowers it and tryUnAssignCell
            /// raises it, each only when the flag actually changes.
            /// </summary>
            [ReadOnlyAttribute] public int LinearSize;
            /// <summary>
            /// Free-cell count taken at the end of InitGrid; GetFillingPercentage divides by it.
            /// </summary>
            [ReadOnlyAttribute] public int FullLinearSize;

            /// <summary>
            /// Indexed [x, y, (int)wpDirection 0..7]; a true flag means the cell has a laid road
            /// link to its neighbour in that direction.
            /// </summary>
            [HideInInspector] public bool[,,] Road_Directions;
            public PFGrid PathFindGrid;
            /// <summary>
            /// Receives the same road marks as PathFindGrid, plus trial footprints from the
            /// VirtualPathFindSystem_ methods, which VirtualPathFindSystem_UnlockCells clears
            /// again.
            /// </summary>
            public PFGrid VirtualRoadPathFindGrid;

            /// <summary>
            /// Inverse of GridCoordToLinearCoord: entry i holds the (x, y) of linear index i.
            /// </summary>
            [HideInInspector] public List<Vector2Int> CellsCoords = new List<Vector2Int>();
            /// <summary>
            /// True when all four corner raycasts found level ground and no building has taken the
            /// cell.
            /// </summary>
            [HideInInspector] public List<bool> Cells = new List<bool>();
            /// <summary>
            /// Ground height per cell; cell-to-world conversions use it as the world y.
            /// </summary>
            [HideInInspector] public List<float> Heights = new List<float>();
            [HideInInspector] public List<bool> RoadCells = new List<bool>();
            /// <summary>
            /// Road cells that are part of a finished route; only these can be walked by
            /// GenerateWayPointsLine.
            /// </summary>
            [HideInInspector] public List<bool> RoadCells_Completed = new List<bool>();
        }

        [Serializable]
        public class WayPointLine
        {
            /// <summary>
            /// Set once the walker has reached the final waypoint; Advance then leaves CurPos on
            /// that point.
            /// </summary>
            [ReadOnlyAttribute] public bool IsPathEnded;

            public List<Vector3> WayPoints;
            [Space]
            [SerializeField] [ReadOnlyAttribute] private Vector3 CurPos;
            [SerializeField] [ReadOnlyAttribute] private float CurOffset;
            /// <summary>
            /// -1 means not started; the first Advance call loads segment 0.
            /// </summary>
            [SerializeField] [ReadOnlyAttribute] private int CurPoint = -1;
            [SerializeField] [ReadOnlyAttribute] private float CurSegmentLength;
            [SerializeField] [ReadOnlyAttribute] private Vector3 CurSegmentNormal;

            public Vector3 Position => CurPos;

            public Vector3 Normal => CurSegmentNormal;

            /// <summary>
            /// Call after WayPoints is filled: it inserts the corner points from RepopulateRoadData
            /// and restarts the walk from the first point.
            /// </summary>
            public void WayPointsToCurves(BoxGrid boxGrid)
            {
                WayPoints = boxGrid.RepopulateRoadData(WayPoints);
                Reset();
            }

            public void Reset()
            {
                IsPathEnded = false;
                CurPoint = -1;
            }

            /// <summary>
            /// Moves to the next segment and caches its length and unit direction, or clamps to the
            /// last waypoint when no segment remains.
            /// </summary>
            void AcquireNextVertex()
            {
                if (!IsPathEnded)
                    ++CurPoint;

                // With Count points there are Count - 1 segments, so a CurPoint of Count - 1 or
                // more has no segment to start. A single-point line ends on its first call.
                if (IsPathEnded || (CurPoint >= (WayPoints.Count - 1)))
                {
                    CurPos = WayPoints[WayPoints.Count - 1];
                    CurOffset = 0;
                    IsPathEnded = true;
                    return;
                }

                var delta = WayPoints[CurPoint + 1] - WayPoints[CurPoint];
                CurSegmentLength = Vector3.Magnitude(delta);
                CurSegmentNormal = delta.normalized;
                CurOffset = 0;
            }

            /// <summary>
            /// Converts speed times time into a distance and spends it across as many segments as
            /// needed. Example: the walker is 0.5 into a segment of length 1, the next segment has
            /// length 2, and the step is 1. The first 0.5 finishes the segment, the remaining 0.5
            /// is carried over, and CurPos lands 0.5 along the second segment.
            /// </summary>
            public void Advance(float time, float v)
            {
                var stepToGo = v * time;

                if (CurPoint == -1)
                    AcquireNextVertex();

                while (CurPoint < (WayPoints.Count - 1))
                {
                    var segmentLen = CurSegmentLength - CurOffset;
                    // A step exactly equal to what is left stays on this segment at its end point;
                    // only a longer step moves on.
                    if (stepToGo > segmentLen)
                    {
                        stepToGo -= segmentLen;
                        AcquireNextVertex();
                        continue;
                    }
                    else
                    {

                        CurOffset += stepToGo;
                        CurPos = WayPoints[CurPoint] + CurSegmentNormal * CurOffset;

                        // The loop ends without this return only when the path ran out, and in
                        // that case AcquireNextVertex has already set CurPos to the last point.
                        return;
                    }
                }
            }

            #region Serialization
            /// <summary>
            /// Mirrors every WayPointLine field, with the vector types wrapped in
            /// GlobalSerialization types so the walk can resume mid-segment after loading.
            /// </summary>
            [Serializable]
            public class Serialization_WayPointLine
            {
                public bool IsPathEnded;
                public GlobalSerialization.LineArrayInstance WayPoints;
                public GlobalSerialization.V3 CurPos;
                public float CurOffset;
                public int CurPoint;
                public float CurSegmentLength;
                public GlobalSerialization.V3 CurSegmentNormal;
            }

            /// <summary>
            /// Saves grid data to serialized class version, as we cant automatically transform it without modification into serialized obj.
            /// Uses only needed variables to serialize.
            /// </summary>
            public Serialization_WayPointLine SerializeData()
            {
                var _data = new Serialization_WayPointLine();

                _data.IsPathEnded = IsPathEnded;

                _data.WayPoints = new GlobalSerialization.LineArrayInstance(WayPoints);

                _data.CurPos = new GlobalSerialization.V3(CurPos);
                _data.CurOffset = CurOffset;
                _data.CurPoint = CurPoint;
                _data.CurSegmentLength = CurSegmentLength;
                _data.CurSegmentNormal = new GlobalSerialization.V3(CurSegmentNormal);

                return _data;
            }

            /// <summary>
            /// Transform data from serialized class obj into regular WayPointLine. (can rewrite existing grid).
            /// Uses only needed variables to deserialize.
            /// </summary>
            public void DeSerializeData(Serialization_WayPointLine inputData)
            {
                // A null input leaves the current walk state unchanged.
                if (inputData == null) return;

                IsPathEnded = inputData.IsPathEnded;

                WayPoints = inputData.WayPoints.UnLoadData();

                CurPos = (Vector3)inputData.CurPos;
                CurOffset = inputData.CurOffset;
                CurPoint = inputData.CurPoint;
                CurSegmentLength = inputData.CurSegmentLength;
                CurSegmentNormal = (Vector3)inputData.CurSegmentNormal;
            }
            #endregion Serialization
        }


        /// <summary>
        /// Holds only the sizes, heights and road data. Cells, CellsCoords and LinearSize are not
        /// saved, so building occupancy comes from InitGrid on load.
        /// </summary>
        [Serializable]
        public class Serialization_BoxGrid
        {
            public int Width;
            public int Height;

            public float[] Heights;
            public bool[] RoadCells;
            public bool[] RoadCells_Completed;
            [HideInInspector] public bool[,,] Road_Directions;
        }

        public GridData data;

        /// <summary>
        /// Turns the OnDrawGizmosSelected drawing on or off.
        /// </summary>
        public bool drawVisual;
        #region Find path _variables

        /// <summary>
        /// Vertical offset added to every waypoint produced by the AssigRoad_Completed methods.
        /// </summary>
        public float RoadHeight = 0.5f;
        /// <summary>
        /// Half-width, in cells, of the square window that FindNearestTargetRoad searches.
        /// </summary>
        public int RoadsFindDistance = 20;
        /// <summary>
        /// Sets how far RepopulateRoadData places the extra point before each corner.
        /// </summary>
        public float MovementHalfDist = 0.25f;
        /// <summary>
        /// Maximum number of cells, the start cell included, in a random road walk.
        /// </summary>
        public int MaxWalkableDistance = 10;
        /// <summary>
        /// Sideways distance by which Rebuild_2Dto3D_Path moves the middle points of a route off
        /// the road centre.
        /// </summary>
        public float WalkableOffsetRand = 0.25f;
        #endregion Find path _variables

        [Serializable]
        public struct GridCell
        {
            int CoordX;
            int CoordY;
            bool IsFree;
        }

        /// <summary>
        /// The eight compass values go round in order, so adding or subtracting 4 gives the
        /// opposite direction (left 0 and right 4, top 2 and bottom 6). unnamedEndValue means no
        /// direction and is used as the starting "came from" value of a walk.
        /// </summary>
        public enum wpDirection
        {
            left = 0,
            leftTop = 1,
            top = 2,
            topRight = 3,
            right = 4,
            rightBottom = 5,
            bottom = 6,
            bottomLeft = 7,
            unnamedEndValue = 8,
        }

        public void Awake()
        {
            Statistics.RegisterGrid(this);
        }

        /// <summary>
        /// Fraction of the free cells found at init that are now occupied. Example: FullLinearSize
        /// 200 and LinearSize 150 give 50 / 200 = 0.25. If InitGrid found no free cell, the
        /// division is 0 / 0 and gives NaN.
        /// </summary>
        public float GetFillingPercentage()
        {
            return ((float)(data.FullLinearSize - data.LinearSize)/(float)data.FullLinearSize);
        }

        /// <summary>
        /// True when the values differ by less than 0.01 in either direction, so 1.005 against 1.0
        /// passes and 1.02 does not.
        /// </summary>
        public bool HasSmallOffset(float left, float right)
        {
            var delta = left - right;
            return (delta < 0.01f && delta > -0.01f);
        }

        /// <summary>
        /// Sizes are the requested size plus one, rounded and then bumped to an even number. For
        /// example, 9.4 becomes 10, and 10 becomes 11 and then 12. Every list, both pathfinding
        /// grids and all road data are rebuilt, so any earlier roads and buildings are discarded.
        /// </summary>
        public void InitGrid(float XSize, float YSize) // Create data grid
        {
            data.Width = Mathf.RoundToInt(XSize + 1);
            if (data.Width % 2 == 1)
                data.Width++;

            data.Height = Mathf.RoundToInt(YSize + 1);
            if (data.Height % 2 == 1)
                data.Height++;

            data.LinearSize = 0;
            // The lists are created at full length so entries can be written by index in the loops
            // below.
            data.CellsCoords = new List<Vector2Int>(new Vector2Int[data.Width * data.Height]);
            data.Cells = new List<bool>(new bool[data.Width * data.Height]);
            data.Heights = new List<float>(new float[data.Width * data.Height]);

            data.RoadCells = new List<bool>(new bool[data.Width * data.Height]);
            data.RoadCells_Completed = new List<bool>(new bool[data.Width * data.Height]);
            data.Road_Directions = new bool[data.Width, data.Height, 8];

            // Both pathfinding grids are built over the RoadCells list, which is all false at this
            // point.
            data.PathFindGrid = new PFGrid(data.RoadCells, data.Width, data.Height);
            data.VirtualRoadPathFindGrid = new PFGrid(data.RoadCells, data.Width, data.Height);

            for (int i=0; i<data.Width;i++)  // set grid cell coords
                for (int j = 0; j < data.Height; j++)
                {
                    data.CellsCoords[GridCoordToLinearCoord(new Vector2Int(i, j))] = new Vector2Int(i, j);
                }

            int layermask = LayerMask.GetMask("T_Ground");
            RaycastHit hit, hit1, hit2, hit3;

            Ray topLeft, topRight, bottomLeft, bottomRight;

            // Rays start 512 units above the grid origin and reach 1000 units down, so ground from
            // y 512 down to y -488 can be hit.
            Vector3 targetPos = gameObject.transform.position;
            targetPos.y = 512;

            Vector3 direction = new Vector3(0, -1, 0);
            // Each cell is sampled at four points inset 0.2 from its edges. The cell is free only
            // if every ray hits the T_Ground layer within 0.01 of the first hit's height, and that
            // height is above 0. The first hit's height is stored as the cell height.
            for (int i = 0; i < data.CellsCoords.Count; i++) // Perform pretty complex test to find free cells
            {
                var gridCoord = data.CellsCoords[i];
                Vector3 worldTopLeft = targetPos + new Vector3(gridCoord.x + 0.2f, 0, gridCoord.y + 0.2f);
                Vector3 worldTopRight = targetPos + new Vector3(gridCoord.x + 0.8f, 0, gridCoord.y + 0.2f);
                Vector3 worldBottomLeft = targetPos + new Vector3(gridCoord.x + 0.2f, 0, gridCoord.y + 0.8f);
                Vector3 worldBottomRight = targetPos + new Vector3(gridCoord.x + 0.8f, 0, gridCoord.y + 0.8f);

                topLeft = new Ray(worldTopLeft, direction);
                topRight = new Ray(worldTopRight, direction);
                bottomLeft = new Ray(worldBottomLeft, direction);
                bottomRight = new Ray(worldBottomRight, direction);

                float accumulatedVal = float.PositiveInfinity;

                // Ground at y 0 or below never counts as free, even if it is level.
                if (Physics.Raycast(topLeft, out hit, 1000f, layermask) && hit.point.y > 0)
                {
                    accumulatedVal = hit.point.y;
                    if (Physics.Raycast(topRight, out hit1, 1000f, layermask) && HasSmallOffset(accumulatedVal,hit1.point.y))
                    {
                        if (Physics.Raycast(bottomLeft, out hit2, 1000f, layermask) && HasSmallOffset(accumulatedVal, hit2.point.y))
                        {
                            if (Physics.Raycast(bottomRight, out hit3, 1000f, layermask) && HasSmallOffset(accumulatedVal, hit3.point.y))
                            {
                                data.Cells[i] = true;
                                data.Heights[i] = accumulatedVal;
                                data.LinearSize++;
                            }
                            else
                                data.Cells[i] = false;
                        }
                        else
                            data.Cells[i] = false;
                    }
                    else
                        data.Cells[i] = false;
                }
                else
                    data.Cells[i] = false;
            }

            // Taken only here, so later placements are measured against this baseline.
            data.FullLinearSize = data.LinearSize;
        }

        /// <summary>
        /// The world point is moved back by one unit in x and z before the half-cell road
        /// conversion. With the grid at the origin, (5.3, y, 7.6) becomes (4.3, 6.6), then (4.8,
        /// 7.1) after the half-cell shift, and finally cell (4, 7). That cell is marked completed,
        /// and its previous state is recorded.
        /// </summary>
        public void AssigRoadTarget(Vector3 WorldPointOfTarget)
        {
            var targetPoint = WorldPosToRoadGridCoord(WorldPointOfTarget - new Vector3(1, 0, 1));
            tryAssignRoadCell_Completed_d(GridCoordToLinearCoord(targetPoint));
        }

        /// <summary>
        /// Marks every cell completed and links each cell to the next one, even after a conflict.
        /// The returned waypoints stop at the first cell that was already completed. For new, new,
        /// existing, new, the first three cells are returned and the fourth is not. With
        /// ignoreFirstMode, a first cell that was already completed does not count as a conflict.
        /// </summary>
        public List<Vector3> AssigRoad_Completed(List<Vector2Int> roadCoords, bool ignoreFirstMode)
        {
            List<Vector3> WayPoints = new List<Vector3>(roadCoords.Count);
            bool isFitted = true;
            bool prevWasFitted = true;
            for (int i=0;i< roadCoords.Count;i++)
            {
                // The last cell has no next cell, so it is marked without a direction link.
                if (i != roadCoords.Count - 1)
                    isFitted &= tryAssignRoadCell_Completed_d(GridCoordToLinearCoord(roadCoords[i]), roadCoords[i], roadCoords[i + 1]);
                else
                    isFitted &= tryAssignRoadCell_Completed_d(GridCoordToLinearCoord(roadCoords[i]));

                // isFitted stays false after the first conflict because of the &=. prevWasFitted
                // lets exactly one conflicting cell through as the endpoint.
                if (isFitted || prevWasFitted)
                {
                    if (i == 0 && ignoreFirstMode)
                        isFitted = true;
                    else
                        prevWasFitted = isFitted;

                    // RoadCellCoordToWorldCoord already adds 0.5, so together with this offset
                    // each waypoint sits one unit past the cell coordinate in x and z, raised by
                    // RoadHeight.
                    WayPoints.Add(RoadCellCoordToWorldCoord(roadCoords[i]) + new Vector3(0.5f, RoadHeight, 0.5f));
                }
            }

            return WayPoints;
        }

        /// <summary>
        /// Splits a route into pieces at every link that was already laid. A pass stops at the
        /// first blocked link, keeps that cell, and the next pass restarts at the following cell.
        /// Example: six cells with link 2 to 3 already laid give the pieces 0..2 and 3..5. The loop
        /// ends after the last cell is processed, or after 10 passes. An empty route always uses
        /// all 10 passes and returns an empty result.
        /// </summary>
        public List<List<Vector3>> AssigRoad_Completed_FullMode(List<Vector2Int> roadCoords, bool ignoreFirstMode)
        {
            List<List<Vector3>> ListOfWayPoints = new List<List<Vector3>>();

            bool breakWhileLoop = false;
            int unneededPoints = 0;

            int maxValue = 10;
            while (!breakWhileLoop && maxValue>0)
            {
                maxValue--;
                List<Vector3> WayPoints = new List<Vector3>(roadCoords.Count);
                bool isFitted = true;
                bool prevWasFitted = true;
                for (int i = unneededPoints; i < roadCoords.Count; i++)
                {
                    bool DirectionFree = true;
                    // DirectionFree is set by the call below; it stays true for the last cell and
                    // for a call that exits early on a bad index.
                    if (i < roadCoords.Count - 1)
                        isFitted &= tryAssignRoadCell_Completed_d(GridCoordToLinearCoord(roadCoords[i]), roadCoords[i], roadCoords[i + 1], ref DirectionFree);
                    else
                    {
                        isFitted &= tryAssignRoadCell_Completed_d(GridCoordToLinearCoord(roadCoords[i]));
                        breakWhileLoop = true;
                    }

                    Debug.Log(i.ToString() + " " + roadCoords[i].ToString() + " " + DirectionFree);

                    if (DirectionFree)
                    {
                        WayPoints.Add(RoadCellCoordToWorldCoord(roadCoords[i]) + new Vector3(0.5f, RoadHeight, 0.5f));
                    }
                    else
                    {
                        WayPoints.Add(RoadCellCoordToWorldCoord(roadCoords[i]) + new Vector3(0.5f, RoadHeight, 0.5f));
                        unneededPoints = i+1;
                        break;
                    }
                }

                // Pieces with two or fewer points are dropped, which removes short stubs between
                // two blocked links.
                if (WayPoints.Count > 2)
                    ListOfWayPoints.Add(WayPoints);
            }

            return ListOfWayPoints;
        }

        /// <summary>
        /// Read-only preview of AssigRoad_Completed: it applies the same stop-after-first-conflict
        /// rule to the existing completed flags but marks nothing and links nothing.
        /// </summary>
        public List<Vector3> VirtualPathFindSystem_AssigRoad_Completed(List<Vector2Int> roadCoords, bool ignoreFirstMode)
        {
            List<Vector3> WayPoints = new List<Vector3>(roadCoords.Count);
            bool isFitted = true;
            bool prevWasFitted = true;
            for (int i = 0; i < roadCoords.Count; i++)
            {
                // An out-of-range index reads as not completed, so it does not end the list.
                isFitted &= !tryGetRoadCell_CompletedValue(GridCoordToLinearCoord(roadCoords[i]));

                if (isFitted || prevWasFitted)
                {
                    if (i == 0 && ignoreFirstMode)
                        isFitted = true;
                    else
                        prevWasFitted = isFitted;

                    WayPoints.Add(RoadCellCoordToWorldCoord(roadCoords[i]) + new Vector3(0.5f, RoadHeight, 0.5f));
                }
            }

            return WayPoints;
        }

        /// <summary>
        /// The footprint is first reduced to its road ring. For each resulting cell, the old road
        /// and pathfinding values are sent to Statistics before the cell is set. This order lets
        /// RevertDataFromMemory(int, bool, Vector2Int, bool, bool) restore the old values.
        /// </summary>
        public void AssignRoadCells(List<Vector2Int> realGridCoords)
        {
            realGridCoords = _FilterBuildingGridIntoRoad(realGridCoords);
            for (int i=0;i< realGridCoords.Count; i++)
            {
                var linearCoord = GridCoordToLinearCoord(realGridCoords[i]);
                Statistics.sPreviousBuilding_Memory_Add_RoadCellData(linearCoord, data.RoadCells[linearCoord], realGridCoords[i], data.PathFindGrid.GetGridCell(realGridCoords[i]), data.VirtualRoadPathFindGrid.GetGridCell(realGridCoords[i]));

                tryAssignRoadCell(linearCoord);
                data.PathFindGrid.UpdateGridCell(realGridCoords[i],true);
                data.VirtualRoadPathFindGrid.UpdateGridCell(realGridCoords[i],true);
            }
        }

        /// <summary>
        /// Restores one cell from the values recorded in AssignRoadCells; the parameters follow the
        /// order of that record call.
        /// </summary>
        public void RevertDataFromMemory(int index, bool _roadCellData, Vector2Int _cell, bool _pathFindData, bool _virtualPatchFindData)
        {
            data.RoadCells[index] = _roadCellData;
            data.PathFindGrid.UpdateGridCell(_cell, _pathFindData);
            data.VirtualRoadPathFindGrid.UpdateGridCell(_cell, _virtualPatchFindData);
        }

        /// <summary>
        /// Trial version of AssignRoadCells. It changes only the virtual pathfinding grid and
        /// returns the ring cells that are not yet road cells. Out-of-range cells also count as not
        /// road.
        /// </summary>
        public List<Vector2Int> VirtualPathFindSystem_AssignRoadCellsInto(List<Vector2Int> realGridCoords)
        {
            realGridCoords = _FilterBuildingGridIntoRoad(realGridCoords);
            List<Vector2Int> UnroadableCells = new List<Vector2Int>();
            for (int i = 0; i < realGridCoords.Count; i++)
            {
                if (!tryGetRoadCellValue(GridCoordToLinearCoord(realGridCoords[i])))
                    UnroadableCells.Add(realGridCoords[i]);

                data.VirtualRoadPathFindGrid.UpdateGridCell(realGridCoords[i], true);
            }

            return UnroadableCells;
        }

        /// <summary>
        /// Clears the virtual grid for the given cells; the matching Statistics record is not
        /// involved.
        /// </summary>
        public void VirtualPathFindSystem_UnlockCells(List<Vector2Int> realGridCoords)
        {
            for (int i = 0; i < realGridCoords.Count; i++)
            {
                data.VirtualRoadPathFindGrid.UpdateGridCell(realGridCoords[i], false);
            }
        }

        /// <summary>
        /// Uses the same one-unit back shift as AssigRoadTarget and returns the converted start
        /// cell through fromPoint.
        /// </summary>
        public Vector2Int FindNearestTargetRoad(out Vector2Int fromPoint, Vector3 WorldPointInCoord)
        {
            fromPoint = WorldPosToRoadGridCoord(WorldPointInCoord - new Vector3(1, 0, 1));
            return FindNearestTargetRoad(fromPoint);
        }

        /// <summary>
        /// Accepts the target only if it is a completed road cell whose height is within 0.01 of
        /// the start cell's height. Otherwise it returns (int.MaxValue, int.MaxValue), the same
        /// not-found value that FindNearestTargetRoad uses.
        /// </summary>
        public Vector2Int FindTargetRoad(out Vector2Int fromPoint, Vector3 WorldPointInCoord, Vector3 WorldTargetPointInCoord)
        {
            fromPoint = WorldPosToRoadGridCoord(WorldPointInCoord - new Vector3(1, 0, 1));
            Vector2Int targetPoint = WorldPosToRoadGridCoord(WorldTargetPointInCoord - new Vector3(1, 0, 1));

            int index = GridCoordToLinearCoord(targetPoint.x, targetPoint.y);

            if (data.RoadCells_Completed[index] && _IsNearFloatVal(data.Heights[index], data.Heights[GridCoordToLinearCoord(fromPoint)]))
                return targetPoint;

            return new Vector2Int(int.MaxValue, int.MaxValue);
        }

        /// <summary>
        /// Same ±0.01 open tolerance as HasSmallOffset.
        /// </summary>
        public static bool _IsNearFloatVal(float l, float r)
        {
            return ((l + 0.01f > r) && (l - 0.01f < r));
        }

        /// <summary>
        /// Scans a square window clamped to the grid, with the upper edges excluded. For example,
        /// with RoadsFindDistance 20 and InCoord (5, 30), x runs from 0 to 24. Among completed
        /// cells within 0.01 of the start height, the Euclidean-nearest one wins. Ties keep the
        /// first cell found, scanning x in the outer loop. When no cell qualifies, the result is
        /// (int.MaxValue, int.MaxValue).
        /// </summary>
        public Vector2Int FindNearestTargetRoad(Vector2Int InCoord)
        {
            int xleft = Mathf.Max(0, InCoord.x - RoadsFindDistance);
            int ybot = Mathf.Max(0, InCoord.y - RoadsFindDistance);
            int xright = Mathf.Min(data.Width, InCoord.x + RoadsFindDistance);
            int ytop = Mathf.Min(data.Height, InCoord.y + RoadsFindDistance);

            Vector2Int returnValue = new Vector2Int(int.MaxValue,int.MaxValue);
            float minDistance = float.PositiveInfinity;

            var inCoordHeight = data.Heights[GridCoordToLinearCoord(InCoord)];
            Vector2Int curCoord = returnValue;
            int index = 0;
            for (int i = xleft; i < xright; i++)
                for (int j = ybot; j < ytop; j++)
                {
                    index = GridCoordToLinearCoord(i, j);
                    if (data.RoadCells_Completed[index])
                    {
                        curCoord.x = i;
                        curCoord.y = j;

                        var distanceBetweenPointsInPath = Vector2Int.Distance(InCoord, curCoord);
                        if (distanceBetweenPointsInPath < minDistance && _IsNearFloatVal(data.Heights[index], inCoordHeight))
                        {
                            minDistance = distanceBetweenPointsInPath;
                            returnValue = new Vector2Int(i, j);
                        }
                    }
                }

            return returnValue;
        }

        /// <summary>
        /// Runs the pathfinding library on the real grid with Euclidean distance; the returned list
        /// is passed through unchanged.
        /// </summary>
        public List<Vector2Int> TryFindPath(Vector2Int from, Vector2Int to)
        {           
            return Pathfinding.FindPathV2(data.PathFindGrid, new Point(from.x, from.y), new Point(to.x,to.y), Pathfinding.DistanceType.Euclidean, false);
        }

        /// <summary>
        /// Same search, but on the virtual grid, so trial footprints from the
        /// VirtualPathFindSystem_ methods count.
        /// </summary>
        public List<Vector2Int> VirtualPathFindSystem_TryFindPath(Vector2Int from, Vector2Int to)
        {
            return Pathfinding.FindPathV2(data.VirtualRoadPathFindGrid, new Point(from.x, from.y), new Point(to.x, to.y), Pathfinding.DistanceType.Euclidean, false);
        }

        /// <summary>
        /// A cell is interior when the list holds all eight of its neighbours. Each matching entry
        /// is counted, so duplicates also add to the count. Every call scans the whole list, which
        /// makes the filter quadratic in footprint size.
        /// </summary>
        bool _IsSurounded(int index, List<Vector2Int> realGridCoords)
        {
            Vector2Int center = realGridCoords[index];
            int upper = center.y - 1;
            int lower = center.y + 1;

            int left = center.x - 1;
            int right = center.x + 1;

            Vector2Int cell_upLeft = new Vector2Int(left, upper);
            Vector2Int cell_upMid = new Vector2Int(center.x, upper);
            Vector2Int cell_upRight = new Vector2Int(right, upper);

            Vector2Int cell_midLeft = new Vector2Int(left, center.y);
            Vector2Int cell_midRight = new Vector2Int(right, center.y);

            Vector2Int cell_downLeft = new Vector2Int(left, lower);
            Vector2Int cell_downMid = new Vector2Int(center.x, lower);
            Vector2Int cell_downRight = new Vector2Int(right, lower);

            int countOfSameCells = 0;
            for (int i = 0; i < realGridCoords.Count; i++)
            {
                var curCoords = realGridCoords[i];
                if (curCoords == cell_upLeft
                    || curCoords == cell_upMid
                    || curCoords == cell_upRight
                    || curCoords == cell_midLeft
                    || curCoords == cell_midRight
                    || curCoords == cell_downLeft
                    || curCoords == cell_downMid
                    || curCoords == cell_downRight)
                    countOfSameCells++;
            }

            if (countOfSameCells >= 8)
                return true;
            return false;
        }

        /// <summary>
        /// Turns one edge cell into road cells. It adds the up-left, up and left neighbours that
        /// are missing from the footprint. It adds the cell itself if its right, down or down-right
        /// neighbour is missing. Example: a lone cell (5, 5) yields (4, 4), (5, 4), (5, 5) and (4,
        /// 5), a 2x2 block. The found flags stop a repeated entry from counting twice.
        /// </summary>
        List<Vector2Int> _GenerateSurroundedCellsCoords(int index, List<Vector2Int> realGridCoords)
        {
            Vector2Int center = realGridCoords[index];
            int upper = center.y - 1;
            int lower = center.y + 1;

            int left = center.x - 1;
            int right = center.x + 1;

            Vector2Int cell_upLeft = new Vector2Int(left, upper);
            bool cell_upLeftFound = false;

            Vector2Int cell_upMid = new Vector2Int(center.x, upper);
            bool cell_upMidFound = false;

            Vector2Int cell_midLeft = new Vector2Int(left, center.y);
            bool cell_midLeftFound = false;

            Vector2Int cell_midRight = new Vector2Int(right, center.y);
            bool cell_midRightFound = false;

            Vector2Int cell_downMid = new Vector2Int(center.x, lower);
            bool cell_downMidFound = false;

            Vector2Int cell_downRight = new Vector2Int(right, lower);
            bool cell_downRightFound = false;

            int countOfSameCells = 0;
            for (int i = 0; i < realGridCoords.Count; i++)
            {
                var curCoords = realGridCoords[i];
                if (!cell_upLeftFound && curCoords == cell_upLeft) { cell_upLeftFound = true; countOfSameCells++; }
                else if (!cell_upMidFound && curCoords == cell_upMid) { cell_upMidFound = true; countOfSameCells++; }
                else if (!cell_midLeftFound && curCoords == cell_midLeft) { cell_midLeftFound = true; countOfSameCells++; }
                else if (!cell_midRightFound && curCoords == cell_midRight) { cell_midRightFound = true; countOfSameCells++; }
                else if (!cell_downMidFound && curCoords == cell_downMid) { cell_downMidFound = true; countOfSameCells++; }
                else if (!cell_downRightFound && curCoords == cell_downRight) { cell_downRightFound = true; countOfSameCells++; }
                else { } // do nothing
            }

            List<Vector2Int> Results = new List<Vector2Int>(countOfSameCells);
            if (!cell_upLeftFound)
                Results.Add(cell_upLeft);
            if (!cell_upMidFound)
                Results.Add(cell_upMid);
            // The cell itself becomes road when any of its right, down or down-right sides is
            // open.
            if (!cell_midRightFound || !cell_downMidFound || !cell_downRightFound)
                Results.Add(center);
            if (!cell_midLeftFound)
                Results.Add(cell_midLeft);

            return Results;
        }

        /// <summary>
        /// Collects road cells from every non-interior footprint cell. Shared neighbours can
        /// repeat: the footprint (5, 5), (6, 5) yields (5, 4) once from each cell.
        /// </summary>
        List<Vector2Int> _FilterBuildingGridIntoRoad(List<Vector2Int> realGridCoords)
        {
            List<Vector2Int> Results = new List<Vector2Int>(realGridCoords.Count);

            for(int i = 0; i < realGridCoords.Count; i++)
            {
                if (!_IsSurounded(i, realGridCoords))
                {
                    Results.AddRange(_GenerateSurroundedCellsCoords(i, realGridCoords));
                }
            }

            return Results;
        }

        /// <summary>
        /// Converts to grid space and floors with a 0.01 bias, so 2.995 maps to cell 3 instead of
        /// 2.
        /// </summary>
        public Vector2Int WorldPosToGridCoord(Vector3 worldPos)
        {
            worldPos = worldPos - gameObject.transform.position;
            return new Vector2Int(Mathf.FloorToInt(worldPos.x + 0.01f), Mathf.FloorToInt(worldPos.z + 0.01f));
        }

        /// <summary>
        /// Road cells are offset by half a cell: 3.4 maps to road cell 3, and 3.5 maps to road cell
        /// 4.
        /// </summary>
        public Vector2Int WorldPosToRoadGridCoord(Vector3 worldPos)
        {
            worldPos = worldPos - gameObject.transform.position + new Vector3(.5f,0,.5f);
            return new Vector2Int(Mathf.FloorToInt(worldPos.x + 0.01f), Mathf.FloorToInt(worldPos.z + 0.01f));
        }

        /// <summary>
        /// World y is the stored cell height itself, not an offset from this object's y.
        /// </summary>
        public Vector3 CellCoordToWorldCoord(Vector2Int cell)
        {
            var linearIndex = GridCoordToLinearCoord(cell);
            var _Result = transform.position;
            _Result.x += cell.x;
            _Result.y = data.Heights[linearIndex];
            _Result.z += cell.y;

            return _Result; 
        }

        public Vector3 RoadCellCoordToWorldCoord(Vector2Int cell)
        {
            var linearIndex = GridCoordToLinearCoord(cell);
            var _Result = transform.position;
            _Result.x += cell.x + .5f;
            _Result.y = data.Heights[linearIndex];
            _Result.z += cell.y + .5f;

            return _Result;
        }

        /// <summary>
        /// Row-major with no bounds check: an x outside 0..Width-1 lands in a neighbouring row. The
        /// try methods only reject indices outside the whole list.
        /// </summary>
        public int GridCoordToLinearCoord(Vector2Int gridCoord)
        {
            return data.Width * gridCoord.y + gridCoord.x;
        }

        public int GridCoordToLinearCoord(int x, int y)
        {
            return data.Width * y + x;
        }

        /// <summary>
        /// InitGrid adds one and rounds up to even, so the stored size less one rebuilds a grid
        /// of the same size: a stored Width of 10 stays 10.
        /// </summary>
        public void sLoadTest()
        {
            // Rebuilds the grid at its current size, which clears all road data. The sizes then
            // match what DeSerializeData checks before it loads.
            InitGrid(data.Width - 1, data.Height - 1);

            Statistics.RegisterGrid(this);
        }

        public void GenerateAndRegisterGrid(float width, float height)
        {
            InitGrid(width, height);
            Statistics.RegisterGrid(this);
        }

        /// <summary>
        /// Free cells are drawn in whatever gizmo colour is current. Completed road cells are drawn
        /// blue and other road cells half-transparent green, with completed taking precedence.
        /// </summary>
        public void OnDrawGizmosSelected()
        {
            if (drawVisual)
            {
                for (int i = 0; i < data.CellsCoords.Count; i++)
                {
                        if (data.Cells[i])
                        {
                            Gizmos.DrawCube(CellCoordToWorldCoord(data.CellsCoords[i]) + new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.5f, 0.5f, 0.5f));
                        }
                }

                Color semiGreen = Color.green;
                Color blue = Color.blue;
                semiGreen.a = 0.5f;
                Gizmos.color = semiGreen;

                for (int i = 0; i < data.RoadCells.Count; i++)
                {
                    if (data.RoadCells_Completed[i])
                    {
                        Gizmos.color = blue;
                        Gizmos.DrawCube(RoadCellCoordToWorldCoord(data.CellsCoords[i]) + new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.5f, 0.5f, 0.5f));
                    }
                    else if (data.RoadCells[i])
                    {
                        Gizmos.color = semiGreen;
                        Gizmos.DrawCube(RoadCellCoordToWorldCoord(data.CellsCoords[i]) + new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.5f, 0.5f, 0.5f));
                    }
                }
            }
        }

        /// <summary>
        /// Out-of-range indices read as occupied.
        /// </summary>
        public bool tryGetCellValue(int index)
        {
            if (index < 0) return false;
            if (index >= data.Cells.Count) return false;

            return data.Cells[index];
        }

        public bool tryGetRoadCell_CompletedValue(int index)
        {
            if (index < 0) return false;
            if (index >= data.RoadCells_Completed.Count) return false;

            return data.RoadCells_Completed[index];
        }

        /// <summary>
        /// Rejects the no-direction value and cells outside the grid before indexing the 3D array.
        /// </summary>
        public bool tryCheckRoadsDirections(Vector2Int cell, wpDirection direction)
        {
            if (direction == wpDirection.unnamedEndValue) return false;
            if (cell.x < 0 || cell.y < 0) return false;
            if (cell.x >= data.Width || cell.y >= data.Height) return false;
            return ( data.Road_Directions[cell.x,cell.y,(int)direction]);
        }

        public bool tryGetRoadCellValue(int index)
        {
            if (index < 0) return false;
            if (index >= data.RoadCells.Count) return false;

            return data.RoadCells[index];
        }

        /// <summary>
        /// Occupies a cell. LinearSize drops only if the cell was free, so locking the same cell
        /// twice counts once.
        /// </summary>
        public void tryAssignCell(int index)
        {
            if (index < 0) return;
            if (index >= data.Cells.Count) return;

            if (data.Cells[index])
                data.LinearSize--;
            data.Cells[index] = false;
        }

        /// <summary>
        /// Frees a cell; LinearSize rises only if the cell was occupied.
        /// </summary>
        public void tryUnAssignCell(int index)
        {
            if (index < 0) return;
            if (index >= data.Cells.Count) return;

            if (!data.Cells[index])
                data.LinearSize++;
            data.Cells[index] = true;
        }

        /// <summary>
        /// Sets only the road flag; AssignRoadCells updates the pathfinding grids itself.
        /// </summary>
        public void tryAssignRoadCell(int index)
        {
            if (index < 0) return;
            if (index >= data.RoadCells.Count) return;

            data.RoadCells[index] = true;
        }

        /// <summary>
        /// Returns true only when the cell was not completed before. The old flag is recorded for
        /// RevertDataFromMemory(int, bool).
        /// </summary>
        public bool tryAssignRoadCell_Completed_d(int index)
        {
            if (index < 0) return false;
            if (index >= data.RoadCells_Completed.Count) return false;

            bool _result = !data.RoadCells_Completed[index];
            data.RoadCells_Completed[index] = true;

            Statistics.PreviousBuilding_Memory_AddRoadTarget(index, !_result);

            return _result;
        }

        /// <summary>
        /// Also links the two cells. At target it sets the direction pointing to from, and at from
        /// it sets the opposite direction. Example: from (6, 5) and target (5, 5) set right at (5,
        /// 5) and left at (6, 5). Both old flags are recorded for the eight-argument
        /// RevertDataFromMemory.
        /// </summary>
        public bool tryAssignRoadCell_Completed_d(int index, Vector2Int from, Vector2Int target)
        {
            if (index < 0) return false;
            if (index >= data.RoadCells_Completed.Count) return false;

            bool _result = !data.RoadCells_Completed[index];
            data.RoadCells_Completed[index] = true;

            Statistics.PreviousBuilding_Memory_AddRoadTarget(index, !_result);

            var directionDimension = __GetDirectionIndexByVec(from, target);
            // Equal cells give -1, and then no link is laid or recorded.
            if (directionDimension >= 0)
            {
                bool prevValueForward = data.Road_Directions[target.x, target.y, directionDimension];
                data.Road_Directions[target.x, target.y, directionDimension] = true;

                var Reverce = __ReverceDirection(directionDimension);
                var prevValueBackward = data.Road_Directions[from.x, from.y, Reverce];
                data.Road_Directions[from.x, from.y, Reverce] = true;
                Statistics.PreviousBuilding_Memory_AddRoadCell_Completed(_result, index, from, target, directionDimension, prevValueForward, Reverce,prevValueBackward);
            }

            return _result;
        }

        /// <summary>
        /// Same as the overload above, and also reports whether the link at target was unset
        /// beforehand. An out-of-range index returns before IsThisDirectionFree is written, so the
        /// caller's value stays.
        /// </summary>
        public bool tryAssignRoadCell_Completed_d(int index, Vector2Int from, Vector2Int target, ref bool IsThisDirectionFree)
        {
            if (index < 0) return false;
            if (index >= data.RoadCells_Completed.Count) return false;

            bool _result = !data.RoadCells_Completed[index];
            data.RoadCells_Completed[index] = true;

            Statistics.PreviousBuilding_Memory_AddRoadTarget(index, !_result);

            IsThisDirectionFree = true;

            var directionDimension = __GetDirectionIndexByVec(from, target);
            if (directionDimension >= 0)
            {
                bool prevValueForward = data.Road_Directions[target.x, target.y, directionDimension];
                IsThisDirectionFree = !prevValueForward;

                data.Road_Directions[target.x, target.y, directionDimension] = true;

                var Reverce = __ReverceDirection(directionDimension);
                var prevValueBackward = data.Road_Directions[from.x, from.y, Reverce];
                data.Road_Directions[from.x, from.y, Reverce] = true;
                Statistics.PreviousBuilding_Memory_AddRoadCell_Completed(_result, index, from, target, directionDimension, prevValueForward, Reverce, prevValueBackward);
            }

            return _result;
        }

        public void RevertDataFromMemory(int index, bool result)
        {
            data.RoadCells_Completed[index] = result;

        }
        
        /// <summary>
        /// Undoes the two-cell link and the completed flag written by the direction overloads,
        /// using the values they recorded.
        /// </summary>
        public void RevertDataFromMemory(bool result, int index, Vector2Int from, Vector2Int target, int dirDimension, bool prevValueForward, int reverceDIrection, bool prevValueBackward)
        {
            data.RoadCells_Completed[index] = result;
            data.Road_Directions[target.x, target.y, dirDimension] = prevValueForward;
            data.Road_Directions[from.x, from.y, reverceDIrection] = prevValueBackward;
        }

        /// <summary>
        /// Maps 0..7 to the opposite direction: 1 (leftTop) becomes 5 (rightBottom).
        /// </summary>
        int __ReverceDirection(int curDirection)
        {
            var rv = (wpDirection)curDirection;

            if ((int)rv < 4)
            {
                rv = (wpDirection)((int)rv + 4);
            }
            else
            {
                rv = (wpDirection)((int)rv - 4);
            }
            return (int)rv;
        }

        /// <summary>
        /// Gives the direction from target toward from, using only the signs of the differences.
        /// This matches the steps in _OpositeDirection: right is +x and top is +y. A jump of
        /// several cells still maps to one of the eight directions.
        /// </summary>
        int __GetDirectionIndexByVec(Vector2Int from, Vector2Int target)
        {
            var _x = from.x - target.x;
            var _y = from.y - target.y;

            if (_x == 0)
            {
                if (_y == 0)
                {
                    return -1;
                }
                else if (_y > 0)
                {
                    return 2;
                }
                return 6;
            }
            else if (_x > 0)
            {
                if (_y == 0)
                {
                    return 4;
                }
                else if (_y > 0)
                {
                    return 3;
                }
                return 5;
            }

            if (_y == 0)
            {
                return 0;
            }
            else if (_y > 0)
            {
                return 1;
            }
            return 7;            
        }

        /// <summary>
        /// Snaps placePos to the cell's corner at ground height, then lets the building data test
        /// its footprint against this grid.
        /// </summary>
        public bool CheckBuildingAtPos(ref Vector3 placePos, BuildingObject.BuildingGridData buildingGrid)
        {
            Vector2Int _gridCoord = WorldPosToGridCoord(placePos);
            placePos = CellCoordToWorldCoord(_gridCoord);

            return buildingGrid.CheckGrid(this, _gridCoord);
        }

        public void LockBuildingAtPos(Vector3 placePos, BuildingObject.BuildingGridData buildingGrid)
        {
            Vector2Int _gridCoord = WorldPosToGridCoord(placePos);
            buildingGrid.AssignGrid(this, _gridCoord);
        }

        /// <summary>
        /// A null array is ignored; each listed cell is freed.
        /// </summary>
        public void UnLockBuildingAtPos(Vector2Int[] AssignedGridCoords)
        {
            if (AssignedGridCoords == null) return;
            for (int i = 0; i < AssignedGridCoords.Length; i++)
                tryUnAssignCell(GridCoordToLinearCoord(AssignedGridCoords[i]));
        }

        public List<Vector2Int> VirtualPathFindSystem_LockBuildingAtPos(Vector3 placePos, BuildingObject.BuildingGridData buildingGrid)
        {
            Vector2Int _gridCoord = WorldPosToGridCoord(placePos);
            return buildingGrid.VirtualPathFindSystem_AssignGrid(this, _gridCoord);
        }

        /// <summary>
        /// Occupies each listed cell directly, without any footprint test.
        /// </summary>
        public void LockBuildingAbsolute(Vector2Int[] AssignedGridCoords)
        {
            if (AssignedGridCoords == null) return;
            for (int i = 0; i < AssignedGridCoords.Length; i++)
                tryAssignCell(GridCoordToLinearCoord(AssignedGridCoords[i]));
        }

        /// <summary>
        /// Before every interior corner, inserts a point 0.25 back along the incoming segment and
        /// 0.125 away from the outgoing one, with MovementHalfDist at 0.25. Example: for (0, 0, 0),
        /// (1, 0, 0) and (1, 0, 1), the point (0.75, 0, -0.125) goes in before (1, 0, 0). A single
        /// point comes back twice.
        /// </summary>
        public List<Vector3> RepopulateRoadData(List<Vector3> FullData) // MAKE NICE ROAD LOOK. Retake data from existing data/full path
        {
            List<Vector3> _Result = new List<Vector3>(FullData.Count + (FullData.Count-2) * 2);

            _Result.Add(FullData[0]);
            for (int i=1;i<= FullData.Count - 2;i++)
            {
                Vector3 prevPoint = FullData[i-1];
                Vector3 curConer = FullData[i];
                Vector3 nextPoint = FullData[i+1];

                Vector3 firstDirection = (curConer - prevPoint).normalized;
                Vector3 lastDirection = (curConer - nextPoint).normalized;

                _Result.Add(curConer + lastDirection * (MovementHalfDist * 0.5f) - firstDirection * MovementHalfDist);
                _Result.Add(curConer);
            }

            _Result.Add(FullData[FullData.Count - 1]);

            return _Result;
        }

        /// <summary>
        /// Returns the opposite of inDirection and moves moveDir one cell toward inDirection, which
        /// gives the walk both its next cell and the direction back.
        /// </summary>
        static wpDirection _OpositeDirection(wpDirection inDirection, ref Vector2Int moveDir)
        {
            var rv = inDirection;
            if ((int)rv < 4)
            {
                rv = (wpDirection)((int)rv + 4);
            }
            else
            {
                rv = (wpDirection)((int)rv - 4);
            }

            if (rv == wpDirection.unnamedEndValue) rv = wpDirection.left;
            switch (inDirection)
            {
                case wpDirection.bottomLeft:
                    moveDir.x--; moveDir.y--;
                    break;
                case wpDirection.left:
                    moveDir.x--;
                    break;
                case wpDirection.leftTop:
                    moveDir.x--; moveDir.y++;
                    break;
                case wpDirection.top:
                    moveDir.y++;
                    break;
                case wpDirection.topRight:
                    moveDir.x++; moveDir.y++;
                    break;
                case wpDirection.right:
                    moveDir.x++;
                    break;
                case wpDirection.rightBottom:
                    moveDir.x++; moveDir.y--;
                    break;
                case wpDirection.bottom:
                    moveDir.y--;
                    break;
            }

            return rv;
        }

        /// <summary>
        /// Builds 0..7 and then swaps each slot with a random later slot or itself, using
        /// Random.Range's exclusive upper bound, to get a random order of the eight directions.
        /// </summary>
        static wpDirection[] _GnerateRandomDirections()
        {
            wpDirection[] _directions = new wpDirection[8];

            var _dirLength = _directions.Length;
            for (int i = 0; i < _dirLength; i++)
            {
                _directions[i] = (wpDirection)i;
            }

            for (int i = _dirLength - 1, n = 0; n < i; n++)
            {
                int rn = UnityEngine.Random.Range(n, _dirLength);
                var tmp = _directions[n];
                _directions[n] = _directions[rn];
                _directions[rn] = tmp;
            }

            return _directions;
        }

        /// <summary>
        /// Depth-first random walk over completed roads that follows only laid links and never
        /// steps straight back. The first step that succeeds ends the loop, so the walk forms a
        /// single chain. It stops at MaxWalkableDistance cells or when no link leads on.
        /// </summary>
        void GenerateWayPointsLine_Rnd(ref List<Vector2Int> CurrentFullList, Vector2Int FirstPoint, wpDirection fromDirection)
        {
            if (CurrentFullList.Count >= MaxWalkableDistance)
                return;

            wpDirection[] _directions = _GnerateRandomDirections();
            bool hasNewDirections = false;

            var _length = _directions.Length - 1;
            for (int i = _length; i >= 0; i--)
            {
                var dir = _directions[i];
                if (dir == fromDirection)
                    continue;

                GenerateWayPointsLine_DoWalkStep(this, FirstPoint, dir, ref hasNewDirections, ref CurrentFullList);

                if (hasNewDirections)
                    break;
            }
        }

        /// <summary>
        /// A step needs a laid link in Direction at the current cell and a completed cell on the
        /// other side. The new cell is appended before recursing, so the list stays in walk order.
        /// </summary>
        static void GenerateWayPointsLine_DoWalkStep(BoxGrid thisGrid,  Vector2Int FirstPoint, wpDirection Direction, ref bool hasNewDirections, ref List<Vector2Int> CurrentFullList)
        {
            if (!thisGrid.tryCheckRoadsDirections(FirstPoint, Direction)) return;

            Vector2Int newPoint = FirstPoint;
            wpDirection nextFromDirection = _OpositeDirection(Direction, ref newPoint);

            if (!thisGrid.tryGetRoadCell_CompletedValue(thisGrid.GridCoordToLinearCoord(newPoint))) return;

            CurrentFullList.Add(newPoint);

            thisGrid.GenerateWayPointsLine_Rnd(ref CurrentFullList, newPoint, nextFromDirection);

            hasNewDirections = true;
        }

        /// <summary>
        /// Converts the world point with the same one-unit back shift and walks from that cell. The
        /// start cell itself is added without checking whether it is completed. Returns null when
        /// no step was found.
        /// </summary>
        public WayPointLine GenerateWayPointsLine(Vector3 RootPosition, Vector3 FirstPointPosition)
        {
            List<Vector2Int> _result = new List<Vector2Int>(50);

            Vector2Int FirstPoint = WorldPosToRoadGridCoord(FirstPointPosition - new Vector3(1, 0, 1));
            _result.Add(FirstPoint);
            GenerateWayPointsLine_Rnd(ref _result, FirstPoint, wpDirection.unnamedEndValue);

            WayPointLine _endLine = new WayPointLine();
            var positionInWorldLComposition = Rebuild_2Dto3D_Path(RootPosition, _result);

            if (positionInWorldLComposition == null) return null;

            _endLine.WayPoints = positionInWorldLComposition;
            _endLine.WayPointsToCurves(this);

            return _endLine;
        }

        Vector3 _RandomHorVect()
        {
            return new Vector3(UnityEngine.Random.Range(-WalkableOffsetRand, WalkableOffsetRand), 0, UnityEngine.Random.Range(-WalkableOffsetRand, WalkableOffsetRand));
        }

        /// <summary>
        /// Builds an out-and-back route. It runs from startPoint out through the cells, turns at
        /// the midpoint between the last two cells, returns through the cells, and ends at
        /// startPoint. Middle cells are pushed sideways by WalkableOffsetRand, so the outward and
        /// return legs run on opposite sides. Three cells give 2 * 3 + 1 = 7 points.
        /// </summary>
        private List<Vector3> Rebuild_2Dto3D_Path(Vector3 startPoint, List<Vector2Int> WalkPath)
        {
            // Fewer than two cells cannot form a leg, so GenerateWayPointsLine gets null.
            if (WalkPath == null || WalkPath.Count <= 1) return null; // Empty Path

            List<Vector3> _result = new List<Vector3>(WalkPath.Count * 2 + 2);

            _result.Add(startPoint);

            for (int i = 0; i < WalkPath.Count - 1; i++) // Line cleanup
            {
                if (i != 0)
                {
                    var _positionInWorldSpace = RoadCellCoordToWorldCoord(WalkPath[i]);
                    var _nextPositionInWorldSpace = RoadCellCoordToWorldCoord(WalkPath[i + 1]);
                    var toDelta = _nextPositionInWorldSpace - _positionInWorldSpace;
                    toDelta.y = 0;

                    // Rotating 90 degrees about Y turns the travel direction sideways: travel
                    // along +x gives an offset toward -z, and the return leg along -x gives +z.
                    Vector3 hor = Quaternion.Euler(0, 90, 0) * toDelta.normalized;
                    _result.Add(_positionInWorldSpace + hor * WalkableOffsetRand + new Vector3(0.5f, 0, 0.5f));
                }
                else
                    _result.Add(RoadCellCoordToWorldCoord(WalkPath[i]) + new Vector3(0.5f, 0, 0.5f));
            }

            Vector3 prePointPosition = RoadCellCoordToWorldCoord(WalkPath[WalkPath.Count - 2]) + new Vector3(0.5f, 0, 0.5f);
            Vector3 lastPointPosition = RoadCellCoordToWorldCoord(WalkPath[WalkPath.Count - 1]) + new Vector3(0.5f, 0, 0.5f) - prePointPosition;

            // Turns halfway between the last two cells instead of visiting the last cell.
            _result.Add(prePointPosition + 0.5f * lastPointPosition);

            for (int i = WalkPath.Count - 2; i >= 0; i--)
            {
                // The two cells nearest the start stay on the road centre on the way back, as cell
                // 0 does on the way out.
                if (i > 1)
                {
                    var _positionInWorldSpace = RoadCellCoordToWorldCoord(WalkPath[i]);
                    var _nextPositionInWorldSpace = RoadCellCoordToWorldCoord(WalkPath[i - 1]);
                    var toDelta = _nextPositionInWorldSpace - _positionInWorldSpace;
                    toDelta.y = 0;

                    Vector3 hor = Quaternion.Euler(0, 90, 0) * toDelta.normalized;
                    _result.Add(_positionInWorldSpace + hor * WalkableOffsetRand + new Vector3(0.5f, 0, 0.5f));
                }
                else
                    _result.Add(RoadCellCoordToWorldCoord(WalkPath[i]) + new Vector3(0.5f, 0, 0.5f));
            }

            _result.Add(startPoint);

            return _result;
        }

        #region serialization
        /// <summary>
        /// Saves grid data to serialized class version, as we cant automatically transform it without modification into serialized obj.
        /// Uses only needed variables to serialize.
        /// </summary>
        public Serialization_BoxGrid SerializeData()
        {
            var _data = new Serialization_BoxGrid();

            _data.Width = data.Width;
            _data.Height = data.Height;

            // ToArray copies the lists, so later grid edits don't change this snapshot.
            _data.Heights = data.Heights.ToArray();
            _data.RoadCells = data.RoadCells.ToArray();
            _data.RoadCells_Completed = data.RoadCells_Completed.ToArray();
            // The array is shared, not copied, so road links laid after saving also appear in the
            // saved object.
            _data.Road_Directions = data.Road_Directions;

            return _data;
        }

        /// <summary>
        /// Transform data from serialized class obj into regular BoxGrid. (can rewrite existing grid).
        /// </summary>
        public void DeSerializeData(Serialization_BoxGrid inputData)
        {
            // Data for a grid of a different size is silently ignored, so InitGrid or sLoadTest
            // must set matching sizes first.
            if (inputData == null || inputData.Height != data.Height || inputData.Width != data.Width) return;

            data.Heights = new List<float>(inputData.Heights);
            data.RoadCells = new List<bool>(inputData.RoadCells);
            data.RoadCells_Completed = new List<bool>(inputData.RoadCells_Completed);
            data.Road_Directions = inputData.Road_Directions;

            Vector2Int gridCoord;
            // Only cells that are roads in the loaded data are set in both pathfinding grids.
            for (int i = data.RoadCells.Count - 1; i >= 0; i--)
            {
                if (data.RoadCells[i])
                {
                    gridCoord = LinearCoordToGridCoord(i);
                    data.PathFindGrid.UpdateGridCell(gridCoord, true);
                    data.VirtualRoadPathFindGrid.UpdateGridCell(gridCoord, true);
                }

            }
        }

        /// <summary>
        /// Transforms grid linear index into 2d grid coords
        /// </summary>
        private Vector2Int LinearCoordToGridCoord(int linearIndex)
        {
            var _returnValue = new Vector2Int();
            _returnValue.y = linearIndex / data.Width;
            _returnValue.x = linearIndex - _returnValue.y * data.Width;
            return _returnValue;
        }

        #endregion serialization
    }
}
