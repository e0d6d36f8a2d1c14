using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses where one kind of plant or stone goes among the targets it is given, keeping clear of
/// its neighbours' plants; FoliageController puts the plants there.
/// </summary>
public class Terrain_planting : MonoBehaviour
{
    public GameObject[] Prefabs = new GameObject[0];

    public List<Terrain_planting> neighborsToCheckBounds = new List<Terrain_planting>();
    // The positions planted in this generation, read by the planters that must keep clear of them
    // and by FoliageController, which puts the plants there.
    public List<Vector3> ExData = new List<Vector3>();

    List<Vector3> targets = new List<Vector3>();
    List<float> targetsRadius = new List<float>();

    public void AddPlantingTargetAtPos(Vector3 pos, Vector2 minMaxRayRadius)
    {
        targets.Add(pos);
        targetsRadius.Add(Random.Range(minMaxRayRadius.x, minMaxRayRadius.y));
    }

    public void GenerateTrees()
    {
        for (int i = 0; i < targets.Count; i++)
        {
            if (IsFree(this, targets[i], targetsRadius[i]) == false)
            {
                continue;
            }

            bool free = true;
            for (int j = 0; j < neighborsToCheckBounds.Count && free; j++)
            {
                free = IsFree(neighborsToCheckBounds[j], targets[i], targetsRadius[i]);
            }

            if (free)
            {
                ExData.Add(targets[i]);
            }
        }

        targets.Clear();
        targetsRadius.Clear();
    }

    static bool IsFree(Terrain_planting planter, Vector3 pos, float radius)
    {
        for (int i = 0; i < planter.ExData.Count; i++)
        {
            Vector3 offset = planter.ExData[i] - pos;
            if (offset.x * offset.x + offset.z * offset.z < radius * radius)
            {
                return false;
            }
        }
        return true;
    }

    public GameObject PlantTreeForFutureUse()
    {
        GameObject plant = Instantiate(Prefabs[Random.Range(0, Prefabs.Length)]);
        plant.SetActive(true);
        return plant;
    }
}
