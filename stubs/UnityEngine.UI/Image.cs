// Plain stand-in for the Unity engine (not rebuilt here): a UI image (its colour and material as a record).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
    }
}
