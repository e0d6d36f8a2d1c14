using UnityEngine;

/// <summary>
/// A one-shot timer on Time.deltaTime: deltaTimeFireOnce returns true once, on the first call at
/// which timeToEvent has passed since Reset.
/// </summary>
public class TimeWrapper
{
    public float timeToEvent; // How long to wait for the event
    float rawTimer; // Current raw timer
    bool fired; // The event was already reported

    public void Reset()
    {
        rawTimer = 0f;
        fired = false;
    }

    public bool deltaTimeFireOnce()
    {
        if (fired)
        {
            return false;
        }

        rawTimer += Time.deltaTime;
        if (rawTimer >= timeToEvent)
        {
            fired = true;
            return true;
        }
        return false;
    }
}
