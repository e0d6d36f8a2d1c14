/*
 * A singleton panel, hidden on Awake, describes a building: sVisualizeBuilding fills in the
 * localized name, base bonus, biome colour images and road-connection marker, then moves to the
 * anchor plus Offset and shows itself. The biome colours come from the data last passed to
 * UpdateAfterTerrainGeneration, so that call has to follow each terrain generation for the colours
 * to match the island.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel describing a building card while the pointer is over it.
/// </summary>
public class UI_BuildingInfo : MonoBehaviour
{
    public static UI_BuildingInfo instance = null;

    public TextMeshProUGUI NameText;
    public TextMeshProUGUI BonusText;
    public GameObject RoadConnectedAsterix;
    public List<Image> BiomeImages = new List<Image>();
    public GroundColorizator groundColorizator;
    /// <summary>
    /// Empty until UpdateAfterTerrainGeneration runs; after that it holds the caller's list, not a
    /// copy.
    /// </summary>
    List<GroundColorizator.BiomeDataItem.BiomeData> LastTerrainBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>();
    public Vector3 Offset = new Vector3(0f, 150f, 0f);

    void Awake()
    {
        // Hidden until a card is pointed at.
        instance = this;
        gameObject.SetActive(false);
    }

    public static void sVisualizeBuilding(BuildingObject building, Transform anchor)
    {
        if (instance == null) return;
        instance.VisualizeBuilding(building, anchor);
    }

    void VisualizeBuilding(BuildingObject building, Transform anchor)
    {
        NameText.text = building.GetNameLang();
        BonusText.text = building.BaseBonus.ToString();
        building.LoadBiomesColorIntoImages(groundColorizator, LastTerrainBiomeData, BiomeImages);
        RoadConnectedAsterix.SetActive(building.MustBeRoadConnected);
        // An anchor at (400, 200, 0) with the default Offset puts the panel at (400, 350, 0).
        transform.position = anchor.position + Offset;
        gameObject.SetActive(true);
    }

    public static void sHide()
    {
        if (instance == null) return;
        instance.gameObject.SetActive(false);
    }

    public void UpdateAfterTerrainGeneration(List<GroundColorizator.BiomeDataItem.BiomeData> lastTerrainBiomeData)
    {
        LastTerrainBiomeData = lastTerrainBiomeData;
    }
}
