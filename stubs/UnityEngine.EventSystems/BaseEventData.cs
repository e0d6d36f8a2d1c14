// Plain stand-in for the Unity engine (not rebuilt here): the data sent with a UI event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
