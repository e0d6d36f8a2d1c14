// Replacement for the outside asset DAX Extensions (not available here), written from its callers: a click handler.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DAX.Extensions
{
    public class ClickAction : MonoBehaviour, IPointerClickHandler
    {
        public Action OnLeftClickEvent;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                OnLeftClickEvent?.Invoke();
            }
        }
    }
}
