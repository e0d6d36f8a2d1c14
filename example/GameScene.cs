// The scene, built in code as the Unity scene would hold it: one object for each role that the
// game's code references, prefabs as templates kept out of the scene, and the data assets. Missing
// art is a blank placeholder: meshes are boxes, textures and sounds are empty records.
using System;
using System.Collections.Generic;
using System.Reflection;
using CompleteProject;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Biome = GroundColorizator.BiomeDataItem.BiomeData;

namespace Example
{
    /// <summary>
    /// Builds the whole scene. The builder methods hand the components they create to each other as
    /// arguments and return values. Only the canvas and the options panel are kept in static
    /// fields, because builders reach them without being passed them.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Given to MainGameDataController as the island's start seed. The first mission level's
        /// terrain seed in MissionsPanel is also 1001, but it is written there as a literal, so
        /// changing this constant leaves that level as it is.
        /// </summary>
        public const int StartSeed = 1001;

        /// <summary>
        /// Assigned at the top of BuildAll. Every builder that parents to it must run after that
        /// assignment, or its objects land at the scene root.
        /// </summary>
        static Transform canvas;
        /// <summary>
        /// Written by EscMenu and read by the Options call just after it in BuildAll. Options must
        /// therefore follow EscMenu, or it receives null.
        /// </summary>
        static GameObject optionsPanel;

        /// <summary>
        /// Creates nothing itself. The scene is made inside BuildAll, which is handed to
        /// Host.BuildScene as a callback.
        /// </summary>
        public static void Build()
        {
            Host.BuildScene(BuildAll);
        }

        /// <summary>
        /// The order of steps carries several rules. The canvas comes first for all UI. The
        /// building list and its IDs exist before anything indexes db.BuildableBuildings. The
        /// cards, info panels, clouds and camera rig exist before the generator receives them.
        /// EscMenu fills optionsPanel before Options reads it. The hints come last, because they
        /// need the mission-complete panel and the help panel.
        /// </summary>
        static void BuildAll()
        {
            canvas = Ui("Canvas", null).transform;
            // The UI is laid out for 1920 by 1080. ErrorPanel later reads this same CanvasScaler
            // back from the canvas, so it must be added here first.
            canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);

            Add<GlobalConst>(Obj("GlobalConst"));
            Statistics statistics = Add<Statistics>(Obj("Statistics"));
            // Needs the Statistics component already made, because it also fills five of its sound
            // fields, besides the interface player's own sounds.
            InterfaceAudio(statistics);
            Add<ScreenshakeManager>(Obj("Screenshake"));
            Poolers();

            GroundColorizator colorizator = Colorizator();
            Buildings_DB db = Add<Buildings_DB>(Obj("Buildings_DB"));
            db.BuildableBuildings = Buildings();
            // IDs count from 1 in list order: House 1, Farm 2, Well 3, Market 4, Tower 5, Wonder
            // 6. Reordering the list in Buildings() renumbers them, and it also moves the indices
            // that StartCollection and MissionsPanel rely on.
            for (int i = 0; i < db.BuildableBuildings.Count; i++)
            {
                db.BuildableBuildings[i].BuildingID = i + 1;
            }

            // World roots.
            InstantiatedBuildingsRootNode buildings = Add<InstantiatedBuildingsRootNode>(Obj("Buildings"));
            Add<InstantiatedCoinSpawnersRootNode>(Obj("CoinSpawners"));
            Add<InstantiatedCoinsRootNode>(Obj("Coins"));
            Add<InstantiatedUIObjectsRootNode>(Ui("UIObjects", canvas));
            BuildingBatcherInstance batcher = Add<BuildingBatcherInstance>(Obj("BuildingBatcher"));
            BuildingCoreObjects_Collector cores = Add<BuildingCoreObjects_Collector>(Obj("BuildingCores"));

            // The road template is made with Obj, not Prefab, so it stays an ordinary object in
            // the scene. Its LineRenderer is added after it is assigned, on the same object.
            TerrainRoads_Root roads = Obj("Roads").AddComponent<TerrainRoads_Root>();
            roads.TerrainRoadPrefab = Obj("RoadLine");
            roads.TerrainRoadPrefab.AddComponent<LineRenderer>();

            BoxGrid grid = Add<BoxGrid>(Obj("Grid"));
            BoxGreedVisualizer gridVisualizer = Add<BoxGreedVisualizer>(Obj("GridVisualizer"));
            // The mesh filter and renderer sit on the visualizer's own object and are handed to it
            // as fields.
            gridVisualizer.GridMesh = gridVisualizer.gameObject.AddComponent<MeshFilter>();
            gridVisualizer.GridRenderer = gridVisualizer.gameObject.AddComponent<MeshRenderer>();
            Humans_OctaTree humans = Add<Humans_OctaTree>(Obj("Humans"));
            // One BoxGrid instance is shared. The humans tree, the generator, CentralInput and the
            // game data controller all receive this same grid.
            humans.boxGrid = grid;
            humans.HumanPrefab = Human("Human");
            Add<InstancedAnimationManager>(Obj("InstancedAnimation"));
            // Must follow the assignment of db.BuildableBuildings, because it walks that list to
            // make one icon renderer per building, six in all.
            LivingIsland(db);
            FoliageController foliage = Add<FoliageController>(Obj("Foliage"));

            // Camera rig: the camera looks down at the island from above and behind.
            GameObject rig = Obj("CameraRig");
            rig.AddComponent<HexMapCamera>();
            GameObject cameraObject = Obj("Main Camera", rig.transform);
            cameraObject.tag = "MainCamera";
            // The camera sits 70 up and 25 back, pitched 70 degrees down. Its forward is (0,
            // -0.94, 0.34). Descending 70 takes about 74.5 units along it, which moves z by about
            // +25.5, so the view centre meets the rig's ground plane near z = 0.5, almost under
            // the rig's origin.
            cameraObject.transform.localPosition = new Vector3(0f, 70f, -25f);
            cameraObject.transform.localRotation = Quaternion.Euler(70f, 0f, 0f);
            cameraObject.AddComponent<Camera>();
            // The boss music zone is given this rig as its Target.
            Music(rig);

            // UI.
            TextMeshProUGUI seedText = Text("IlandSeedText", canvas);
            UI_GameStatsRoot stats = StatsPanel();
            UI_BuildingPanelController hand = HandPanel(db);
            // The stash holds the same database and hand panel that the cards controller receives
            // below.
            UI_HashedBuildingPanelController stash = Add<UI_HashedBuildingPanelController>(Ui("StashPanel", canvas));
            stash.buildingsDB = db;
            stash.buildingPanel = hand;
            stash.HashedCardsText = Text("StashedCardsText", stash.transform);
            Add<UI_HashedCardsTransformRootController>(Ui("StashedCards", canvas));
            BuildingsCardsController cards = Add<BuildingsCardsController>(Obj("Cards"));
            cards.buildingsDB = db;
            cards.buildingPanel = hand;
            cards.hashedPanel = stash;
            // The first three buildings in list order are House, Farm and Well. GetRange throws if
            // the list has fewer than three. The result is copied into a new list, so changes to
            // the start collection leave BuildableBuildings alone.
            cards.StartCollection = new List<BuildingObject>(db.BuildableBuildings.GetRange(0, 3));
            // The ESC menu root is made here because MissionsPanel parents the missions panel
            // under it, and EscMenu later fills it.
            GameObject menu = Ui("EscMenuPanel", canvas);
            LevelsDB levels = MissionsPanel(db, menu.transform);
            // The info and error panels both take the colorizator, and both go on to the
            // generator.
            UI_BuildingInfo buildingInfo = InfoPanel(colorizator);
            UI_BuildingErrorInfo errorInfo = ErrorPanel(colorizator);
            ProgressPanel();
            GameObject boat = Ui("BoatButton", canvas);
            subUI_LeftPanel_NextIlandProgress boatButton = boat.AddComponent<subUI_LeftPanel_NextIlandProgress>();
            // Built beside the boat button and given to the game data controller as its boat hint.
            UI_LeftPanel_NextIlandProgress boatHint = BoatHint();
            ScreenClouds clouds = Ui("ScreenClouds", canvas).AddComponent<ScreenClouds>();
            ScreenCloudsSetup(clouds);
            // The key collector gets the boat's transform and a key counter, and is then wired as
            // the boat button's click handler.
            KeysCollector keys = Add<KeysCollector>(Obj("Keys"));
            keys.BoatButton = boat.transform;
            keys.KeysCounterText = Text("KeysCounter", canvas);
            boat.AddComponent<Button>().onClick.AddListener(keys.OnBoatButtonClicked);
            KeysPooler();
            GameObject missionComplete = MissionComplete();

