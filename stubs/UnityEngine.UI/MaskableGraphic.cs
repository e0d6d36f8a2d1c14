// Plain stand-in for the Unity engine (not rebuilt here): a UI element that a mask may clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
