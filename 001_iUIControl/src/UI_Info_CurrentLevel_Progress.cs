using UnityEngine;

/// <summary>
/// Panel showing the current island's progress towards the next island.
/// </summary>
public class UI_Info_CurrentLevel_Progress : MonoBehaviour
{
    public static UI_Info_CurrentLevel_Progress instance = null;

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
}
