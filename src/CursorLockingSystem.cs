using CompleteProject;
using UnityEngine;

/// <summary>
/// Keeps the cursor inside the game window when the option is on, and handles drag mode: while the
/// camera is dragged the cursor is held in place and hidden.
/// </summary>
public class CursorLockingSystem : MonoBehaviour
{
    // Static, as the settings are applied before this wakes.
    static bool LockingState = false;
    static bool DragMode = false;

    void Update()
    {
        if (Input.GetButtonDown(GlobalConst.Camera_Rotation))
        {
            DragMode = true;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else if (DragMode && !Input.GetButton(GlobalConst.Camera_Rotation))
        {
            sResetDragModeNow();
        }
    }

    public static void sSetCursorLockingState(bool state)
    {
        LockingState = state;
        MainGameDataController.sSetCursorLockingState(state);
        if (!DragMode)
        {
            Cursor.lockState = state ? CursorLockMode.Confined : CursorLockMode.None;
        }
    }

    public static bool sGetCurrentState()
    {
        return LockingState;
    }

    public static void sResetDragModeNow()
    {
        DragMode = false;
        Cursor.lockState = LockingState ? CursorLockMode.Confined : CursorLockMode.None;
        Cursor.visible = true;
    }
}
