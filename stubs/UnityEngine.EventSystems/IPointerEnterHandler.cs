// Plain stand-in for the Unity engine (not rebuilt here): receives pointer enter events.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
