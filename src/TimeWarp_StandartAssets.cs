using UnityEngine;
using System;

[System.Serializable]
public class TimeWarp_StandartAssets
{ 	
	public float timeToEvent; // How long to calculate the event
	public float rawValue; // Current raw value
	public float rawTimer; // Current raw timer
	public float targetValue = 1.0f; // Target new value
	public float startValue = float.PositiveInfinity; // Reset Start value
	
	// Start the timewarp
	public TimeWarp_StandartAssets(float TimeToEvent, float TargetValue, float StartValue)
	{
		timeToEvent = TimeToEvent;
		targetValue = TargetValue;
		startValue = StartValue;
	}
	
	//
	// Register the new value
	//
	public bool RegisterNewValue(float newValue)
	{
		// An unchanged target leaves the timer running.
		if (newValue == targetValue)
		{
			return false;
		}
		
		rawTimer = 0f;
		
		// Infinity means no start value exists yet. The first value is taken as-is with the timer
		// full, so the next step lands on it at once.
		if (startValue == float.PositiveInfinity)
		{
			rawValue = newValue; // We haven't got a start value, use the new value
			rawTimer = timeToEvent;
		}
		// Starting from rawValue lets a target change mid-transition continue from the value
		// shown, without a jump.
		startValue = rawValue; // Where we change from
		targetValue = newValue; // Where we want to end
		
		return true;
	}
	

	//
	// Using Time.deltaTime value.
	//
	public float deltaTime(float newValue)
	{
		RegisterNewValue(newValue);
		float RV = targetValue;
		
		rawTimer += Time.deltaTime;
		if (rawTimer >= timeToEvent)
		{
			RV = rawValue = startValue = targetValue; // DONE - We exceeded the transition
		}
		else
		{
			// Linear blend, e.g. start 0, target 10, timeToEvent 2, rawTimer 0.5 gives 2.5.
			RV = rawValue = startValue + (targetValue - startValue) * (rawTimer / timeToEvent);
		}
		
		return RV;
	}
	

	//
	// Using own custom delta time
	//
	public float deltaTimeEX(float newValue, float deltaTime)
	{
		RegisterNewValue(newValue);
		float RV = targetValue;
		
		rawTimer += deltaTime;
		if (rawTimer >= timeToEvent)
		{
			RV = rawValue = startValue = targetValue; // DONE - We exceeded the transition
		}
		else
		{
			RV = rawValue = startValue + (targetValue - startValue) * (rawTimer / timeToEvent);
		}
		
		return RV;
	}	
	

	//
	// Use Time.unscaledTime
	//
	public float unscaledDeltaTime(float newValue)
	{
		RegisterNewValue(newValue);
		float RV = targetValue;
		
		rawTimer += Time.unscaledDeltaTime;
		Debug.Log("Unscaled time "+Time.unscaledDeltaTime);
		if (rawTimer >= timeToEvent)
		{
			RV = rawValue = startValue = targetValue; // DONE - We exceeded the transition
		}
		else
		{
			RV = rawValue = startValue + (targetValue - startValue) * (rawTimer / timeToEvent);
		}
		
		return RV;
	}
	
	//
	// Reset the timewarp
	//
	public void Reset()
	{
		// Start and target are kept, so the next new target ramps up from 0.
		rawTimer = 0f;
		rawValue = 0f;
	}	
}
