// Replacement for Unity's Standard Assets water (not available here), written from its callers: the water's material holder.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour
    {
        public Material sharedMaterial;
    }
}
