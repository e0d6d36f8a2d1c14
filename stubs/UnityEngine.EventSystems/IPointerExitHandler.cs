// Plain stand-in for the Unity engine (not rebuilt here): receives pointer exit events.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
