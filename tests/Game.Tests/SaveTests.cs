/*
 * Checks that quitting through the quit panel writes the game to the data folder, and that the
 * next start on that folder restores it. Buildings, free grid size, roads, walkers and the full
 * state text are compared before and after. WithoutPeople reads the save file and removes the
 * humans data, so two saves can be compared byte for byte.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using CompleteProject;
using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>Quitting through the quit panel saves the game, the next start restores it.</summary>
    public class SaveTests
    {
        /// <summary>
        /// Fingerprints every building by its reference name, world position and assigned grid
        /// coordinates.
        /// </summary>
        static string Buildings()
        {
            return string.Join(";", InstantiatedBuildingsRootNode.Root().GetComponentsInChildren<BuildingHandlerPoint>()
                .Select(b => b.BuildingRef.name + b.transform.position + string.Join(",", b.AssignedGridCoords)));
        }

        /// <summary>
        /// Counts road line renderers, leaving out the preview's own road.
        /// </summary>
        static int Roads()
        {
            return GameObject.Find("Roads").GetComponentsInChildren<LineRenderer>().Count(road => road.gameObject != BuildingPreview.instance.RoadPreview);
        }

#pragma warning disable SYSLIB0011
        static byte[] WithoutPeople(string folder)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MainGameDataController.LastGameData data;
            using (FileStream file = File.OpenRead(Path.Combine(folder, "LastGameData.dat")))
            {
                data = (MainGameDataController.LastGameData)formatter.Deserialize(file);
            }
            Assert.NotNull(data.humansData);
            data.humansData = null;
            MemoryStream bytes = new MemoryStream();
            formatter.Serialize(bytes, data);
            return bytes.ToArray();
        }
#pragma warning restore SYSLIB0011

        [Fact]
        public void QuittingSavesAndTheNextStartContinues()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            NewGameTests.Start(folder);
            string before = Screen("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 3\n"
                + "click BuildingItem_Base (Farm)\naim -1 5\nframes 3\npress LeftMouse\nseconds 3\nstate");
            string buildings = Buildings();
            int free = Object.FindObjectOfType<BoxGrid>().data.LinearSize;
            Assert.Equal(1, Roads());
            int walkers = GameObject.Find("Humans").transform.childCount;
            Assert.True(walkers > 0);

            Run("quit\nclick QuitConfirmButton");
            // Confirming the quit must ask the host to quit.
            Assert.True(Host.QuitRequested);

            string after = NewGameTests.Start(folder);
            // The restored game must match the one that was quit: state text, buildings, free grid
            // size, roads and walker count.
            Assert.Equal(before, after);
            Assert.Equal(buildings, Buildings());
            Assert.Equal(free, Object.FindObjectOfType<BoxGrid>().data.LinearSize);
            Assert.Equal(1, Roads());
            Assert.Equal(walkers, GameObject.Find("Humans").transform.childCount);

            // Every part gives back what it was given: saving again writes the same game data, but
            // for the people, who have walked on meanwhile.
            byte[] saved = WithoutPeople(folder);
            // A save made right after loading must give the same bytes, once humansData is removed
            // from both.
            MainGameDataController.instance.SaveData();
            Assert.Equal(saved, WithoutPeople(folder));
        }

        [Fact]
        public void ASaveKeepsTheUndoOfARoadBuiltBeforeIt()
        {
            NewGameTests.Start();
            const string Farm = "click BuildingItem_Base (Farm)\naim -1 5\nframes 3\npress LeftMouse\nseconds 3\n";
            // House, Farm, undo, Farm again, then the right click ends the preview. The save that
            // follows must keep the undo record for the second Farm and its road.
            Run("click BuildingItem_Base (House)\naim 2 2\nframes 3\npress LeftMouse\nseconds 3\n" + Farm + "press Control Z\nframes 2\n" + Farm + "press RightMouse");
            MainGameDataController.instance.SaveData();
            // The undo after the save removes the Farm and its road, leaving one building and no
            // serialized roads.
            Run("press Control Z\nframes 2");
            Assert.Equal(0, Roads());
            Assert.Single(InstantiatedBuildingsRootNode.Root().GetComponentsInChildren<BuildingHandlerPoint>());
            Assert.Empty(TerrainRoads_Root.instance.SerializeData().RoadsData);
        }
    }
}
