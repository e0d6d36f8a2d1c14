using UnityEngine;

/// <summary>
/// One level in the missions list: its base settings and its current state.
/// </summary>
public class subUI_LevelItem_Mirror : MonoBehaviour
{
    public LevelItem_Object BaseSettings;
    public LevelItem_Object CurSettings;

    /// <summary>
    /// -1 at the end of the campaign.
    /// </summary>
    public int GetNextIlandId()
    {
        return 0;
    }

    public void OnLevelCompleteEvent(int keysCollected, int score)
    {
    }
}
