using UnityEngine;

/// <summary>
/// Checks, after the last card is placed, whether the game is lost.
/// </summary>
public class GameLooseController : MonoBehaviour
{
    public GameObject GameOverPanel;

    /// <summary>
    /// Lost when the hand is spent and the last placement does not reach the next level.
    /// </summary>
    public void CheckLooseState(int lastPlacementScore)
    {
        if (UI_BuildingPanelController.sIsHandFree() && !MainGameDataController.sIsScoreCanUpgradeLevel(lastPlacementScore))
        {
            GameOverPanel.SetActive(true);
        }
    }
}
