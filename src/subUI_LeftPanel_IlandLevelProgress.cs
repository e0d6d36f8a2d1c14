/*
 * Hover target that shows the level progress hint for targetObjectTransform while the pointer is
 * over it and hides the hint on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class subUI_LeftPanel_IlandLevelProgress : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Transform targetObjectTransform;

    public void OnPointerEnter(PointerEventData eventData)
    {
        UI_LeftPanel_IlandLevelProgress.sVisualizeHint(targetObjectTransform);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UI_LeftPanel_IlandLevelProgress.sHide();
    }
}
