using UnityEngine;

/// <summary>
/// Hint for the total score, shown while the pointer is over the score.
/// </summary>
public class UI_LeftPanel_TotalScore : MonoBehaviour
{
    public static void sVisualizeHint()
    {
    }

    public static void sHide()
    {
    }
}
