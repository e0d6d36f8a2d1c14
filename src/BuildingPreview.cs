/*
 * Shows a tinted ghost copy of the selected building that follows the mouse over the grid, and
 * turns it into a real building on request. A single instance is kept in the static instance
 * field, and most static s-prefixed methods forward to it or return early when it is missing.
 * LoadBuildingbuilding must run first: it sets m_building, m_grid, the rotated footprint and the
 * warps that later calls read. Each UpdateBuildingSitePosition call snaps the mouse hit to the
 * grid, checks the grid, biome and road rules, tints the preview green or red, simulates the road
 * link and shows the bonus from CalculateBonus. BuildAtCurrentPosition then places the building
 * with that same prefab, position and rotation, while BeginBuildAutoInPosition places one at a
 * fixed world spot without any preview.
 */
using System.Collections.Generic;
using UnityEngine;

using TMPro;

[DefaultExecutionOrder(14)]
public class BuildingPreview : MonoBehaviour
{
    #region Incapsulating
    /// <summary>
    /// Set by the first Awake; any later copy of this component destroys its own GameObject.
    /// </summary>
    public static BuildingPreview instance = null;
    /// <summary>
    /// The building being previewed; set by LoadBuildingbuilding and read by the checks and by
    /// BuildAtCurrentPosition.
    /// </summary>
    private BuildingObject m_building;
    private CompleteProject.BoxGrid m_grid;
    #endregion

    #region External referencings
    public GameLooseController gameLooseController;
    #endregion

    #region Internal data pointers
    public Color Red = Color.red;
    public Color Green = Color.green;
    public Material material;
    public Material roadMaterialPreview;
    /// <summary>
    /// Counts quarter turns, and PlaceRotation is derived as RotationIndex * 90 degrees.
    /// RotateMessage only increments it, so it can grow past 3; for example 5 gives 450, which
    /// Quaternion.Euler treats like 90.
    /// </summary>
    public int RotationIndex = 2;
    /// <summary>
    /// Footprint of m_building rotated by RotationIndex; used for grid checks and locks instead of
    /// the unrotated building.GridData.
    /// </summary>
    public BuildingObject.BuildingGridData currentGridData;
    public FloatingTextController FloatingText;
    GameObject go;
    BuildingHandlerPoint goHandlerPoint;
    /// <summary>
    /// Prefab chosen for the current preview, reused by BuildAtCurrentPosition so the built object
    /// matches what was shown.
    /// </summary>
    public int LastRandomItemIndex;
    #endregion

    #region Grid rendering
    public MeshFilter GridRenderer;
    public Material GridRendererMaterial;
    #endregion

    #region Humans
    public GameObject HumansTargetTransform;
    #endregion

    #region Cached data per building
    /// <summary>
    /// Per-frame cache flag for the mouse floor raycast; LateUpdate clears it so the next frame
    /// raycasts again.
    /// </summary>
    bool LastMouseOnFloorPosition_RecalcedInCurFrame = false;
    Vector3 LastMouseOnFloorPosition = Vector3.zero;

    /// <summary>
    /// Grid-snapped corner of the footprint; objects are placed at this point plus (0.5, 0, 0.5) so
    /// they sit on the cell center.
    /// </summary>
    public Vector3 PlacePosition = Vector3.zero;
    /// <summary>
    /// Grid-only result of the last check, taken before the biome and road rules; it gates the road
    /// simulation.
    /// </summary>
    [ReadOnly] public bool LastBuildingCheckMark;

    public GroundColorizator heightManager;

    public GameObject RoadPreview;

    /// <summary>
    /// Position and rotation of the last road simulation, compared within 0.01 so an unchanged spot
    /// is not simulated again.
    /// </summary>
    public Vector3 LastPlacePosition;
    public float LastPlaceRotation = 0f;
    /// <summary>
    /// Cells locked in the virtual path-find system for the current simulated road; they are
    /// unlocked before the next lock.
    /// </summary>
    public List<Vector2Int> LastVirtualRoadCells = null;
    public List<Vector3> LastVirtualRoadsData = null;
    #endregion

    #region Overlap visualization
    /// <summary>
    /// Pairs a nearby building with the bonus it returned from ExecuteInfluence, handed on to
    /// CoinsSpawner.
    /// </summary>
    [System.Serializable]
    public class BuildingHandlerPoint_Reaction
    {
        public BuildingHandlerPoint point;
        public int Value;
        public BuildingHandlerPoint_Reaction(BuildingHandlerPoint _point, int _Value)
        {
            point = _point;
            Value = _Value;
        }
    }
    #endregion

