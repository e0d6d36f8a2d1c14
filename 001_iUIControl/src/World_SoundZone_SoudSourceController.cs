using UnityEngine;

/// <summary>
/// On a world sound object: whether its height is locked, and its base position.
/// </summary>
public class World_SoundZone_SoudSourceController : MonoBehaviour
{
    public bool IsLocked;

    public void AssignBasePositionNow()
    {
    }
}
