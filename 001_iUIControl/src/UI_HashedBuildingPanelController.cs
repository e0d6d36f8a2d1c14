using System;
using UnityEngine;

/// <summary>
/// Cards stashed for the next deal, moved into the hand at the next level.
/// </summary>
public class UI_HashedBuildingPanelController : MonoBehaviour
{
    [Serializable]
    public class Serialization_HashedBuildingPanel
    {
    }

    public Serialization_HashedBuildingPanel SerializeData()
    {
        return null;
    }

    public void DeSerializeData(Serialization_HashedBuildingPanel inputData)
    {
    }

    public void MoveHashedCardsIntoHandNow()
    {
    }
}
