/*
 * Opens the set URL through either public method, and shows a custom cursor, placed by its hotspot
 * offset, while the pointer is over this UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GoToURL : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Texture2D HowerCursor;
    public Vector2 CursorOffset;

    public string URL = "https://profile.example/studio";

    public void GoToDiscord()
    {
        Application.OpenURL(URL);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (HowerCursor != null)
        {
            Cursor.SetCursor(HowerCursor, CursorOffset, CursorMode.Auto);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (HowerCursor != null)
        {
            // Null restores the system cursor; this is skipped if enter set none.
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }

    public void OpenURL()
    {
        Application.OpenURL(URL);
    }
}