    #region Interpolation
    /// <summary>
    /// Smooth the shown position and rotation towards PlacePosition and PlaceRotation over time.
    /// </summary>
    TimeWarp_Vector3 PositionWarp;
    TimeWarp RotationWarp;
    float PlaceRotation = 180f;
    #endregion

    #region Overlap effect visualization
    public GameObject OverlapSphere;
    public GameObject OverlapCircle;
    #endregion

    #region Last building preview operation
    /// <summary>
    /// Combined grid, biome and road result of the last full update, read by sCheckCurrentPosition.
    /// </summary>
    private bool LastBuildingPreviewOperation;
    #endregion

    #region Statics
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            // Works on a copy, so tinting the preview red or green does not change the shared
            // material asset.
            material = Instantiate(material);

            OverlapSphere.SetActive(false);
            OverlapCircle.SetActive(false);

            // The initial smoothing time comes from the game data; LoadBuildingbuilding builds a
            // warp with its own 0.1 only if this one is missing.
            PositionWarp = new TimeWarp_Vector3(MainGameDataController.sGetBuildingPreviewReactionTime(), PlacePosition, PlacePosition, PlacePosition);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static BuildingHandlerPoint sBeginBuildAutoInPosition(CompleteProject.BoxGrid grid, BuildingObject building, Vector3 DesiredInAirBuildingPoint) // DesiredPoint - just a raycast point
    {
        if (instance == null)
        {
            return null;
        }
        return BeginBuildAutoInPosition(grid, building, DesiredInAirBuildingPoint);
    }
    /// <summary>
    /// Drops a ray from building.WwPlaceLocation, snaps the hit to the grid and builds there at
    /// rotation 0 with a random prefab. It throws instead of returning null when the floor or the
    /// grid rejects the spot, so callers must catch. It never reads the instance.
    /// </summary>
    public static BuildingHandlerPoint BeginBuildAutoInPosition(CompleteProject.BoxGrid grid, BuildingObject building, Vector3 DesiredInAirBuildingPoint) // DesiredPoint - just a raycast point
    {
        // 1. Raycast for collision with world
        RaycastHit hit;
        Vector3 downDir = new Vector3(0f, -1f, 0f);
        Ray ray = new Ray(building.WwPlaceLocation, downDir);
        // Casts straight down at most 125 units, hitting only the virtual floor layer.
        if (!Physics.Raycast(ray, out hit, 125f, CompleteProject.GlobalConst.GetVirtualFloorObjectsLayer_MASK()))
        {
            throw new System.Exception("Unavilable building location in world");
        }
        Vector3 worldPlacePoint = hit.point;

        // 2. Check grid matchup
        Vector3 tmp = worldPlacePoint;
        bool GridCheckOk = grid.CheckBuildingAtPos(ref tmp, building.GridData);
        // CheckBuildingAtPos writes the snapped point into tmp. A height above 0.05 is taken to
        // mean the point landed on the grid, and the footprint must be free there.
        if (GridCheckOk && tmp.y > 0.05f)
        {
            // good, building fall down correctly onto the grid
            worldPlacePoint = tmp;
        }
        else
        {
            throw new System.Exception("Unavilable building location in grid");
        }

        // 3. Try place it
        int ChoosedPrefabIndex = Random.Range(0, building.BuildingPrefabs.Length);
        GameObject go = building.Instantiate(ChoosedPrefabIndex);

        // The half-cell offset centers the object on the grid cell whose corner is
        // worldPlacePoint.
        go.transform.position = worldPlacePoint + new Vector3(0.5f, 0f, 0.5f);
        go.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

        FoliageController.sOnBuilding_Builded_CheckFoliageIntersect(go);

        BuildingHandlerPoint buildingpoint = go.GetComponent<BuildingHandlerPoint>();
        // Locks with the uncentered grid point, the same point that was passed to
        // CheckBuildingAtPos.
        grid.LockBuildingAtPos(worldPlacePoint, building.GridData);

        // BuildNow fills AssignedGridCoords, which are then used to redraw only that part of the
        // grid.
        buildingpoint.BuildNow(building, building.GridData.ToGridCoords(grid.WorldPosToGridCoord(worldPlacePoint)));

        // Warning: to synchronize different sources of grid visualization
        //          consider calling again the same function (like MainGameDataController.sOnGameStart and etc)
        BoxGreedVisualizer.sUpdateGridSmallPart(grid, buildingpoint.AssignedGridCoords);

        return buildingpoint;
    }
    #endregion

