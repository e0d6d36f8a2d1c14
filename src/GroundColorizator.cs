/*
 * Splits the height range Min..Max into equal bands, one per BiomeData entry in list order. It
 * pushes the band colours, dust colours and range to the ground and house materials so their
 * shaders colour by height. It runs on validation and every frame, in the editor too. Each run
 * recomputes the band width offsetData and every entry's WorldHeight, and the height queries below
 * rely on those cached values. The water line is the first entry that is neither deepWater nor
 * water.
 */
using CompleteProject;
using SubjectNerd.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteAlways]
public class GroundColorizator : MonoBehaviour
{
    public Material GroundMaterial;
    public Material[] HousesMaterials;
    public float Min = -10f;
    public float Max = 10f;
    [ReadOnly]
    public float offsetData;
    [HideInInspector]
    public Color[] ColorsAray;
    public Color[] DustColorsAray;

    public enum BiomeStyle { normal, sand, snow }

    [Serializable]
    public class BiomeDataItem
    {
        public Color color;
        public Color dustColor;
        [ReadOnly]
        public float WorldHeight;

        public enum BiomeData { deepWater, water, sandNearWater, desert, greenYellow, green, yellowGreen, blackEarth, rocks, rocksWithSmallSnow, lightSnow, highSnow }
        public BiomeData biomeData;

        public BiomeDataItem (Color _color)
        {
            color = _color;
        }
    }
    [Reorderable]
    public List<BiomeDataItem> BiomeData = new List<BiomeDataItem>();

    public void OnValidate()
    {
        if (GroundMaterial == null) return;

        UpdateColorsData();

        GroundMaterial.SetColorArray("_ColorsArray", ColorsAray);
        GroundMaterial.SetFloat("_MinHeigh", Min);
        GroundMaterial.SetFloat("_MaxHeigh", Max);
        // _Length tells the shaders how many array slots are in use. Only the house materials
        // receive the dust colours.
        GroundMaterial.SetFloat("_Length", ColorsAray.Length);

        if (HousesMaterials != null)
        {
            for (int i = 0; i < HousesMaterials.Length; i++)
            {
                HousesMaterials[i].SetColorArray("_ColorsArray", ColorsAray);
                HousesMaterials[i].SetColorArray("_DustColorsArray", DustColorsAray);
                HousesMaterials[i].SetFloat("_MinHeigh", Min);
                HousesMaterials[i].SetFloat("_MaxHeigh", Max);
                HousesMaterials[i].SetFloat("_Length", ColorsAray.Length);
            }
        }
    }

    public void Update()
    {
        OnValidate();
    }

    public void UpdateColorsData ()
    {
        if (ColorsAray.Length != BiomeData.Count)
            ColorsAray = new Color[BiomeData.Count];

        if (DustColorsAray.Length != BiomeData.Count)
            DustColorsAray = new Color[BiomeData.Count];

        // With Min -10, Max 10 and 4 biomes, each band is 5 high and WorldHeight is -10, -5, 0 and
        // 5, the bottom of each band. An empty list leaves offsetData non-finite.
        offsetData = (Max - Min) / BiomeData.Count;

        for (int i = 0; i < ColorsAray.Length; i++)
        {
            ColorsAray[i] = BiomeData[i].color;
            DustColorsAray[i] = BiomeData[i].dustColor;
            BiomeData[i].WorldHeight = Min + (i * offsetData);
        }
    }

    public float GetBiomeHeightByIndex(int BiomeIndex)
    {
        if (BiomeData.Count == 0)
        {
            throw new Exception("ERR.Empty biomes data in GetBiomeHeightByIndex");
        }

        // Adding half a band returns the band's middle. int.MaxValue, or any index past the end,
        // gives the top band's middle, 7.5 in the example above.
        if (BiomeIndex == int.MaxValue || BiomeIndex >= BiomeData.Count)
            return BiomeData[BiomeData.Count - 1].WorldHeight + (offsetData / 2f);
        else
            return BiomeData[BiomeIndex].WorldHeight + (offsetData / 2f);
    }

    public BiomeDataItem.BiomeData GetBiomeTypeByIndex (int biomeIndex)
    {
        // Out-of-range indices clamp to the first or last entry, so heights below Min or above Max
        // report the lowest or highest type.
        if (biomeIndex < 0)
            biomeIndex = 0;
        if (biomeIndex >= BiomeData.Count)
            biomeIndex = BiomeData.Count - 1;

        return BiomeData[biomeIndex].biomeData;
    }

