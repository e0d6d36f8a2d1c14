using System;
using UnityEngine;

/// <summary>
/// Dialogue asking whether to travel on from the completed island.
/// </summary>
public class MissionCompleteDialogue : MonoBehaviour
{
    public static void sVisualizeMessage(subUI_LevelItem_Mirror level, Action<subUI_LevelItem_Mirror> onAccept, Action onCancel)
    {
    }

    public static void sHide()
    {
    }
}
