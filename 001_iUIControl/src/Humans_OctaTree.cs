using System;
using UnityEngine;

/// <summary>
/// The people walking the island, kept in a spatial tree over the island's area.
/// </summary>
public class Humans_OctaTree : MonoBehaviour
{
    [Serializable]
    public class Serialization_Humans_OctaTree
    {
    }

    /// <summary>
    /// Null clears the pointing target.
    /// </summary>
    public static void sSetDesiredPointingTransform(Transform target)
    {
    }

    public void InitTree(Vector3 origin, float sizeX, float sizeZ)
    {
    }

    public Serialization_Humans_OctaTree SerializeData()
    {
        return null;
    }

    public void DeSerializeData(Serialization_Humans_OctaTree inputData)
    {
    }
}
