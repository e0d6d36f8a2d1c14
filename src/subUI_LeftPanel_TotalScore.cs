/*
 * Hover target that shows the total score hint while the pointer is over it and hides the hint
 * when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class subUI_LeftPanel_TotalScore : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        UI_LeftPanel_TotalScore.sVisualizeHint();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UI_LeftPanel_TotalScore.sHide();
    }
}
