/*
 * Polls the keys each frame and does at most one action. Escape cancels the building in hand or
 * goes to the menu, F1 opens help, and Control+Z undoes. While a building is in hand, the mouse
 * and rotation buttons place, cancel or rotate it. Escape and F1 are read even while in-game input
 * is locked; everything else stops at that lock.
 */
using CompleteProject;
using UnityEngine;

/// <summary>
/// Reads the player's input and can lock the in-game and ESC input separately.
/// </summary>
public class CentralInput : MonoBehaviour
{
    public static CentralInput instance = null;

    public BoxGrid boxGrid;

    bool InGameInputLocked = false;
    /// <summary>
    /// Only decides whether Escape may cancel a build; when it is set, Escape always goes to
    /// ESC_Controller.
    /// </summary>
    bool ESCInputLocked = false;

    void Awake()
    {
        instance = this;
    }

    public static void LockInGameInput(bool state)
    {
        if (instance == null) return;
        instance.InGameInputLocked = state;
    }

    public static bool sIsInGameInputLocked()
    {
        // False while no instance is awake.
        return instance != null && instance.InGameInputLocked;
    }

    public static void LockESCInput(bool state)
    {
        if (instance == null) return;
        instance.ESCInputLocked = state;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape first cancels the building in hand; with nothing to cancel it is the menu's.
            if (!InGameInputLocked && !ESCInputLocked && Statistics.sIsBuilding())
            {
                Statistics.sStopBuild();
            }
            else
            {
                ESC_Controller.sEscPressedEvent();
            }
            return;
        }

        if (Input.GetKeyDown(KeyCode.F1) && ESC_Controller.instance != null)
        {
            ESC_Controller.instance.HelpPressedEvent();
            return;
        }

        if (InGameInputLocked)
        {
            return;
        }

        if (Input.GetButton(GlobalConst.Control) && Input.GetButtonDown(GlobalConst.Z))
        {
            Statistics.sRevertPreviousBuilding();
            return;
        }

        // Undo above works with nothing in hand; the buttons below need a build in progress.
        if (!Statistics.sIsBuilding())
        {
            return;
        }

        // Left click wins over right click and rotation when several come in the same frame.
        if (Input.GetButtonDown(GlobalConst.LeftMouseButton))
        {
            // A click where this check fails does nothing here.
            if (BuildingPreview.sCheckCurrentPosition(boxGrid))
            {
                // A new placement starts a new undo record.
                Statistics.sPreviousBuilding_Memory_Clear();
                BuildingPreview.sBuildAtCurrentPosition(boxGrid);
            }
        }
        else if (Input.GetButtonDown(GlobalConst.RightMouseButton))
        {
            Statistics.sStopBuild();
        }
        else if (Input.GetButtonDown(GlobalConst.Building_Rotation))
        {
            BuildingPreview.sRotateMessage();
        }
    }
}
