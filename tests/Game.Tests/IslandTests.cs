/*
 * Checks travel between islands through the command script. ThreeBuildings, which HintTests also
 * uses, places a House at 2 2, a Farm at -1 5 and a House at -4 2, enough for the first key and a
 * score of 13. The tests take the boat, use the missions panel to restart, randomize and reset,
 * and end the campaign. They check the screen's island seed, score and level texts, and the
 * per-level data kept in LevelsDB.
 */
using CompleteProject;
using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>Travel to the next island, and the missions panel.</summary>
    public class IslandTests
    {
        /// <summary>
        /// The first House scores 2 and the Farm 5, giving 7. The second House adds 6, giving the
        /// 13 checked below.
        /// </summary>
        public const string ThreeBuildings = "click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 2\n"
            + "click BuildingItem_Base (Farm)\naim -1 5\nframes 3\npress LeftMouse\nseconds 2\n"
            + "click BuildingItem_Base (House)\naim -4 2\nframes 3\npress LeftMouse\nseconds 3";

        static LevelItem_Object Level(int id)
        {
            // The settings of the level with this id, whose Data holds its keys, total score and
            // reached flag.
            return LevelsDB.instance.FindLevelMatch(id).CurSettings;
        }

        [Fact]
        public void TheBoatTakesTheWonKeysToTheNextLevel()
        {
            NewGameTests.Start();
            // No key yet: the boat stays.
            Assert.DoesNotContain("MissionCompletePanel", Run("click BoatButton\nstate"));

            Run(ThreeBuildings);
            string dialogue = Run("click BoatButton\nstate");
            Assert.Contains("MissionCompletePanel", dialogue);
            Assert.Contains("KeysWonText: 1", dialogue);
            // Cancelling keeps the player on the same island with its score.
            string cancelled = Run("click CancelButton\nstate");
            Assert.Contains("Island seed: 1001", cancelled);
            Assert.Contains("ScoreText: 13", cancelled);

            // Accepting moves to the next island, with seed 2002 and a score of 0. Level 1's data
            // keeps its key and its score of 13, and level 2 is marked reached.
            string next = Run("click BoatButton\nclick AcceptButton\nseconds 5\nstate");
            Assert.DoesNotContain("MissionCompletePanel", next);
            Assert.Contains("Island seed: 2002", next);
            Assert.Contains("ScoreText: 0", next);
            Assert.Contains("IlandLevelText: 1", next);
            Assert.Contains("KeysCounter: 1", next);
            Assert.Equal(1, Level(1).Data.Keys);
            Assert.Equal(13, Level(1).Data.TotalScore);
            Assert.True(Level(2).Data.Reached);
            // The reward card of level 1 joins the collection.
            Assert.True(BuildingsCardsController.sIsCardInCollection(Object.FindObjectOfType<Buildings_DB>().BuildableBuildings[3]));
        }

        [Fact]
        public void TheMissionsPanelTravelsToReachedLevelsRestartsRandomizesAndResets()
        {
            NewGameTests.Start();
            // Places one House for a score of 2, leaves building mode and opens the menu.
            Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 2\npress RightMouse\npress Escape");

            // Level 3 is not reached, so clicking it shows its text but leaves the island and its
            // score of 2 as they were.
            string locked = Run("click Level 3\nseconds 5\nstate");
            Assert.Contains("LevelText: 3", locked);
            Assert.Contains("Island seed: 1001", locked);
            Assert.Contains("ScoreText: 2", locked);

            // Level 1 is the current level, so clicking it restarts the island with a score of 0.
            string restarted = Run("click Level 1\nseconds 5\nstate");
            Assert.Contains("LevelText: 1", restarted);
            Assert.DoesNotContain("LevelText: 3", restarted);
            Assert.Contains("Island seed: 1001", restarted);
            Assert.Contains("ScoreText: 0", restarted);

            Run("press Escape\nclick BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 2\npress RightMouse\npress Escape");
            // After another House, the restart button also brings the score back to 0.
            Assert.Contains("ScoreText: 0", Run("click RestartIslandButton\nseconds 5\nstate"));

            string random = Run("click RandomIslandButton\nseconds 5\nstate");
            // A random island gets a different seed.
            Assert.DoesNotContain("Island seed: 1001", random);
            Assert.Equal(-32, LevelsDB.instance.GetCurrentActiveIlandId());

            string reset = Run("click ResetWorldButton\nseconds 5\nstate");
            // Resetting the world goes back to level 1 with a score of 0.
            Assert.Contains("IlandLevelText: 1", reset);
            Assert.Contains("ScoreText: 0", reset);
            Assert.Equal(-1, LevelsDB.instance.GetCurrentActiveIlandId());
        }

        [Fact]
        public void TheLastLevelOfTheCampaignLeadsBackToTheMissionsPanel()
        {
            NewGameTests.Start();
            LevelsDB.sMarkLevelReached(3);
            MainGameDataController.sGoToIlandEvent(3);
            Run("seconds 5");
            // Asking for the next island from level 3 stays on seed 3003. One frame later the menu
            // shows with its missions panel.
            MainGameDataController.sGoToNextIlandEvent();
            string end = Run("frames 1\nstate");
            Assert.Contains("Island seed: 3003", end);
            Assert.Contains("EscMenuPanel, MissionsPanel", end);
        }
    }
}
