using System;
using UnityEngine;

/// <summary>
/// The keys earned on the current island.
/// </summary>
public class KeysCollector : MonoBehaviour
{
    [Serializable]
    public class KeysCollector_SerializationData
    {
    }

    public KeysCollector_SerializationData SerializeData()
    {
        return null;
    }

    public void DeSerializeData(KeysCollector_SerializationData inputData)
    {
    }
}
