/*
 * Static calls reach one scene instance that holds building state, an undo record, sounds and
 * tuning values. sBeginBuild stores the building and loads its preview, Update moves the preview
 * over the registered grid each frame, and sStopBuild clears it all. Each change to the grid,
 * roads, score or wonder counters is recorded through Remember as a revert action, and
 * sRevertPreviousBuilding runs the actions newest first. The reverts read the static
 * RegisteredGrid when they run, not when they are recorded, so RegisterGrid must have set it by
 * then.
 */
using System.Collections.Generic;
using UnityEngine;
using CompleteProject;

/// <summary>
/// Game-wide services behind static calls: the undo memory of the last building, build and
/// interface sounds, score colours and road animation settings.
/// </summary>
public class Statistics : MonoBehaviour
{
    public static Statistics instance = null;

    public Terrain_Generator terrainGenerator;

    [Header("Score texts")]
    public Color PositiveScoreColor = new Color(0f, 0.62f, 0.09f, 1f);
    public Color NegativeScoreColor = new Color(0.85f, 0.1f, 0.1f, 1f);

    [Header("Roads")]
    public float RoadBuildingAnimationTime = 1f;
    public AnimationCurve RoadsBuildingAnimationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public float BuildingAnimationTime = 0.5f;
    public float RoadPreBuildingTime_Coeff = 1f;

    [Header("Sounds")]
    public InterfaceAudioItem BuildingBuild_AudioItem;
    public InterfaceAudioItem NewLevel_AudioItem;
    public InterfaceAudioItem UiHover_AudioItem;
    public InterfaceAudioItem CoinPositive_AudioItem;
    public InterfaceAudioItem CoinNegative_AudioItem;

    /// <summary>
    /// Static, so RegisterGrid can set it before or without an instance; the preview and every grid
    /// revert use whichever grid was registered last.
    /// </summary>
    static BoxGrid RegisteredGrid;
    /// <summary>
    /// Null means no building is being placed, which is what sIsBuilding reports.
    /// </summary>
    BuildingObject CurBuilding;
    /// <summary>
    /// Floating texts shown since the last Update; ResetScoreValues resets and forgets them.
    /// </summary>
    List<FloatingTextController> ScoreValues = new List<FloatingTextController>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// While a building is being placed, the preview follows the mouse. The neighbours' numbers
    /// of the last frame go first, so only those of the current spot stay shown.
    /// </summary>
    void Update()
    {
        // Runs every frame, even when not building, so a number registered in one frame lasts
        // until the next Update.
        ResetScoreValues();
        if (CurBuilding != null)
        {
            BuildingPreview.sUpdateBuildingSitePosition(RegisteredGrid);
        }
    }

    void ResetScoreValues()
    {
        // Each text is reset before the list is emptied; emptying alone would leave them visible.
        for (int i = 0; i < ScoreValues.Count; i++)
        {
            ScoreValues[i].Reset();
        }
        ScoreValues.Clear();
    }

    public static void RegisterGrid(BoxGrid grid)
    {
        RegisteredGrid = grid;
    }

    #region Previous building memory
    // The record of the last placement: how to revert each change, in the order they were made.
    List<System.Action> PreviousBuilding_Memory = new List<System.Action>();

    /// <summary>
    /// Every recorder goes through here; without an instance the revert is not kept and that change
    /// cannot be undone.
    /// </summary>
    static void Remember(System.Action revert)
    {
        if (instance == null) return;
        instance.PreviousBuilding_Memory.Add(revert);
    }

    public static void sPreviousBuilding_Memory_Add_RoadCellData(int linearIdx, bool roadCell, Vector2Int cell, bool pathFindCell, bool virtualPathFindCell)
    {
        // The lambda captures the values passed now, so the revert restores the state from the
        // moment of recording.
        Remember(() => RegisteredGrid.RevertDataFromMemory(linearIdx, roadCell, cell, pathFindCell, virtualPathFindCell));
    }

    public static void PreviousBuilding_Memory_AddRoadTarget(int index, bool prevValue)
    {
        Remember(() => RegisteredGrid.RevertDataFromMemory(index, prevValue));
    }

    public static void PreviousBuilding_Memory_AddRoadCell_Completed(bool result, int index, Vector2Int from, Vector2Int target, int dirDimension, bool prevValueForward, int reverseDirection, bool prevValueBackward)
    {
        Remember(() => RegisteredGrid.RevertDataFromMemory(result, index, from, target, dirDimension, prevValueForward, reverseDirection, prevValueBackward));
    }

    public static void PreviousBuilding_Memory_Add_RoadLine(GameObject road, int score)
    {
        Remember(() => TerrainRoads_Root.sRevertRoadFromMemory(road, score));
    }

    public static void PreviousBuilding_Memory_AddRoadIndexes(int index)
    {
        Remember(() => TerrainRoads_Root.Revert_PreviousBuilding_Memory_roadIndexes_FromMemory(index));
    }

    /// <summary>
    /// The building itself: removed, its cells freed, its score taken back and its card returned.
    /// </summary>
    public static void sPreviousBuilding_Memory_AddBuildingHandlerPoint_Score(BuildingHandlerPoint point, int score)
    {
        // The revert frees the grid cells, redraws that part of the grid view, destroys the
        // object, subtracts the score and returns the card to the hand, in that order.
        Remember(() =>
        {
            RegisteredGrid.UnLockBuildingAtPos(point.AssignedGridCoords);
            BoxGreedVisualizer.sUpdateGridSmallPart(RegisteredGrid, point.AssignedGridCoords);
            Destroy(point.gameObject);
            MainGameDataController.sAddScore(-score);
            UI_BuildingPanelController.instance.PutCardIntoHand(point.BuildingRef);
        });
    }

