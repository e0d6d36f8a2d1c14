/*
 * Plays short interface sounds through one persistent instance that static s* wrappers reach. Each
 * play picks a random clip from an InterfaceAudioItem and fires it as a one-shot on one of three
 * sources. Plain and named sounds go to audioSource. The 3Pitch variants go to audioSource3Pitch.
 * Auto-pitch plays go to audioSourceAutoPitch, whose pitch rises with each play and falls back to
 * 1 in LateUpdate. Named sounds use fixed volume fields, and the toggle sound stays muted for 2.5
 * seconds after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CompleteProject
{
    public class InterfaceAudioPlayer : MonoBehaviour
    {

        /// <summary>
        /// Set by the first instance to wake; later instances leave it unchanged. The static s*
        /// methods read it and do nothing while it is null.
        /// </summary>
        public static InterfaceAudioPlayer instance = null;
        public UnityEngine.AudioSource audioSource;
        public UnityEngine.AudioSource audioSource3Pitch;
        /// <summary>
        /// This is the only source whose pitch this class changes: AffectPitch raises it and every
        /// LateUpdate pulls it back toward 1.
        /// </summary>
        public UnityEngine.AudioSource audioSourceAutoPitch;


        [UnityEngine.Space()]

        public InterfaceAudioItem ButtonClick_AudioItem;
        [UnityEngine.Space()]
        public InterfaceAudioItem ToggleClick_AudioItem;
        /// <summary>
        /// The coroutine started in Awake sets this after 2.5 seconds; until then
        /// PlayToggleClickSound returns without playing.
        /// </summary>
        bool toggleUnLockSound = false; // to avoid sound on start
        [UnityEngine.Space()]
        public InterfaceAudioItem WindowClose_AudioItem;

        [UnityEngine.Space()]
        public InterfaceAudioItem SpentKeys_AudioItem;

        /// <summary>
        /// Pitch ceiling for the auto-pitch source. With 2 here and PitchDecreasingTime 5, pitch
        /// decays at (2-1)/5 = 0.2 per second, so a pitch at the ceiling takes 5 seconds to return
        /// to 1.
        /// </summary>
        public float MaxPitchValue = 2f;
        public float PitchDecreasingTime = 5f;
        public float PitchIncreasingValue = 0.1f;

        /// <summary>
        /// The named Play*Sound methods pass these fields as PlayOneShot's volume scale, while the
        /// generic PlayVariation methods take volumeScale from the caller.
        /// </summary>
        [UnityEngine.Range(0.01f, 1)]
        public float ButtonClick_Volume = 0.5f;
        [UnityEngine.Range(0.01f, 1)]
        public float ToggleClick_Volume = 0.5f;
        [UnityEngine.Range(0.01f, 1)]
        public float WindowClose_Volume = 0.5f;
        [UnityEngine.Range(0.01f, 1)]
        public float SpentKeys_Volume = 0.5f;


        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                // Only the instance that becomes the singleton persists across scene loads and
                // starts the unlock coroutine, so the 2.5-second delay counts from its Awake.
                DontDestroyOnLoad(gameObject);
                // start coroutine
                StartCoroutine(toggleUnLockSound_Coroutine()); // handle toggle sound after 2.5 seconds
            }

        }

        public static void sPlayVariation(InterfaceAudioItem AudioItem, float volumeScale = 1f)
        {
            if (instance == null)
            {
                return;
            }

            instance.PlayVariation(AudioItem, volumeScale);
        }

        public static void sPlayVariationAutoPitch(InterfaceAudioItem AudioItem, float volumeScale = 1f)
        {
            if (instance == null)
            {
                return;
            }

            instance.PlayVariationAutoPitch(AudioItem, volumeScale);
        }


        void AffectPitch()
        {
            // Each auto-pitch play adds PitchIncreasingValue: with 0.1, five quick plays from 1
            // reach 1.5, and Min caps the result at MaxPitchValue.
            audioSourceAutoPitch.pitch = Mathf.Min(MaxPitchValue, audioSourceAutoPitch.pitch + PitchIncreasingValue);
        }

        private void LateUpdate()
        {

            // Linear decay scaled by frame time, so the full span from MaxPitchValue down to 1
            // takes PitchDecreasingTime seconds; at 60 fps that is (2-1)*(0.0167/5) ≈ 0.0033 per
            // frame. Max stops the pitch from going below 1.
            float decreasingValue = (MaxPitchValue - 1) * (Time.deltaTime / PitchDecreasingTime);
            audioSourceAutoPitch.pitch = Mathf.Max(1f, audioSourceAutoPitch.pitch - decreasingValue);

        }

        public void PlayVariation(InterfaceAudioItem AudioItem, float volumeScale = 1f)
        {
            if (AudioItem == null)
            {
                return;
            }

            // A random clip from the item; an item with no clips gives null and nothing plays.
            UnityEngine.AudioClip clip = AudioItem.GetVariation();

            if (clip == null)
            {
                return;
            }

            audioSource.PlayOneShot(clip, volumeScale);
        }

        public void PlayVariationAutoPitch(InterfaceAudioItem AudioItem, float volumeScale = 1f)
        {
            if (AudioItem == null)
            {
                return;
            }

            UnityEngine.AudioClip clip = AudioItem.GetVariation();

            if (clip == null)
            {
                return;
            }

            // Pitch is raised before PlayOneShot, so the new clip starts at the raised pitch.
            AffectPitch();

            audioSourceAutoPitch.PlayOneShot(clip, volumeScale);
        }

        public static void sPlayVariation3Pitch(InterfaceAudioItem AudioItem, float volumeScale = 1f)
        {
            if (instance == null)
            {
                return;
            }

            instance.PlayVariation3Pitch(AudioItem, volumeScale);
        }

        public void PlayVariation3Pitch(InterfaceAudioItem AudioItem, float volumeScale = 1f)
        {
            if (AudioItem == null)
            {
                return;
            }

            UnityEngine.AudioClip clip = AudioItem.GetVariation();

            if (clip == null)
            {
                return;
            }

            // Plays on the separate audioSource3Pitch, whose settings this class never changes.
            audioSource3Pitch.PlayOneShot(clip, volumeScale);
        }

        public static void sPlayButtonClickSound()
        {
            if (instance != null)
            {
                instance.PlayButtonClickSound();

            }
        }

        public void PlayButtonClickSound()
        {
            // A named sound uses its fixed volume field rather than a volume scale from the
            // caller.
            UnityEngine.AudioClip clip = ButtonClick_AudioItem.GetVariation();

            if (clip == null)
            {
                return;
            }

            audioSource.PlayOneShot(clip, ButtonClick_Volume);
        }

        public static void sPlayToggleClickSound()
        {
            if (instance != null)
            {
                instance.PlayToggleClickSound();
            }
        }

        public void PlayToggleClickSound()
        {
            if (!toggleUnLockSound)
            {
                return;
            }

            UnityEngine.AudioClip clip = ToggleClick_AudioItem.GetVariation();


            if (clip == null)
            {
                return;
            }

            audioSource.PlayOneShot(clip, ToggleClick_Volume);
        }
        IEnumerator toggleUnLockSound_Coroutine()
        {
            // WaitForSeconds counts scaled time, so the unlock waits longer while Time.timeScale
            // is below 1 and never arrives while it is 0.
            yield return new WaitForSeconds(2.5f);
            toggleUnLockSound = true;

        }

        public static void sPlayWindowCloseSound()
        {
            if (instance != null)
            {
                instance.PlayWindowCloseSound();

            }
        }

        public void PlayWindowCloseSound()
        {
            UnityEngine.AudioClip clip = WindowClose_AudioItem.GetVariation();

            if (clip == null)
            {
                return;
            }

            audioSource.PlayOneShot(clip, WindowClose_Volume);
        }

        public static void sPlaySpentKeysSound()
        {
            if (instance != null)
            {
                instance.PlaySpentKeysSound();

            }
        }

        public void PlaySpentKeysSound()
        {
            UnityEngine.AudioClip clip = SpentKeys_AudioItem.GetVariation();

            if (clip == null)
            {
                return;
            }

            audioSource.PlayOneShot(clip, SpentKeys_Volume);
        }

    }
}
