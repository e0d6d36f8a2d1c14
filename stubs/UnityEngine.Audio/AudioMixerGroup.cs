// Plain stand-in for the Unity engine (not rebuilt here): a mixer group that an AudioSource plays into.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
