using UnityEngine;

/// <summary>
/// Settings of a building core: its type, the points it has gathered, and its marks, shown while a
/// building of its type is previewed and while the preview is within its reach.
/// </summary>
public class BuildingCoreObject_Settings : MonoBehaviour
{
    public enum BuildingCoreType
    {
        None,
        Lightning,
    }

    public BuildingCoreType CoreType = BuildingCoreType.Lightning;
    public int Points;
    public GameObject Highlight;
    public GameObject InReach;
}
