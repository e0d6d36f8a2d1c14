/*
 * Keeps the plants under the planters' transforms in step with buildings and with save data. The
 * static building hooks go through the instance set in Awake, and they do nothing before that
 * instance exists. RemoveIntersected hides or destroys the plants under a building and records the
 * positions of destroyed ones in removedPlants. ReInitController rebuilds every planter's plants
 * from its ExData and clears that record. SerializeData saves the record; DeSerializeData destroys
 * the plants found at those positions and appends the positions to the record, so later saves
 * still hold them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The island's plants: puts them where the planters chose, and removes those a building overlaps.
/// </summary>
public class FoliageController : MonoBehaviour
{
    public static FoliageController instance = null;

    public List<Terrain_planting> Planters = new List<Terrain_planting>();

    [Serializable]
    public class Serialization_FoliageController
    {
        public GlobalSerialization.V3[] RemovedPlants;
    }

    /// <summary>
    /// World positions of destroyed plants, written out by SerializeData and cleared only by
    /// ReInitController.
    /// </summary>
    List<Vector3> removedPlants = new List<Vector3>();

    private void Awake()
    {
        instance = this;
    }

    public static void sOnBuilding_Builded_CheckFoliageIntersect(GameObject building)
    {
        if (instance == null) return;
        instance.RemoveIntersected(building, true);
    }

    public static void sOnBuildingCheckFoliageIntersect(GameObject building)
    {
        if (instance == null) return;
        instance.RemoveIntersected(building, false);
    }

    // While a building is previewed the plants under it are hidden; once it is built they go.
    void RemoveIntersected(GameObject building, bool builded)
    {
        // Renderer bounds of every part of the building. A building with no renderers yields none,
        // so every plant ends up shown.
        List<Bounds> bounds = new List<Bounds>();
        foreach (Renderer c in building.GetComponentsInChildren<Renderer>())
        {
            bounds.Add(c.bounds);
        }

        foreach (Terrain_planting planter in Planters)
        {
            foreach (Transform plant in planter.transform)
            {
                Vector3 pos = plant.position;
                // Only x and z are tested, so height is ignored: bounds from (0,0,0) to (4,2,4)
                // contain a plant at (2,9,3).
                bool inside = bounds.Exists(b => b.min.x <= pos.x && pos.x <= b.max.x && b.min.z <= pos.z && pos.z <= b.max.z);
                if (builded && inside)
                {
                    removedPlants.Add(pos);
                    Destroy(plant.gameObject);
                }
                else
                {
                    // Visibility is set both ways, so plants no longer under the moved preview
                    // come back.
                    plant.gameObject.SetActive(inside == false);
                }
            }
        }
    }

    /// <summary>
    /// Puts the plants of a new island where the planters placed them.
    /// </summary>
    public void ReInitController()
    {
        removedPlants.Clear();
        foreach (Terrain_planting planter in Planters)
        {
            foreach (Transform plant in planter.transform)
            {
                Destroy(plant.gameObject);
            }
            foreach (Vector3 pos in planter.ExData)
            {
                GameObject plant = planter.PlantTreeForFutureUse();
                plant.transform.SetParent(planter.transform, true);
                plant.transform.position = pos;
                plant.transform.rotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);
            }
        }
    }

    public Serialization_FoliageController SerializeData()
    {
        return new Serialization_FoliageController { RemovedPlants = removedPlants.ConvertAll(p => new GlobalSerialization.V3(p)).ToArray() };
    }

    public void DeSerializeData(Serialization_FoliageController inputData)
    {
        if (inputData == null) return;

        foreach (GlobalSerialization.V3 removed in inputData.RemovedPlants)
        {
            Vector3 pos = (Vector3)removed;
            foreach (Terrain_planting planter in Planters)
            {
                foreach (Transform plant in planter.transform)
                {
                    // Saved positions are matched within 0.01 units, not exactly.
                    if (Vector3.Distance(plant.position, pos) < 0.01f)
                    {
                        Destroy(plant.gameObject);
                    }
                }
            }
        }
        removedPlants.AddRange(Array.ConvertAll(inputData.RemovedPlants, p => (Vector3)p));
    }
}
