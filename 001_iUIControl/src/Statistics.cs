using UnityEngine;
using CompleteProject;

/// <summary>
/// Game-wide services behind static calls: the undo memory of the last building, build and
/// interface sounds, score colours and road animation settings.
/// </summary>
public class Statistics : MonoBehaviour
{
    public static void RegisterGrid(BoxGrid grid)
    {
    }

    #region Previous building memory
    public static void sPreviousBuilding_Memory_Add_RoadCellData(int linearIdx, bool roadCell, Vector2Int cell, bool pathFindCell, bool virtualPathFindCell)
    {
    }

    public static void PreviousBuilding_Memory_AddRoadTarget(int index, bool prevValue)
    {
    }

    public static void PreviousBuilding_Memory_AddRoadCell_Completed(bool result, int index, Vector2Int from, Vector2Int target, int dirDimension, bool prevValueForward, int reverseDirection, bool prevValueBackward)
    {
    }

    public static void PreviousBuilding_Memory_Add_RoadLine(GameObject road, int score)
    {
    }

    public static void PreviousBuilding_Memory_AddRoadIndexes(int index)
    {
    }

    public static void sPreviousBuilding_Memory_AddBuildingHandlerPoint_Score(BuildingHandlerPoint point, int score)
    {
    }

    public static void sPreviousBuilding_Memory_Add_Ww_Building(int counter, BuildingObject building)
    {
    }

    public static void sPreviousBuilding_Memory_Add_Ww_Score(int counter)
    {
    }

    public static void sPreviousBuilding_Memory_Clear()
    {
    }
    #endregion

    #region Roads
    public static float sGetRoadBuildingAnimationTime()
    {
        return 0f;
    }

    public static AnimationCurve sGetRoadsBuildingAnimationCurve()
    {
        return null;
    }

    public static float sGetBuildingAnimationTime()
    {
        return 0f;
    }

    public static float sGetRoadPreBuildingTime_Coeff()
    {
        return 0f;
    }
    #endregion

    public static string sLocalizeWwMode(BuildingWw.BuildingWwMode mode)
    {
        return null;
    }

    #region Sounds
    public static void sPlayBuildingBuildSound()
    {
    }

    public static void sPlayNewLevelSound()
    {
    }

    public static void sPlayUi_HoverSound()
    {
    }

    public static void sPlayCoinSound(bool positive, bool noScoreChange)
    {
    }

    public static AudioSource sGenerateWorldSoundItemForBuildingCore(Vector3 basePosition, bool AudioLockHeight, Vector2 ScaleCoeff, bool PlayOnAwake, bool IsLooped)
    {
        return null;
    }
    #endregion

    #region Building
    public static void sBeginBuild(BuildingObject building)
    {
    }

    public static void sStopBuild()
    {
    }

    public static GameObject sRequestTreeForBuildingByHeight(float YPosition)
    {
        return null;
    }
    #endregion

    #region Score texts
    public static Color PositiveScoreTextColor()
    {
        return default;
    }

    public static Color NegativeScoreTextColor()
    {
        return default;
    }

    public static void sRegisterScoreValue(FloatingTextController floatingText)
    {
    }
    #endregion
}
