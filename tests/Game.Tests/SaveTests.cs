using System.IO;
using System.Linq;
using CompleteProject;
using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>Job 7: quitting through the quit panel saves the game, the next start restores it.</summary>
    public class SaveTests
    {
        static string Buildings()
        {
            return string.Join(";", InstantiatedBuildingsRootNode.Root().GetComponentsInChildren<BuildingHandlerPoint>()
                .Select(b => b.BuildingRef.name + b.transform.position + string.Join(",", b.AssignedGridCoords)));
        }

        static int Roads()
        {
            return GameObject.Find("Roads").GetComponentsInChildren<LineRenderer>().Count(road => road.gameObject != BuildingPreview.instance.RoadPreview);
        }

        [Fact]
        public void QuittingSavesAndTheNextStartContinues()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            NewGameTests.Start(folder);
            string before = Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 3\n"
                + "click BuildingItem_Base (Farm)\naim -1 5\nframes 3\npress LeftMouse\nseconds 3\nstate");
            string buildings = Buildings();
            int free = Object.FindObjectOfType<BoxGrid>().data.LinearSize;
            Assert.Equal(1, Roads());

            Run("quit\nclick QuitConfirmButton");
            Assert.True(Host.QuitRequested);

            string after = NewGameTests.Start(folder);
            Assert.Equal(before, after);
            Assert.Equal(buildings, Buildings());
            Assert.Equal(free, Object.FindObjectOfType<BoxGrid>().data.LinearSize);
            Assert.Equal(1, Roads());

            // Every part gives back what it was given: saving again writes the same game data.
            byte[] saved = File.ReadAllBytes(Path.Combine(folder, "LastGameData.dat"));
            MainGameDataController.instance.SaveData();
            Assert.Equal(saved, File.ReadAllBytes(Path.Combine(folder, "LastGameData.dat")));
        }
    }
}
