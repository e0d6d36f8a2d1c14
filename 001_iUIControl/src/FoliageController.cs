using System;
using UnityEngine;

/// <summary>
/// The island's plants: removes those a building overlaps.
/// </summary>
public class FoliageController : MonoBehaviour
{
    [Serializable]
    public class Serialization_FoliageController
    {
    }

    public static void sOnBuilding_Builded_CheckFoliageIntersect(GameObject building)
    {
    }

    public static void sOnBuildingCheckFoliageIntersect(GameObject building)
    {
    }

    public void ReInitController()
    {
    }

    public Serialization_FoliageController SerializeData()
    {
        return null;
    }

    public void DeSerializeData(Serialization_FoliageController inputData)
    {
    }
}
