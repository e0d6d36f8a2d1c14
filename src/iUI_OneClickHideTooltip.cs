/*
 * Hides this object on any pointer click that reaches it through the UI event system.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class iUI_OneClickHideTooltip : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        gameObject.SetActive(false);
    }
}
