using System;
using UnityEngine;

/// <summary>
/// The building cores of the island: shows those of a type while previewing and adds points to
/// them when a building is placed in their reach.
/// </summary>
public class BuildingCoreObjects_Collector : MonoBehaviour
{
    [Serializable]
    public class Serialization_BuildingCoreObjects_Collector
    {
    }

    public static void sClearAllChilds()
    {
    }

    public static void sShow(BuildingCoreObject_Settings.BuildingCoreType coreType)
    {
    }

    public static void sUpdateBuildingSitePosition(Vector3 pos, BuildingCoreObject_Settings.BuildingCoreType coreType, float influenceDist, int score)
    {
    }

    public static void sAddPointsToObjectsByType(BuildingCoreObject_Settings.BuildingCoreType coreType, float influenceDist, int points, Vector3 pos)
    {
    }

    public Serialization_BuildingCoreObjects_Collector SerializeData()
    {
        return null;
    }

    public void DeSerializeData(Serialization_BuildingCoreObjects_Collector inputData)
    {
    }
}
