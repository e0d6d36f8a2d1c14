/*
 * Song list asset whose GetSong picks the next clip in order or at random, using an index the
 * caller keeps between calls and starts at -1.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class PlayList : ScriptableObject
{
    public bool PlayRandom = false;
    public List<AudioClip> Clips;


    public AudioClip GetSong(ref int songIndex)
    {
        if (Clips == null || Clips.Count == 0)
        {
            return null;
        }
        if (PlayRandom && Clips != null)
        {
            int newSongIndex = Random.Range(0, Clips.Count);

            if (Clips.Count == 1)
            {
                songIndex = newSongIndex;
                return Clips[songIndex];
            }

            // Rerolls until the pick differs from the current song, so no clip plays twice in a
            // row; a starting index of -1 never matches, so the first pick stands.
            while (newSongIndex == songIndex)
            {
                newSongIndex = Random.Range(0, Clips.Count);
            }
            songIndex = newSongIndex;
            return Clips[songIndex];

        }
        // not random
        if (songIndex == -1)
        {
            songIndex = 0;
        } else
        {
            // normal cycling
            songIndex += 1;
            if (songIndex >=Clips.Count)
            {
                songIndex = 0;
            }
        }
        return Clips[songIndex];
    }



}
