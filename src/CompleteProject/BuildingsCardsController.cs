using System;
using System.Collections.Generic;
using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// The deck: deals cards into the hand and keeps the collection of cards.
    /// </summary>
    public class BuildingsCardsController : MonoBehaviour
    {
        public static BuildingsCardsController instance = null;

        /// <summary>
        /// How many of each card were dealt on this island.
        /// </summary>
        [Serializable]
        public class Serialization_CardsController
        {
            public int[] buildingIDs;
            public int[] dealtCounts;
        }

        /// <summary>
        /// The building IDs the player owns.
        /// </summary>
        [Serializable]
        public class Serialization_CardsController_CollecteableCardsData
        {
            public List<int> buildingIDs = new List<int>();
        }

        public Buildings_DB buildingsDB;
        public UI_BuildingPanelController buildingPanel;
        public UI_HashedBuildingPanelController hashedPanel;

        /// <summary>
        /// The cards owned at the start of a new game.
        /// </summary>
        public List<BuildingObject> StartCollection = new List<BuildingObject>();

        public int CardsInDeal = 5;
        public int CardsToHash = 2;

        GroundColorizator.BiomeDataItem.BiomeData[] IlandBiomes = new GroundColorizator.BiomeDataItem.BiomeData[0];
        Serialization_CardsController_CollecteableCardsData Collection = null;
        Dictionary<int, int> DealtCounts = new Dictionary<int, int>();

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        public static bool sIsCardInCollection(BuildingObject building)
        {
            if (instance == null || instance.Collection == null)
            {
                return false;
            }
            return instance.Collection.buildingIDs.Contains(building.BuildingID);
        }

        public static void sAddCardToCollection(BuildingObject building)
        {
            if (instance == null || instance.Collection == null)
            {
                return;
            }
            if (!instance.Collection.buildingIDs.Contains(building.BuildingID))
            {
                instance.Collection.buildingIDs.Add(building.BuildingID);
            }
        }

        public void UpdateCardsAfterTerrainGeneration(GroundColorizator.BiomeDataItem.BiomeData[] worldBiomes)
        {
            IlandBiomes = worldBiomes;
        }

        /// <summary>
        /// A new hand; with alsoHash true, also the cards stashed for the next deal.
        /// </summary>
        public void DealCards(bool alsoHash)
        {
            DealIntoHand(CardsInDeal, false);
            if (alsoHash)
            {
                DealIntoHand(CardsToHash, true);
            }
        }

        /// <summary>
        /// Into the hand, or held back in the stash for the next deal.
        /// </summary>
        void DealIntoHand(int count, bool toHash)
        {
            for (int i = 0; i < count; i++)
            {
                List<BuildingObject> candidates = GetDealCandidates();
                if (candidates.Count == 0)
                {
                    return;
                }
                BuildingObject card = candidates[UnityEngine.Random.Range(0, candidates.Count)];

                int dealt;
                DealtCounts.TryGetValue(card.BuildingID, out dealt);
                DealtCounts[card.BuildingID] = dealt + 1;

                if (toHash)
                {
                    hashedPanel.HashCard(card);
                }
                else
                {
                    buildingPanel.PutCardIntoHand(card);
                }
                card.DoTriggerReceived();
            }
        }

        /// <summary>
        /// Buildings open at the current level, allowed in the hand, matching the island's biomes,
        /// under their limit for this island and owned (unless the island ignores the collection).
        /// </summary>
        List<BuildingObject> GetDealCandidates()
        {
            List<BuildingObject> result = new List<BuildingObject>();
            // score.Level counts from 0, AvailableFromLevel from 1.
            int level = MainGameDataController.sGetCurLevel() + 1;
            bool collectionFree = MainGameDataController.sIsCollectionFreeMode();

            for (int i = 0; i < buildingsDB.BuildableBuildings.Count; i++)
            {
                BuildingObject building = buildingsDB.BuildableBuildings[i];
                if (building.AvailableFromLevel > level || building.IsCantBeInHand)
                {
                    continue;
                }
                if (!building.HasMatchBiomes(IlandBiomes))
                {
                    continue;
                }
                if (building.MaximumCountInOneGame != -1)
                {
                    int dealt;
                    DealtCounts.TryGetValue(building.BuildingID, out dealt);
                    if (dealt >= building.MaximumCountInOneGame)
                    {
                        continue;
                    }
                }
                if (!collectionFree && !Collection.buildingIDs.Contains(building.BuildingID))
                {
                    continue;
                }
                result.Add(building);
            }
            return result;
        }

        public Serialization_CardsController SerializeData()
        {
            Serialization_CardsController result = new Serialization_CardsController();
            result.buildingIDs = new int[DealtCounts.Count];
            result.dealtCounts = new int[DealtCounts.Count];
            int i = 0;
            foreach (KeyValuePair<int, int> pair in DealtCounts)
            {
                result.buildingIDs[i] = pair.Key;
                result.dealtCounts[i] = pair.Value;
                i++;
            }
            return result;
        }

        /// <summary>
        /// Empties the hand (the panel restores saved cards next). Null data is a new island: the
        /// deck is reset and the first hand dealt.
        /// </summary>
        public void DeSerializeData(Serialization_CardsController inputData)
        {
            buildingPanel.ResetAllCardsInHand();
            DealtCounts.Clear();

            if (inputData == null)
            {
                hashedPanel.DeSerializeData(new UI_HashedBuildingPanelController.Serialization_HashedBuildingPanel { buildingIDs = new int[0], counts = new int[0] });
                DealCards(true);
                return;
            }

            for (int i = 0; i < inputData.buildingIDs.Length; i++)
            {
                DealtCounts[inputData.buildingIDs[i]] = inputData.dealtCounts[i];
            }
        }

        public Serialization_CardsController_CollecteableCardsData SerializeCollectionData()
        {
            return Collection;
        }

        /// <summary>
        /// Null data: the collection of this session is kept, or made from StartCollection on a new
        /// game, and handed back through the ref so the game data holds it.
        /// </summary>
        public void DeSerializeCollectionData(ref Serialization_CardsController_CollecteableCardsData inputData)
        {
            if (inputData == null)
            {
                if (Collection == null)
                {
                    Collection = new Serialization_CardsController_CollecteableCardsData();
                    for (int i = 0; i < StartCollection.Count; i++)
                    {
                        if (!Collection.buildingIDs.Contains(StartCollection[i].BuildingID))
                        {
                            Collection.buildingIDs.Add(StartCollection[i].BuildingID);
                        }
                    }
                }
                inputData = Collection;
            }
            else
            {
                Collection = inputData;
            }
        }
    }
}
