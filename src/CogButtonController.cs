/*
 * Forwards pointer enter and exit events from the UI event system to the assigned mirror
 * component, which does the actual response.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CogButtonController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public CogButtonController_Mirror mirror;

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        mirror.OnPointerEnter();
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        mirror.OnPointerExit();
    }
}
