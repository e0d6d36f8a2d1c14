/*
 * Shows a singleton dialogue for a level. sVisualizeMessage stores the level and two callbacks,
 * then fills in the level's Id and how many of the three island keys are set. Accept hides the
 * dialogue and passes the stored level to the accept callback. Cancel invokes the cancel callback.
 */
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Dialogue asking whether to travel on from the completed island.
/// </summary>
public class MissionCompleteDialogue : MonoBehaviour
{
    public static MissionCompleteDialogue instance = null;

    public TextMeshProUGUI LevelText;
    public TextMeshProUGUI KeysText;

    subUI_LevelItem_Mirror Level;
    Action<subUI_LevelItem_Mirror> OnAccept;
    Action OnCancel;

    void Awake()
    {
        // Registers and hides at once, so the dialogue stays out of sight until sVisualizeMessage
        // shows it.
        instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the level and the keys won on it.
    /// </summary>
    public static void sVisualizeMessage(subUI_LevelItem_Mirror level, Action<subUI_LevelItem_Mirror> onAccept, Action onCancel)
    {
        // A call made before Awake is dropped, so no callbacks are stored and nothing shows.
        if (instance == null) return;
        instance.Level = level;
        instance.OnAccept = onAccept;
        instance.OnCancel = onCancel;

        MainGameDataController.sReadIslandStates(out bool key0, out bool key1, out bool key2,
            out bool key0_Base, out bool key1_Base, out bool key2_Base,
            out float filling, out int nextIlandOpeningLevel, out float condition1Percent, out float condition2Percent);
        // A null level gives empty level text.
        instance.LevelText.text = level == null ? string.Empty : level.CurSettings.Data.Id.ToString();
        // Counts the set key flags: key0 and key2 true with key1 false gives "2".
        instance.KeysText.text = ((key0 ? 1 : 0) + (key1 ? 1 : 0) + (key2 ? 1 : 0)).ToString();
        instance.gameObject.SetActive(true);
    }

    public static void sHide()
    {
        if (instance == null) return;
        instance.gameObject.SetActive(false);
    }

    public void Accept()
    {
        // Hiding comes before the callback, so if the callback shows the dialogue again, that new
        // showing is not hidden afterwards.
        sHide();
        OnAccept(Level);
    }

    public void Cancel()
    {
        OnCancel();
    }
}
