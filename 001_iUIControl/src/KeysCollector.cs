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
        public int CollectedKeys;
    }

    /// <summary>
    /// Keys collected in this round.
    /// </summary>
    public int CollectedKeys;

    public KeysCollector_SerializationData SerializeData()
    {
        KeysCollector_SerializationData result = new KeysCollector_SerializationData();
        result.CollectedKeys = CollectedKeys;
        return result;
    }

    /// <summary>
    /// Null data is a new round: no keys.
    /// </summary>
    public void DeSerializeData(KeysCollector_SerializationData inputData)
    {
        CollectedKeys = inputData == null ? 0 : inputData.CollectedKeys;
    }
}
