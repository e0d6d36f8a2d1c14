using UnityEngine;

/// <summary>
/// Message telling that a level was unlocked.
/// </summary>
public class UI_LevelUnLocked_Info : MonoBehaviour
{
    public static void sHide()
    {
    }
}
