/*
 * Checks the hint panels and first-time hints through the command script. The tests open hints by
 * hovering and watch the progress lines and keys after IslandTests.ThreeBuildings. They keep one
 * temporary save folder across two game starts to see that dismissed hints stay dismissed. They
 * also check the review prompt, the link, the disclaimer and the controls tooltip.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>The progress panels and the hints.</summary>
    public class HintTests
    {
        static string Panels(string screen)
        {
            // Keeps only the dump from "panels:" onward, so a panel name is looked for in that
            // part alone. IndexOf gives -1 when the dump has no "panels:", and Substring(-1) then
            // throws ArgumentOutOfRangeException.
            return screen.Substring(screen.IndexOf("panels:"));
        }

        [Fact]
        public void HintsShowOnHoverAndTheProgressLinesTurnOnAsTheyAreMet()
        {
            NewGameTests.Start();
            string score = Run("enter ScoreText\nstate");
            Assert.Contains("TotalScoreHintPanel", Panels(score));
            Assert.Contains("CurrentScoreText: 0", score);
            Assert.DoesNotContain("TotalScoreHintPanel", Panels(Run("exit ScoreText\nstate")));
            // The level progress hint shows 10 points needed on the first island.
            Assert.Contains("PointsNeededText: 10", Run("enter LevelProgress\nstate"));
            Assert.DoesNotContain("LevelProgressHintPanel", Panels(Run("exit LevelProgress\nstate")));

            string before = Run("state");
            Assert.Contains("Condition1Line/Info: Build over 1% of the island", before);
            Assert.DoesNotContain("Key: won", before);
            // The newline in the key check below makes it match only a line that starts with "Key:
            // won", which the path-prefixed boat hint lines do not.
            string after = Run(IslandTests.ThreeBuildings + "\nstate");
            // The first share of the island is built: its line alone shows its key.
            Assert.Contains("\nKey: won", after);
            Assert.True(UI_Info_CurrentLevel_Progress.instance.Condition1Line.KeyForeground.activeSelf);

            string boat = Run("enter BoatButton\nstate");
            Assert.Contains("BoatHintPanel/Condition1Line/Key: won", boat);
            Assert.Contains("BoatHintPanel/CollectionLine/Info: Market", boat);
            Assert.DoesNotContain("BoatHintPanel", Panels(Run("exit BoatButton\nstate")));
        }

        [Fact]
        public void FirstTimeHintsShowOnceAndStayDoneAfterASave()
        {
            // A fresh temporary folder is passed to both starts, so the second start reads what
            // the first one left there.
            string folder = Directory.CreateTempSubdirectory().FullName;
            string start = NewGameTests.Start(folder);
            Assert.Contains("Point at a card to see its building", start);
            Assert.Contains("Press F1 for help", start);
            // Hovering a card and pressing F1 twice clear the two first-time hints.
            string hovered = Run("enter BuildingItem_Base (House)\nexit BuildingItem_Base (House)\npress F1\npress F1\nstate");
            Assert.DoesNotContain("Point at a card", hovered);
            Assert.DoesNotContain("Press F1 for help", hovered);

            Assert.Contains("A key is won", Run(IslandTests.ThreeBuildings + "\nstate"));
            // Opening the boat dialogue and cancelling it clears the key hint.
            Assert.DoesNotContain("A key is won", Run("click BoatButton\nclick CancelButton\nstate"));

            // Quitting and confirming ends the first game. The new start on the same folder must
            // then show none of the three hints.
            Run("quit\nclick QuitConfirmButton");
            string again = NewGameTests.Start(folder);
            Assert.DoesNotContain("Point at a card", again);
            Assert.DoesNotContain("Press F1 for help", again);
            Assert.DoesNotContain("A key is won", again);
        }

        [Fact]
        public void TheReviewPromptTheLinkTheDisclaimerAndTheTooltip()
        {
            NewGameTests.Start();
            // 121 seconds on the first island bring no review prompt.
            Run("seconds 121");
            Assert.DoesNotContain("ReviewPanel", Panels(Run("state")));
            // With IlandIndex set to 1 and a random island opened, 240 more seconds bring the
            // prompt, and clicking it closes it.
            MainGameDataController.instance.score.IlandIndex = 1;
            Run("press Escape\nclick RandomIslandButton\npress Escape\nseconds 240");
            Assert.Contains("ReviewPanel", Panels(Run("state")));
            Assert.DoesNotContain("ReviewPanel", Panels(Run("click ReviewPanel\nstate")));

            Run("click LinkButton");
            // The link button opens the URL set on its GoToURL, which is read back through
            // Application.lastOpenedURL.
            Assert.Equal(Object.FindObjectOfType<GoToURL>().URL, Application.lastOpenedURL);
            string hidden = Run("click DisclaimerPanel\nclick ControlsTooltip\nstate");
            Assert.DoesNotContain("DisclaimerPanel", hidden);
            Assert.DoesNotContain("ControlsText", hidden);
        }
    }
}
