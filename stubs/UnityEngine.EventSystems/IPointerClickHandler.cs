// Plain stand-in for the Unity engine (not rebuilt here): receives pointer click events.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
