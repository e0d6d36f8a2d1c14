/*
 * Keeps a stash of building cards as two parallel lists, building and count, in the order each
 * building was first stashed. HashCard adds one card, SerializeData and DeSerializeData convert
 * the stash to and from parallel arrays of ids and counts, and MoveHashedCardsIntoHandNow gives
 * every stashed card to the building panel and empties the stash. The summary text is rebuilt
 * after each change and whenever the localization changes.
 */
using System;
using System.Collections.Generic;
using CompleteProject;
using TMPro;
using UnityEngine;

/// <summary>
/// Cards stashed for the next deal, moved into the hand at the next level.
/// </summary>
public class UI_HashedBuildingPanelController : MonoBehaviour
{
    public static UI_HashedBuildingPanelController instance = null;

    /// <summary>
    /// The two arrays are parallel: counts[i] belongs to buildingIDs[i].
    /// </summary>
    [Serializable]
    public class Serialization_HashedBuildingPanel
    {
        public int[] buildingIDs;
        public int[] counts;
    }

    public Buildings_DB buildingsDB;
    public UI_BuildingPanelController buildingPanel;
    public TextMeshProUGUI HashedCardsText;

    /// <summary>
    /// The stashed buildings and how many of each, in the same order.
    /// </summary>
    List<BuildingObject> HashedBuildings = new List<BuildingObject>();
    /// <summary>
    /// Each entry lines up with the building at the same index; entries are added and removed only
    /// in pairs.
    /// </summary>
    List<int> HashedCounts = new List<int>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Subscribed only by the first instance, so the names in the text follow the current
            // language.
            Assets.SimpleLocalization.LocalizationManager.PostLocalizationChanged += UpdateText;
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
    /// Null data (a new island) keeps the stash that the new deal made. Unknown IDs are skipped.
    /// </summary>
    public void DeSerializeData(Serialization_HashedBuildingPanel inputData)
    {
        if (inputData == null)
        {
            return;
        }
        HashedBuildings.Clear();
        HashedCounts.Clear();
        // counts is read at the same index as buildingIDs, so it must be at least as long.
        for (int i = 0; i < inputData.buildingIDs.Length; i++)
        {
            BuildingObject building = buildingsDB.GetBuildingByID(inputData.buildingIDs[i]);
            // An unknown ID drops its count too, which keeps the two lists aligned.
            if (building != null)
            {
                HashedBuildings.Add(building);
                HashedCounts.Add(inputData.counts[i]);
            }
        }
        UpdateText();
    }

    public void HashCard(BuildingObject building)
    {
        // Stashing A, B, A gives buildings [A, B] with counts [2, 1] and the text "A x2, B x1".
        int index = HashedBuildings.IndexOf(building);
        if (index < 0)
        {
            HashedBuildings.Add(building);
            HashedCounts.Add(1);
        }
        else
        {
            HashedCounts[index]++;
        }
        UpdateText();
    }

    void UpdateText()
    {
        List<string> cards = new List<string>();
        for (int i = 0; i < HashedBuildings.Count; i++)
        {
            cards.Add(HashedBuildings[i].GetNameLang() + " x" + HashedCounts[i]);
        }
        // An empty stash gives empty text.
        HashedCardsText.text = string.Join(", ", cards);
    }

    /// <summary>
    /// The stashed cards join the hand; cards new to the hand fade in.
    /// </summary>
    public void MoveHashedCardsIntoHandNow()
    {
        for (int i = 0; i < HashedBuildings.Count; i++)
        {
            // Each building gets one pre and post step with the movement time from the transform
            // root, then one PutCardIntoHand per stashed copy.
            buildingPanel.PreHashBuilding(HashedBuildings[i]);
            buildingPanel.PostHashBuilding(HashedBuildings[i], UI_HashedCardsTransformRootController.instance.HashedCardMovementTime);
            for (int c = 0; c < HashedCounts[i]; c++)
            {
                buildingPanel.PutCardIntoHand(HashedBuildings[i]);
            }
        }
        // Emptied only after every card has been handed over.
        HashedBuildings.Clear();
        HashedCounts.Clear();
        UpdateText();
    }
}
