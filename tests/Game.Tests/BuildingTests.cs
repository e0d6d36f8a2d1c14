/*
 * Drives the game through text commands and checks the building flow: hovering a card, previewing,
 * rotating, placing and cancelling, plus the biome and road errors. Run is the shared driver,
 * which other test classes bring in with using static. It hands each line of a multi-line script
 * to Script.Execute, all writing into one StringWriter, and returns everything written, so a
 * closing state command makes the text end with the screen after the earlier steps. The checks
 * read that text, the preview's colour and footprint, and the count of free grid cells.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CompleteProject;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Pick a card, preview the building, rotate it, place it or cancel.</summary>
    public class BuildingTests
    {
        public static string Run(string commands)
        {
            StringWriter output = new StringWriter();
            foreach (string line in commands.Split('\n'))
            {
                Script.Execute(line, output);
            }
            return output.ToString();
        }

        /// <summary>The screen after the commands, without the one-shot sounds that they played.</summary>
        public static string Screen(string commands)
        {
            // Drops each stretch of text from "played: " through the next newline; for example
            // "played: Click\nScoreText: 2\n" becomes "ScoreText: 2\n".
            return Regex.Replace(Run(commands), "played: .*\n", string.Empty);
        }

        /// <summary>
        /// Equality with the preview's Green colour; the tests read false as a refused placement.
        /// </summary>
        static bool PreviewIsGreen()
        {
            return BuildingPreview.instance.material.color.Equals(BuildingPreview.instance.Green);
        }

        static int FreeCells()
        {
            // LinearSize counts the free cells: placing the four-cell House below lowers it by 4.
            return Object.FindObjectOfType<BoxGrid>().data.LinearSize;
        }

        [Fact]
        public void TheCardShowsItsInfoAndThePreviewFollowsTheMouse()
        {
            NewGameTests.Start();
            // Hovering the card shows its name and bonus in the info panel, and leaving it hides
            // the panel.
            string hover = Run("enter BuildingItem_Base (House)\nstate");
            Assert.Contains("BuildingName: House", hover);
            Assert.Contains("BuildingBonus: 2", hover);
            Assert.DoesNotContain("BuildingInfoPanel", Run("exit BuildingItem_Base (House)\nstate"));

            // The preview's floating text shows the +2 that placing this House would score.
            string preview = Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\nstate");
            Assert.True(PreviewIsGreen());
            Assert.Contains("FloatingText(Clone): +2", preview);
            // The first building of an island has no road to reach.
            Assert.False(BuildingPreview.instance.RoadPreview.activeSelf);

            BuildingPreview p = BuildingPreview.instance;
            int rotation = p.RotationIndex;
            // One press of the rotate input raises RotationIndex by one, and the preview's
            // footprint becomes the House footprint rotated by that new index.
            Run("press Rotate_Building");
            Assert.Equal(rotation + 1, p.RotationIndex);
            Assert.Equal(BuildingObjectOf("House").GridData.GetRotatedData(rotation + 1).greedUseData, p.currentGridData.greedUseData);

            // Over the sea.
            Run("aim -22 30\nframes 3");
            Assert.False(PreviewIsGreen());
        }

        static BuildingObject BuildingObjectOf(string name)
        {
            // First throws InvalidOperationException when no buildable building has that name.
            return Object.FindObjectOfType<Buildings_DB>().BuildableBuildings.First(b => b.name == name);
        }

        [Fact]
        public void PlacingScoresWhatThePreviewShowedWithReactionsAndARoad()
        {
            NewGameTests.Start();
            int free = FreeCells();
            Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse");
            // Single keeps only the handler point parented to the placed-buildings root, which
            // leaves out the one inside the preview. It throws unless exactly one matches.
            GameObject house = Object.FindObjectsOfType<BuildingHandlerPoint>().Single(b => b.transform.parent == InstantiatedBuildingsRootNode.Root()).gameObject;
            Assert.Equal(LayerMask.NameToLayer("T_Buildings"), house.layer);
            Assert.Equal(free - 4, FreeCells());
            // Three seconds later the score shows the House's 2, and the card count has dropped
            // from 2, as the cancel test shows, to 1.
            string placed = Run("seconds 3\nstate");
            Assert.Contains("ScoreText: 2", placed);
            Assert.Contains("BuildingItem_Base (House)/Card/Count: 1", placed);

            // Another building on the same cells is refused.
            Run("frames 3");
            Assert.False(PreviewIsGreen());

            // The farm beside the house: base 1, the house's reaction 3, and a fifth of that for the
            // road to the house.
            string farm = Run("click BuildingItem_Base (Farm)\naim -1 5\nframes 3\nstate");
            Assert.True(PreviewIsGreen());
            Assert.True(BuildingPreview.instance.RoadPreview.activeSelf);
            Assert.Contains("FloatingText(Clone): 3", farm);
            Assert.Contains("FloatingText(Clone): +5(+1)", farm);
            // Placing the farm adds its 5 to the House's 2, giving 7. Its card was the only one,
            // so no Farm card is left on screen, and a road other than the preview's line is
            // active.
            string after = Run("press LeftMouse\nseconds 3\nstate");
            Assert.Contains("ScoreText: 7", after);
            Assert.DoesNotContain("(Farm)", after);
            Assert.Contains(GameObject.Find("Roads").GetComponentsInChildren<LineRenderer>(), road => road.gameObject.activeSelf && road.gameObject != BuildingPreview.instance.RoadPreview);
        }

        [Fact]
        public void RightMouseOrEscapeCancelsAndKeepsTheCard()
        {
            NewGameTests.Start();
            // Both cancel keys are tried in turn on the same game. Neither places anything, so the
            // second pass starts from the same state: no preview building, building mode off, two
            // House cards and a score of 0.
            foreach (string cancel in new[] { "RightMouse", "Escape" })
            {
                Run("click BuildingItem_Base (House)\naim 2 2\nframes 3");
                Assert.NotNull(BuildingPreview.instance.GetComponentInChildren<BuildingHandlerPoint>());
                string state = Run("press " + cancel + "\nstate");
                Assert.Null(BuildingPreview.instance.GetComponentInChildren<BuildingHandlerPoint>());
                Assert.False(Statistics.sIsBuilding());
                Assert.Contains("BuildingItem_Base (House)/Card/Count: 2", state);
                Assert.Contains("ScoreText: 0", state);
            }
        }

        [Fact]
        public void BiomeAndRoadLocksTurnThePreviewRedAndTellWhy()
        {
            NewGameTests.Start();
            // Marks level 2 reached and travels there, then runs five seconds before any check.
            LevelsDB.sMarkLevelReached(2);
            MainGameDataController.sGoToIlandEvent(2);
            Run("seconds 5");
            UI_BuildingErrorInfo errors = UI_BuildingErrorInfo.instance;

            // A farm on the rocks: not its biome.
            string rocks = Run("click BuildingItem_Base (Farm)\naim -15 15\nframes 3\nstate");
            Assert.False(PreviewIsGreen());
            Assert.Contains("BuildingErrorPanel", rocks);
            Assert.True(errors.BiomeAsterix.activeSelf);
            Assert.DoesNotContain("BuildingErrorPanel", Run("aim 0 3\nframes 3\nstate"));
            Assert.True(PreviewIsGreen());
            Run("press RightMouse");

            // The market must reach a road: alone on the island it cannot.
            UI_BuildingPanelController.instance.PutCardIntoHand(BuildingObjectOf("Market"));
            Run("click BuildingItem_Base (Market)\naim 3 3\nframes 3");
            Assert.False(PreviewIsGreen());
            // Only the road marker shows, not the biome one, so the refusal comes from the road
            // rule alone.
            Assert.True(errors.RoadConnectedAsterix.activeSelf);
            Assert.False(errors.BiomeAsterix.activeSelf);

            // Beside a house, a road reaches it.
            Run("press RightMouse\nclick BuildingItem_Base (House)\naim 0 3\nframes 3\npress LeftMouse\nseconds 2\npress RightMouse\n"
                + "click BuildingItem_Base (Market)\naim 3 3\nframes 3");
            Assert.True(PreviewIsGreen());
            Assert.False(errors.gameObject.activeSelf);
        }
    }
}
