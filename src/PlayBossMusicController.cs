/*
 * Starts looped boss music through the shared playlist player while Target is within 10 units of
 * this object, and stops it once when Target leaves that range.
 */
using UnityEngine;

public class PlayBossMusicController : MonoBehaviour
{
    public GameObject Target;
    public AudioClip BossMusic;
    bool stopRequest = false;

    // Update is called once per frame
    public void Update()
    {
        if (Vector3.Distance(Target.transform.position, gameObject.transform.position) < 10f)
        {
            PlayListPlayer.instance.PlayZoneSound_Looped(BossMusic);
            stopRequest = true;
        }
        else if(stopRequest)
        {
            PlayListPlayer.instance.StopZoneSound();
            stopRequest = false;

        }
    }
}
