// Replacement for the outside asset Unity UI Extensions (not available here), written from its callers: flip flags of a UI graphic.
namespace UnityEngine.UI.Extensions
{
    public class UIFlippable : MonoBehaviour
    {
        public bool horizontal;
        public bool vertical;
    }
}
