// Plain stand-in for the Unity engine (not rebuilt here): the base of the UI event handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }
}
