using UnityEngine;

/// <summary>
/// Hint for the island level progress, shown beside a target while the pointer is over it.
/// </summary>
public class UI_LeftPanel_IlandLevelProgress : MonoBehaviour
{
    public static void sVisualizeHint(Transform target)
    {
    }

    public static void sHide()
    {
    }
}
