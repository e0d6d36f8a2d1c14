// Plain stand-in for the Unity engine (not rebuilt here): the mouse cursor image and lock, recorded.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public static class Cursor
    {
        /// <summary>Where the cursor is held: recorded, as there is no window here.</summary>
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;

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
