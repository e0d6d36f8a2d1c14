using TMPro;
using UnityEngine;

/// <summary>
/// Hint for the total score, shown while the pointer is over the score: the best score and the
/// current one.
/// </summary>
public class UI_LeftPanel_TotalScore : MonoBehaviour
{
    public static UI_LeftPanel_TotalScore instance = null;

    public TextMeshProUGUI BestScoreText;
    public TextMeshProUGUI CurrentScoreText;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public static void sVisualizeHint()
    {
        if (instance == null) return;
        instance.BestScoreText.text = MainGameDataController.sGetBestScoreValue().ToString();
        instance.CurrentScoreText.text = MainGameDataController.sGetCurrentScoreValue().ToString();
        instance.gameObject.SetActive(true);
    }

    public static void sHide()
    {
        if (instance == null) return;
        instance.gameObject.SetActive(false);
    }
}
