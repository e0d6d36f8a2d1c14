using System;
using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// The deck: deals cards into the hand and keeps the collection of cards.
    /// </summary>
    public class BuildingsCardsController : MonoBehaviour
    {
        [Serializable]
        public class Serialization_CardsController
        {
        }

        [Serializable]
        public class Serialization_CardsController_CollecteableCardsData
        {
        }

        public static bool sIsCardInCollection(BuildingObject building)
        {
            return false;
        }

        public void UpdateCardsAfterTerrainGeneration(GroundColorizator.BiomeDataItem.BiomeData[] worldBiomes)
        {
        }

        public void DealCards(bool state)
        {
        }

        public Serialization_CardsController SerializeData()
        {
            return null;
        }

        public void DeSerializeData(Serialization_CardsController inputData)
        {
        }

        public Serialization_CardsController_CollecteableCardsData SerializeCollectionData()
        {
            return null;
        }

        public void DeSerializeCollectionData(ref Serialization_CardsController_CollecteableCardsData inputData)
        {
        }
    }
}
