/*
 * Hover target that shows the UI_LeftPanel_NextIlandProgress hint for the mode set by
 * Set_NextIlandMode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class subUI_LeftPanel_NextIlandProgress : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    UI_LeftPanel_NextIlandProgress.nextIlandMode NextIlandMode;

    public void Set_NextIlandMode(UI_LeftPanel_NextIlandProgress.nextIlandMode newIlandMode) 
    {
        NextIlandMode = newIlandMode;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hides any open hint first, so entering always redraws it for the current mode.
        OnPointerExit(null);
        UI_LeftPanel_NextIlandProgress.sVisualizeHint(NextIlandMode);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UI_LeftPanel_NextIlandProgress.sHide();
    }
}
