/*
 * Play-level checks of the island's ambient life: birds, clouds, the fountain, ground colours,
 * water, walkers, farm trees and the lightning core. Most tests begin with NewGameTests.Start,
 * drive the game with scripted commands through Run, and then look up scene objects by name or
 * type. Checks that depend on time capture a value first, let game time pass, and then compare.
 * Unity's overloaded == against null is used to detect destroyed objects.
 */
using System.Linq;
using CompleteProject;
using UnityEngine;
using Xunit;
using static Game.Tests.BuildingTests;

namespace Game.Tests
{
    /// <summary>The living island.</summary>
    public class LivingIslandTests
    {
        /// <summary>
        /// Returns only the direct children of the named object, in sibling order. If no active
        /// object has that name, GameObject.Find returns null, so the .transform access throws.
        /// </summary>
        static Transform[] Children(string name)
        {
            return GameObject.Find(name).transform.Cast<Transform>().ToArray();
        }

        [Fact]
        public void BirdsCloudsFountainAndColoursLiveOnTheNewIsland()
        {
            NewGameTests.Start();
            // The first cloud's position and the first fountain jet's rotation are taken before
            // any time passes, so the final comparisons show that both moved during the 37 seconds
            // that follow.
            Vector3 cloud = Children("CloudsFx")[0].localPosition;
            Quaternion jet = Children("Fountain")[0].localRotation;
            Run("seconds 25");
            BirdsSpawner spawner = Object.FindObjectOfType<BirdsSpawner>();
            Birds[] birds = spawner.GetComponentsInChildren<Birds>();
            Assert.NotEmpty(birds);
            Vector3 flying = birds[0].transform.position;
            // Five frames must be enough to change the first bird's world position.
            Run("frames 5");
            Assert.NotEqual(flying, birds[0].transform.position);
            Assert.Equal("Fluing", birds[0].GetComponentInChildren<Animator>().currentState);
            // A bird that has left the island's bounds fades out and goes.
            Birds lost = birds[0];
            lost.transform.position = spawner.WorldBounds.center + new Vector3(500f, 0f, 0f);
            Run("seconds 12");
            // A destroyed Unity object compares equal to null through the overloaded == operator,
            // which Assert.Null would not see. That is why the check is written this way.
            Assert.True(lost == null);
            Assert.NotEqual(cloud, Children("CloudsFx")[0].localPosition);
            Assert.NotEqual(jet, Children("Fountain")[0].localRotation);

            // The clouds that covered the loading have gone.
            ScreenClouds screenClouds = Object.FindObjectOfType<ScreenClouds>();
            Assert.False(screenClouds.isInCloudsState);
            Assert.False(screenClouds.AdditionalBgPanel.enabled);

            GroundColorizator colorizator = Object.FindObjectOfType<GroundColorizator>();
            Assert.Equal(12, colorizator.GroundMaterial.GetColorArray("_ColorsArray").Length);
            // The sample figure plays an animation with its tool in hand; the sea of a green island moves.
            AnimationInstancing.AnimationInstancing figure = GameObject.Find("SampleFigure").GetComponent<AnimationInstancing.AnimationInstancing>();
            Assert.True(figure.GetCurrentAnimationIndex() >= 0);
            // Assert.Single fails unless exactly one bone is attached, and it returns that bone's
            // name for the comparison.
            Assert.Equal("ik_hand_r", Assert.Single(figure.attachedBones));
            Assert.Equal(1f, GameObject.Find("Water").GetComponent<UnityStandardAssets.Water.WaterBase>().sharedMaterial.GetFloat("_WavesSpeedModifier"));
            // Each card's icon was rendered into its texture, then the renderer went off.
            Assert.DoesNotContain(Object.FindObjectsOfType<RenderIcon>(), icon => icon.isActiveAndEnabled);
        }

        [Fact]
        public void ANewIslandWaitsForTheCloudsToCoverTheOldOneEvenWhileTheyPart()
        {
            // The scene is built by hand rather than through NewGameTests.Start, so only one
            // second runs and the loading clouds are still up when the restart is asked for.
            Host.Reset();
            Host.DataPath = System.IO.Directory.CreateTempSubdirectory().FullName;
            Example.GameScene.Build();
            Run("seconds 1");
            ScreenClouds clouds = Object.FindObjectOfType<ScreenClouds>();
            Assert.True(clouds.AdditionalBgPanel.enabled);
            Transform plateau = Children("Terrain")[0];
            // One second after the restart, the old terrain piece must still exist: the old island
            // waits for the clouds to cover it. Five seconds later it must be gone.
            Run("press Escape\nclick RestartIslandButton\nseconds 1");
            Assert.True(plateau != null);
            Run("seconds 5");
            Assert.True(plateau == null);
            Assert.False(clouds.isInCloudsState);
        }

