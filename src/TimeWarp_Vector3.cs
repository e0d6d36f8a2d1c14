using UnityEngine;

/// <summary>
/// TimeWarp for a Vector3: a linear blend from the start vector to the target over timeToEvent.
/// </summary>
[System.Serializable]
public class TimeWarp_Vector3
{
    public float timeToEvent; // How long to calculate the event
    public Vector3 rawValue; // Current raw value
    public float rawTimer; // Current raw timer
    public Vector3 targetValue; // Target new value
    public Vector3 startValue; // Reset Start value

    // Start the timewarp from the current raw value
    public TimeWarp_Vector3(float TimeToEvent, Vector3 TargetValue, Vector3 StartValue, Vector3 RawValue)
    {
        timeToEvent = TimeToEvent;
        targetValue = TargetValue;
        startValue = StartValue;
        rawValue = RawValue;
    }

    //
    // Register the new value
    //
    public bool RegisterNewValue(Vector3 newValue)
    {
        // An unchanged target leaves the timer running.
        if (newValue == targetValue)
        {
            return false;
        }

        rawTimer = 0f;

        // Starting from rawValue lets a target change mid-transition continue from the value
        // shown, without a jump.
        startValue = rawValue; // Where we change from
        targetValue = newValue; // Where we want to end

        return true;
    }

    //
    // Using Time.deltaTime value.
    //
    public Vector3 deltaTime(Vector3 newValue)
    {
        RegisterNewValue(newValue);
        Vector3 RV = targetValue;

        rawTimer += Time.deltaTime;
        if (rawTimer >= timeToEvent)
        {
            RV = rawValue = startValue = targetValue; // DONE - We exceeded the transition
        }
        else
        {
            // Linear blend, e.g. start (0,0,0), target (10,0,0), timeToEvent 2, rawTimer 0.5
            // gives (2.5,0,0).
            RV = rawValue = startValue + (targetValue - startValue) * (rawTimer / timeToEvent);
        }

        return RV;
    }

    //
    // Snap to the value
    //
    public void Reset(Vector3 value)
    {
        // The timer is full, so deltaTime returns value until a new target comes, and the next
        // target ramps from value.
        rawValue = startValue = targetValue = value;
        rawTimer = timeToEvent;
    }
}
