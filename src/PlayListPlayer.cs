/*
 * Persistent music player that switches between playlist songs and a looped zone track by fading
 * the volume of curAudio with a tween and acting in the fade's finish callback. A fade-out started
 * by curAudioLogOut_nextPL ends in OnSetCurSongVolumeFinishedDown, which loads the next song or
 * restores a parked source and fades it in. A fade-out started by curAudioLogOut_nextZoneSound
 * parks the playlist source in tmpAudio and fades in inZoneAudio. The Requested flags stop
 * repeated zone start and stop calls from stacking fades.
 */
using DuloGames.UI.Tweens;
using UnityEngine;

[DefaultExecutionOrder(-10)]
public class PlayListPlayer : MonoBehaviour
{

    public static PlayListPlayer instance = null;

    public UnityEngine.Audio.AudioMixerGroup _mixerGroup;

    public UnityEngine.AudioSource curAudio;
    public UnityEngine.AudioSource tmpAudio;

    public UnityEngine.AudioSource inZoneAudio;


    public PlayList PlayedPL;

    public float EasingTime = 0.8f;

    TimeWrapper songEndTimer = new TimeWrapper();

    /// <summary>
    /// Update counts this down by frame time before it starts checking for the end of a song.
    /// </summary>
    float timeToStart = 2f;
    public int CurrentPlayedSong = -1;

    public bool ZoneSoundRequested = false;
    /// <summary>
    /// Starts true, so StopZoneSound is ignored until the first fade-down has run and cleared it;
    /// that fade-down also empties inZoneAudio.clip.
    /// </summary>
    public bool StopZoneSoundRequested = true;

    // Tween controller

    readonly TweenRunner<FloatTween> m_FloatTweenRunner;

    protected PlayListPlayer()
    {
        if (this.m_FloatTweenRunner == null)
            this.m_FloatTweenRunner = new TweenRunner<FloatTween>();

        this.m_FloatTweenRunner.Init(this);
    }

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // create two player
            UnityEngine.AudioSource audio = gameObject.AddComponent<UnityEngine.AudioSource>();
            audio.playOnAwake = false;
            audio.spatialBlend = 0;
            audio.outputAudioMixerGroup = _mixerGroup;
            curAudio = audio;


            audio = gameObject.AddComponent<UnityEngine.AudioSource>();
            audio.playOnAwake = false;
            audio.spatialBlend = 0;
            audio.outputAudioMixerGroup = _mixerGroup;
            audio.loop = true;
            inZoneAudio = audio; 

            DontDestroyOnLoad(gameObject);

        }
        else
        {
            if (instance != this)
            {
                // A second player in a later scene removes itself, so the persisted one keeps
                // playing.
                Destroy(gameObject);
            }
        }

    }

    public void Update()
    {
        if (timeToStart < 0)
        {

            // A looping source such as the zone track skips the end-of-song check; &&
            // short-circuits, so the timer is not queried then.
            if (!curAudio.loop && songEndTimer.deltaTimeFireOnce())
            {
                curAudioLogOut_nextPL();
            }
        }
        else
        {
            timeToStart -= Time.deltaTime;
        }
    }

    public void Play_PlayList(PlayList PL)
    {
        if (PlayedPL == PL) return;  // already playing
        PlayedPL = PL; // play next
        CurrentPlayedSong = -1; // a new playlist starts from its first song
        curAudioLogOut_nextPL();
    }

    // CurAudio goes out, tmpPlayed comes in !!!!!!!!!!!!!!!!!!!!
    // mirror action


    public void curAudioLogIn()
    {
        // Start the tween
        this.m_FloatTweenRunner.StopTween();
        curAudio.volume = 0;
        curAudio.Play();
        FloatTween tween = new FloatTween { duration = this.EasingTime, startFloat = 0f, targetFloat = 1f };

        tween.AddOnChangedCallback(SetCurSongVolume);
        tween.AddOnFinishCallback(this.OnSetCurSongVolumeFinished);

        // Unscaled time lets fades finish even while Time.timeScale is 0.
        tween.ignoreTimeScale = true;
        this.m_FloatTweenRunner.StartTween(tween);
    }

    public void curAudioLogOut_nextPL()
    {
        this.m_FloatTweenRunner.StopTween();
        // Starting from the current volume means a fade-in cut short by StopTween fades out from
        // where it stopped, without a jump.
        FloatTween tween = new FloatTween { duration = this.EasingTime, startFloat = curAudio.volume, targetFloat = 0f };

        tween.AddOnChangedCallback(SetCurSongVolume);
        tween.AddOnFinishCallback(this.OnSetCurSongVolumeFinishedDown);

        tween.ignoreTimeScale = true;
        this.m_FloatTweenRunner.StartTween(tween);
    }

    public void curAudioLogOut_nextZoneSound()
    {
        this.m_FloatTweenRunner.StopTween();
        FloatTween tween = new FloatTween { duration = this.EasingTime, startFloat = curAudio.volume, targetFloat = 0f };

        tween.AddOnChangedCallback(SetCurSongVolume);
        tween.AddOnFinishCallback(this.OnSetCurSongVolumeFinishedDown_NextZoneSound);

        tween.ignoreTimeScale = true;
        this.m_FloatTweenRunner.StartTween(tween);
    }

    protected virtual void OnSetCurSongVolumeFinished()
    {

    }

    protected virtual void OnSetCurSongVolumeFinishedDown()
    {
        bool swap = false;

        if (tmpAudio != null)
        {
            // On return from a zone track, the parked playlist source becomes current again and
            // keeps its clip, so no new song is loaded.
            curAudio = tmpAudio;
            tmpAudio = null;
            swap = true;
        }

        if (PlayedPL != null)
        {
            if (!swap)
            {
                LoadNextSound(PlayedPL.GetSong(ref CurrentPlayedSong));
            } 
            curAudioLogIn();
        }

        if (StopZoneSoundRequested)
        {
            inZoneAudio.clip = null;
            StopZoneSoundRequested = false;
            ZoneSoundRequested = false;
        }
    }
    protected virtual void OnSetCurSongVolumeFinishedDown_NextZoneSound()
    {
        // The playlist source is paused and parked in tmpAudio for OnSetCurSongVolumeFinishedDown
        // to restore, and the fade-in then drives inZoneAudio.
        curAudio.Pause();
        tmpAudio = curAudio;

        curAudio = inZoneAudio;

        curAudioLogIn();
        ZoneSoundRequested = false;
    }

    protected void SetCurSongVolume(float volume)
    {
        curAudio.volume = volume;
    }


    void LoadNextSound(AudioClip nextAudioClip)
    {
        // Fires 0.5 s before the clip ends so the fade-out starts early; a 180 s clip fires at
        // 179.5 s, and Max holds clips shorter than 0.5 s at 0.
        songEndTimer.timeToEvent = Mathf.Max(0, nextAudioClip.length - 0.5f);
        songEndTimer.Reset();
        curAudio.clip = nextAudioClip;
    }

    public void PlayZoneSound_Looped(AudioClip nextAudioClip)
    {
        // Acts only when no zone clip is set, and the flag also rejects a second request made
        // before the fade-out finishes, such as a call every frame.
        if (inZoneAudio.clip == null)
        {
            if (ZoneSoundRequested) return;

            ZoneSoundRequested = true;
            inZoneAudio.clip = nextAudioClip;
            curAudioLogOut_nextZoneSound();

        }

    }
    public void StopZoneSound()
    { 
        if (StopZoneSoundRequested) return;
        StopZoneSoundRequested = true;
        curAudioLogOut_nextPL();
    }

}
