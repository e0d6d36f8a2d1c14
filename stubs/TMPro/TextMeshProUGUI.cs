// Plain stand-in for the outside asset TextMesh Pro (not available here), written from its callers: a UI text.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
