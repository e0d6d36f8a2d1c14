/*
 * Covers game progression: levelling up with a new deal, undoing only the last building, losing
 * when the hand runs out below the next level, and the level-10 achievement. Scores are raised
 * either by placing buildings with scripted input or directly through
 * MainGameDataController.sAddScore. The hand size is read back from the state text.
 */
using System.Linq;
using CompleteProject;
using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>Level up with new cards, undo the last building, lose.</summary>
    public class ProgressionTests
    {
        /// <summary>
        /// A House at 2 2, then a Farm at -1 5, with three seconds after each placement.
        /// </summary>
        const string HouseAndFarm = "click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 3\n"
            + "click BuildingItem_Base (Farm)\naim -1 5\nframes 3\npress LeftMouse\nseconds 3";

        /// <summary>
        /// Adds up the trailing count of every hand line in the state text, the same way the
        /// new-game test does.
        /// </summary>
        static int CardsInHand(string screen)
        {
            return screen.Split('\n').Where(line => line.StartsWith("BuildingItem_Base (")).Sum(line => int.Parse(line.Substring(line.LastIndexOf(' ') + 1)));
        }

        [Fact]
        public void ReachingTheNextLevelScoreDealsNewCardsAndMovesTheStashIn()
        {
            string start = NewGameTests.Start();
            Assert.Contains("StashedCardsText: House x2", start);
            // The third House is aimed but not yet placed, so this state is read one click before
            // the level-up.
            string before = Run(HouseAndFarm + "\nclick BuildingItem_Base (House)\naim -4 2\nframes 3\nstate");
            Assert.Contains("IlandLevelText: 1", before);
            string after = Run("press LeftMouse\nseconds 3\nstate");
            Assert.Contains("IlandLevelText: 2", after);
            Assert.Contains("ScoreText: 13", after);
            // 10 for level 1, then (level + 1) x 10 more.
            Assert.Contains("NextIlandLevelScoreText: 30", after);
            // The most recent one-shot on the interface audio source must be the NewLevel clip.
            Assert.Equal("NewLevel", InterfaceAudioPlayer.instance.audioSource.lastOneShot.name);
            // The two wells left, the two stashed houses and a new deal of five; two more stashed.
            Assert.Equal(9, CardsInHand(after));
            // Two cards must remain in the stash, counted from its serialized data.
            Assert.Equal(2, Object.FindObjectOfType<UI_HashedBuildingPanelController>().SerializeData().counts.Sum());
        }

        [Fact]
        public void ControlZUndoesTheLastBuildingOnly()
        {
            NewGameTests.Start();
            BoxGrid grid = Object.FindObjectOfType<BoxGrid>();
            // The right click clears the preview, so this snapshot can equal the state after the
            // undo.
            string afterHouse = Screen("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 3\npress RightMouse\nstate");
            // The grid's LinearSize after the house is the value the undo must bring back.
            int freeAfterHouse = grid.data.LinearSize;
            string placed = Run("click BuildingItem_Base (Farm)\naim -1 5\nframes 3\npress LeftMouse\nseconds 3\nstate");
            Assert.Contains("ScoreText: 7", placed);

            string undone = Screen("press Control Z\nframes 2\nstate");
            Assert.Equal(afterHouse, undone);
            Assert.Equal(freeAfterHouse, grid.data.LinearSize);
            // Every road line renderer except the preview's own must be gone after the undo.
            Assert.DoesNotContain(GameObject.Find("Roads").GetComponentsInChildren<LineRenderer>(), road => road.gameObject != BuildingPreview.instance.RoadPreview);
            Assert.Single(Object.FindObjectOfType<InstantiatedBuildingsRootNode>().GetComponentsInChildren<BuildingHandlerPoint>());

            // The record is spent: a second undo changes nothing.
            Assert.Equal(afterHouse, Run("press Control Z\nframes 2\nstate"));
        }

        [Fact]
        public void SpendingTheHandBelowTheNextLevelLosesAndRestartOffersANewRound()
        {
            NewGameTests.Start();
            // The start hand holds five cards. A Farm, two Wells and two Houses spend all of them
            // while the score stays below the next level, which must open the game-over panel.
            string lost = Run("click BuildingItem_Base (Farm)\naim -1 5\nframes 3\npress LeftMouse\nseconds 2\n"
                + "click BuildingItem_Base (Well)\naim -1 8\nframes 3\npress LeftMouse\nseconds 2\naim 3 6\nframes 3\npress LeftMouse\nseconds 2\n"
                + "click BuildingItem_Base (House)\naim 6 -2\nframes 3\npress LeftMouse\nseconds 2\naim -7 -3\nframes 3\npress LeftMouse\nseconds 3\nstate");
            Assert.Equal(0, CardsInHand(lost));
            Assert.Contains("GameOverPanel", lost);

            // Restart must clear the score and deal five cards again.
            string restarted = Run("click RestartButton\nseconds 5\nstate");
            Assert.DoesNotContain("GameOverPanel", restarted);
            Assert.Contains("ScoreText: 0", restarted);
            Assert.Equal(5, CardsInHand(restarted));
        }

        [Fact]
        public void ReachingTheNextLevelWithTheLastCardIsNoLoss()
        {
            NewGameTests.Start();
            // Only one House card is left and 9 points are added, so placing that last card
            // crosses the first threshold of 10. The level-up must take priority over the empty
            // hand.
            Object.FindObjectOfType<UI_BuildingPanelController>().DataItems.ForEach(item => item.SetCount(item.buildingObject.name == "House" ? 1 : 0));
            MainGameDataController.sAddScore(9);
            string screen = Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 3\nstate");
            Assert.Contains("IlandLevelText: 2", screen);
            Assert.DoesNotContain("GameOverPanel", screen);
        }
    
        [Fact]
        public void TheTenthIslandLevelReportsItsAchievement()
        {
            NewGameTests.Start();
            // Nine additions of 1000 points must carry the island from level 1 to level 10. One
            // frame is then run before the state is read.
            for (int i = 0; i < 9; i++)
            {
                MainGameDataController.sAddScore(1000);
            }
            Assert.Contains("IlandLevelText: 10", Run("frames 1\nstate"));
            // The Steam user stats must show the level-10 achievement set and the level-20 one not
            // set.
            Steamworks.SteamUserStats.GetAchievement(SteamClient.ACH_LEVEL_10, out bool tenth);
            Steamworks.SteamUserStats.GetAchievement(SteamClient.ACH_LEVEL_20, out bool twentieth);
            Assert.True(tenth);
            Assert.False(twentieth);
        }
    }
}