    #region Configs
    [Range(0f, 2f)]
    public float ShakeStrength = 1f;
    #endregion

    public static void sLoadBuildingbuilding(BuildingObject building, CompleteProject.BoxGrid grid)
    {
        if (instance == null)
        {
            return;
        }
        instance.LoadBuildingbuilding(building, grid);
    }
    /// <summary>
    /// With JustLoadAnotherMesh false this is a fresh start: everything except the grid is hidden,
    /// rotation comes from the building's start rotation and floating text is taken from the pool.
    /// With true, as after a build with cards left, only the mesh is swapped and the other state is
    /// kept.
    /// </summary>
    void LoadBuildingbuilding(BuildingObject building, CompleteProject.BoxGrid grid, bool JustLoadAnotherMesh = false)
    {
        // The road preview object is made once and reused for every building.
        if (RoadPreview == null)
        {
            RoadPreview = TerrainRoads_Root.sGenerateRoadObjectForExtensionUsage();
            var roadlines = RoadPreview.GetComponent<LineRenderer>();
            roadlines.sharedMaterial = this.roadMaterialPreview;
        }

        if (!JustLoadAnotherMesh)
        {
            // hideGrid false keeps the grid visualization running while the preview is rebuilt.
            Hide(false);
        }
        else if(go != null)
        {
            Destroy(go);
            go = null;
        }
        
        // A null building leaves the preview hidden, which clears the current selection.
        if (building == null)
        {
            return;
        }

        if (!JustLoadAnotherMesh)
        {
            // The building sets the start angle and can write a new RotationIndex back through
            // ref.
            PlaceRotation = building.StartRotationToRealAngleFMode(ref RotationIndex);
        }
        else if (JustLoadAnotherMesh && building.buildingPossibleRotations != BuildingObject.BuildingStartRotation.rNormal)
        {
            // UGLY CODE
            PlaceRotation += building.StartRotationToRealAngle(ref RotationIndex);
            // On a reload the angle ends up as RotationIndex * 90, so index 3 gives 270, and the
            // warp jumps there instead of turning.
            PlaceRotation = RotationIndex * 90f;
            if (JustLoadAnotherMesh)
            {
                RotationWarp.Reset(PlaceRotation);
            }
        }

        m_building = building;
        m_grid = grid;

        LastRandomItemIndex = Random.Range(0, m_building.BuildingPrefabs.Length);

        // The root stays unrotated; Update turns only the child copy go.
        transform.rotation = Quaternion.identity;
        go = Instantiate(building.BuildingPrefabs[LastRandomItemIndex], transform);

        // Parts marked with sub_BuildingPreviewExcludeObject, inactive ones included, are removed
        // from the ghost copy only.
        var excludes = go.GetComponentsInChildren<sub_BuildingPreviewExcludeObject>(true);
        for (int i = 0; i < excludes.Length; i++)
        {
            Destroy(excludes[i].gameObject);
        }
        excludes = null;
        goHandlerPoint = go.GetComponent<BuildingHandlerPoint>();// THERE: CACHE => TMP WORKAROUND FOR DEMO !!!!!!

        go.transform.localPosition = Vector3.zero;
        go.transform.rotation = Quaternion.identity;

        // Every renderer gets the one tinted material, so the whole ghost turns green or red
        // together.
        Renderer[] gorenderers = go.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < gorenderers.Length; i++)
        {
            gorenderers[i].material = material;
        }

        // First part of next function: calculate currentGridData. And the second part is to visualize the grid
        currentGridData = building.GridData.GetRotatedData(RotationIndex);

        // A reload calls Update at once, so the new copy takes the current interpolated rotation
        // in the same frame.
        if (JustLoadAnotherMesh)
        {
            Update();
        }
        else
        {
            BuildingCoreObjects_Collector.sShow(building.AddBonusToCore);

            FloatingText = FloatingTextPooler.GetNewInstanceOfGO().GetComponent<FloatingTextController>();
            FloatingText.Prepare(new Vector3(0f, 1f, 0f), transform);
        }



