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

    public static void sRegisterWwObject(BuildingWw ww)
    {
    }

    public static void sTriggerWwCompleted()
    {
    }

    public static void sPreControlMessage()
    {
        LoadingMode = true;
    }

    public static void sControlMessage()
    {
        LoadingMode = false;
    }

    public static void sSetNewWw(BuildingObject ww)
    {
    }

    public static bool sIsWwCompletedInRound()
    {
        return false;
    }

    public static BuildingWw.Serialization_Ww sSerializeData()
    {
        return null;
    }

    public static void sDeSerializeData(BuildingWw.Serialization_Ww inputData)
    {
    }

    public static void TryPostCurStage_BuildingBuilded(int counter, BuildingObject building)
    {
        if (LoadingMode)
        {
            return;
        }
    }

    public static void TryPostCurStage_Points(int counter)
    {
        if (LoadingMode)
        {
            return;
        }
    }

    public static void TryPostCurStage_LevelReaching(int counter)
    {
        if (LoadingMode)
        {
            return;
        }
    }
}