        [Fact]
        public void OnlyTheGroundAndTheSeaKeepBirdsFromTheirWay()
        {
            NewGameTests.Start();
            BirdsSpawner spawner = Object.FindObjectOfType<BirdsSpawner>();
            // Existing birds are cleared, so any bird found later was spawned while the tower
            // stood.
            spawner.ClearAllChilds();
            // A building as tall as the sky across the island: in the way of every bird, but on
            // the buildings' layer.
            GameObject tower = new GameObject("Tower");
            tower.layer = LayerMask.NameToLayer("T_Buildings");
            tower.transform.position = spawner.WorldBounds.center;
            // Subtracting (25, -1000, 25) makes the collider 25 units narrower in x and z than the
            // bounds and 1000 units taller. It sits across nearly every flight path, yet birds
            // must still appear because it is on the buildings' layer.
            tower.AddComponent<BoxCollider>().size = spawner.WorldBounds.size - new Vector3(25f, -1000f, 25f);
            Run("seconds 25");
            Assert.NotEmpty(spawner.GetComponentsInChildren<Birds>());
        }

        [Fact]
        public void WalkersFollowTheRoadAndPointAtThePreview()
        {
            NewGameTests.Start();
            // The ThreeBuildings script runs with its House placement at -4 2 removed. The preview
            // below then uses a House card.
            Run(IslandTests.ThreeBuildings.Replace("\nclick BuildingItem_Base (House)\naim -4 2\nframes 3\npress LeftMouse\nseconds 3", string.Empty));
            Humans_OctaTree humans = Object.FindObjectOfType<Humans_OctaTree>();
            // The walkers are the direct children of the Humans_OctaTree object.
            Transform[] walkers = humans.transform.Cast<Transform>().ToArray();
            Assert.NotEmpty(walkers);
            Vector3 before = walkers[0].position;
            Run("frames 10");
            Assert.NotEqual(before, walkers[0].position);
            AnimationInstancing.AnimationInstancing animation = walkers[0].GetComponent<AnimationInstancing.AnimationInstancing>();
            Assert.Equal("Walk", animation.animationNames[animation.GetCurrentAnimationIndex()]);

            // A preview near them: they stand and point, and walk on when it ends.
            Vector3 walker = walkers[0].position;
            // The cast truncates toward zero, so a walker at x = -3.7 is aimed at -3. The preview
            // lands on the walker's cell, or close to it.
            Run("click BuildingItem_Base (House)\naim " + (int)walker.x + " " + (int)walker.z + "\nframes 3");
            Vector3 pointing = walkers[0].position;
            Run("frames 5");
            // The position taken once the preview is up must hold for five more frames, which
            // shows the walker has stopped.
            Assert.Equal(pointing, walkers[0].position);
            Assert.Equal("Point", animation.animationNames[animation.GetCurrentAnimationIndex()]);
            // The right click ends the preview, and the animation must go back to Walk.
            Run("press RightMouse\nframes 5");
            Assert.Equal("Walk", animation.animationNames[animation.GetCurrentAnimationIndex()]);
        }

        [Fact]
        public void AFarmGetsTreesOfItsPlaceAndACoreInReachFiresItsLightning()
        {
            NewGameTests.Start();
            Run("click BuildingItem_Base (Farm)\naim 21 -5\nframes 3\npress LeftMouse\nseconds 2");
            BuildingHandlerPoint farm = InstantiatedBuildingsRootNode.Root().GetComponentInChildren<BuildingHandlerPoint>();
            // A farm placed at 21 -5 must have exactly two direct children whose names start with
            // TreesItem.
            Assert.Equal(2, farm.transform.Cast<Transform>().Count(t => t.name.StartsWith("TreesItem")));

            Buildings_DB db = Object.FindObjectOfType<Buildings_DB>();
            UI_BuildingPanelController hand = UI_BuildingPanelController.instance;
            // Entries 3 and 4 of BuildableBuildings go straight into the hand. The script then
            // clicks the Market and Tower cards.
            hand.PutCardIntoHand(db.BuildableBuildings[3]);
            hand.PutCardIntoHand(db.BuildableBuildings[4]);
            Run("seconds 1\nclick BuildingItem_Base (Market)\naim 2 2\nframes 3\npress LeftMouse\nseconds 2\n"
                + "click BuildingItem_Base (Tower)\naim -1 5\nframes 3\npress LeftMouse\nframes 2");
            // The Tower is placed only two frames before these checks, so the core must already
            // hold points and have its line renderer enabled by then.
            BuildingCoreObject_Settings core = InstantiatedBuildingsRootNode.Root().GetComponentInChildren<BuildingCoreObject_Settings>();
            Assert.True(core.Points > 0);
            Assert.True(core.GetComponent<CityCenter_LightningCore>().LR.enabled);
        }
    }
}
