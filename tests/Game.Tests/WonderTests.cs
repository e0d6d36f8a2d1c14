/*
 * Plays the level-3 island, whose world wonder advances through three goals: buildings, points and
 * island levels. Place is the single step used throughout: it places one card, waits, ends the
 * preview and returns the state. The first test also quits and starts again on the same folder to
 * check that completion is kept. The second checks that undo rolls the points counter back.
 */
using System.IO;
using CompleteProject;
using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>The world wonder.</summary>
    public class WonderTests
    {
        /// <summary>
        /// Places the card at x z, waits two seconds, right-clicks to end the preview and returns
        /// the state text.
        /// </summary>
        static string Place(string card, int x, int z)
        {
            return Run("click BuildingItem_Base (" + card + ")\naim " + x + " " + z + "\nframes 3\npress LeftMouse\nseconds 2\npress RightMouse\nstate");
        }

        [Fact]
        public void TheWonderRisesStageByStageToItsKeyAndKeepsItsStage()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            NewGameTests.Start(folder);
            // Level 3 is marked as reached before it is chosen from the menu.
            LevelsDB.sMarkLevelReached(3);
            string start = Run("press Escape\nclick Level 3\nseconds 5\npress Escape\nstate");
            Assert.Contains("Island seed: 3003", start);
            Assert.Contains("Info: Build the buildings: 0 of 1 [House]", start);
            BuildingWw ww = InstantiatedBuildingsRootNode.Root().GetComponentInChildren<BuildingWw>();
            // At its place, on its nine cells.
            Assert.True(Mathf.Abs(ww.transform.position.x) < 1f && Mathf.Abs(ww.transform.position.z) < 1f);
            // The wonder must occupy nine grid cells.
            Assert.Equal(9, ww.GetComponent<BuildingHandlerPoint>().AssignedGridCoords.Length);

            // Each goal's counter starts at zero. The House completes the first goal, and the Farm
            // brings the points goal to 4 of 5.
            Assert.Contains("Info: Earn the points: 0 of 5", Place("House", -3, 6));
            Assert.Equal(1, ww.GetWwLevel());
            Assert.Contains("Info: Earn the points: 4 of 5", Place("Farm", -6, 3));
            // The Well completes the points goal, so the island-level goal is next.
            Assert.Contains("Info: Reach the island levels: 0 of 1", Place("Well", 3, 9));
            Assert.False(GlobalWwManager.sIsWwCompletedInRound());

            Place("Well", 6, 3);
            // The last Farm raises the island to level 2, which completes the final goal.
            string done = Place("Farm", 3, -3);
            Assert.Contains("IlandLevelText: 2", done);
            Assert.Contains("Info: (completed) Reach the island levels: 1 of 1", done);
            Assert.True(ww.IsWwCompleted());
            Assert.True(GlobalWwManager.sIsWwCompletedInRound());
            Assert.Contains("MissionCompletePanel", Run("click BoatButton\nstate"));

            // After quitting and starting again on the same folder, there must be one wonder and
            // it must still be complete.
            Run("click CancelButton\nquit\nclick QuitConfirmButton");
            NewGameTests.Start(folder);
            Assert.Single(InstantiatedBuildingsRootNode.Root().GetComponentsInChildren<BuildingWw>());
            Assert.True(InstantiatedBuildingsRootNode.Root().GetComponentInChildren<BuildingWw>().IsWwCompleted());
            Assert.True(GlobalWwManager.sIsWwCompletedInRound());
        }

        [Fact]
        public void UndoTakesTheWondersCountersBack()
        {
            NewGameTests.Start();
            LevelsDB.sMarkLevelReached(3);
            Run("press Escape\nclick Level 3\nseconds 5\npress Escape");
            Place("House", -3, 6);
            Assert.Contains("Info: Earn the points: 4 of 5", Place("Farm", -6, 3));
            // Undoing the Farm must take the points goal from 4 back to 0.
            Assert.Contains("Info: Earn the points: 0 of 5", Run("press Control Z\nframes 2\nstate"));
        }
    }
}
