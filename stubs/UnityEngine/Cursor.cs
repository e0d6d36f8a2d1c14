// Plain stand-in for the Unity engine (not rebuilt here): the mouse cursor image, recorded.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public static class Cursor
    {
        /// <summary>The texture last set (null is the system cursor), for the host and the tests.</summary>
        public static Texture2D texture { get; private set; }

        public static Vector2 hotspot { get; private set; }

        public static CursorMode mode { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            mode = cursorMode;
        }
    }
}
