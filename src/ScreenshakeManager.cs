using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera on request, unless the no-shake option is on.
/// </summary>
public class ScreenshakeManager : MonoBehaviour
{
    public static ScreenshakeManager instance = null;

    public float ShakeTime = 0.3f;
    public float ShakeAmplitude = 0.2f;

    // Static, as the settings are applied before this wakes.
    static bool NoShakeMode = false;
    float ShakeStrength = 0f;
    float ShakeTimeLeft = 0f;

    void Awake()
    {
        instance = this;
    }

    public static void sShake(float strength)
    {
        if (instance == null || NoShakeMode) return;
        bool shaking = instance.ShakeTimeLeft > 0f;
        instance.ShakeStrength = strength;
        instance.ShakeTimeLeft = instance.ShakeTime;
        if (!shaking)
        {
            instance.StartCoroutine(instance.Shake_Coroutine(Camera.main.transform));
        }
    }

    /// <summary>
    /// Moves the camera around its place, less and less, and puts it back at the end.
    /// </summary>
    IEnumerator Shake_Coroutine(Transform cameraTransform)
    {
        Vector3 basePosition = cameraTransform.localPosition;
        while (ShakeTimeLeft > 0f)
        {
            float amplitude = ShakeAmplitude * ShakeStrength * (ShakeTimeLeft / ShakeTime);
            cameraTransform.localPosition = basePosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * amplitude;
            ShakeTimeLeft -= Time.deltaTime;
            yield return null;
        }
        cameraTransform.localPosition = basePosition;
    }

    public static bool sGetNoShakeMode()
    {
        return NoShakeMode;
    }

    public static void sSetNoShakeMode(bool state)
    {
        NoShakeMode = state;
    }
}
