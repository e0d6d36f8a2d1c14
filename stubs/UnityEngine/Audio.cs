// Plain stand-in for the Unity engine (not rebuilt here): audio as a device that records what it is told to play.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int m_Samples;
        int m_Frequency;

        AudioClip()
        {
        }

        /// <summary>The duration in seconds.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Frequency = frequency;
            return clip;
        }
    }

    /// <summary>
    /// Plays nothing: it keeps its settings, knows whether it would still be playing (from the
    /// unscaled clock, the clip length and the pitch) and records what it was last told to play.
    /// </summary>
    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f;
        float m_Pitch = 1f;
        bool m_Loop;
        bool m_PlayOnAwake = true;
        float m_SpatialBlend;
        float m_MaxDistance = 500f;
        AudioMixerGroup m_OutputAudioMixerGroup;

        bool m_Started;
        bool m_Paused;
        // Unscaled time at which the clip would have started to play from its beginning (while
        // playing), and the position in seconds of the clip (while paused).
        float m_StartedAt;
        float m_PausedAt;

        AudioClip m_LastPlayed;
        AudioClip m_LastOneShot;
        float m_LastOneShotVolume;

        /// <summary>Assigning another clip stops the one playing.</summary>
        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (!ReferenceEquals(value, m_Clip))
                {
                    Stop();
                }
                m_Clip = value;
            }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Math.Max(0f, Math.Min(1f, value)); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = Math.Max(-3f, Math.Min(3f, value)); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>Plays the clip each time the source becomes enabled and active.</summary>
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = Math.Max(0f, Math.Min(1f, value)); }
        }

        public float maxDistance
        {
            get { return m_MaxDistance; }
            set { m_MaxDistance = value; }
        }

        public AudioMixerGroup outputAudioMixerGroup
        {
            get { return m_OutputAudioMixerGroup; }
            set { m_OutputAudioMixerGroup = value; }
        }

        /// <summary>True from Play until Pause, Stop, deactivation, a change of clip, or the end of a
        /// clip that does not loop.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Started || m_Paused || m_Clip == null)
                {
                    return false;
                }
                return m_Loop || Position() < m_Clip.length;
            }
        }

        /// <summary>The clip last started with Play, for the host and the tests.</summary>
        public AudioClip lastPlayed
        {
            get { return m_LastPlayed; }
        }

        /// <summary>The clip last given to PlayOneShot, and its volume scale.</summary>
        public AudioClip lastOneShot
        {
            get { return m_LastOneShot; }
        }

        public float lastOneShotVolume
        {
            get { return m_LastOneShotVolume; }
        }

        /// <summary>Plays the clip from its beginning, or resumes it where Pause left it.</summary>
        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            float from = m_Started && m_Paused ? m_PausedAt : 0f;
            m_Started = true;
            m_Paused = false;
            m_StartedAt = Time.unscaledTime - from / Speed();
            m_LastPlayed = m_Clip;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                m_PausedAt = Position();
                m_Paused = true;
            }
        }

        public void Stop()
        {
            m_Started = false;
            m_Paused = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                return;
            }
            m_LastOneShot = clip;
            m_LastOneShotVolume = volumeScale;
            Host.OneShots.Add(clip);
        }

        float Speed()
        {
            return Math.Max(Math.Abs(m_Pitch), 1e-6f);
        }

        float Position()
        {
            return (Time.unscaledTime - m_StartedAt) * Speed();
        }

        void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
