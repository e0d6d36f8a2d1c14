/*
 * Caches the water material shared through the sibling WaterBase component and lets callers write
 * a wave-speed value into it.
 */
using System;

using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(WaterBase))]
    public class GerstnerDisplace : Displace
    {
        private WaterBase wb;
        private Material sharedWaterMaterial;
        public Color BaseWaterColor;
        public Color FrosenWaterColor;
        [Range(0f, 1f)]
        public float WavesSpeedModifier = 1f;
        
        public void Awake()
        {
            base.Awake();
            wb = GetComponent<WaterBase>();
            // Cached once here, so SetWaterState must run after Awake.
            sharedWaterMaterial = wb.sharedMaterial;
        }

        public void SetWaterState(float state)
        {
            // Changes the shared material, so every renderer using it sees the new value.
            sharedWaterMaterial.SetFloat("_WavesSpeedModifier", state);
        }
    }
}
