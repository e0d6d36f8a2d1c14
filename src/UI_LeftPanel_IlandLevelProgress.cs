using TMPro;
using UnityEngine;

/// <summary>
/// Hint for the island level progress, shown beside a target while the pointer is over it: the
/// points still needed for the next level.
/// </summary>
public class UI_LeftPanel_IlandLevelProgress : MonoBehaviour
{
    public static UI_LeftPanel_IlandLevelProgress instance = null;

    public TextMeshProUGUI PointsNeededText;
    public Vector3 Offset = new Vector3(0f, -60f, 0f);

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public static void sVisualizeHint(Transform target)
    {
        if (instance == null) return;
        instance.PointsNeededText.text = MainGameDataController.sGetPointsNeededForLevelUpgrade().ToString();
        instance.transform.position = target.position + instance.Offset;
        instance.gameObject.SetActive(true);
    }

    public static void sHide()
    {
        if (instance == null) return;
        instance.gameObject.SetActive(false);
    }
}
