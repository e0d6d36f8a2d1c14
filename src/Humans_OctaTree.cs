/*
 * Update drives everything once InitTree has built the cells. Each frame it adds walkers for
 * buildings that lack one, marks the walkers near PointingTarget, then moves each walker and files
 * it anew into the cell for its new position. Humans owns the walkers and their bodies, while
 * Cells only indexes them and is rebuilt each frame. The pointing lookup reads the cells as they
 * were filed on the previous frame. Save data keeps each walker's building position and road state
 * in two arrays matched by index.
 */
using System;
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;

/// <summary>
/// The people walking the island, kept in a spatial tree over the island's area. A building gets
/// its walker once a road reaches it; the walker goes out along the road and back, and stands and
/// points at the preview's target while one is near.
/// </summary>
public class Humans_OctaTree : MonoBehaviour
{
    public static Humans_OctaTree instance = null;

    public BoxGrid boxGrid;
    public GameObject HumanPrefab;
    public float WalkSpeed = 1f;
    public float PointingDistance = 8f;
    public float CellSize = 8f;

    /// <summary>
    /// A walker: its building's place and its way along the road.
    /// </summary>
    class Human
    {
        /// <summary>
        /// Identifies the walker's building: SpawnForConnectedBuildings compares it with == so that
        /// each building gets one walker.
        /// </summary>
        public Vector3 BuildingPosition;
        public BoxGrid.WayPointLine Line;
        public GameObject Body;
        public AnimationInstancingController Animation;
        /// <summary>
        /// Cleared and set again in every Update, never carried over between frames.
        /// </summary>
        public bool Pointing;
    }

    [Serializable]
    public class Serialization_Humans_OctaTree
    {
        public GlobalSerialization.V3[] BuildingPositions;
        public BoxGrid.WayPointLine.Serialization_WayPointLine[] Lines;
    }

    List<Human> Humans = new List<Human>();
    // The tree: the island's area cut into square cells, each holding the walkers inside it.
    List<Human>[,] Cells = new List<Human>[0, 0];
    /// <summary>
    /// Where cell [0,0] begins on x and z; cell indices count from here.
    /// </summary>
    Vector3 Origin;
    Transform PointingTarget;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A new island: no walkers, and cells over its area.
    /// </summary>
    public void InitTree(Vector3 origin, float sizeX, float sizeZ)
    {
        foreach (Human human in Humans)
        {
            Destroy(human.Body);
        }
        Humans.Clear();
        Origin = origin;
        // Each side gets at least one cell, even for a zero size; an area 20 by 5 with CellSize 8
        // gives 3 by 1 cells.
        Cells = new List<Human>[Mathf.Max(1, Mathf.CeilToInt(sizeX / CellSize)), Mathf.Max(1, Mathf.CeilToInt(sizeZ / CellSize))];
        for (int x = 0; x < Cells.GetLength(0); x++)
        {
            for (int z = 0; z < Cells.GetLength(1); z++)
            {
                Cells[x, z] = new List<Human>();
            }
        }
    }

    /// <summary>
    /// Null clears the pointing target.
    /// </summary>
    public static void sSetDesiredPointingTransform(Transform target)
    {
        if (instance == null) return;
        instance.PointingTarget = target;
    }

    void Update()
    {
        // Cells stays 0 by 0 until InitTree runs, so nothing spawns or moves before then.
        if (Cells.Length == 0)
        {
            return;
        }
        SpawnForConnectedBuildings();

        foreach (Human human in Humans)
        {
            human.Pointing = false;
        }
        if (PointingTarget != null)
        {
            // New walkers are not in any cell until the refiling below, so they start pointing one
            // frame later.
            foreach (Human human in Near(PointingTarget.position, PointingDistance))
            {
                human.Pointing = true;
            }
        }

        // Cells are emptied and refilled after each move, so every walker is listed in exactly one
        // cell, the one for its new position.
        foreach (List<Human> cell in Cells)
        {
            cell.Clear();
        }
        foreach (Human human in Humans)
        {
            Move(human);
            Cell(human.Body.transform.position).Add(human);
        }
    }

    void Move(Human human)
    {
        if (human.Pointing)
        {
            human.Animation.PlayAnimation(AnimationInstancingController.AnimationState.standPointing);
            // Flattened to the ground so the body turns only about the vertical. A target straight
            // above the body, or at it, gives no direction, and the rotation is then kept.
            Vector3 look = PointingTarget.position - human.Body.transform.position;
            look.y = 0f;
            if (look.sqrMagnitude > 0f)
            {
                human.Body.transform.rotation = Quaternion.LookRotation(look);
            }
            return;
        }
        human.Animation.PlayAnimation(AnimationInstancingController.AnimationState.walkNormal);
        // Out along the road and back, again and again.
        if (human.Line.IsPathEnded)
        {
            human.Line.Reset();
        }
        human.Line.Advance(Time.deltaTime, WalkSpeed);
        human.Body.transform.position = human.Line.Position;
        // A zero Normal keeps the last facing.
        if (human.Line.Normal.sqrMagnitude > 0f)
        {
            human.Body.transform.rotation = Quaternion.LookRotation(human.Line.Normal);
        }
    }

