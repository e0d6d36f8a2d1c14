using System.Collections.Generic;
using UnityEngine;
using CompleteProject;

/// <summary>
/// Sits on every building prefab: the placed building's card, grid cells, neighbour influence and
/// roads.
/// </summary>
public class BuildingHandlerPoint : MonoBehaviour
{
    public BuildingObject BuildingRef;
    public Vector2Int[] AssignedGridCoords;
    public int PrefabIndex;

    public void BuildNow(BuildingObject building, Vector2Int[] gridCoords)
    {
        BuildingRef = building;
        AssignedGridCoords = gridCoords;

        BuildingCoreObject_Settings core = GetComponent<BuildingCoreObject_Settings>();
        if (core != null)
        {
            BuildingCoreObjects_Collector.sRegisterCore(core);
        }

        BiomeTreeGenerationForBuilding trees = GetComponent<BiomeTreeGenerationForBuilding>();
        if (trees != null)
        {
            trees.PlantTreesInside();
        }
    }

    /// <summary>
    /// This building's reaction to the one being placed, shown over it as a number.
    /// </summary>
    public int ExecuteInfluence(BuildingObject other)
    {
        int value = BuildingRef.GetReactValue(other);
        if (value != 0)
        {
            FloatingTextController text = FloatingTextPooler.GetNewInstanceOfGO().GetComponent<FloatingTextController>();
            text.Prepare(new Vector3(0f, 1f, 0f), transform);
            text.ShowValue(value);
        }
        return value;
    }

    /// <summary>
    /// A road from this building to the nearest road. The first building of an island has none to
    /// reach and becomes the target of the next ones.
    /// </summary>
    public void RegisterRoads(BoxGrid grid, int bonusScore)
    {
        Vector2Int fromPoint;
        Vector2Int target = grid.FindNearestTargetRoad(out fromPoint, transform.position);
        if (target.x == int.MaxValue)
        {
            grid.AssigRoadTarget(transform.position);
            return;
        }

        List<Vector2Int> path = grid.TryFindPath(fromPoint, target);
        if (path == null || path.Count < 2)
        {
            TerrainRoads_Root.instance.FailGenerationRoadInstance(bonusScore, this);
            return;
        }

        List<Vector3> road = grid.AssigRoad_Completed(path, true);
        if (road.Count >= 2)
        {
            TerrainRoads_Root.sGenerateRoadInstance(road, bonusScore, this);
        }
    }

    /// <summary>
    /// Null when no road can connect.
    /// </summary>
    public List<Vector3> VirtualPathFindSystem_RegisterRoads(BoxGrid grid, Vector3 pos, Quaternion rot)
    {
        Vector2Int fromPoint;
        Vector2Int target = grid.FindNearestTargetRoad(out fromPoint, pos);
        if (target.x == int.MaxValue)
        {
            return null;
        }

        List<Vector2Int> path = grid.VirtualPathFindSystem_TryFindPath(fromPoint, target);
        if (path == null || path.Count < 2)
        {
            return null;
        }

        List<Vector3> road = grid.VirtualPathFindSystem_AssigRoad_Completed(path, true);
        return road.Count >= 2 ? road : null;
    }
}
