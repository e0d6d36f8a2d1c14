using UnityEngine;

namespace CompleteProject
{
    /// <summary>
    /// Scene parent for the pooled coins. Its Awake at -1999 runs before the poolers at -1998, so
    /// Root is set when they fill their pools.
    /// </summary>
    [DefaultExecutionOrder(-1999)]
    public class InstantiatedCoinsRootNode : MonoBehaviour
    {
        public static InstantiatedCoinsRootNode instance = null;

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
    }
}
