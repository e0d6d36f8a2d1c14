/*
 * Hides its own object when it is clicked with any pointer button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Disclaimer : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        this.gameObject.SetActive(false);
    }
}
