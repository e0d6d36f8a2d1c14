using System;
using UnityEngine;

/// <summary>
/// The missions list: every island level and which one is active. Id -1 is the free world and
/// -32 the random island.
/// </summary>
public class LevelsDB : MonoBehaviour
{
    [Serializable]
    public class Serialization_LevelsDB
    {
    }

    public int GetCurrentActiveIlandId()
    {
        return 0;
    }

    /// <summary>
    /// Null if no level has that id.
    /// </summary>
    public subUI_LevelItem_Mirror FindLevelMatch(int id)
    {
        return null;
    }

    public void ActivateSelectionOverlay(int id)
    {
    }

    public Serialization_LevelsDB SerializeData()
    {
        return null;
    }

    public void DeSerializeData(Serialization_LevelsDB inputData)
    {
    }
}
