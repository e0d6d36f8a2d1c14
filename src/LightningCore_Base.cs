/*
 * Base for lightning effects; subclasses must override StartAnimation, which throws here.
 */
using System;
using UnityEngine;

public class LightningCore_Base : MonoBehaviour
{
    public virtual void StartAnimation (Action OnAnimationDoneEvent)
    {
        throw new Exception("LightningCore_Base.StartAnimation must be implemented!");
    }
}