    // By design order biome types 0 - lowest height
    public int GetBiomeIndexByHeight (float targetHeight)
    {
        // The result may be negative or past the end. In the example, height 3 gives floor(13 / 5)
        // = 2, while height 12 gives 4, one past the last entry.
        return Mathf.FloorToInt ((targetHeight - Min) / offsetData);
    }

    // By design order biome types 0 - lowest height 
    public BiomeDataItem.BiomeData GetBiomeByHeight(float targetHeight)
    {
        return GetBiomeTypeByIndex(GetBiomeIndexByHeight (targetHeight));
    }

    public Vector3 WorldVectorToBiomeVector (Vector3 worldVector)
    {
        Vector3 biomeVector = worldVector;
        
        // Snaps a world position to the centre height of its band and keeps x and z. Heights
        // outside Min..Max go to the bottom or top band, and in the example y 3 becomes 2.5.
        if (biomeVector.y < Min)
        {
            biomeVector.y = GetBiomeHeightByIndex(0);
        }
        else if (biomeVector.y > Max)
        {
            biomeVector.y = GetBiomeHeightByIndex(int.MaxValue);
        }
        else
        {
            int PotentialBiomeIndex = Mathf.FloorToInt((biomeVector.y - Min) / offsetData);
            biomeVector.y = GetBiomeHeightByIndex(PotentialBiomeIndex);
        }
        
        return biomeVector;
    }

    public float GetBiomeVectorScale (float targetBiomeHeight)
    {
        // Returns the height above Min, so in the example 2.5 becomes 12.5.
        return targetBiomeHeight - Min;
    }

    public void GetBiomeColorsMatch (ref List<Color> colorData, BiomeDataItem.BiomeData biome)
    {
        // Appends the colour of every entry with that type, so several entries of one biome add
        // several colours. colorData must already be a list.
        for (int i = 0; i < BiomeData.Count; i++)
        {
            if (BiomeData[i].biomeData == biome)
                colorData.Add (BiomeData[i].color);
        }
    }

    public int GetRandomBiomeIndex ()
    {
        return UnityEngine.Random.Range (0, BiomeData.Count);
    }

    public float GetRandomAboveWaterBiomeHeight (int lowerRangeOn = 0, int maxRange = 9999)
    {
        // I. Find water level index for biome
        int WaterLevelIndex = 0;
        
        // Scanning stops at the first non-water entry, so water entries placed further up the list
        // do not move the water line.
        for (WaterLevelIndex = 0; WaterLevelIndex < BiomeData.Count; WaterLevelIndex++)
        {
            if (BiomeData[WaterLevelIndex].biomeData != BiomeDataItem.BiomeData.deepWater &&
                BiomeData[WaterLevelIndex].biomeData != BiomeDataItem.BiomeData.water)
                break;
        }

        if (WaterLevelIndex == BiomeData.Count)
        {
            throw new Exception("All biomes under water! in GetRandomAboveWaterBiomeHeight");
        }
        
        // II.Evaluate ranges
        WaterLevelIndex = Mathf.Max(0, WaterLevelIndex - lowerRangeOn);
        maxRange = Mathf.Min(WaterLevelIndex + maxRange, BiomeData.Count);

        return BiomeData[UnityEngine.Random.Range(WaterLevelIndex, maxRange)].WorldHeight + (offsetData * 0.5f);
    }

    /// <summary>
    /// Returns the lower edge of the first dry band, not its centre. In the example, if entries 0
    /// and 1 are water, the result is 0.
    /// </summary>
    public float GetWaterLevel ()
    {
        // I. Find water level index for biome
        int WaterLevelIndex = 0;

        for (WaterLevelIndex = 0; WaterLevelIndex < BiomeData.Count; WaterLevelIndex++)
        {
            if (BiomeData[WaterLevelIndex].biomeData != BiomeDataItem.BiomeData.deepWater &&
                BiomeData[WaterLevelIndex].biomeData != BiomeDataItem.BiomeData.water)
                break;
        }

        if (WaterLevelIndex == BiomeData.Count)
        {
            throw new Exception("All biomes under water! in GetWaterLevel");
        }

        // II. Return water WorldHeight
        return BiomeData[WaterLevelIndex].WorldHeight;
    }
}
