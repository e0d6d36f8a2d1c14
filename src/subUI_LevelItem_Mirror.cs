using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One level in the missions list: its base settings and its current state.
/// </summary>
public class subUI_LevelItem_Mirror : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// The level asset; never written. CurSettings is the runtime copy that LevelsDB makes.
    /// </summary>
    public LevelItem_Object BaseSettings;
    public LevelItem_Object CurSettings;

    public int NextIlandId = -1;

    /// <summary>
    /// Shown while this level is the active one.
    /// </summary>
    public GameObject SelectionOverlay;

    /// <summary>
    /// -1 at the end of the campaign.
    /// </summary>
    public int GetNextIlandId()
    {
        return NextIlandId;
    }

    /// <summary>
    /// Keeps the best keys and score, opens the next level and gives the reward card.
    /// </summary>
    public void OnLevelCompleteEvent(int keysCollected, int score)
    {
        if (keysCollected > CurSettings.Data.Keys)
        {
            CurSettings.Data.Keys = keysCollected;
        }
        if (score > CurSettings.Data.TotalScore)
        {
            CurSettings.Data.TotalScore = score;
        }

        if (NextIlandId != -1)
        {
            LevelsDB.sMarkLevelReached(NextIlandId);
        }

        BuildingObject revard = CurSettings.GetCompletionRevard;
        if (revard != null)
        {
            CompleteProject.BuildingsCardsController.sAddCardToCollection(revard);
        }
    }

    /// <summary>
    /// Travels to this level when it is reached; otherwise the missions panel stays, telling so.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        UI_LevelLocked_Info.sHide();
        UI_LevelUnLocked_Info.sHide();
        if (CurSettings.Data.Reached)
        {
            UI_LevelUnLocked_Info.sShow(CurSettings);
        }
        else
        {
            UI_LevelLocked_Info.sShow(CurSettings);
        }
        MainGameDataController.sGoToIlandEvent(CurSettings.Data.Id);
    }
}
