/*
 * Parents the placed buildings and saves each BuildingHandlerPoint under it as a record of card
 * ID, prefab, world position, Y rotation and grid cells. Loading looks up each card, instantiates
 * its prefab, places it, locks its saved cells on the grid and calls BuildNow, which registers any
 * building core in record order. BuildingCoreObjects_Collector hands out saved points in that
 * order, so its data has to be loaded first.
 */
using System;
using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// Scene parent for the placed buildings.
    /// </summary>
    public class InstantiatedBuildingsRootNode : MonoBehaviour
    {
        public static InstantiatedBuildingsRootNode instance = null;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Null while no instance is awake.
        /// </summary>
        public static Transform Root()
        {
            if (instance == null)
            {
                return null;
            }
            return instance.transform;
        }

        /// <summary>
        /// A placed building: its card, prefab, place, turn and grid cells.
        /// </summary>
        [Serializable]
        public class Serialization_Building
        {
            public int BuildingID;
            public int PrefabIndex;
            /// <summary>
            /// The world position is restored as saved, not worked out from the cells.
            /// </summary>
            public GlobalSerialization.V3 Position;
            /// <summary>
            /// Only the Y angle is kept, from eulerAngles in the range 0 to 360; X and Z come back
            /// as 0.
            /// </summary>
            public float RotationY;
            /// <summary>
            /// Parallel to CellsY: cell i is (CellsX[i], CellsY[i]).
            /// </summary>
            public int[] CellsX;
            public int[] CellsY;
        }

        [Serializable]
        public class Serialization_BuildingsRoot
        {
            public Serialization_Building[] Buildings;
        }

        public static void sClearAllChilds()
        {
            if (instance == null) return;
            foreach (Transform child in instance.transform)
            {
                // Destroy waits until the end of the frame, so the children can still be found
                // this frame. Their grid cells are not touched here.
                Destroy(child.gameObject);
            }
        }

        public Serialization_BuildingsRoot SerializeData()
        {
            // Collects active ones only, in hierarchy order, which also becomes the load order.
            BuildingHandlerPoint[] points = GetComponentsInChildren<BuildingHandlerPoint>();
            Serialization_BuildingsRoot result = new Serialization_BuildingsRoot { Buildings = new Serialization_Building[points.Length] };
            for (int i = 0; i < points.Length; i++)
            {
                // Cells [(2,3),(3,3)] are saved as CellsX [2,3] and CellsY [3,3].
                result.Buildings[i] = new Serialization_Building
                {
                    BuildingID = points[i].BuildingRef.BuildingID,
                    PrefabIndex = points[i].PrefabIndex,
                    Position = new GlobalSerialization.V3(points[i].transform.position),
                    RotationY = points[i].transform.eulerAngles.y,
                    CellsX = Array.ConvertAll(points[i].AssignedGridCoords, c => c.x),
                    CellsY = Array.ConvertAll(points[i].AssignedGridCoords, c => c.y),
                };
            }
            return result;
        }

        /// <summary>
        /// Puts the saved buildings back, each on its own cells of the grid.
        /// </summary>
        public static void DeSerializeData(Serialization_BuildingsRoot inputData, Buildings_DB buildingsDB, BoxGrid grid)
        {
            // Null data places nothing.
            if (inputData == null) return;
            foreach (Serialization_Building saved in inputData.Buildings)
            {
                BuildingObject building = buildingsDB.GetBuildingByID(saved.BuildingID);
                GameObject go = building.Instantiate(saved.PrefabIndex);
                go.transform.position = (Vector3)saved.Position;
                go.transform.rotation = Quaternion.Euler(0f, saved.RotationY, 0f);

                Vector2Int[] cells = new Vector2Int[saved.CellsX.Length];
                for (int i = 0; i < cells.Length; i++)
                {
                    cells[i] = new Vector2Int(saved.CellsX[i], saved.CellsY[i]);
                }
                // The saved cells are locked before BuildNow, which also receives them as
                // AssignedGridCoords.
                grid.LockBuildingAbsolute(cells);

                BuildingHandlerPoint point = go.GetComponent<BuildingHandlerPoint>();
                // Set again so that the next save writes the same prefab.
                point.PrefabIndex = saved.PrefabIndex;
                point.BuildNow(building, cells);
            }
        }
    }
}
