using UnityEngine;

/// <summary>
/// On a world sound object: the source stays at its base position and, unless its height is
/// locked, follows the listener's height, so the sound is heard by its place on the map.
/// </summary>
public class World_SoundZone_SoudSourceController : MonoBehaviour
{
    public bool IsLocked;

    Vector3 BasePosition;

    public void AssignBasePositionNow()
    {
        BasePosition = transform.position;
    }

    void LateUpdate()
    {
        Vector3 position = BasePosition;
        if (!IsLocked && Camera.main != null)
        {
            position.y = Camera.main.transform.position.y;
        }
        transform.position = position;
    }
}
