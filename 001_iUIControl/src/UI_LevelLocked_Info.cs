using UnityEngine;

/// <summary>
/// Message telling that a level is still locked.
/// </summary>
public class UI_LevelLocked_Info : MonoBehaviour
{
    public static void sHide()
    {
    }
}
