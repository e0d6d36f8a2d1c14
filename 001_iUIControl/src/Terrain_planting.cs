using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plants one kind of plant or stone at the targets it is given, keeping clear of its neighbours'
/// plants.
/// </summary>
public class Terrain_planting : MonoBehaviour
{
    public List<Terrain_planting> neighborsToCheckBounds = new List<Terrain_planting>();
    public List<Vector3> ExData = new List<Vector3>();

    public void AddPlantingTargetAtPos(Vector3 pos, Vector2 minMaxRayRadius)
    {
    }

    public void GenerateTrees()
    {
    }

    public GameObject PlantTreeForFutureUse()
    {
        return null;
    }
}
