/*
 * Shows the id of a reached level when its mission item is clicked; the item hides this and the
 * locked message first, then shows one of them. Static calls do nothing before Awake registers the
 * instance.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Message telling that a level was unlocked.
/// </summary>
public class UI_LevelUnLocked_Info : MonoBehaviour
{
    public static UI_LevelUnLocked_Info instance = null;

    public TextMeshProUGUI LevelText;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public static void sShow(LevelItem_Object level)
    {
        if (instance == null) return;
        instance.LevelText.text = level.Data.Id.ToString();
        instance.gameObject.SetActive(true);
    }

    public static void sHide()
    {
        if (instance == null) return;
        instance.gameObject.SetActive(false);
    }
}
