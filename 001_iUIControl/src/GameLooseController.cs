using UnityEngine;

/// <summary>
/// Checks, after the last card is placed, whether the game is lost.
/// </summary>
public class GameLooseController : MonoBehaviour
{
    public void CheckLooseState(int lastPlacementScore)
    {
    }
}
