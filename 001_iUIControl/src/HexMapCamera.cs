using UnityEngine;

/// <summary>
/// The camera rig, kept inside ControlBounds.
/// </summary>
public class HexMapCamera : MonoBehaviour
{
    public Bounds ControlBounds;
}
