using System.Collections.Generic;
using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// Every building that can be built, in card order.
    /// </summary>
    public class Buildings_DB : MonoBehaviour
    {
        public List<BuildingObject> BuildableBuildings = new List<BuildingObject>();

        /// <summary>
        /// Null if no building has that id.
        /// </summary>
        public BuildingObject GetBuildingByID(int id)
        {
            for (int i = 0; i < BuildableBuildings.Count; i++)
            {
                if (BuildableBuildings[i].BuildingID == id)
                {
                    return BuildableBuildings[i];
                }
            }
            return null;
        }
    }
}