    /// <summary>
    /// The wonder's counters: a building counted the other way, points taken back.
    /// </summary>
    public static void sPreviousBuilding_Memory_Add_Ww_Building(int counter, BuildingObject building)
    {
        // Calling the stage update with the negated counter counts the building the other way.
        Remember(() => GlobalWwManager.TryPostCurStage_BuildingBuilded(-counter, building));
    }

    public static void sPreviousBuilding_Memory_Add_Ww_Score(int counter)
    {
        Remember(() => GlobalWwManager.sRevertScore(counter));
    }

    public static void sPreviousBuilding_Memory_Clear()
    {
        if (instance == null) return;
        instance.PreviousBuilding_Memory.Clear();
    }

    /// <summary>
    /// Undoes the last placement, last change first. The record is used once.
    /// </summary>
    public static void sRevertPreviousBuilding()
    {
        if (instance == null) return;
        // Iterates from the end, so changes are undone in reverse order: a record of [A, B, C]
        // runs C, then B, then A, and later changes are undone before the ones they were built on.
        for (int i = instance.PreviousBuilding_Memory.Count - 1; i >= 0; i--)
        {
            instance.PreviousBuilding_Memory[i]();
        }
        // Cleared after replay, so a second call does nothing until a new placement records again.
        instance.PreviousBuilding_Memory.Clear();
    }
    #endregion

    #region Roads
    public static float sGetRoadBuildingAnimationTime()
    {
        return instance.RoadBuildingAnimationTime;
    }

    public static AnimationCurve sGetRoadsBuildingAnimationCurve()
    {
        return instance.RoadsBuildingAnimationCurve;
    }

    public static float sGetBuildingAnimationTime()
    {
        return instance.BuildingAnimationTime;
    }

    public static float sGetRoadPreBuildingTime_Coeff()
    {
        return instance.RoadPreBuildingTime_Coeff;
    }
    #endregion

    public static string sLocalizeWwMode(BuildingWw.BuildingWwMode mode)
    {
        // The key is "Int.WwMode." followed by the enum member's name.
        return GlobalConst.TryLocalizeString("Int.WwMode." + mode);
    }

    #region Sounds
    public static void sPlayBuildingBuildSound()
    {
        if (instance == null) return;
        InterfaceAudioPlayer.sPlayVariation(instance.BuildingBuild_AudioItem);
    }

    public static void sPlayNewLevelSound()
    {
        if (instance == null) return;
        InterfaceAudioPlayer.sPlayVariation(instance.NewLevel_AudioItem);
    }

    public static void sPlayUi_HoverSound()
    {
        if (instance == null) return;
        InterfaceAudioPlayer.sPlayVariation(instance.UiHover_AudioItem);
    }

    /// <summary>
    /// Sounds when the score changes: a landing coin rises in pitch coin by coin, a lost one
    /// sounds at launch.
    /// </summary>
    public static void sPlayCoinSound(bool positive, bool noScoreChange)
    {
        // noScoreChange silences both the positive and the negative sound.
        if (instance == null || noScoreChange) return;
        if (positive)
        {
            // Positive coins use the auto-pitch variation; negative ones use a plain variation.
            InterfaceAudioPlayer.sPlayVariationAutoPitch(instance.CoinPositive_AudioItem);
        }
        else
        {
            InterfaceAudioPlayer.sPlayVariation(instance.CoinNegative_AudioItem);
        }
    }

    public static AudioSource sGenerateWorldSoundItemForBuildingCore(Vector3 basePosition, bool AudioLockHeight, Vector2 ScaleCoeff, bool PlayOnAwake, bool IsLooped)
    {
        // Hands off to the terrain generator with the arguments unchanged.
        return instance.terrainGenerator.External_GenerateSoundInPosition(basePosition, AudioLockHeight, ScaleCoeff, PlayOnAwake, IsLooped);
    }
    #endregion

    #region Building
    public static bool sIsBuilding()
    {
        // Returns false when there is no instance, as well as when nothing is being placed.
        return instance != null && instance.CurBuilding != null;
    }

    public static void sBeginBuild(BuildingObject building)
    {
        if (instance == null) return;
        instance.CurBuilding = building;
        // The building is stored before the preview loads, so the next Update already moves this
        // preview.
        BuildingPreview.sLoadBuildingbuilding(building, RegisteredGrid);
    }

    public static void sStopBuild()
    {
        if (instance == null) return;
        instance.CurBuilding = null;
        // Clears the neighbours' numbers now instead of at the next Update, so none stay after the
        // preview ends.
        instance.ResetScoreValues();
        BuildingPreview.sHide();
        // Passing None to the collector goes with ending the placement.
        BuildingCoreObjects_Collector.sShow(BuildingCoreObject_Settings.BuildingCoreType.None);
        // A null overlay is registered with the building panel.
        UI_BuildingPanelController.sRegisterOverlay(null);
    }

    public static GameObject sRequestTreeForBuildingByHeight(float YPosition)
    {
        return instance.terrainGenerator.RequestTreeForBuildingByHeight(YPosition);
    }
    #endregion

    #region Score texts
    public static Color PositiveScoreTextColor()
    {
        return instance.PositiveScoreColor;
    }

    public static Color NegativeScoreTextColor()
    {
        return instance.NegativeScoreColor;
    }

    /// <summary>
    /// A neighbour's number: shown until the preview moves on or ends.
    /// </summary>
    public static void sRegisterScoreValue(FloatingTextController floatingText)
    {
        if (instance == null) return;
        // Activated here and reset by the next ResetScoreValues, which runs in Update or in
        // sStopBuild.
        floatingText.gameObject.SetActive(true);
        instance.ScoreValues.Add(floatingText);
    }
    #endregion
}
