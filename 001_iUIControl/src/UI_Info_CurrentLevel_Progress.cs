using UnityEngine;

/// <summary>
/// Panel showing the current island's progress towards the next island.
/// </summary>
public class UI_Info_CurrentLevel_Progress : MonoBehaviour
{
    public static void sHide()
    {
    }

    public static void sStartUpdate()
    {
    }

    public static void sSetNextIslandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode mode)
    {
    }
}
