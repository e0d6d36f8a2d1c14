using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Material skins chosen from the biomes of the current world.
/// </summary>
public class MaterialSkinsSystem : MonoBehaviour
{
    public List<GroundColorizator.BiomeDataItem.BiomeData> CurrentWorldBiomesList;

    public void GenerateBiomesData()
    {
    }
}
