/*
 * Extends ToggleGroup with a one-shot callback that runs after its Awake. SetAwakeEvent runs the
 * callback at once if Awake has already finished. Otherwise it stores the callback for Awake to
 * invoke once and then clear. A new call replaces any pending callback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// Script adding to UI.Toggle Group the functionality of performing some action after awake finish
///
[DisallowMultipleComponent]
[AddComponentMenu("UI/ExtendedToggleGroup", 58)]
public class ExtendedToggleGroup : ToggleGroup
{
    public bool AlreadyAwaked = false;
    public Action AfterAwakeEvent;

    protected override void Awake()
    {
        base.Awake();
        AlreadyAwaked = true;
        if (AfterAwakeEvent != null)
        {
            AfterAwakeEvent();
        }
        AfterAwakeEvent = null;
    }

    public void SetAwakeEvent(Action AfterAwakeEvent_Callback)
    {
        this.AfterAwakeEvent = null;

        if (AlreadyAwaked)
        {
            if (AfterAwakeEvent_Callback != null)
            {
                AfterAwakeEvent_Callback();
            }
        }
        else
        {
            this.AfterAwakeEvent = AfterAwakeEvent_Callback;
        }
    }
}
