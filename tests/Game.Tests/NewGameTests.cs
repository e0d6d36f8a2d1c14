/*
 * Starts a new game and checks the start island: its texts, the first hand, the terrain, and that
 * the same seed gives the same island. Start is the shared entry point for the other test classes.
 * It resets the host, sets its data path, builds the scene, runs five seconds and returns the
 * state text. Passing the same folder to Start again lets a later start read what an earlier run
 * saved there.
 */
using System.IO;
using System.Linq;
using CompleteProject;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start builds the scene and a new game begins on the start island.</summary>
    public class NewGameTests
    {
        /// <summary>
        /// With no folder given, a new temporary directory is made, so no earlier save can be
        /// found. The host is reset before DataPath is assigned.
        /// </summary>
        public static string Start(string dataFolder = null)
        {
            dataFolder = dataFolder ?? Directory.CreateTempSubdirectory().FullName;
            Host.Reset();
            Host.DataPath = dataFolder;
            GameScene.Build();
            Script.Execute("seconds 5", TextWriter.Null);
            return Script.State();
        }

        /// <summary>
        /// Fingerprints the island as the positions of every terrain child, then a bar, then the
        /// position of every tree, each list joined by semicolons in sibling order.
        /// </summary>
        static string Island()
        {
            Transform terrain = GameObject.Find("Terrain").transform;
            return string.Join(";", terrain.Cast<Transform>().Select(t => t.position.ToString()))
                + "|" + string.Join(";", GameObject.Find("Trees").transform.Cast<Transform>().Select(t => t.position.ToString()));
        }

        [Fact]
        public void NewGameShowsTheStartIslandItsScoreAndAHand()
        {
            string screen = Start();
            Assert.Contains("IlandSeedText: Island seed: 1001", screen);
            Assert.Contains("IlandLevelText: 1", screen);
            Assert.Contains("ScoreText: 0", screen);
            Assert.Contains("NextIlandLevelScoreText: 10", screen);
            // The first deal: five cards of the start collection, counted on their cards.
            string[] hand = screen.Split('\n').Where(line => line.StartsWith("BuildingItem_Base (")).ToArray();
            // Each hand line ends in its count after the last space; a line ending in " 2" adds 2.
            // The counts must total five, and int.Parse throws if the last token is not a number.
            Assert.Equal(5, hand.Sum(line => int.Parse(line.Substring(line.LastIndexOf(' ') + 1))));
            Assert.All(hand, line => Assert.Matches(@"\((House|Farm|Well)\)", line));
            Assert.True(GameObject.Find("Terrain").transform.childCount > 1);
            Assert.True(Object.FindObjectOfType<BoxGrid>().data.LinearSize > 100);
            // A plateau's size is its footprint: local x and y, as its height runs along local z.
            Assert.All(Object.FindObjectOfType<Terrain_Generator>().terrainItems,
                item => Assert.Equal(new Vector2(item.gameObject.transform.localScale.x, item.gameObject.transform.localScale.y), item.Size));
        }

        [Fact]
        public void TheSameSeedGivesTheSameIsland()
        {
            Start();
            string first = Island();
            Start();
            Assert.Equal(first, Island());
            // Vector3.ToString starts with "(", so "|(" proves at least one tree was listed and
            // the comparison covers trees as well as terrain.
            Assert.Contains("|(", first);
        }

        [Fact]
        public void EachBlockOfTheStyleTakesItsTurnInTheIsland()
        {
            Start();
            Terrain_Generator generator = Object.FindObjectOfType<Terrain_Generator>();
            // A copy of the first base block is turned into a prefab and added as a second block.
            // Island 1 is then regenerated, and both clone names must appear among the terrain
            // pieces.
            GameObject second = Host.MakePrefab(Object.Instantiate(generator.NormalBaseBlocks[0]));
            second.name = "SecondPlateau";
            generator.NormalBaseBlocks = new[] { generator.NormalBaseBlocks[0], second };
            MainGameDataController.sGoToIlandEvent(1);
            Script.Execute("seconds 5", TextWriter.Null);
            string[] blocks = GameObject.Find("Terrain").transform.Cast<Transform>().Select(t => t.name).ToArray();
            Assert.Contains("Plateau(Clone)", blocks);
            Assert.Contains("SecondPlateau(Clone)", blocks);
        }
    }
}
