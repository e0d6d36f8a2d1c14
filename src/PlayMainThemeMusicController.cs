using UnityEngine;

public class PlayMainThemeMusicController : MonoBehaviour
{

    public AudioClip MainThemeSound;
    // Start is called before the first frame update
    void Awake()
    {
        // PlayListPlayer's earlier execution order must have set instance in its Awake.
        PlayListPlayer.instance.PlayZoneSound_Looped(MainThemeSound);
    }

    void OnDestroy()
    {
        // Destroying this object, for example on scene unload, returns playback to the playlist.
        PlayListPlayer.instance.StopZoneSound();
        
    }
}
