using System;
using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// Scene parent for the placed buildings.
    /// </summary>
    public class InstantiatedBuildingsRootNode : MonoBehaviour
    {
        public static InstantiatedBuildingsRootNode instance = null;

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Null while no instance is awake.
        /// </summary>
        public static Transform Root()
        {
            if (instance == null)
            {
                return null;
            }
            return instance.transform;
        }

        [Serializable]
        public class Serialization_BuildingsRoot
        {
        }

        public static void sClearAllChilds()
        {
        }

        public Serialization_BuildingsRoot SerializeData()
        {
            return null;
        }

        public static void DeSerializeData(Serialization_BuildingsRoot inputData, Buildings_DB buildingsDB, BoxGrid grid)
        {
        }
    }
}
