using UnityEngine;

/// <summary>
/// TimeWarp_StandartAssets with a known current value from the start and a snapping Reset.
/// </summary>
[System.Serializable]
public class TimeWarp : TimeWarp_StandartAssets
{
    // Start the timewarp from the current raw value
    public TimeWarp(float TimeToEvent, float TargetValue, float StartValue, float RawValue)
        : base(TimeToEvent, TargetValue, StartValue)
    {
        rawValue = RawValue;
    }

    //
    // Snap to the value
    //
    public void Reset(float value)
    {
        // The timer is full, so deltaTime returns value until a new target comes, and the next
        // target ramps from value.
        rawValue = startValue = targetValue = value;
        rawTimer = timeToEvent;
    }
}
