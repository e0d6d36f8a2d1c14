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
    }

    public int ExecuteInfluence(BuildingObject other)
    {
        return 0;
    }

    public void RegisterRoads(BoxGrid grid, int bonusScore)
    {
    }

    /// <summary>
    /// Null when no road can connect.
    /// </summary>
    public List<Vector3> VirtualPathFindSystem_RegisterRoads(BoxGrid grid, Vector3 pos, Quaternion rot)
    {
        return null;
    }
}
