using UnityEngine;

/// <summary>
/// Shakes the camera on request, unless the no-shake option is on.
/// </summary>
public class ScreenshakeManager : MonoBehaviour
{
    public static void sShake(float strength)
    {
    }

    public static bool sGetNoShakeMode()
    {
        return false;
    }

    public static void sSetNoShakeMode(bool state)
    {
    }
}
