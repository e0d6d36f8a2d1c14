using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel describing a building card while the pointer is over it.
/// </summary>
public class UI_BuildingInfo : MonoBehaviour
{
    public static void sVisualizeBuilding(BuildingObject building, Transform anchor)
    {
    }

    public static void sHide()
    {
    }

    public void UpdateAfterTerrainGeneration(List<GroundColorizator.BiomeDataItem.BiomeData> lastTerrainBiomeData)
    {
    }
}
