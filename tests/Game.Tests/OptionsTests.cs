/*
 * Changes every option through the options panel, then quits and starts again on the same folder,
 * to check that the settings are saved and applied again. AssertApplied checks the effects
 * directly, not the widgets. The language is set back to English in a finally block because
 * LocalizationManager.Language outlasts the test.
 */
using Assets.SimpleLocalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>The options change what they control and survive a save and a new start.</summary>
    public class OptionsTests
    {
        /// <summary>
        /// With the SFX slider at 0.1, the mixer's SFXVolume must read -20 to three decimals. The
        /// preview placement time must follow the reaction slider's 0.1.
        /// </summary>
        static void AssertApplied()
        {
            MainGameDataController.instance.audioMixer.GetFloat("SFXVolume", out float sfx);
            Assert.Equal(-20f, sfx, 3);
            Assert.True(CursorLockingSystem.sGetCurrentState());
            Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
            Assert.False(ScreenshakeManager.sGetNoShakeMode());
            Assert.Equal(0.1f, BuildingPreview.instance.GetPlacePosTWTime(), 3);
        }

        [Fact]
        public void EachOptionChangesWhatItControlsAndSurvivesANewStart()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                NewGameTests.Start(folder);
                // No-shake mode is on in a new game. After the ScreenShakeToggle is set off,
                // AssertApplied requires it to be off.
                Assert.True(ScreenshakeManager.sGetNoShakeMode());
                string russian = Run("press Escape\nclick OptionsButton\nframes 2\nclick NextLangButton\nclick ConfirmLangButton\n"
                    + "set SfxVolumeSlider 0.1\nset MusicVolumeSlider 0.5\nset CursorLockToggle on\nset ScreenShakeToggle off\nset PreviewReactionSlider 0.1\nset LandscapeToggle off\n"
                    + "enter BuildingItem_Base (House)\nstate");
                Assert.Contains("IlandSeedText: Сид острова: 1001", russian);
                Assert.Contains("BuildingName: Дом", russian);
                Assert.Contains("StashedCardsText: Дом x2", russian);
                // Turning the landscape toggle off must make its input field non-interactable.
                Assert.False(GameObject.Find("LandscapeInput").GetComponent<Selectable>().interactable);
                AssertApplied();

                Run("quit\nclick QuitConfirmButton");
                // Starting on the same folder must keep the language and the applied settings.
                Assert.Contains("IlandSeedText: Сид острова: 1001", NewGameTests.Start(folder));
                AssertApplied();
                string options = Run("press Escape\nclick OptionsButton\nframes 2\nstate");
                // The ambient slider was never touched and still reads 1.00, between the two
                // values that were changed.
                Assert.Contains("SfxVolumeSlider: 0.10\nAmbientVolumeSlider: 1.00\nMusicVolumeSlider: 0.50\nCursorLockToggle: on\nScreenShakeToggle: off", options);
            }
            finally
            {
                // This runs even when an assertion fails, so the language of later tests is not
                // affected.
                LocalizationManager.Language = "English";
            }
        }
    }
}
