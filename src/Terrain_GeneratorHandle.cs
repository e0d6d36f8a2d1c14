using UnityEngine;

/// <summary>
/// Added to each generated plateau: its biome index and whether a sound is already assigned.
/// </summary>
public class Terrain_GeneratorHandle : MonoBehaviour
{
    public int BiomeIndex;
    public bool SoundAlreadyAssigned;

    public void SetIndex(int index)
    {
        BiomeIndex = index;
    }
}
