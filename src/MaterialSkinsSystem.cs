using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Water;

/// <summary>
/// Material skins chosen from the biomes of the current world: the houses wear the skin of the
/// first biome of the island that has one, and the sea freezes where the island is all snow.
/// </summary>
public class MaterialSkinsSystem : MonoBehaviour
{
    [Serializable]
    public class SkinItem
    {
        public GroundColorizator.BiomeDataItem.BiomeData biome;
        public Texture Skin;
    }

    public List<GroundColorizator.BiomeDataItem.BiomeData> CurrentWorldBiomesList;
    public List<SkinItem> Skins = new List<SkinItem>();
    public Material[] HousesMaterials;
    public GerstnerDisplace Water;

    public void GenerateBiomesData()
    {
        SkinItem skin = null;
        for (int i = 0; i < CurrentWorldBiomesList.Count && skin == null; i++)
        {
            skin = Skins.Find(item => item.biome == CurrentWorldBiomesList[i]);
        }
        if (skin != null)
        {
            foreach (Material material in HousesMaterials)
            {
                material.mainTexture = skin.Skin;
            }
        }

        bool frozen = CurrentWorldBiomesList.TrueForAll(biome => biome == GroundColorizator.BiomeDataItem.BiomeData.lightSnow || biome == GroundColorizator.BiomeDataItem.BiomeData.highSnow);
        Water.SetWaterState(frozen ? 0f : 1f);
    }
}
