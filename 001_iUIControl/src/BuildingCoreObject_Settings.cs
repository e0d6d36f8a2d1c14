using UnityEngine;

/// <summary>
/// Settings of a building core.
/// </summary>
public class BuildingCoreObject_Settings : MonoBehaviour
{
    public enum BuildingCoreType
    {
        None,
        Lightning,
    }
}
