using CompleteProject;
using UnityEngine;

/// <summary>
/// Keeps the world wonder of the current island and forwards building, points and level
/// progress to its stages.
/// </summary>
public class GlobalWwManager : MonoBehaviour
{
    /// <summary>
    /// Set while an island loads: the restored buildings and score post no stages.
    /// </summary>
    static bool LoadingMode = false;

    static BuildingWw RegisteredWw = null;
    static bool WwCompletedInRound = false;

    public static void sRegisterWwObject(BuildingWw ww)
    {
        RegisteredWw = ww;
    }

    /// <summary>
    /// The wonder's last stage is done: the round has its wonder key.
    /// </summary>
    public static void sTriggerWwCompleted()
    {
        WwCompletedInRound = true;
        UI_GameStatsRoot.sSetWwImage(true);
        RegisteredWw.GetComponent<BuildingHandlerPoint>().BuildingRef.DoTriggerStat();
    }

    public static void sPreControlMessage()
    {
        LoadingMode = true;
    }

    public static void sControlMessage()
    {
        LoadingMode = false;
    }

    /// <summary>
    /// Raises the level's wonder at its place, unless the saved island already brought it back.
    /// Null: the island has none.
    /// </summary>
    public static void sSetNewWw(BuildingObject ww)
    {
        RegisteredWw = null;
        WwCompletedInRound = false;
        if (ww == null || InstantiatedBuildingsRootNode.Root().GetComponentInChildren<BuildingWw>() != null)
        {
            return;
        }
        BuildingPreview.sBeginBuildAutoInPosition(MainGameDataController.instance.boxGrid, ww, ww.WwPlaceLocation);
    }

    public static bool sIsWwCompletedInRound()
    {
        return WwCompletedInRound;
    }

    public static BuildingWw.Serialization_Ww sSerializeData()
    {
        return RegisteredWw == null ? null : RegisteredWw.SerializeData();
    }

    public static void sDeSerializeData(BuildingWw.Serialization_Ww inputData)
    {
        if (RegisteredWw == null) return;
        RegisteredWw.DeSerializeData(inputData);
        WwCompletedInRound = RegisteredWw.IsWwCompleted();
        UI_GameStatsRoot.sSetWwImage(WwCompletedInRound);
    }

    /// <summary>
    /// The wonder's line: the current stage, or the last one once all are done.
    /// </summary>
    public static void sUpdateWwLine(subUI_LeftPanel_NextIlandProgress_WwLine line)
    {
        if (RegisteredWw == null) return;
        int curValue = 0, targetValue = 0;
        string mainText = string.Empty, buildingsText = string.Empty;
        RegisteredWw.GetLevelData(Mathf.Min(RegisteredWw.GetWwLevel(), RegisteredWw.Levels.Length - 1), ref curValue, ref targetValue, ref mainText, ref buildingsText);
        line.UpdateLineData(RegisteredWw.IsWwCompleted(), curValue, targetValue, mainText, buildingsText);
    }

    public static void TryPostCurStage_BuildingBuilded(int counter, BuildingObject building)
    {
        if (LoadingMode || RegisteredWw == null)
        {
            return;
        }
        RegisteredWw.TryPostCurStage_BuildingBuilded(counter, building);
    }

    public static void TryPostCurStage_Points(int counter)
    {
        if (LoadingMode || RegisteredWw == null)
        {
            return;
        }
        RegisteredWw.TryPostCurStage_Points(counter);
    }

    public static void TryPostCurStage_LevelReaching(int counter)
    {
        if (LoadingMode || RegisteredWw == null)
        {
            return;
        }
        RegisteredWw.TryPostCurStage_LevelReaching(counter);
    }

    /// <summary>
    /// Undo: points taken back reduce the stage's counter.
    /// </summary>
    public static void sRevertScore(int counter)
    {
        if (RegisteredWw == null) return;
        RegisteredWw.RevertScoreFromMemory(-counter);
    }
}
