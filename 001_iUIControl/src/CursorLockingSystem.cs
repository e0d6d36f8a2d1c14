using UnityEngine;

/// <summary>
/// Keeps the cursor inside the game window when the option is on, and handles drag mode.
/// </summary>
public class CursorLockingSystem : MonoBehaviour
{
    public static void sSetCursorLockingState(bool state)
    {
    }

    public static bool sGetCurrentState()
    {
        return false;
    }

    public static void sResetDragModeNow()
    {
    }
}
