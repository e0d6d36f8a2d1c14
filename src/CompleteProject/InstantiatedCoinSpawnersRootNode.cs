using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// Scene parent for the coin spawners.
    /// </summary>
    public class InstantiatedCoinSpawnersRootNode : MonoBehaviour
    {
        public static InstantiatedCoinSpawnersRootNode instance = null;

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

        public static void sClearAllChilds()
        {
            if (instance == null) return;
            foreach (Transform child in instance.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
