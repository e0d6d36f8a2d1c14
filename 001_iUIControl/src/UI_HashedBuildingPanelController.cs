using System;
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;

/// <summary>
/// Cards stashed for the next deal, moved into the hand at the next level.
/// </summary>
public class UI_HashedBuildingPanelController : MonoBehaviour
{
    public static UI_HashedBuildingPanelController instance = null;

    [Serializable]
    public class Serialization_HashedBuildingPanel
    {
        public int[] buildingIDs;
        public int[] counts;
    }

    public Buildings_DB buildingsDB;

    /// <summary>
    /// The stashed buildings and how many of each, in the same order.
    /// </summary>
    List<BuildingObject> HashedBuildings = new List<BuildingObject>();
    List<int> HashedCounts = new List<int>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public Serialization_HashedBuildingPanel SerializeData()
    {
        Serialization_HashedBuildingPanel result = new Serialization_HashedBuildingPanel();
        result.buildingIDs = new int[HashedBuildings.Count];
        result.counts = new int[HashedBuildings.Count];
        for (int i = 0; i < HashedBuildings.Count; i++)
        {
            result.buildingIDs[i] = HashedBuildings[i].BuildingID;
            result.counts[i] = HashedCounts[i];
        }
        return result;
    }

    /// <summary>
    /// Null data leaves the stash empty. Unknown IDs are skipped.
    /// </summary>
    public void DeSerializeData(Serialization_HashedBuildingPanel inputData)
    {
        HashedBuildings.Clear();
        HashedCounts.Clear();
        if (inputData == null)
        {
            return;
        }
        for (int i = 0; i < inputData.buildingIDs.Length; i++)
        {
            BuildingObject building = buildingsDB.GetBuildingByID(inputData.buildingIDs[i]);
            if (building != null)
            {
                HashedBuildings.Add(building);
                HashedCounts.Add(inputData.counts[i]);
            }
        }
    }

    public void MoveHashedCardsIntoHandNow()
    {
    }
}
