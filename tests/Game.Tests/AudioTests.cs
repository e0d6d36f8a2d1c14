/*
 * Plays scripted sessions through BuildingTests.Run on a new game and checks music and interface
 * sounds by reading the static PlayListPlayer and InterfaceAudioPlayer instances: the current
 * clip, its volume and loop flag, the last one-shot clip of each source, and the auto-pitch. One
 * test drives a PlayList on its own with three generated clips. Another checks that a world sound
 * source follows the camera's height unless it is locked.
 */
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>Music and interface sounds.</summary>
    public class AudioTests
    {
        [Fact]
        public void ThePlaylistPlaysOnAndZoneMusicTakesOverAndGivesBack()
        {
            NewGameTests.Start();
            Assert.Contains("playing: Song1 volume 1.00", Run("state"));
            PlayListPlayer player = PlayListPlayer.instance;
            // Twenty seconds in, the player is expected to be on the playlist's second song.
            Run("seconds 20");
            Assert.Equal("Song2", player.curAudio.clip.name);

            // The camera is panned to the boss: the song fades out and the boss theme loops.
            Run("axis Horizontal -1 15\naxis Vertical -1 15\nseconds 3");
            Assert.Contains("playing: BossTheme volume 1.00 loop", Run("state"));
            Assert.True(player.curAudio.loop && player.curAudio.isPlaying);

            // Panning back resumes the song the playlist had reached, Song2 rather than Song1, at
            // full volume.
            Run("axis Horizontal 1 15\naxis Vertical 1 15\nseconds 3");
            Assert.Equal("Song2", player.curAudio.clip.name);
            Assert.True(player.curAudio.isPlaying);
            Assert.Equal(1f, player.curAudio.volume, 3);
        }

        [Fact]
        public void InterfaceSoundsPlayAndTheAutoPitchRisesThenFalls()
        {
            NewGameTests.Start();
            InterfaceAudioPlayer sounds = InterfaceAudioPlayer.instance;
            // Picks the House card, aims at grid 2 2, lets three frames pass and places it. The
            // build sound goes to the plain source, and the coin sound two seconds later goes to
            // the auto-pitch source.
            Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nframes 1");
            Assert.Equal("BuildingBuild", sounds.audioSource.lastOneShot.name);
            Run("seconds 2");
            Assert.Equal("CoinPositive", sounds.audioSourceAutoPitch.lastOneShot.name);

            // Fifteen coin sounds in a row must drive the pitch up to its cap, MaxPitchValue. Six
            // quiet seconds must then bring it back to 1.
            for (int i = 0; i < 15; i++)
            {
                Statistics.sPlayCoinSound(true, false);
            }
            Assert.Equal(sounds.MaxPitchValue, sounds.audioSourceAutoPitch.pitch, 3);
            Run("seconds 6");
            Assert.Equal(1f, sounds.audioSourceAutoPitch.pitch, 3);

            // The button click and the toggle each leave their own clip as the plain source's last
            // one-shot.
            Run("press Escape\npress Escape\nclick OptionsButton");
            Assert.Equal("ButtonClick", sounds.audioSource.lastOneShot.name);
            Run("set ScreenShakeToggle off");
            Assert.Equal("ToggleClick", sounds.audioSource.lastOneShot.name);
        }

        [Fact]
        public void ARandomPlaylistNeverRepeatsASongAndAnOrderedOneWraps()
        {
            PlayList list = ScriptableObject.CreateInstance<PlayList>();
            list.Clips = new List<AudioClip> { AudioClip.Create("A", 10, 1, 10, false), AudioClip.Create("B", 10, 1, 10, false), AudioClip.Create("C", 10, 1, 10, false) };
            // Starting from -1, ordered GetSong calls set index to 0, 1 and 2, then wrap to 0,
            // giving A, B, C, A.
            int index = -1;
            Assert.Equal(new[] { "A", "B", "C", "A" }, Enumerable.Range(0, 4).Select(i => list.GetSong(ref index).name));
            list.PlayRandom = true;
            // last starts at 0, the index left by the fourth call. In random mode each of the
            // twenty draws must land on a different index from the one before, so no song plays
            // twice in a row.
            int last = index;
            for (int i = 0; i < 20; i++)
            {
                list.GetSong(ref index);
                Assert.NotEqual(last, index);
                last = index;
            }
        }

        [Fact]
        public void AWorldSoundKeepsItsPlaceAndFollowsTheListenerHeightUnlessLocked()
        {
            NewGameTests.Start();
            World_SoundZone_SoudSourceController[] sounds = Object.FindObjectsOfType<World_SoundZone_SoudSourceController>();
            Assert.NotEmpty(sounds);
            World_SoundZone_SoudSourceController sound = sounds[0];
            Vector3 place = sound.transform.position;
            // The camera rises by 7. After one frame the sound keeps its x and z but takes the
            // camera's new height.
            Camera.main.transform.position += new Vector3(5f, 7f, 0f);
            Run("frames 1");
            Assert.Equal(new Vector3(place.x, Camera.main.transform.position.y, place.z), sound.transform.position);
            // Once locked and given y = 3 as its base position, the sound stays at 3 although the
            // camera is still raised.
            sound.IsLocked = true;
            sound.transform.position = new Vector3(place.x, 3f, place.z);
            sound.AssignBasePositionNow();
            Run("frames 1");
            Assert.Equal(3f, sound.transform.position.y);
        }
    }
}