            // Runs after every argument exists: cards, both info panels, clouds, the batcher and
            // the camera rig.
            Terrain_Generator generator = Generator(colorizator, grid, gridVisualizer, humans, foliage, cards, buildingInfo, errorInfo, clouds, batcher, rig);
            // Statistics is made early but only now gets the generator, because the generator
            // needs objects built after Statistics.
            statistics.terrainGenerator = generator;
            // Also makes the game-over panel and its GameLooseController.
            Preview(colorizator);
            Add<CentralInput>(Obj("CentralInput")).boxGrid = grid;
            Add<CursorLockingSystem>(Obj("CursorLocking"));

            // Receives references to nearly every system built above, so it is made after all of
            // them.
            MainGameDataController game = Obj("GameData").AddComponent<MainGameDataController>();
            game.IlandSeed_Text = seedText;
            game.audioMixer = new AudioMixer();
            game.cardsController = cards;
            game.buildingPanelController = hand;
            game.HashedBuildingPanelController = stash;
            game.foliageController = foliage;
            game.terrainGenerator = generator;
            game.StartSeedForIland = StartSeed;
            game.boxGrid = grid;
            game.buildingsCoreCollector = cores;
            game.buildingsDB = db;
            game.instantiatedBuildingsRootNode = buildings;
            game.roadsRootController = roads;
            game.humansOctaTree = humans;
            game.keysCollector = keys;
            game.levelsDB = levels;
            game.BoatButtonMessageController = boatButton;
            game.BoatHint = boatHint;
            // Needs the game data controller for the quit buttons, and the mission panel's object
            // for its missions root.
            ESC_Controller esc = EscMenu(menu, levels.gameObject, game);
            // Reads the panel that EscMenu just created and stored in optionsPanel.
            Options(optionsPanel, game);
            // The first-time hints, each done when its target opens.
            game.firstLevelStartedController = Hint<iUI_FirstLevelStarted_Conroller>("FirstLevelStartedHint", buildingInfo.gameObject, "Point at a card to see its building");
            game.firstLevelCompletedController = Hint<iUI_FirstLevelCompleted_Conroller>("FirstLevelCompletedHint", missionComplete, "A key is won: click the boat to travel on");
            game.firstHelpController = Hint<iUI_FirstHelp_Controller>("FirstHelpHint", esc.HelpPanel, "Press F1 for help");
            LeftPanelHints(stats);
            // These three buttons sit under the missions panel, so they show only while that panel
            // is open. Restart uses a static method; the other two use instance methods of the
            // game data controller.
            MenuButton("RestartIslandButton", levels.transform, MainGameDataController.sRestartIland);
            MenuButton("RandomIslandButton", levels.transform, game.RandomIland);
            MenuButton("ResetWorldButton", levels.transform, game.ResetWorld);
        }

        // ---- The data assets ----

        static readonly Color[] BiomeColors =
        {
            new Color(0.05f, 0.15f, 0.4f), new Color(0.1f, 0.3f, 0.6f), new Color(0.9f, 0.85f, 0.6f), new Color(0.85f, 0.7f, 0.4f),
            new Color(0.6f, 0.75f, 0.3f), new Color(0.3f, 0.65f, 0.25f), new Color(0.55f, 0.6f, 0.25f), new Color(0.3f, 0.25f, 0.2f),
            new Color(0.5f, 0.5f, 0.5f), new Color(0.65f, 0.65f, 0.7f), new Color(0.85f, 0.85f, 0.9f), Color.white,
        };

        /// <summary>The 12 biomes, lowest first; the sea ends at height 0, the land bands are 2 high.</summary>
        static GroundColorizator Colorizator()
        {
            // Both materials are found by shader name. The houses material array is later shared
            // with the material skins system in Generator.
            GroundColorizator colorizator = Obj("GroundColorizator").AddComponent<GroundColorizator>();
            colorizator.GroundMaterial = new Material(Shader.Find("Ground"));
            colorizator.HousesMaterials = new[] { new Material(Shader.Find("Houses")) };
            // The range runs from -4 to 20, a span of 24. Twelve biomes of 2 each fill exactly
            // that span.
            colorizator.Min = -4f;
            colorizator.Max = 20f;
            colorizator.BiomeData = new List<GroundColorizator.BiomeDataItem>();
            // One item per BiomeColors entry. Biome i gets colour i, and item i is given the enum
            // value i by the cast. The enum's values 0 to 11 are taken to name the biomes in the
            // same order as the colours.
            for (int i = 0; i < BiomeColors.Length; i++)
            {
                GroundColorizator.BiomeDataItem item = new GroundColorizator.BiomeDataItem(BiomeColors[i]);
                // The dust colour is set to the biome's own colour.
                item.dustColor = BiomeColors[i];
                item.biomeData = (Biome)i;
                colorizator.BiomeData.Add(item);
            }
            // The editor runs OnValidate when the scene is saved, so the scene holds its results.
            colorizator.UpdateColorsData();
            return colorizator;
        }

        /// <summary>
        /// Ten of the twelve biomes. Buildings, planters and biome sounds that take this array can
        /// use any of them.
        /// </summary>
        static readonly Biome[] Land = { Biome.sandNearWater, Biome.desert, Biome.greenYellow, Biome.green, Biome.yellowGreen, Biome.blackEarth, Biome.rocks, Biome.rocksWithSmallSnow, Biome.lightSnow, Biome.highSnow };
        /// <summary>
        /// Four of the land biomes. The farm, the tree planter and the rain effect are limited to
        /// these.
        /// </summary>
        static readonly Biome[] Green = { Biome.greenYellow, Biome.green, Biome.yellowGreen, Biome.blackEarth };

        static List<BuildingObject> Buildings()
        {
            // The arguments are name, base bonus, influence distance, biomes, first level and
            // cells. The house has bonus 2 and reach 4, and covers a 2 by 2 footprint from (0,0)
            // to (1,1).
            BuildingObject house = Building("House", 2, 4f, Land, 1, new[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) });
            // The farm covers 3 by 2 cells, with x from -1 to 1 and y from 0 to 1, centred on its
            // origin along x.
            BuildingObject farm = Building("Farm", 1, 5f, Green, 1, new[] { new Vector2Int(-1, 0), new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(-1, 1), new Vector2Int(0, 1), new Vector2Int(1, 1) });
            BuildingObject well = Building("Well", 1, 3f, Land, 1, new[] { new Vector2Int(0, 0) });
            BuildingObject market = Building("Market", 4, 6f, Land, 2, new[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(1, 1) });
            BuildingObject tower = Building("Tower", 3, 8f, Land, 3, new[] { new Vector2Int(0, 0) });
            // The wonder gives no base bonus, reaches furthest at 10, and covers a 3 by 3 block
            // centred on its origin.
            BuildingObject wonder = Building("Wonder", 0, 10f, Land, 1, new[] { new Vector2Int(-1, -1), new Vector2Int(0, -1), new Vector2Int(1, -1), new Vector2Int(-1, 0), new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(-1, 1), new Vector2Int(0, 1), new Vector2Int(1, 1) });

            // Reactions are added in pairs, once on each building: farm and house +3, market and
            // house +2, well and farm -1. Removing one line of a pair leaves the relation
            // one-sided.
            farm.reactions.Add(new BuildingObject.BuildingReaction { reactObj = house, reactValue = 3 });
            house.reactions.Add(new BuildingObject.BuildingReaction { reactObj = farm, reactValue = 3 });
            market.reactions.Add(new BuildingObject.BuildingReaction { reactObj = house, reactValue = 2 });
            house.reactions.Add(new BuildingObject.BuildingReaction { reactObj = market, reactValue = 2 });
            well.reactions.Add(new BuildingObject.BuildingReaction { reactObj = farm, reactValue = -1 });
            farm.reactions.Add(new BuildingObject.BuildingReaction { reactObj = well, reactValue = -1 });
            // The farm's prefab gets two tree positions, one at x = -1 and one at x = +1, both at
            // z = 1.5 behind its origin.
            farm.BuildingPrefabs[0].AddComponent<BiomeTreeGenerationForBuilding>().TreePositions = new[] { new Vector3(-1f, 0f, 1.5f), new Vector3(1f, 0f, 1.5f) };
            market.MustBeRoadConnected = true;
            // Only the market's prefab carries a core; see Core.
            Core(market.BuildingPrefabs[0]);
            market.MaximumCountInOneGame = 3;
            // The tower's bonus is tied to the Lightning core type, the kind of core that Core
            // gives the market.
            tower.AddBonusToCore = BuildingCoreObject_Settings.BuildingCoreType.Lightning;
            tower.TriggerStat = "STAT_TOWERS";
            // The wonder is flagged as a wonder and kept out of the hand. It reaches the player
            // only as level 3's wonder in MissionsPanel.
            wonder.IsWw = true;
            wonder.IsCantBeInHand = true;
            // Cast down from above the island onto the ground at the centre.
            wonder.WwPlaceLocation = new Vector3(0f, 40f, 0f);
            wonder.TriggerAch = "ACH_WONDER";
            Wonder(wonder.BuildingPrefabs[0], house);
            // This order fixes the building IDs, the three start cards, and MissionsPanel's
            // indices 3, 4 and 5 (Market, Tower, Wonder).
            return new List<BuildingObject> { house, farm, well, market, tower, wonder };
        }

        /// <summary>The wonder's three stages: a house, five points, one island level.</summary>
        static void Wonder(GameObject prefab, BuildingObject house)
        {
            BuildingWw ww = prefab.AddComponent<BuildingWw>();
            // Three stage objects and one completed object, all children of the wonder's prefab.
            // The Stages list below has three entries, matching the three stage objects.
            ww.Levels = new[] { Obj("Stage1", prefab.transform), Obj("Stage2", prefab.transform), Obj("Stage3", prefab.transform) };
            ww.LastLevel = new[] { Obj("Completed", prefab.transform) };
            // Stage 1 counts built houses and needs one. Stage 2 needs 5 points. Stage 3 needs one
            // level reached. The last two pass an empty building array rather than null.
            ww.Stages.Add(new BuildingWw.BuildingWwStage { Mode = BuildingWw.BuildingWwMode.buildBuildingsCount, DesiredCounter = 1, DesiredBuildings = new[] { house } });
            ww.Stages.Add(new BuildingWw.BuildingWwStage { Mode = BuildingWw.BuildingWwMode.pointsReceived, DesiredCounter = 5, DesiredBuildings = new BuildingObject[0] });
            ww.Stages.Add(new BuildingWw.BuildingWwStage { Mode = BuildingWw.BuildingWwMode.levelsReaching, DesiredCounter = 1, DesiredBuildings = new BuildingObject[0] });
        }

        static BuildingObject Building(string name, int bonus, float influence, Biome[] biomes, int fromLevel, Vector2Int[] cells)
        {
            BuildingObject building = ScriptableObject.CreateInstance<BuildingObject>();
            building.name = name;
            // The display name is a locale key made from the asset name, such as "Building.House".
            building.LName = "Building." + name;
            building.BaseBonus = bonus;
            building.InfluenceDist = influence;
            building.biomeData = biomes;
            building.AvailableFromLevel = fromLevel;
            // A 64 by 64 render texture with no depth buffer, used as the card icon's target.
            building.BuildingTexture = new RenderTexture(64, 64, 0);
            foreach (Vector2Int cell in cells)
            {
                // GetLinearCoord turns each cell offset into a flat index into greedUseData, and
                // that slot is marked used. Cells that are not listed keep their existing value.
                building.GridData.greedUseData[building.GridData.GetLinearCoord(cell.x, cell.y)] = true;
            }
            GameObject prefab = Prefab(name);
            prefab.AddComponent<BuildingHandlerPoint>();
            prefab.AddComponent<MeshRenderer>();
            // The box is 1.6 wide and deep and 1.5 high. Its centre is raised by half the height,
            // so it spans y = 0 to 1.5 from the prefab's pivot.
            BoxCollider box = prefab.AddComponent<BoxCollider>();
            box.size = new Vector3(1.6f, 1.5f, 1.6f);
            box.center = new Vector3(0f, 0.75f, 0f);
            // Each building has exactly one prefab, so index 0 is its only prefab in Buildings()
            // and Wonder().
            building.BuildingPrefabs = new[] { prefab };
            return building;
        }

        static LevelsDB MissionsPanel(Buildings_DB db, Transform menu)
        {
            GameObject panel = Ui("MissionsPanel", menu);
            LevelsDB levels = panel.AddComponent<LevelsDB>();
            // Index 3 is the Market in Buildings() order. Level 1 rewards it, level 2 rewards the
            // Tower at index 4, and level 3 names the Wonder at index 5 as its wonder.
            BuildingObject reward = db.BuildableBuildings[3];
            levels.Levels = new List<subUI_LevelItem_Mirror>
            {
                Level(panel.transform, 1, 1001, 5, LevelItem_Object.KeyReceiveQuest.Standart, true, 2, reward, null),
                Level(panel.transform, 2, 2002, 6, LevelItem_Object.KeyReceiveQuest.SinOnlyPercentage, false, 3, db.BuildableBuildings[4], null),
                Level(panel.transform, 3, 3003, 6, LevelItem_Object.KeyReceiveQuest.Ww, false, -1, null, db.BuildableBuildings[5]),
                Level(panel.transform, -32, 0, 6, LevelItem_Object.KeyReceiveQuest.Random, true, -1, null, null),
            };
            // The locked and unlocked info panels each get a LevelText filled through reflection.
            LevelInfo<UI_LevelLocked_Info>("LevelLockedInfo", panel.transform);
            LevelInfo<UI_LevelUnLocked_Info>("LevelUnLockedInfo", panel.transform);
            menu.gameObject.AddComponent<subUI_ESC_InterfaceMessages_Hide>();
            // Hidden at start. The ESC controller receives this object as its missions panel.
            panel.SetActive(false);
            return levels;
        }

        static subUI_LevelItem_Mirror Level(Transform parent, int id, int seed, int subIlands, LevelItem_Object.KeyReceiveQuest mode, bool reached, int next, BuildingObject reward, BuildingObject ww)
        {
            LevelItem_Object settings = ScriptableObject.CreateInstance<LevelItem_Object>();
            settings.name = "Level " + id;
            settings.Data.Id = id;
            settings.Data.Reached = reached;
            settings.TerrainRandomSeed = seed;
            settings.SubIlandsLimit = subIlands;
            settings.keyReceivingMode = mode;
            settings.CompletionRevard = reward;
            // Only the random island, id -32, sets IsCollectionIgnore.
            settings.IsCollectionIgnore = id == -32;
            // Level 2 holds the buildings to their biomes and to the roads.
            settings.IsBiomeLockedMode = settings.IsRoadLockedMode = id == 2;
            settings.Ww = ww;
            // Small shares of the island, so that a hand or two of buildings wins the keys.
            settings.Condition1 = 0.01f;
            settings.Condition2 = 0.03f;
            // The random island is named "RandomIsland". Every other level is named "Level " plus
            // its id.
            GameObject item = Ui(id == -32 ? "RandomIsland" : "Level " + id, parent);
            subUI_LevelItem_Mirror mirror = item.AddComponent<subUI_LevelItem_Mirror>();
            mirror.BaseSettings = settings;
            mirror.NextIlandId = next;
            // Each level item has its own selection overlay child.
            mirror.SelectionOverlay = Ui("Selected", item.transform);
            return mirror;
        }

        static void LevelInfo<T>(string name, Transform parent) where T : MonoBehaviour
        {
            GameObject info = Ui(name, parent);
            TextMeshProUGUI text = Text("LevelText", info.transform);
            // GetField looks up a public instance field named "LevelText". If T has none, it
            // returns null and SetValue throws a NullReferenceException. T must therefore declare
            // that field, and it must accept a TextMeshProUGUI.
            typeof(T).GetField("LevelText").SetValue(info.AddComponent<T>(), text);
        }

        // ---- UI ----

        static UI_GameStatsRoot StatsPanel()
        {
            GameObject panel = Ui("StatsPanel", canvas);
            UI_GameStatsRoot stats = panel.AddComponent<UI_GameStatsRoot>();
            stats.IlandLevelText = Text("IlandLevelText", panel.transform);
            stats.ScoreText = Text("ScoreText", panel.transform);
            stats.NextIlandLevelScoreText = Text("NextIlandLevelScoreText", panel.transform);
            // There are three sliders: level progress, a preview of that progress, and island
            // progress. LeftPanelHints later hangs a hint component on the first.
            stats.ILevelProgress = Ui("LevelProgress", panel.transform).AddComponent<Slider>();
            stats.ILevelProgress_Preview = Ui("LevelProgressPreview", panel.transform).AddComponent<Slider>();
            stats.IlandProgress = Ui("IslandProgress", panel.transform).AddComponent<Slider>();
            stats.WwImage = Ui("WonderImage", panel.transform);
            stats.NewLevelParticles = Ui("NewLevelParticles", panel.transform);
            stats.NewSubLevelParticles = Ui("NewSubLevelParticles", panel.transform);
            return stats;
        }

        /// <summary>The hand: a card template that the panel clones once per building.</summary>
        static UI_BuildingPanelController HandPanel(Buildings_DB db)
        {
            GameObject panel = Ui("BuildingPanel", canvas);
            // The card template lives under the panel. The controller receives it as
            // BaseButtonItem.
            GameObject item = Ui("BuildingItem_Base", panel.transform);
            item.AddComponent<LayoutElem_AspectRatioFitter>();
            GameObject card = Ui("Card", item.transform);
            UI_BuildingButton button = card.AddComponent<UI_BuildingButton>();
            button.buildingIcon = Ui("Icon", card.transform).AddComponent<RawImage>();
            button.CounterText = Text("Count", card.transform);
            // The counter object is the count text's own GameObject, so hiding one hides the
            // other.
            button.CounterObject = button.CounterText.gameObject;
            button.SelectionOverlay = Ui("Selected", card.transform);
            // The card scales from 1 to 1.1 on the way in and back to 1 on the way out, over a
            // curve length of one.
            button.InTransition = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1.1f));
            button.OutTransition = new AnimationCurve(new Keyframe(0f, 1.1f), new Keyframe(1f, 1f));
            // The trailing spacer is marked with subUI_Marker_BuildingPanelIgnore and carries a
            // subUI_ControlLastChild, which the controller receives as LastSpaceObject.
            GameObject space = Ui("LastSpace", panel.transform);
            space.AddComponent<subUI_Marker_BuildingPanelIgnore>();

            UI_BuildingPanelController hand = panel.AddComponent<UI_BuildingPanelController>();
            hand.buildingsDb = db;
            hand.BaseButtonItem = item;
            hand.LastSpaceObject = space.AddComponent<subUI_ControlLastChild>();
            return hand;
        }

        /// <summary>The boat's hint: a line for each way to a key, the wonder, the reward card.</summary>
        static UI_LeftPanel_NextIlandProgress BoatHint()
        {
            GameObject panel = Ui("BoatHintPanel", canvas);
            UI_LeftPanel_NextIlandProgress hint = panel.AddComponent<UI_LeftPanel_NextIlandProgress>();
            // The two condition lines share the locale key "Int.Progress.Filling" and differ only
            // in name and field.
            hint.LevelLine = KeyLine("LevelLine", panel.transform, "Int.Progress.TravelOpenOnLevel");
            hint.Condition1Line = KeyLine("Condition1Line", panel.transform, "Int.Progress.Filling");
            hint.Condition2Line = KeyLine("Condition2Line", panel.transform, "Int.Progress.Filling");
            hint.WwLine = WwLine(panel.transform);
            hint.CollectionLine = CollectionLine(panel.transform);
            return hint;
        }

        /// <summary>The current island's progress: the same lines as the boat's hint, kept current.</summary>
        static void ProgressPanel()
        {
            // Built like the boat hint, but with a different component. Nothing keeps a reference
            // to it, so no other builder wires it.
            GameObject panel = Ui("CurrentLevelProgressPanel", canvas);
            UI_Info_CurrentLevel_Progress progress = panel.AddComponent<UI_Info_CurrentLevel_Progress>();
            progress.LevelLine = KeyLine("LevelLine", panel.transform, "Int.Progress.TravelOpenOnLevel");
            progress.Condition1Line = KeyLine("Condition1Line", panel.transform, "Int.Progress.Filling");
            progress.Condition2Line = KeyLine("Condition2Line", panel.transform, "Int.Progress.Filling");
            progress.WwLine = WwLine(panel.transform);
            progress.CollectionLine = CollectionLine(panel.transform);
        }

        static subUI_LeftPanel_NextIlandProgress_WwLine WwLine(Transform parent)
        {
            GameObject ww = Ui("WwLine", parent);
            subUI_LeftPanel_NextIlandProgress_WwLine line = ww.AddComponent<subUI_LeftPanel_NextIlandProgress_WwLine>();
            line.InfoLine = Text("Info", ww.transform);
            // The "won" text's GameObject is used as the foreground image, so the line is marked
            // complete by that object alone.
            line.ImageForeground = Text("Completed", ww.transform, "won").gameObject;
            line.WwMissionLine_Universal = new LocalizedText_Interface { LocaleKey = "Int.Ww.Line" };
            line.WwMissionLine_Completed = new LocalizedText_Interface { LocaleKey = "Int.Ww.Completed" };
            return line;
        }

        static subUI_LeftPanel_NextIlandProgress_CollectionLine CollectionLine(Transform parent)
        {
            GameObject reward = Ui("CollectionLine", parent);
            subUI_LeftPanel_NextIlandProgress_CollectionLine line = reward.AddComponent<subUI_LeftPanel_NextIlandProgress_CollectionLine>();
            line.ImageItem = Ui("Icon", reward.transform).AddComponent<RawImage>();
            // The reward icon is drawn with a material found under the shader name "Grayscale".
            // The collected and uncollected colours are set below.
            line.ImageItem.material = new Material(Shader.Find("Grayscale"));
            line.InfoLine = Text("Info", reward.transform);
            line.IconConfirmed = Text("Confirmed", reward.transform, "won").gameObject;
            line.KeyAlreadyReached_Base_Lang = new LocalizedText_Interface { LocaleKey = "Int.Progress.KeyReached" };
            line.CollectedColor = Color.white;
            line.UnCollectedColor = new Color(0.5f, 0.5f, 0.5f);
            return line;
        }

        static subUI_LeftPanel_NextIlandProgress_KeyLine KeyLine(string name, Transform parent, string key)
        {
            GameObject go = Ui(name, parent);
            subUI_LeftPanel_NextIlandProgress_KeyLine line = go.AddComponent<subUI_LeftPanel_NextIlandProgress_KeyLine>();
            line.InfoLine = Text("Info", go.transform);
            // The "won" key text's GameObject serves as the key foreground. Each line also gets a
            // locale key for its own message and one shared "key reached" key.
            line.KeyForeground = Text("Key", go.transform, "won").gameObject;
            line.TravelOpenOnIlandLevel_Lang = new LocalizedText_Interface { LocaleKey = key };
            line.KeyAlreadyReached_Base_Lang = new LocalizedText_Interface { LocaleKey = "Int.Progress.KeyReached" };
            return line;
        }

        static void KeysPooler()
        {
            // A template made through Host.MakePrefab, with a RectTransform so it can be placed in
            // UI space.
            GameObject keyObject = Host.MakePrefab(new GameObject("Key", typeof(RectTransform)));
            keyObject.AddComponent<Image>();
            UI_Key key = keyObject.AddComponent<UI_Key>();
            // All three axis fields hold one shared linear curve object, so editing it through one
            // field changes all three.
            key._acX = key._acY = key._acZ = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            key.Scale = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
            key.BaseOffsetVector = new Vector2(0f, 100f);
            // The offset curve rises from 0 to 1 at mid-time and falls back to 0. With the
            // 100-unit offset vector, the key peaks 100 units up halfway through its 1-second
            // move.
            key.BaseOffsetVectorAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
            key.CoinMovementTime = 1f;
            // Inside this class the name KeysPooler refers to the method, so global:: is needed to
            // reach the component type of that name.
            Obj("KeysPooler").AddComponent<global::KeysPooler>().PoolingObject = keyObject;
        }

        static GameObject MissionComplete()
        {
            // The panel is returned because BuildAll uses it as the target of the
            // first-level-completed hint.
            GameObject panel = Ui("MissionCompletePanel", canvas);
            MissionCompleteDialogue dialogue = panel.AddComponent<MissionCompleteDialogue>();
            dialogue.LevelText = Text("CompletedLevelText", panel.transform);
            dialogue.KeysText = Text("KeysWonText", panel.transform);
            // The accept and cancel buttons call the dialogue's own methods, and each plays the
            // click sound through MenuButton.
            MenuButton("AcceptButton", panel.transform, dialogue.Accept);
            MenuButton("CancelButton", panel.transform, dialogue.Cancel);
            return panel;
        }

        /// <summary>The ESC menu: its buttons open and close its panels; the quit and help panels sit beside it.</summary>
        static ESC_Controller EscMenu(GameObject menu, GameObject missions, MainGameDataController game)
        {
            ESC_Controller esc = Obj("EscController").AddComponent<ESC_Controller>();
            esc.mainDataObject = menu;
            esc.MissionsPanelRoot = missions;
            esc.OptionsPanel = Ui("OptionsPanel", menu.transform);
            // Stored for Options, which BuildAll calls right after this method.
            optionsPanel = esc.OptionsPanel;
            esc.CollectionPanel = Ui("CollectionPanel", menu.transform);
            esc.ResetGamePanel = Ui("ResetGamePanel", menu.transform);
            esc.NewGameButton = MenuButton("MissionsButton", menu.transform, esc.ChangeStateMissionPanel);
            esc.SettingsButton = MenuButton("OptionsButton", menu.transform, esc.ChangeStateOptionsPanel);
            esc.CollectionButton = MenuButton("CollectionButton", menu.transform, esc.ChangeStateCollectionPanel);
            MenuButton("CloseButton", menu.transform, esc.Hide);
            // The help and quit panels are children of the canvas, not of the ESC menu, so they
            // stay visible while the menu is hidden. Both start hidden below.
            esc.HelpPanel = Ui("HelpPanel", canvas);
            Text("HelpText", esc.HelpPanel.transform, "Help");
            esc.TerminateGamePanel = Ui("QuitPanel", canvas);
            Text("QuitText", esc.TerminateGamePanel.transform, "Quit the game?");
            // Clicking runs, in order of adding: SaveData, the click sound from MenuButton,
            // Lock_QuitConfirmation, then Quit. Data is saved before quitting.
            Button confirm = MenuButton("QuitConfirmButton", esc.TerminateGamePanel.transform, game.SaveData).GetComponent<Button>();
            confirm.onClick.AddListener(esc.Lock_QuitConfirmation);
            confirm.onClick.AddListener(game.Quit);
            GameObject cancel = esc.TerminateGamePanel;
            // The lambda captures the quit panel, so cancel only hides that panel.
            MenuButton("QuitCancelButton", cancel.transform, () => cancel.SetActive(false));
            esc.HelpPanel.SetActive(false);
            esc.TerminateGamePanel.SetActive(false);
            return esc;
        }

        /// <summary>The options: language, volumes, cursor lock, screen shake, preview reaction time, landscape.</summary>
        static void Options(GameObject panel, MainGameDataController game)
        {
            iUIOpt_LanguageController language = Ui("Language", panel.transform).AddComponent<iUIOpt_LanguageController>();
            // The game data controller serves as the language control's coroutine root.
            language.CoroutineRoot = game;
            language.CentralLanguage = Text("LanguageText", language.transform);
            MenuButton("PrevLangButton", language.transform, language.PrevLang);
            MenuButton("NextLangButton", language.transform, language.NextLang);
            language.ConfirmButton = MenuButton("ConfirmLangButton", language.transform, language.AssignLang).GetComponent<Button>();
            // A new Entry's event ID defaults to PointerEnter, so this plays the language sound
            // when the pointer enters the confirm button.
            EventTrigger.Entry hover = new EventTrigger.Entry();
            hover.callback.AddListener(data => language.TryPlaySound());
            language.ConfirmButton.gameObject.AddComponent<EventTrigger>().triggers.Add(hover);

            // Each volume slider starts at 1 through OptionSlider, and its volume component is
            // told which channel it drives.
            OptionSlider("SfxVolumeSlider", panel.transform).gameObject.AddComponent<iUI_Control.iUI_Control_Volume>().Channel = iUI_Control.iUI_Control_Volume.VolumeChannel.Sfx;
            OptionSlider("AmbientVolumeSlider", panel.transform).gameObject.AddComponent<iUI_Control.iUI_Control_Volume>().Channel = iUI_Control.iUI_Control_Volume.VolumeChannel.Ambient;
            OptionSlider("MusicVolumeSlider", panel.transform).gameObject.AddComponent<iUI_Control.iUI_Control_Volume>().Channel = iUI_Control.iUI_Control_Volume.VolumeChannel.Music;
            OptionToggle("CursorLockToggle", panel.transform).gameObject.AddComponent<iUI_Control.iUI_Control_LockCursorMode>();
            OptionToggle("ScreenShakeToggle", panel.transform).gameObject.AddComponent<iUI_Control.iUI_Control_ScreenShake>();
            Slider reaction = OptionSlider("PreviewReactionSlider", panel.transform);
            reaction.gameObject.AddComponent<iUI_Control.iUI_Control_BuildingSitePreview>().text = Text("PreviewReactionText", panel.transform);

            GameObject landscapeObject = Ui("LandscapeToggle", panel.transform);
            iUI_Control.iUI_Control_FP_Landscape landscape = landscapeObject.AddComponent<iUI_Control.iUI_Control_FP_Landscape>();
            // The toggle sits on the same object as the landscape control. OptionToggle already
            // gives it the click sound.
            landscape.toggle = OptionToggle(landscapeObject);
            landscape.text = Text("LandscapeText", landscapeObject.transform, "Landscape");
            landscape.inputField = Ui("LandscapeInput", landscapeObject.transform).AddComponent<TMP_InputField>();
            landscape.normalTextColor = Color.white;
            landscape.disabledTextColor = new Color(0.5f, 0.5f, 0.5f);
            // isOn is set before the OnValueChanged listener on the next line is attached, so this
            // setup does not run landscape.OnValueChanged.
            landscape.toggle.isOn = true;
            landscape.toggle.onValueChanged.AddListener(on => landscape.OnValueChanged());
        }

        static Toggle OptionToggle(string name, Transform parent)
        {
            return OptionToggle(Ui(name, parent));
        }

        static Toggle OptionToggle(GameObject go)
        {
            Toggle toggle = go.AddComponent<Toggle>();
            // Every option toggle plays the toggle click on any change of value.
            toggle.onValueChanged.AddListener(on => InterfaceAudioPlayer.sPlayToggleClickSound());
            return toggle;
        }

        static Slider OptionSlider(string name, Transform parent)
        {
            Slider slider = Ui(name, parent).AddComponent<Slider>();
            // A new Slider's range is 0 to 1, so 1 starts the slider at full.
            slider.value = 1f;
            return slider;
        }

        /// <summary>
        /// Returns the button's Image rather than the Button. Callers that need the Button fetch it
        /// with GetComponent.
        /// </summary>
        static Image MenuButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            GameObject go = Ui(name, parent);
            Button button = go.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            // Only a button named exactly "CloseButton" gets the window-close sound; every other
            // button gets the click sound. The sound is added after the caller's action, so it
            // plays second.
            button.onClick.AddListener(name == "CloseButton" ? InterfaceAudioPlayer.sPlayWindowCloseSound : InterfaceAudioPlayer.sPlayButtonClickSound);
            return go.AddComponent<Image>();
        }

        static UI_BuildingInfo InfoPanel(GroundColorizator colorizator)
        {
            GameObject panel = Ui("BuildingInfoPanel", canvas);
            UI_BuildingInfo info = panel.AddComponent<UI_BuildingInfo>();
            info.groundColorizator = colorizator;
            info.NameText = Text("BuildingName", panel.transform);
            info.BonusText = Text("BuildingBonus", panel.transform);
            info.RoadConnectedAsterix = Text("RoadNeeded", panel.transform, "Road").gameObject;
            GameObject biomes = Ui("Biomes", panel.transform);
            // One image per biome colour, 12 in all, in biome order. ErrorPanel builds the same
            // row under its own root.
            for (int i = 0; i < BiomeColors.Length; i++)
            {
                info.BiomeImages.Add(Ui("Biome " + i, biomes.transform).AddComponent<Image>());
            }
            return info;
        }

        static UI_BuildingErrorInfo ErrorPanel(GroundColorizator colorizator)
        {
            GameObject panel = Ui("BuildingErrorPanel", canvas);
            UI_BuildingErrorInfo info = panel.AddComponent<UI_BuildingErrorInfo>();
            info.groundColorizator = colorizator;
            info.RoadConnectedAsterix = Ui("RoadError", panel.transform);
            info.BiomeAsterix = Ui("BiomeError", panel.transform);
            info.BiomeImagesHeader = Ui("BiomesHeader", panel.transform);
            info.BiomeImagesRoot = Ui("Biomes", panel.transform);
            for (int i = 0; i < BiomeColors.Length; i++)
            {
                info.BiomeImages.Add(Ui("Biome " + i, info.BiomeImagesRoot.transform).AddComponent<Image>());
            }
            info.BG = panel.AddComponent<UnityEngine.UI.Extensions.UIFlippable>();
            info.BGCorner = Ui("Corner", panel.transform).AddComponent<UnityEngine.UI.Extensions.UIFlippable>();
            // Reads the CanvasScaler that BuildAll added to the canvas, so this must run after
            // that step.
            info.Scaler = canvas.GetComponent<CanvasScaler>();
            info.SpaceOnTop = Ui("SpaceOnTop", panel.transform);
            info.SpaceOnBottom = Ui("SpaceOnBottom", panel.transform);
            return info;
        }

        /// <summary>The hints of the stats panel, the review prompt, the link, the disclaimer and the tooltip.</summary>
        static void LeftPanelHints(UI_GameStatsRoot stats)
        {
            stats.ScoreText.gameObject.AddComponent<subUI_LeftPanel_TotalScore>();
            // The level progress hint is aimed at the slider's own transform.
            stats.ILevelProgress.gameObject.AddComponent<subUI_LeftPanel_IlandLevelProgress>().targetObjectTransform = stats.ILevelProgress.transform;

            GameObject score = Ui("TotalScoreHintPanel", canvas);
            UI_LeftPanel_TotalScore scoreHint = score.AddComponent<UI_LeftPanel_TotalScore>();
            scoreHint.BestScoreText = Text("BestScoreText", score.transform);
            scoreHint.CurrentScoreText = Text("CurrentScoreText", score.transform);
            GameObject level = Ui("LevelProgressHintPanel", canvas);
            level.AddComponent<UI_LeftPanel_IlandLevelProgress>().PointsNeededText = Text("PointsNeededText", level.transform);

            Review review = Obj("Review").AddComponent<Review>();
            review.reviewBody = Ui("ReviewPanel", canvas);
            Text("ReviewText", review.reviewBody.transform, "Enjoying the islands? Leave a review!");

            GoToURL link = Ui("LinkButton", stats.transform).AddComponent<GoToURL>();
            // The link component gets a Button whose click calls OpenURL.
            link.gameObject.AddComponent<Button>().onClick.AddListener(link.OpenURL);
            GameObject disclaimer = Ui("DisclaimerPanel", canvas);
            disclaimer.AddComponent<Disclaimer>();
            Text("DisclaimerText", disclaimer.transform, "A work in progress: islands may change.");
            GameObject cog = Ui("CogButton", stats.transform);
            // The cog opens the ESC menu through the controller's static sShow.
            cog.AddComponent<Button>().onClick.AddListener(ESC_Controller.sShow);
            CogButtonController_Mirror mirror = Obj("Cog", cog.transform).AddComponent<CogButtonController_Mirror>();
            // The cog's animator sits on the mirror's child object, which CogButtonController
            // reaches through its mirror field.
            mirror.Ac = mirror.gameObject.AddComponent<Animator>();
            cog.AddComponent<CogButtonController>().mirror = mirror;
            GameObject tooltip = Ui("ControlsTooltip", canvas);
            tooltip.AddComponent<iUI_OneClickHideTooltip_ex1>();
            Text("ControlsText", tooltip.transform, "Left click: build; right click or Escape: cancel");
        }

        static T Hint<T>(string name, GameObject target, string text) where T : MonoBehaviour
        {
            GameObject hint = Ui(name, canvas);
            Text("Text", hint.transform, text);
            // The field is looked up before the component is added. If T has no public instance
            // field named "targetToControl", field is null and SetValue throws.
            FieldInfo field = typeof(T).GetField("targetToControl");
            T controller = hint.AddComponent<T>();
            field.SetValue(controller, target);
            return controller;
        }

        // ---- The living island ----

        /// <summary>The clouds that cover the screen while an island loads, laid out as the editor would.</summary>
        static void ScreenCloudsSetup(ScreenClouds clouds)
        {
            // The clouds layer is sized to the canvas's reference resolution, 1920 by 1080.
            clouds.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
            clouds.AdditionalBgPanel = Ui("CloudsBackground", clouds.transform).AddComponent<Image>();
            GameObject cloud = Host.MakePrefab(new GameObject("ScreenCloud", typeof(RectTransform)));
            cloud.AddComponent<Image>();
            clouds.CloudsPrefabs = new[] { cloud };
            clouds.RndCount = 5;
            AnimationCurve rise = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            AnimationCurve fall = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
            AnimationCurve same = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
            // The alpha and position curves share one rising curve object, and both size curves
            // stay at 1, so clouds fade in without resizing.
            clouds.AInAnimation = clouds.AdditionalAInAnimation = rise;
            clouds.AOutAnimation = clouds.AdditionalAOutAnimation = fall;
            clouds.SizeInAnimation = clouds.SizeOutAnimation = same;
            clouds.PosInAnimation = clouds.PosOutAnimation = rise;
            // The order is needed: real clouds, then virtual clouds, then the virtual positions
            // are pushed out, and InitImages runs last on the final layout.
            clouds.GenerateClouds();
            clouds.GenerateVirtualClouds();
            // Each cloud comes in from three times as far out.
            for (int i = 0; i < clouds.VirtualCloud.Count; i++)
            {
                // The scaling is about the world origin. A base cloud at (400, 200, 0) gives a
                // virtual cloud at (1200, 600, 0). The two lists are paired by index, so
                // VirtualCloudBase must have at least as many entries as VirtualCloud.
                clouds.VirtualCloud[i].transform.position = clouds.VirtualCloudBase[i].transform.position * 3f;
            }
            clouds.InitImages();
        }

        /// <summary>A walker: instanced animations, and the states that the controller plays.</summary>
        static GameObject Human(string name)
        {
            GameObject human = Prefab(name);
            AnimationInstancing.AnimationInstancing instancing = human.AddComponent<AnimationInstancing.AnimationInstancing>();
            // The prefab is its own instancing prototype.
            instancing.prototype = human;
            instancing.animationNames.AddRange(new[] { "Stand", "Walk", "Point", "PointRelease" });
            AnimationInstancingController controller = human.AddComponent<AnimationInstancingController>();
            foreach (AnimationInstancingController.AnimationState state in Enum.GetValues(typeof(AnimationInstancingController.AnimationState)))
            {
                // Each state's integer value indexes the four names, so state 0 is "Stand", 1 is
                // "Walk", and so on. A state value above 3 would fall outside the names list.
                controller.animationInfo.Add(new AnimationInstancingController.AnimationInfo { animationState = state, animationName = instancing.animationNames[(int)state] });
            }
            return human;
        }

        /// <summary>The fountain in the square, a sample figure with its tool, and an icon renderer for each card.</summary>
        static void LivingIsland(Buildings_DB db)
        {
            FountainRotator fountain = Obj("Fountain").AddComponent<FountainRotator>();
            // Two jets are rotated on a linear curve from 0 to 1.
            fountain.ControlledObjects = new[] { Obj("Jet 1", fountain.transform).transform, Obj("Jet 2", fountain.transform).transform };
            fountain.RotationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));

            GameObject sample = Obj("SampleFigure");
            sample.AddComponent<AnimationInstancing.AnimationInstancing>().animationNames.AddRange(new[] { "Idle", "Wave", "Work" });
            GameObject tool = Obj("Tool", sample.transform);
            tool.AddComponent<AnimationInstancing.AnimationInstancing>();
            // The tool is a child of the figure and is also its attachment, and both carry
            // instancing components.
            sample.AddComponent<AttachmentSample>().attachment = tool;

            foreach (BuildingObject building in db.BuildableBuildings)
            {
                // One renderer and a child camera for each building, six in all. Each renders its
                // building's icon.
                RenderIcon icon = Obj("IconRenderer").AddComponent<RenderIcon>();
                icon.renderedObject = building;
                Obj("IconCamera", icon.transform).AddComponent<Camera>();
                // The editor renders the icon setup into the scene.
                icon.UpdateData();
            }
        }

        // ---- Sounds: placeholder clips with a name and a length ----

        static InterfaceAudioItem Sound(string name)
        {
            InterfaceAudioItem item = ScriptableObject.CreateInstance<InterfaceAudioItem>();
            item.name = name;
            // A silent mono clip of 22050 samples at 44100 Hz, half a second long, as the only
            // variation.
            item.ClipAudioVariations = new[] { AudioClip.Create(name, 22050, 1, 44100, false) };
            return item;
        }

        /// <summary>The main playlist of two songs, and the zone music: the boss near its place, the main theme while its object lives.</summary>
        static void Music(GameObject rig)
        {
            GameObject music = Obj("Music");
            music.AddComponent<PlayListPlayer>();
            PlayList main = ScriptableObject.CreateInstance<PlayList>();
            main.name = "Main";
            // Stereo songs of 20 and 30 seconds at 44100 Hz.
            main.Clips = new List<AudioClip> { AudioClip.Create("Song1", 44100 * 20, 2, 44100, false), AudioClip.Create("Song2", 44100 * 30, 2, 44100, false) };
            music.AddComponent<Main_PlayList_Player>().Main_PlayList = main;

            GameObject boss = Obj("BossZone");
            // Over the island's south-west, inside the camera's bounds, away from the start.
            boss.transform.position = new Vector3(-15f, 0f, -15f);
            PlayBossMusicController bossMusic = boss.AddComponent<PlayBossMusicController>();
            bossMusic.Target = rig;
            // A 40-second stereo clip. The zone is given the camera rig as its Target.
            bossMusic.BossMusic = AudioClip.Create("BossTheme", 44100 * 40, 2, 44100, false);
        }

        static void InterfaceAudio(Statistics statistics)
        {
            GameObject go = Obj("InterfaceAudio");
            InterfaceAudioPlayer player = go.AddComponent<InterfaceAudioPlayer>();
            // The interface player gets three separate AudioSources on one object, one for each of
            // its source fields.
            player.audioSource = go.AddComponent<AudioSource>();
            player.audioSource3Pitch = go.AddComponent<AudioSource>();
            player.audioSourceAutoPitch = go.AddComponent<AudioSource>();
            player.ButtonClick_AudioItem = Sound("ButtonClick");
            player.ToggleClick_AudioItem = Sound("ToggleClick");
            player.WindowClose_AudioItem = Sound("WindowClose");
            player.SpentKeys_AudioItem = Sound("SpentKeys");
            statistics.BuildingBuild_AudioItem = Sound("BuildingBuild");
            statistics.NewLevel_AudioItem = Sound("NewLevel");
            statistics.UiHover_AudioItem = Sound("UiHover");
            statistics.CoinPositive_AudioItem = Sound("CoinPositive");
            statistics.CoinNegative_AudioItem = Sound("CoinNegative");
        }

        // ---- Building: the preview, the floating numbers and the coins ----

        static void Poolers()
        {
            // The floating text template fades in from 0 to 1 and out from 1 to 0. The pooler
            // receives it as its pooling object.
            GameObject text = Host.MakePrefab(new GameObject("FloatingText", typeof(RectTransform)));
            FloatingTextController controller = text.AddComponent<FloatingTextController>();
            controller.text = text.AddComponent<TextMeshProUGUI>();
            controller.InTransition = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            controller.OutTransition = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
            FloatingTextPooler texts = Obj("FloatingTextPooler").AddComponent<FloatingTextPooler>();
            texts.PoolingObject = text;

            GameObject coinObject = Host.MakePrefab(new GameObject("Coin", typeof(RectTransform)));
            coinObject.AddComponent<Image>();
            Coin coin = coinObject.AddComponent<Coin>();
            // The axis curves share one linear curve object. Scale, AdditionY and AdditionScale
            // share another that stays at 1.
            coin._acX = coin._acY = coin._acZ = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            coin.Scale = coin.AdditionY = coin.AdditionScale = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
            coin.CoinMovementTime = 1f;
            CoinsPooler coins = Obj("CoinsPooler").AddComponent<CoinsPooler>();
            coins.PoolingObject = coinObject;
        }

        static void Preview(GroundColorizator colorizator)
        {
            GameObject previewObject = Obj("BuildingPreview");
            BuildingPreview preview = previewObject.AddComponent<BuildingPreview>();
            preview.material = new Material(Shader.Find("Preview"));
            preview.roadMaterialPreview = new Material(Shader.Find("RoadPreview"));
            preview.heightManager = colorizator;
            // The loss controller sits on its own object. The game-over panel built below is given
            // to it.
            preview.gameLooseController = Add<GameLooseController>(Obj("GameLoose"));
            GameObject gameOver = Ui("GameOverPanel", canvas);
            Text("GameOverText", gameOver.transform, "Game over");
            Button restart = Ui("RestartButton", gameOver.transform).AddComponent<Button>();
            // Restarting the island and hiding the panel are the two actions of one click, in that
            // order.
            restart.onClick.AddListener(MainGameDataController.sRestartIland);
            restart.onClick.AddListener(() => gameOver.SetActive(false));
            gameOver.SetActive(false);
            preview.gameLooseController.GameOverPanel = gameOver;
            preview.OverlapSphere = Obj("OverlapSphere", previewObject.transform);
            preview.OverlapCircle = Obj("OverlapCircle", previewObject.transform);
            GameObject gridView = Obj("PreviewGrid", previewObject.transform);
            preview.GridRenderer = gridView.AddComponent<MeshFilter>();
            // In C#, an assignment yields the assigned value, so the renderer and
            // GridRendererMaterial hold the same new Grid material.
            preview.GridRendererMaterial = gridView.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Grid"));
            preview.HumansTargetTransform = Obj("HumansTarget", previewObject.transform);
        }

        /// <summary>A lightning core on the building: marks, and the beam it fires when points come.</summary>
        static void Core(GameObject prefab)
        {
            BuildingCoreObject_Settings core = prefab.AddComponent<BuildingCoreObject_Settings>();
            core.Highlight = Obj("CoreHighlight", prefab.transform);
            core.InReach = Obj("CoreInReach", prefab.transform);
            // Both marks start hidden.
            core.Highlight.SetActive(false);
            core.InReach.SetActive(false);
            CityCenter_LightningCore lightning = prefab.AddComponent<CityCenter_LightningCore>();
            lightning.LR = Obj("Beam", prefab.transform).AddComponent<LineRenderer>();
            lightning.LR.sharedMaterial = new Material(Shader.Find("Lightning"));
            // The beam's alpha falls from 1 to 0 over the curve, and its only sound variant is a
            // one-second mono clip.
            lightning.Alpha = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
            lightning.FxSoundsVariants = new[] { AudioClip.Create("Lightning", 44100, 1, 44100, false) };
        }

        // ---- The island generator and what it plants ----

        static Terrain_Generator Generator(GroundColorizator colorizator, BoxGrid grid, BoxGreedVisualizer gridVisualizer, Humans_OctaTree humans, FoliageController foliage,
            BuildingsCardsController cards, UI_BuildingInfo buildingInfo, UI_BuildingErrorInfo errorInfo, ScreenClouds clouds, BuildingBatcherInstance batcher, GameObject rig)
        {
            Terrain_Generator generator = Obj("TerrainGenerator").AddComponent<Terrain_Generator>();
            generator.TestHeightManager = colorizator;
            // The test height range is 12 to 18.
            generator.TestMinMax = new Vector2(12f, 18f);
            generator.testParent = Obj("Terrain").transform;
            generator.NormalBaseBlocks = new[] { Plateau() };
            generator.materialSkinsSystem = Add<MaterialSkinsSystem>(Obj("MaterialSkins"));
            // The skins system shares the colorizator's houses material array itself, not a copy.
            generator.materialSkinsSystem.HousesMaterials = colorizator.HousesMaterials;
            generator.materialSkinsSystem.Skins.Add(new MaterialSkinsSystem.SkinItem { biome = Biome.green, Skin = new Texture2D(16, 16) { name = "GreenSkin" } });
            generator.materialSkinsSystem.Skins.Add(new MaterialSkinsSystem.SkinItem { biome = Biome.lightSnow, Skin = new Texture2D(16, 16) { name = "SnowSkin" } });
            generator.SnowParent = Obj("Snow").transform;
            generator.RainParent = Obj("Rain").transform;
            generator.SandParent = Obj("Sand").transform;
            generator.TerrainBiomeSoundParent = Obj("BiomeSounds").transform;
            generator.TerrainBiomeSoundPrefab = SoundPrefab("BiomeSound");
            generator.TerrainSoundPrefab = SoundPrefab("WorldSound");
            generator.TerrainRoadsParent = Obj("TerrainRoads").transform;
            generator.WaterPlane = Obj("Water");
            generator.WaterPlane.AddComponent<UnityStandardAssets.Water.WaterBase>().sharedMaterial = new Material(Shader.Find("Water"));
            generator.WaterPlane.AddComponent<UnityStandardAssets.Water.GerstnerDisplace>();
            generator.WaterPlanePref = Prefab("WaterTile");
            generator.WaterPlanePref.AddComponent<MeshRenderer>();
            generator.FakeWaterPlane = Obj("FakeWater");
            generator.FakeWaterPlane.AddComponent<MeshRenderer>();
            generator.CloudsFx = Obj("CloudsFx");
            for (int i = 0; i < 3; i++)
            {
                GameObject cloud = Obj("Cloud " + i, generator.CloudsFx.transform);
                // The three clouds sit at x = -12, 0 and 12, and at z = 0, 5 and 10.
                cloud.transform.localPosition = new Vector3(i * 12f - 12f, 0f, i * 5f);
                cloud.AddComponent<Clouds_AutoMover>().OffsetMinMax = new Vector2(1f, 3f);
            }
            generator.ZeroLevelBox = Obj("ZeroLevelBox");
            // The layer must be defined in the project's settings. NameToLayer returns -1 for an
            // unknown name.
            generator.ZeroLevelBox.layer = LayerMask.NameToLayer("T_ZeroLevelOcean");
            generator.ZeroLevelBox.AddComponent<BoxCollider>();
            generator.boxGrid = grid;
            generator.GridVisualizer = gridVisualizer;
            generator.humansOctaTree = humans;
            generator.CameraController = rig;
            generator.foliageController = foliage;
            generator.buildingsCardsController = cards;
            generator.buildingInfoController = buildingInfo;
            generator.buildingErrorInfoController = errorInfo;
            generator.screenClouds = clouds;
            generator.buildingBatcherInstance = batcher;
            generator.birdsSpawner = Birds();
            generator.materialSkinsSystem.Water = generator.WaterPlane.GetComponent<UnityStandardAssets.Water.GerstnerDisplace>();

            // Trees grow only on green biomes and pines on rock and snow. Rocks, grass and small
            // stones take any land biome. Each pair is a minimum and maximum ray radius.
            generator.TreesPlanters.Add(Planter("Trees", Green, new Vector2(3f, 8f)));
            generator.TreesPlanters.Add(Planter("Pines", new[] { Biome.rocks, Biome.rocksWithSmallSnow, Biome.lightSnow, Biome.highSnow }, new Vector2(3f, 8f)));
            generator.RocksPlanters.Add(Planter("Rocks", Land, new Vector2(2f, 6f)));
            generator.GrassPlanters.Add(Planter("Grass", Land, new Vector2(1f, 6f)));
            generator.Stones_SmallPlanters.Add(Planter("SmallStones", Land, new Vector2(1f, 4f)));
            generator.SnowFx.Add(Fx("SnowFx", new[] { Biome.lightSnow, Biome.highSnow }));
            generator.RainFx.Add(Fx("RainFx", Green));
            generator.SandFx.Add(Fx("SandFx", new[] { Biome.desert }));
            // One wind clip of 441000 samples at 44100 Hz, ten seconds, played over every land
            // biome.
            generator.BiomeSounds.Add(new Terrain_Generator.TerrainBiome_SoundItem { biomeData = Land, FxClip = new[] { AudioClip.Create("Wind", 441000, 1, 44100, false) } });
            // Every planter's Terrain_planting is also registered with the foliage controller, in
            // AllPlanters order: rocks, trees, grass, small stones.
            foreach (Terrain_Generator.TerrainGenerator_PlanterItem planter in AllPlanters(generator))
            {
                foliage.Planters.Add(planter.Planter);
            }
            return generator;
        }

        static IEnumerable<Terrain_Generator.TerrainGenerator_PlanterItem> AllPlanters(Terrain_Generator generator)
        {
            // The FX items are not planters and are left out of this list.
            List<Terrain_Generator.TerrainGenerator_PlanterItem> all = new List<Terrain_Generator.TerrainGenerator_PlanterItem>();
            all.AddRange(generator.RocksPlanters);
            all.AddRange(generator.TreesPlanters);
            all.AddRange(generator.GrassPlanters);
            all.AddRange(generator.Stones_SmallPlanters);
            return all;
        }

        /// <summary>A plateau block: its pivot at the bottom, its height along local Z.</summary>
        static GameObject Plateau()
        {
            GameObject plateau = Prefab("Plateau");
            plateau.layer = LayerMask.NameToLayer("T_Ground");
            BoxCollider box = plateau.AddComponent<BoxCollider>();
            // With its centre at z = 0.5 and unit size, the box spans local z from 0 to 1 above
            // the pivot.
            box.center = new Vector3(0f, 0f, 0.5f);
            box.size = Vector3.one;
            plateau.AddComponent<MeshRenderer>();
            return plateau;
        }

        static Terrain_Generator.TerrainGenerator_PlanterItem Planter(string name, Biome[] biomes, Vector2 radius)
        {
            Terrain_planting planter = Obj(name).AddComponent<Terrain_planting>();
            // Each planter has one prefab, named after it with "Item" appended.
            GameObject plant = Prefab(name + "Item");
            plant.AddComponent<MeshRenderer>();
            planter.Prefabs = new[] { plant };
            return new Terrain_Generator.TerrainGenerator_PlanterItem { biomeData = biomes, Planter = planter, MinMaxRayRadius = radius };
        }

        static Terrain_Generator.TerrainGenerator_PlanterFxItem Fx(string name, Biome[] biomes)
        {
            // The FX clip is 441000 samples at 44100 Hz, ten seconds long.
            return new Terrain_Generator.TerrainGenerator_PlanterFxItem { biomeData = biomes, Fx = new[] { Prefab(name) }, FxClip = AudioClip.Create(name + "Sound", 441000, 1, 44100, false) };
        }

        static GameObject SoundPrefab(string name)
        {
            GameObject sound = Prefab(name);
            // The template is inactive. Its AudioSource loops and reaches 50 units.
            sound.SetActive(false);
            AudioSource source = sound.AddComponent<AudioSource>();
            source.maxDistance = 50f;
            source.loop = true;
            sound.AddComponent<World_SoundZone_SoudSourceController>();
            return sound;
        }

        static BirdsSpawner Birds()
        {
            BirdsSpawner spawner = Obj("Birds").AddComponent<BirdsSpawner>();
            // Birds spawn every 4 to 8 seconds, with one-second ease curves in and out.
            spawner.SpawnIntervalMinMax = new Vector2(4f, 8f);
            spawner.EaseIn = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
            spawner.EaseOut = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
            spawner.EaseTime = 1f;
            GameObject bird = Prefab("Bird");
            GameObject body = Obj("BirdBody", bird.transform);
            body.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Bird"));
            body.AddComponent<Animator>();
            body.AddComponent<Birds_RunTimeOffset>();
            // As with KeysPooler, global:: is needed because the method Birds hides the type of
            // the same name.
            bird.AddComponent<global::Birds>();
            // BirdPrefabs is a non-public instance field, so reflection sets it. GetField returns
            // null, and SetValue fails, if the field is renamed or made static.
            typeof(BirdsSpawner).GetField("BirdPrefabs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spawner, new[] { bird });
            return spawner;
        }

        // ---- Helpers ----

        static GameObject Obj(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            // Passing false keeps local values. A null parent leaves the object at the scene root.
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Ui(string name, Transform parent)
        {
            // Made with a RectTransform so that it lays out inside the canvas.
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Prefab(string name)
        {
            // The template is passed through Host.MakePrefab, unlike the live objects that Obj
            // makes.
            return Host.MakePrefab(new GameObject(name));
        }

        static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        static TextMeshProUGUI Text(string name, Transform parent, string text = "")
        {
            TextMeshProUGUI t = Ui(name, parent).AddComponent<TextMeshProUGUI>();
            // Defaults to empty, so labels that need words pass them in.
            t.text = text;
            return t;
        }
    }
}
