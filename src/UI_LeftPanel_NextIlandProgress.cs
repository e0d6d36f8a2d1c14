using UnityEngine;

/// <summary>
/// Hint for the travel to the next island: its conditions by mode, the wonder mode and the
/// collectable card of the island.
/// </summary>
public class UI_LeftPanel_NextIlandProgress : MonoBehaviour
{
    public enum nextIlandMode { _3Params, _LevelOnly, _PercentageOnly, _Ww }

    public static UI_LeftPanel_NextIlandProgress instance = null;

    public subUI_LeftPanel_NextIlandProgress_KeyLine LevelLine;
    public subUI_LeftPanel_NextIlandProgress_KeyLine Condition1Line;
    public subUI_LeftPanel_NextIlandProgress_KeyLine Condition2Line;
    public subUI_LeftPanel_NextIlandProgress_WwLine WwLine;
    public subUI_LeftPanel_NextIlandProgress_CollectionLine CollectionLine;

    bool WwMode = false;

    void Awake()
    {
        // Hidden until the pointer is on the boat.
        instance = this;
        gameObject.SetActive(false);
    }

    public static void sSetWwMode(bool state)
    {
        if (instance == null) return;
        instance.WwMode = state;
    }

    public static void sVisualizeHint(nextIlandMode mode)
    {
        if (instance == null) return;
        instance.VisualizeHint(mode);
    }

    /// <summary>
    /// The lines of the mode, with what this round has reached.
    /// </summary>
    void VisualizeHint(nextIlandMode mode)
    {
        MainGameDataController.sReadIslandStatesForCurRound(out bool key0, out bool key1, out bool key2,
            out bool key0_Base, out bool key1_Base, out bool key2_Base,
            out float filling, out int nextIlandOpeningLevel, out float condition1Percent, out float condition2Percent);
        UpdateLines(mode, WwMode, key0, key1, key2, key0_Base, key1_Base, key2_Base, nextIlandOpeningLevel, condition1Percent, condition2Percent,
            LevelLine, Condition1Line, Condition2Line, WwLine);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the key lines of the mode with their states, and the wonder's line where there is one.
    /// </summary>
    public static void UpdateLines(nextIlandMode mode, bool wwMode, bool key0, bool key1, bool key2,
        bool key0_Base, bool key1_Base, bool key2_Base, int nextIlandOpeningLevel, float condition1Percent, float condition2Percent,
        subUI_LeftPanel_NextIlandProgress_KeyLine levelLine, subUI_LeftPanel_NextIlandProgress_KeyLine condition1Line,
        subUI_LeftPanel_NextIlandProgress_KeyLine condition2Line, subUI_LeftPanel_NextIlandProgress_WwLine wwLine)
    {
        levelLine.gameObject.SetActive(mode == nextIlandMode._3Params || mode == nextIlandMode._LevelOnly);
        levelLine.UpdateLineData(key0_Base, key0, nextIlandOpeningLevel);
        condition1Line.gameObject.SetActive(mode == nextIlandMode._3Params || mode == nextIlandMode._PercentageOnly);
        condition1Line.UpdateLineData(key1_Base, key1, condition1Percent);
        condition2Line.gameObject.SetActive(mode == nextIlandMode._3Params);
        condition2Line.UpdateLineData(key2_Base, key2, condition2Percent);
        wwLine.gameObject.SetActive(wwMode || mode == nextIlandMode._Ww);
        GlobalWwManager.sUpdateWwLine(wwLine);
    }

    public static void sHide()
    {
        if (instance == null) return;
        instance.gameObject.SetActive(false);
    }

    public void Set_CollectableInfo(BuildingObject reward, bool state)
    {
        CollectionLine.gameObject.SetActive(reward != null);
        if (reward != null)
        {
            CollectionLine.UpdateLineData(reward, state);
        }
    }
}
