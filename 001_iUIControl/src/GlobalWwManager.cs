using UnityEngine;

/// <summary>
/// Keeps the world wonder of the current island and forwards building, points and level
/// progress to its stages.
/// </summary>
public class GlobalWwManager : MonoBehaviour
{
    public static void sRegisterWwObject(BuildingWw ww)
    {
    }

    public static void sTriggerWwCompleted()
    {
    }

    public static void sPreControlMessage()
    {
    }

    public static void sControlMessage()
    {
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
    }

    public static void TryPostCurStage_Points(int counter)
    {
    }

    public static void TryPostCurStage_LevelReaching(int counter)
    {
    }
}
