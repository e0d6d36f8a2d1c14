// Replacement for Unity's Standard Assets water (not available here), written from its callers: base of the wave displacement.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class Displace : MonoBehaviour
    {
        /// <summary>
        /// Nothing to switch here: there is no shader. GerstnerDisplace hides it and calls it.
        /// </summary>
        public void Awake()
        {
        }
    }
}