        OverlapSphere.SetActive(true);
        OverlapCircle.SetActive(true);

        // The scale is twice InfluenceDist, the radius CalculateBonus searches; for example 3
        // gives a scale of 6 on every axis.
        OverlapSphere.transform.localScale = new Vector3(
            m_building.InfluenceDist * 2f,
            m_building.InfluenceDist * 2f,
            m_building.InfluenceDist * 2f
        );
        OverlapCircle.transform.localScale = OverlapSphere.transform.localScale;

        // On a reload this stops after the tint and skips the road simulation and the bonus.
        UpdateBuildingSitePosition(grid, JustLoadAnotherMesh);
        
        // The warps are reset to the new target, so the preview appears in place instead of
        // sliding over from the last building.
        if(PositionWarp == null)
        {
            PositionWarp = new TimeWarp_Vector3(0.1f, PlacePosition, PlacePosition, PlacePosition);
        }
        else
        {
            PositionWarp.Reset(PlacePosition);
        }

        if(RotationWarp == null)
        {
            RotationWarp = new TimeWarp(0.2f, PlaceRotation, PlaceRotation, PlaceRotation);
        }
        else
        {
            RotationWarp.Reset(PlaceRotation);
        }
        Update();

        if (!JustLoadAnotherMesh)
        {
            BoxGreedVisualizer.sOnStartVisualization();
        }

        // The grid mesh is created once and marked dynamic, since RotateMessage reloads it on
        // every turn.
        if (GridRenderer.sharedMesh == null)
        {
            GridRenderer.mesh = new Mesh();
            GridRenderer.sharedMesh.name = "BoxGreedVisualizer";
            GridRenderer.sharedMesh.MarkDynamic();
        }
        currentGridData.LoadGridDataIntoMesh(GridRenderer.sharedMesh);
        GridRenderer.gameObject.SetActive(true);
        

