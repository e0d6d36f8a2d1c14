/*
 * While the panel is active, Update reads the island state each frame, finds the current level
 * through LevelsDB, and passes the key flags, condition percentages, opening level and whether the
 * level has a wonder to UI_LeftPanel_NextIlandProgress.UpdateLines, together with the mode set by
 * sSetNextIslandMode. The collection line shows only when the level has a completion reward.
 * sStartUpdate and sHide switch the object on and off, which also starts and stops these per-frame
 * updates.
 */
using UnityEngine;

/// <summary>
/// Panel showing the current island's progress towards the next island.
/// </summary>
public class UI_Info_CurrentLevel_Progress : MonoBehaviour
{
    public static UI_Info_CurrentLevel_Progress instance = null;

    public subUI_LeftPanel_NextIlandProgress_KeyLine LevelLine;
    public subUI_LeftPanel_NextIlandProgress_KeyLine Condition1Line;
    public subUI_LeftPanel_NextIlandProgress_KeyLine Condition2Line;
    public subUI_LeftPanel_NextIlandProgress_WwLine WwLine;
    public subUI_LeftPanel_NextIlandProgress_CollectionLine CollectionLine;

    /// <summary>
    /// Holds the enum's default value until sSetNextIslandMode is called.
    /// </summary>
    UI_LeftPanel_NextIlandProgress.nextIlandMode CurMode;

    void Awake()
    {
        instance = this;
    }

    public static void sHide()
    {
        if (instance == null) return;
        instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the panel, whose lines follow the island's state every frame while it is shown.
    /// </summary>
    public static void sStartUpdate()
    {
        if (instance == null) return;
        instance.gameObject.SetActive(true);
    }

    public static void sSetNextIslandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode mode)
    {
        if (instance == null) return;
        instance.CurMode = mode;
    }

    /// <summary>
    /// Unity calls this only while the object is active, so the lines are refreshed only while the
    /// panel is shown.
    /// </summary>
    void Update()
    {
        MainGameDataController.sReadIslandStates(out bool key0, out bool key1, out bool key2,
            out bool key0_Base, out bool key1_Base, out bool key2_Base,
            out float filling, out int nextIlandOpeningLevel, out float condition1Percent, out float condition2Percent);
        LevelItem_Object level = CurrentLevel();
        // The wonder flag is false when there is no current level.
        UI_LeftPanel_NextIlandProgress.UpdateLines(CurMode, level != null && level.Ww != null, key0, key1, key2, key0_Base, key1_Base, key2_Base,
            nextIlandOpeningLevel, condition1Percent, condition2Percent, LevelLine, Condition1Line, Condition2Line, WwLine);

        BuildingObject reward = level == null ? null : level.GetCompletionRevard;
        CollectionLine.gameObject.SetActive(reward != null);
        if (reward != null)
        {
            // The reward counts as earned once any key is set or the wonder was completed this
            // round; for example, key1 alone gives true.
            CollectionLine.UpdateLineData(reward, key0 || key1 || key2 || GlobalWwManager.sIsWwCompletedInRound());
        }
    }

    static LevelItem_Object CurrentLevel()
    {
        // A null match gives a null level, which the panel shows as no wonder and no reward.
        subUI_LevelItem_Mirror level = LevelsDB.instance.FindLevelMatch(LevelsDB.instance.GetCurrentActiveIlandId());
        return level == null ? null : level.CurSettings;
    }
}
