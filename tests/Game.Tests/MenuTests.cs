/*
 * Tests the ESC menu, the help panel and the quit confirmation. Keys and clicks are sent through
 * Run, and the panels listed in the returned state text show which ones are open. The second test
 * checks that clicks meant for building do nothing while the menu is open.
 */
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>The ESC menu, help and the quit confirmation.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Keeps only the text from "panels:" onward, so a panel name that appears elsewhere in the
        /// state cannot match. If the marker is missing, IndexOf gives -1 and Substring throws.
        /// </summary>
        static string Panels(string screen)
        {
            return screen.Substring(screen.IndexOf("panels:"));
        }

        [Fact]
        public void EscapeTogglesTheMenuWhoseButtonsOpenItsPanelsAndQuitAsksFirst()
        {
            Assert.DoesNotContain("EscMenuPanel", Panels(NewGameTests.Start()));
            Assert.Contains("EscMenuPanel, MissionsPanel", Panels(Run("press Escape\nstate")));

            string options = Panels(Run("click OptionsButton\nstate"));
            Assert.Contains("OptionsPanel", options);
            Assert.DoesNotContain("MissionsPanel", options);
            ESC_Controller esc = ESC_Controller.instance;
            // The clicked button's image alpha must equal the controller's ActiveButtonA.
            Assert.Equal(esc.ActiveButtonA, GameObject.Find("OptionsButton").GetComponent<Image>().color.a);
            Assert.DoesNotContain("OptionsPanel", Panels(Run("click OptionsButton\nstate")));

            Assert.DoesNotContain("EscMenuPanel", Panels(Run("press Escape\nstate")));
            Assert.Contains("HelpPanel", Panels(Run("press F1\nstate")));
            Assert.DoesNotContain("HelpPanel", Panels(Run("press F1\nstate")));

            Assert.Contains("QuitPanel", Panels(Run("quit\nstate")));
            // Quitting only opens the confirmation panel. The host is asked to quit only after
            // QuitConfirmButton is clicked, as the save tests show.
            Assert.False(Host.QuitRequested);
        }

        [Fact]
        public void TheMenuLocksTheInGameInput()
        {
            NewGameTests.Start();
            // After two Escape presses during a House preview, nothing is being built and the
            // menu's data object is active.
            Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress Escape\npress Escape");
            Assert.False(Statistics.sIsBuilding());
            Assert.True(ESC_Controller.instance.mainDataObject.activeSelf);

            Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 2");
            // With the menu open, the left click places no building.
            Assert.Empty(InstantiatedBuildingsRootNode.Root().GetComponentsInChildren<BuildingHandlerPoint>());

            // Once Escape closes the menu, a single left click places exactly one building.
            Run("press Escape\npress LeftMouse\nseconds 2");
            Assert.Single(InstantiatedBuildingsRootNode.Root().GetComponentsInChildren<BuildingHandlerPoint>());
        }
    }
}