    void SpawnForConnectedBuildings()
    {
        foreach (BuildingHandlerPoint building in InstantiatedBuildingsRootNode.Root().GetComponentsInChildren<BuildingHandlerPoint>())
        {
            Vector3 position = building.transform.position;
            // Buildings without AssignedGridCoords get no walker yet; every building is checked
            // again on each frame.
            if (building.AssignedGridCoords == null || Humans.Exists(human => human.BuildingPosition == position))
            {
                continue;
            }
            // A null line adds no walker; the next frame tries again.
            BoxGrid.WayPointLine line = boxGrid.GenerateWayPointsLine(position, position);
            if (line != null)
            {
                AddHuman(position, line);
            }
        }
    }

    void AddHuman(Vector3 buildingPosition, BoxGrid.WayPointLine line)
    {
        GameObject body = InstancedAnimationManager.sCreateInstance(HumanPrefab, transform);
        body.SetActive(true);
        AnimationInstancingController animation = body.GetComponent<AnimationInstancingController>();
        animation.Init(body.GetComponent<AnimationInstancing.AnimationInstancing>());
        body.transform.position = buildingPosition;
        Humans.Add(new Human { BuildingPosition = buildingPosition, Line = line, Body = body, Animation = animation });
    }

    List<Human> Cell(Vector3 position)
    {
        // Positions outside the area clamp to edge cells. With Origin.x 0 and CellSize 8, x 17
        // gives floor(2.125)=2, and x -3 gives -1, clamped to 0.
        int x = Mathf.Clamp(Mathf.FloorToInt((position.x - Origin.x) / CellSize), 0, Cells.GetLength(0) - 1);
        int z = Mathf.Clamp(Mathf.FloorToInt((position.z - Origin.z) / CellSize), 0, Cells.GetLength(1) - 1);
        return Cells[x, z];
    }

    /// <summary>
    /// The walkers within the distance, looked up only in the cells that the distance reaches.
    /// </summary>
    List<Human> Near(Vector3 position, float distance)
    {
        List<Human> result = new List<Human>();
        // The square of cells covers the circle, and the exact distance test below trims it. For
        // example, x 10 with distance 8, Origin.x 0 and CellSize 8 scans cells 0 to 2 on x.
        int x0 = Mathf.Clamp(Mathf.FloorToInt((position.x - distance - Origin.x) / CellSize), 0, Cells.GetLength(0) - 1);
        int x1 = Mathf.Clamp(Mathf.FloorToInt((position.x + distance - Origin.x) / CellSize), 0, Cells.GetLength(0) - 1);
        int z0 = Mathf.Clamp(Mathf.FloorToInt((position.z - distance - Origin.z) / CellSize), 0, Cells.GetLength(1) - 1);
        int z1 = Mathf.Clamp(Mathf.FloorToInt((position.z + distance - Origin.z) / CellSize), 0, Cells.GetLength(1) - 1);
        for (int x = x0; x <= x1; x++)
        {
            for (int z = z0; z <= z1; z++)
            {
                result.AddRange(Cells[x, z].FindAll(human => Vector3.Distance(human.Body.transform.position, position) <= distance));
            }
        }
        return result;
    }

    public Serialization_Humans_OctaTree SerializeData()
    {
        return new Serialization_Humans_OctaTree
        {
            BuildingPositions = Humans.ConvertAll(human => new GlobalSerialization.V3(human.BuildingPosition)).ToArray(),
            Lines = Humans.ConvertAll(human => human.Line.SerializeData()).ToArray(),
        };
    }

    public void DeSerializeData(Serialization_Humans_OctaTree inputData)
    {
        if (inputData == null) return;
        // Lines and BuildingPositions must be the same length. Walkers are added to any already
        // present rather than replacing them.
        for (int i = 0; i < inputData.Lines.Length; i++)
        {
            BoxGrid.WayPointLine line = new BoxGrid.WayPointLine();
            line.DeSerializeData(inputData.Lines[i]);
            AddHuman((Vector3)inputData.BuildingPositions[i], line);
            // AddHuman put the body at the building; this moves it to its saved place on the road.
            Humans[Humans.Count - 1].Body.transform.position = line.Position;
        }
    }
}