        HumansTargetTransform.gameObject.SetActive(true);
        // Humans are pointed at the preview until Hide clears the target.
        Humans_OctaTree.sSetDesiredPointingTransform(HumansTargetTransform.transform);
    }

    public static void sHide()
    {
        if (instance != null)
        {
            instance.Hide();
            UI_BuildingErrorInfo.sHide();
        }
    }
    /// <summary>
    /// Tears down the preview; LoadBuildingbuilding also calls it before each fresh load, keeping
    /// the grid.
    /// </summary>
    public void Hide(bool hideGrid = true)
    {
        HumansTargetTransform.SetActive(false);
        Humans_OctaTree.sSetDesiredPointingTransform(null);

        if (go != null)
        {
            Destroy(go);
            go = null;
        }

        if (RoadPreview != null)
        {
            RoadPreview.SetActive(false);
            // The next preview simulates its road again, even at the same place.
            LastPlacePosition = Vector3.positiveInfinity;
        }
        if (FloatingText != null)
        {
            FloatingText.Reset();
            FloatingText = null;
        }

        OverlapSphere.SetActive(false);
        OverlapCircle.SetActive(false);

        if (hideGrid)
        {
            BoxGreedVisualizer.sOnEndVisualization();
            GridRenderer.gameObject.SetActive(false);
        }

        // Clears the simulated score that UpdateBuildingSitePosition shows.
        MainGameDataController.sSimulateHideScore();
    }

    /// <summary>
    /// Returns the mouse hit on the virtual floor, raycasting at most once per frame. On a miss the
    /// previous hit is returned and the cache flag stays clear, so the next call tries again; with
    /// no main camera it returns Vector3.zero.
    /// </summary>
    public static Vector3 Get_LastMouseOnFloorPosition()
    {
        if (instance.LastMouseOnFloorPosition_RecalcedInCurFrame)
        {
            return instance.LastMouseOnFloorPosition;
        }

        if (Camera.main == null)
        {
            return Vector3.zero;
        }
        Ray raycastRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(raycastRay, out hit, 1000f, CompleteProject.GlobalConst.GetVirtualFloorObjectsLayer_MASK()))
        {
            instance.LastMouseOnFloorPosition_RecalcedInCurFrame = true;
            instance.LastMouseOnFloorPosition = hit.point;
        }
        return instance.LastMouseOnFloorPosition;
    }
    void Release_LastMouseOnFloorPosition_RecalcedInCurFrame()
    {
        LastMouseOnFloorPosition_RecalcedInCurFrame = false;
    }
    /// <summary>
    /// Runs after the Update calls, so every caller within a frame shares one raycast.
    /// </summary>
    void LateUpdate()
    {
        Release_LastMouseOnFloorPosition_RecalcedInCurFrame();
    }

    #region Main algorithm of status recalc and preview images generation [because there is some score generation code inside]

    #region Useful statics

    public static void sUpdateBuildingSitePosition(CompleteProject.BoxGrid grid)
    {
        if (instance != null)
        {
            instance.UpdateBuildingSitePosition(grid);
        }
    }
    /// <summary>
    /// Does a full pass for the current mouse position: snap, check the rules, tint, simulate the
    /// road, then show the bonus. The road simulation must run before the road rule, because that
    /// rule reads RoadPreview.activeSelf.
    /// </summary>
    public void UpdateBuildingSitePosition(CompleteProject.BoxGrid grid, bool BreakBeforeCalculateInfluences = false)
    {
        PlacePosition = Get_LastMouseOnFloorPosition();

        Vector3 tmp = PlacePosition;
        bool GridCheckOk = grid.CheckBuildingAtPos(ref tmp, currentGridData);
        bool GridCheckFailed = !GridCheckOk;
        // The snapped point is used even when the check fails, so a red preview still follows the
        // grid. At a height of 0.05 or below, the raw mouse point is kept.
        if (tmp.y > 0.05f)
        {
            PlacePosition = tmp;
        }

        // Stored before the biome and road rules are mixed in.
        LastBuildingCheckMark = GridCheckOk;

        bool CanStandOnThisPlaceBiomeCheching = true;
        if (MainGameDataController.sIsBiomeLockingMode())
        {
            // The biome comes from the snapped height tmp.y.
            CanStandOnThisPlaceBiomeCheching = m_building.IsCanBuildOnThisBiome(heightManager.GetBiomeByHeight(tmp.y));
            GridCheckOk = GridCheckOk && CanStandOnThisPlaceBiomeCheching;
        }

        if (BreakBeforeCalculateInfluences)
        {
            UpdateBuildingPreviewColorsNow(GridCheckOk);
        }
        else
        {
            LastBuildingSitePosition_SimulateRoadConnection(grid);

            bool WeHaveRoadConnectionCheching = true;
            if (MainGameDataController.sIsRoadLockingMode())
            {
                WeHaveRoadConnectionCheching = m_building.IsWeNeedRoadConnection(RoadPreview.activeSelf);
                GridCheckOk = GridCheckOk && WeHaveRoadConnectionCheching;
            }

            // Building check info
            // Building check error
            if (!CanStandOnThisPlaceBiomeCheching || (!WeHaveRoadConnectionCheching && !GridCheckFailed))
            {
                // A road error is shown only when the grid itself passed, so a blocked footprint
                // does not also report a missing road.
                UI_BuildingErrorInfo.sVisualizeBuildingError(m_building, transform, !CanStandOnThisPlaceBiomeCheching, !WeHaveRoadConnectionCheching && !GridCheckFailed);
            }
            else
            {
                UI_BuildingErrorInfo.sHide();
            }

            UpdateBuildingPreviewColorsNow(GridCheckOk);
            LastBuildingPreviewOperation = GridCheckOk;

            List<BuildingHandlerPoint_Reaction> ThereToWriteHandles = null;
            // ThereToWriteHandles is null, so CalculateBonus collects no reactions here.
            int BonusCalcTotal = CalculateBonus(ref ThereToWriteHandles);

            MainGameDataController.sSimulateAddScore(BonusCalcTotal);

            // The road score is added only when the simulation left a visible road, and it is
            // computed from the building bonus.
            int addedRoadScore = 0;
            if (RoadPreview.activeSelf)
            {
                addedRoadScore = TerrainRoads_Root.GetScore(BonusCalcTotal);
            }
            // The floating text shows the total, with the road part given separately.
            FloatingText.ShowValueEx(BonusCalcTotal + addedRoadScore, addedRoadScore);

            BuildingCoreObjects_Collector.sUpdateBuildingSitePosition(PlacePosition + new Vector3(0.5f, 0f, 0.5f), m_building.AddBonusToCore, m_building.InfluenceDist, BonusCalcTotal + addedRoadScore);

            FoliageController.sOnBuildingCheckFoliageIntersect(go);
        }
    }
    /// <summary>
    /// Tints both the ghost material and the grid, and the grid color always gets full alpha.
    /// </summary>
    void UpdateBuildingPreviewColorsNow(bool checkMark)
    {
        if (checkMark)
        {
            material.color = Green;

            GridRendererMaterial.color = new Color(Green.r, Green.g, Green.b, 1f);
        }
        else
        {
            material.color = Red;

            GridRendererMaterial.color = new Color(Red.r, Red.g, Red.b, 1f);
        }
    }

    /// <summary>
    /// True when the two values differ by less than 0.01 either way; for example 1.005 and 1.0
    /// differ by 0.005, which gives true.
    /// </summary>
    public bool InSmallOffset(float left, float right)
    {
        float d = left - right;
        return (d < 0.01f) && (d > -0.01f);
    }
    /// <summary>
    /// To forecast roads connections
    /// </summary>
    public void LastBuildingSitePosition_SimulateRoadConnection(CompleteProject.BoxGrid grid)
    {
        // Nothing has moved or turned since the last simulation, so the locked cells and the road
        // stay as they are.
        if (
            InSmallOffset(LastPlacePosition.x, PlacePosition.x) &&
            InSmallOffset(LastPlacePosition.y, PlacePosition.y) &&
            InSmallOffset(LastPlacePosition.z, PlacePosition.z) &&

            InSmallOffset(LastPlaceRotation, PlaceRotation)

            )
        {
            return;
        }
        // Recorded before the early returns, so a failed spot is not simulated again until the
        // preview moves or turns.
        LastPlacePosition = PlacePosition;
        LastPlaceRotation = PlaceRotation;

        if (!LastBuildingCheckMark)
        {
            RoadPreview.SetActive(false);
            return;
        }

        // The previous spot's cells are freed before the new ones are locked, so only one set
        // stays locked.
        if (LastVirtualRoadCells != null)
        {
            grid.VirtualPathFindSystem_UnlockCells(LastVirtualRoadCells);
            LastVirtualRoadCells = null;
        }
        
        LastVirtualRoadCells = grid.VirtualPathFindSystem_LockBuildingAtPos(PlacePosition + new Vector3(0.5f, 0f, 0.5f), currentGridData);
        // Roads are registered through the ghost copy's handler at the target position and
        // rotation.
        LastVirtualRoadsData = goHandlerPoint.VirtualPathFindSystem_RegisterRoads(grid, PlacePosition + new Vector3(0.5f, 0f, 0.5f), Quaternion.Euler(0f, PlaceRotation, 0f));
        if (LastVirtualRoadsData == null)
        {
            RoadPreview.SetActive(false);
            return;
        }
        TerrainRoads_Root.sUpdateRoadObjectForExtensionUsage(RoadPreview, ref LastVirtualRoadsData);
    }
    #endregion

    /// <summary>
    /// Public so LoadBuildingbuilding can call it directly. It moves the preview root towards
    /// PlacePosition plus the half-cell offset and turns only the child copy.
    /// </summary>
    public void Update()
    {
        if(PositionWarp != null)
        {
            Vector3 PlaceCurFrameTWInterpolation = PositionWarp.deltaTime(PlacePosition);
            transform.position = PlaceCurFrameTWInterpolation + new Vector3(0.5f, 0f, 0.5f);
        }
        if(RotationWarp != null)
        {
            float CurFrameRotationInterpolation = RotationWarp.deltaTime(PlaceRotation);
            if (go != null)
            {
                go.transform.rotation = Quaternion.Euler(0f, CurFrameRotationInterpolation, 0f);
            }
        }
    }
    #endregion

    #region Bonus calculation

    /// <summary>
    /// Adds the building's BaseBonus to what each nearby building returns from ExecuteInfluence;
    /// for example base 5 with neighbours giving 2 and -1 yields 6. The search is a sphere of
    /// InfluenceDist around the cell center on the buildings layer. A non-null Handlers_Result is
    /// cleared and refilled with one entry per neighbour.
    /// </summary>
    public int CalculateBonus(ref List<BuildingHandlerPoint_Reaction> Handlers_Result)
    {
        int resultBonus = m_building.BaseBonus;
        Collider[] ActiveWorldInfleunceColliders = Physics.OverlapSphere(PlacePosition + new Vector3(0.5f, 0f, 0.5f), m_building.InfluenceDist, CompleteProject.GlobalConst.GetBuildingsObjectsLayer_MASK());

        // Several colliders on one object would count it more than once, so objects are
        // deduplicated first.
        List<GameObject> objs = new List<GameObject>();
        for (int i = 0; i < ActiveWorldInfleunceColliders.Length; i++)
        {
            if (!objs.Contains(ActiveWorldInfleunceColliders[i].gameObject))
            {
                objs.Add(ActiveWorldInfleunceColliders[i].gameObject);
            }
        }

        if(Handlers_Result != null)
        {
            Handlers_Result.Clear();
        }
        List<BuildingHandlerPoint> Processed = new List<BuildingHandlerPoint>();
        for (int i = 0; i < objs.Count; i++)
        {
            // Only objects with a BuildingHandlerPoint contribute.
            BuildingHandlerPoint handler = objs[i].gameObject.GetComponent<BuildingHandlerPoint>();
            if(handler != null && !Processed.Contains(handler))
            {
                Processed.Add(handler);
            }
            else
            {
                Debug.LogError("Double handlers detected");
            }
        }
        for (int i = 0; i < Processed.Count; i++)
        {
            int CurBuildingBonus = Processed[i].ExecuteInfluence(m_building);
            if (Handlers_Result != null)
            {
                Handlers_Result.Add(new BuildingHandlerPoint_Reaction(Processed[i], CurBuildingBonus));
            }

            resultBonus += CurBuildingBonus;
        }
        return resultBonus;
    }

    public static BuildingHandlerPoint sBuildAtCurrentPosition(CompleteProject.BoxGrid grid)
    {
        if (instance != null)
        {
            return instance.BuildAtCurrentPosition(grid);
        }
        return null;
    }

    /// <summary>
    /// Makes a new spawner object for each build, parented under the shared root and placed at the
    /// preview.
    /// </summary>
    void GenerateCoinsMovementForAllInfluences(List<BuildingHandlerPoint_Reaction> Handlers_Result, int TotalBonus)
    {
        GameObject spawnergameobject = new GameObject( "CoinSpawner_" + this.name);
        spawnergameobject.transform.parent = CompleteProject.InstantiatedCoinSpawnersRootNode.Root();
        CoinsSpawner spawner = spawnergameobject.AddComponent<CoinsSpawner>();

        spawnergameobject.transform.position = this.transform.position;
        spawner.GenerateCoinsMovementForAllInfluences(Handlers_Result, TotalBonus);
    }
    /// <summary>
    /// Spawns coins for a single value at an existing building, with no per-neighbour reactions; a
    /// null point does nothing.
    /// </summary>
    public static void sGenerateCoinsFromBuildingNow(BuildingHandlerPoint point, int Value)
    {
        if(point == null)
        {
            return;
        }

        GameObject spawnergameobject = new GameObject("CoinSpawner_" + point.name);
        spawnergameobject.transform.parent = CompleteProject.InstantiatedCoinSpawnersRootNode.Root();
        CoinsSpawner spawner = spawnergameobject.AddComponent<CoinsSpawner>();

        spawnergameobject.transform.position = point.transform.position;

        List<BuildingHandlerPoint_Reaction> NoReactions = new List<BuildingHandlerPoint_Reaction>();

        spawner.GenerateCoinsMovementForAllInfluences(NoReactions, Value);
    }

    /// <summary>
    /// Turns the preview into a building, then either loads the next card's mesh or ends building.
    /// The bonus is computed first, while the new building does not yet exist, so it cannot count
    /// itself.
    /// </summary>
    public BuildingHandlerPoint BuildAtCurrentPosition(CompleteProject.BoxGrid grid)
    {
        List<BuildingHandlerPoint_Reaction> ReactResults = new List<BuildingHandlerPoint_Reaction>();
        int BonusTotal = CalculateBonus(ref ReactResults);
        GenerateCoinsMovementForAllInfluences(ReactResults, BonusTotal);

        GameObject go = m_building.Instantiate(LastRandomItemIndex);
        go.transform.position = this.PlacePosition + new Vector3(0.5f, 0f, 0.5f);
        // Uses the target angle, not the interpolated one the preview may still be turning
        // through.
        go.transform.rotation = Quaternion.Euler(0f, PlaceRotation, 0f);

        FoliageController.sOnBuilding_Builded_CheckFoliageIntersect(go);

        BuildingHandlerPoint buildingpoint = go.GetComponent<BuildingHandlerPoint>();
        buildingpoint.PrefabIndex = LastRandomItemIndex;
        // Locks with the rotated footprint at the snapped corner, the same pair the checks used.
        grid.LockBuildingAtPos(PlacePosition, currentGridData);

        // The virtual road cells of this spot now belong to the built building, so the next
        // simulation must not unlock them.
        LastVirtualRoadCells = null;

        buildingpoint.BuildNow(m_building, currentGridData.ToGridCoords(grid.WorldPosToGridCoord(PlacePosition)));

        int AddedRoadScore = 0;

        // Allow to check if we have active road and connected to current building
        if(RoadPreview.activeSelf)
        {
            AddedRoadScore = TerrainRoads_Root.GetScore(BonusTotal);
        }

        // Core objects get the road score plus the bonus, while the Ww posts below get only
        // BonusTotal.
        BuildingCoreObjects_Collector.sAddPointsToObjectsByType(m_building.AddBonusToCore, m_building.InfluenceDist, AddedRoadScore + BonusTotal, PlacePosition + new Vector3(0.5f, 0f, 0.5f));

        buildingpoint.RegisterRoads(grid, BonusTotal);

        BoxGreedVisualizer.sUpdateGridSmallPart(grid, buildingpoint.AssignedGridCoords);

        Statistics.sPlayBuildingBuildSound();
        ScreenshakeManager.sShake(ShakeStrength);



        // When cards are left for this building, only the mesh is reloaded with a new random
        // prefab, keeping the grid and rotation.
        if (UI_BuildingPanelController.sRemoveCardFromHand(m_building) > 0)
        {
            if (m_building.BuildingPrefabs.Length > 0)
            {
                // Correctly picture others buildings
                LoadBuildingbuilding(m_building, m_grid, true);
            }
        }
        else
        {
            // With no cards left, building stops and the lose check gets this build's total score.
            Statistics.sStopBuild();
            // Generally, we need to check at here : IF LAST CARD IN ALL CARDS FOR ALL BUILDINGS IS ALREADY BUILDED => PLAYER LOSE GAME
            gameLooseController.CheckLooseState(AddedRoadScore + BonusTotal);
        }

        Statistics.sPreviousBuilding_Memory_AddBuildingHandlerPoint_Score(buildingpoint, BonusTotal);

        // Counts one building towards the current Ww stage, then posts the points.
        GlobalWwManager.TryPostCurStage_BuildingBuilded(1, buildingpoint.BuildingRef);
        GlobalWwManager.TryPostCurStage_Points(BonusTotal);

        m_building.DoTriggerStat();

        return buildingpoint;
    }
    /// <summary>
    /// Requires the last full update to have passed and re-checks the grid at PlacePosition now,
    /// using a copy so PlacePosition is not moved.
    /// </summary>
    public static bool sCheckCurrentPosition(CompleteProject.BoxGrid grid)
    {
        if (instance != null)
        {
            Vector3 place = instance.PlacePosition;
            return instance.LastBuildingPreviewOperation && grid.CheckBuildingAtPos(ref place, instance.currentGridData); // god please forgive me
        }
        return false;
    }
    #endregion

    public static void sRotateMessage()
    {
        if(instance != null)
        {
            instance.RotateMessage();
        }
    }
    /// <summary>
    /// Turns by 90 degrees and rebuilds the footprint and the grid mesh. Placement is rechecked
    /// only on the next UpdateBuildingSitePosition, where the changed angle also re-runs the road
    /// simulation.
    /// </summary>
    public void RotateMessage()
    {
        RotationIndex++;
        PlaceRotation = 90f * RotationIndex;
        currentGridData = m_building.GridData.GetRotatedData(RotationIndex);
        currentGridData.LoadGridDataIntoMesh(GridRenderer.sharedMesh);
    }

    /// <summary>
    /// Changes how long the position warp takes to reach its target.
    /// </summary>
    public void SetPlacePosTWTime(float timeInMs)
    {
        PositionWarp.timeToEvent = timeInMs;
    }
    public float GetPlacePosTWTime()
    {
        return PositionWarp.timeToEvent;
    }
}
