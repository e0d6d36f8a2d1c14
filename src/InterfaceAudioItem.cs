/*
 * Holds the clips for one interface sound and returns a random one, or null when none are set.
 */
using UnityEngine;

[CreateAssetMenu()]
public class InterfaceAudioItem : ScriptableObject
{
    public UnityEngine.AudioClip[] ClipAudioVariations;

    public UnityEngine.AudioClip GetVariation()
    {
        if (ClipAudioVariations == null || ClipAudioVariations.Length == 0)
        {
            return null;
        }

        return ClipAudioVariations[UnityEngine.Random.Range(0, ClipAudioVariations.Length)];
    }


}
