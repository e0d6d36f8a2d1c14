/*
 * Shows one panel beside a building to report a biome error, with the needed biome colors, and a
 * road error marker. Static calls go through the singleton, which hides itself in Awake.
 * VisualizeBuildingError fills the panel, converts the building's position to screen space and
 * flips the background and pivot so the panel stays inside the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UI_BuildingErrorInfo : MonoBehaviour
{
    public static UI_BuildingErrorInfo instance = null;

    public GameObject RoadConnectedAsterix;
    public List<Image> BiomeImages = new List<Image>();
    [Space()]
    public GroundColorizator groundColorizator;
    /// <summary>
    /// Biome data of the last generated terrain, set by UpdateAfterTerrainGeneration. The list is
    /// shared by reference, not copied.
    /// </summary>
    List<GroundColorizator.BiomeDataItem.BiomeData> LastTerrainBiomeData = new List<GroundColorizator.BiomeDataItem.BiomeData>();
    public GameObject BiomeAsterix;
    public GameObject BiomeImagesHeader;
    public GameObject BiomeImagesRoot;
    [Space()]
    public UIFlippable BGCorner;
    public UIFlippable BG;
    public CanvasScaler Scaler;
    public float SizeYMax = 320.0f;

    public GameObject SpaceOnTop;
    public GameObject SpaceOnBottom;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            sHide();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static void sHide() 
    {
        if (instance != null) 
        {
            instance.gameObject.SetActive(false);
        }
    }

    public static void sVisualizeBuildingError(BuildingObject buildingObject, Transform transform, bool biomeError, bool roadError)
    {
        if (instance != null)
        {
            instance.VisualizeBuildingError(buildingObject, transform, biomeError, roadError);
        }
    }

    /// <summary>
    /// The activeSelf checks only skip SetActive calls on objects that are already active.
    /// </summary>
    void LoadImagesNow(BuildingObject buildingObject, bool biomeError)
    {
        if (biomeError)
        {
            buildingObject.LoadBiomesColorIntoImages(groundColorizator, LastTerrainBiomeData, BiomeImages);
            if (!BiomeImagesHeader.activeSelf) { BiomeImagesHeader.SetActive(true); }
            if (!BiomeImagesRoot.activeSelf)   { BiomeImagesRoot.SetActive(true); }
            if (!BiomeAsterix.activeSelf)      { BiomeAsterix.SetActive(true); }
        }
        else 
        {
            BiomeAsterix.SetActive(false);
            BiomeImagesHeader.SetActive(false);
            BiomeImagesRoot.SetActive(false);
        }
    }

    public void UpdateAfterTerrainGeneration(List<GroundColorizator.BiomeDataItem.BiomeData> lastTerrainBiomeData) 
    {
        LastTerrainBiomeData = lastTerrainBiomeData;
    }

    /// <summary>
    /// Estimates the canvas scale factor by blending the width and height ratios linearly with
    /// matchWidthOrHeight. With reference 1920×1080, screen 1280×1080 and match 0, the factor is
    /// 1280/1920 ≈ 0.667, so 320 becomes about 213 pixels.
    /// </summary>
    public float ConvertXSize(float XSize)
    {
        var scaleFactor = ((Screen.width  / Scaler.referenceResolution.x) * (1 - Scaler.matchWidthOrHeight)
                         + (Screen.height / Scaler.referenceResolution.y) * Scaler.matchWidthOrHeight);

        return XSize * scaleFactor;
    }

    public void VisualizeBuildingError(BuildingObject buildingObject, Transform _transform, bool biomeError, bool roadError) 
    {
        LoadImagesNow(buildingObject, biomeError);
        RoadConnectedAsterix.SetActive(roadError);

        Vector3 pos = Camera.main.WorldToScreenPoint(_transform.position);

        RectTransform parentTransform = transform.parent.GetComponent<RectTransform>();

        RectTransform this_rect = this.transform.GetComponent<RectTransform>();

        // flipping canvas handling
        var SizeX = Screen.width;
        // Flips when the panel, with half its width to spare, would pass the right screen edge. It
        // then moves left by one width and mirrors the background.
        if (pos.x + ConvertXSize(this_rect.sizeDelta.x) * 1.5f > SizeX)
        {
            pos.x -= ConvertXSize(this_rect.sizeDelta.x);
            BGCorner.horizontal = BG.horizontal = true;
        }
        else 
        {
            BGCorner.horizontal = BG.horizontal = false;
        }

        var SizeY = Screen.height;
        // Near the top of the screen the panel hangs down from a top-left pivot placed 50 scaled
        // units below the building; otherwise it rises from a bottom-left pivot 50 units above.
        // SizeYMax is the height reserved for this check.
        if (pos.y + ConvertXSize(SizeYMax) > SizeY)
        {
            BGCorner.vertical = BG.vertical = true;
            SpaceOnTop.SetActive(true);
            SpaceOnBottom.SetActive(false);
            pos.y -= ConvertXSize(50.0f);
            this_rect.pivot = new Vector2(0.0f, 1.0f);
        }
        else 
        {
            BGCorner.vertical = BG.vertical = false;
            SpaceOnTop.SetActive(false);
            SpaceOnBottom.SetActive(true);
            pos.y += ConvertXSize(50.0f);
            this_rect.pivot = new Vector2(0.0f, 0.0f);
        }

        transform.position = pos;

        gameObject.SetActive(true);
    }
}
