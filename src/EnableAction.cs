using System;
using UnityEngine;

/// <summary>
/// Calls OnEnableAction each time this component is enabled, if it is set.
/// </summary>
public class EnableAction : MonoBehaviour
{
    public Action OnEnableAction;

    void OnEnable()
    {
        if (OnEnableAction != null)
        {
            OnEnableAction();
        }
    }
}
