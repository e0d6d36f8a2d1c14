/*
 * Manages the player's hand of building cards as a singleton. DoInit builds one card per buildable
 * building from an inactive template, and DataItems keeps the card records in that same order.
 * Each record holds a count and shows its card only while the count is above zero. Other code adds
 * and removes cards with PutCardIntoHand and sRemoveCardFromHand, checks IsHandFree, and runs
 * layout animations on empty cards with PreHashBuilding and PostHashBuilding. SerializeData saves
 * counts by building ID, and DeSerializeData resolves those IDs through the database on load.
 * DoInit runs in Awake, and the other methods depend on the records it creates.
 */
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_BuildingPanelController : MonoBehaviour
{
    public static UI_BuildingPanelController instance = null;

    public Buildings_DB buildingsDb;
    /// <summary>
    /// Template card kept inactive. DoInit rebuilds its siblings from it.
    /// </summary>
    public GameObject BaseButtonItem;

    /// <summary>
    /// Only one selection overlay is shown at a time. This is the one to hide when another
    /// registers.
    /// </summary>
    [ReadOnly]
    public GameObject LastActiveOverlay;

    public subUI_ControlLastChild LastSpaceObject;

    [System.Serializable]
    public class BuildingInfoDataItem
    {
        public int Count = 0;
        public BuildingObject buildingObject;
        public GameObject ControlledObject;
        public UI_BuildingButton buildingButton;

        public BuildingInfoDataItem(BuildingObject _buildingObejct, GameObject _ControlledObject)
        {
            // The count starts at zero, but CheckCount is not called, so the card stays inactive
            // only because the template was inactive when cloned.
            Count = 0;
            buildingObject = _buildingObejct;
            ControlledObject = _ControlledObject;
            // The cloned template must contain a UI_BuildingButton, or this call fails. The clone
            // is still inactive here, so the search includes inactive objects.
            buildingButton = _ControlledObject.GetComponentInChildren<UI_BuildingButton>(true);
            buildingButton.SetBuilding(_buildingObejct);
        }
        /// <summary>
        /// At zero the count stays zero, and the card is refreshed either way.
        /// </summary>
        public void DecCount()
        {
            if (Count > 0)
            {
                Count--;
                if (Count < 0)
                {
                    Count = 0;
                }
            }
            CheckCount();
        }
        /// <summary>
        /// There is no upper bound.
        /// </summary>
        public void IncCount()
        {
            Count++;
            CheckCount();
        }
        public void CheckCount()
        {
            buildingButton.SetCount(Count);
            ControlledObject.SetActive(Count > 0);
        }

        public void SetCount(int newCount)
        {
            Count = newCount;
            CheckCount();
        }
        /// <summary>
        /// Runs only for cards that are not held. Both this and PostHashItem need a
        /// LayoutElem_AspectRatioFitter on the card, because the result of GetComponent is used
        /// without a check.
        /// </summary>
        public void PreHashItem(float hasingTime)
        {
            if (Count > 0)
            {
                return;
            }
            LayoutElem_AspectRatioFitter AspectRatioFitter_Ref = ControlledObject.GetComponent<LayoutElem_AspectRatioFitter>();
            AspectRatioFitter_Ref.StartHashWidthMode(hasingTime);
        }

        public void PostHashItem(float hasingTime)
        {
            if (Count > 0)
            {
                return;
            }
            LayoutElem_AspectRatioFitter AspectRatioFitter_Ref = ControlledObject.GetComponent<LayoutElem_AspectRatioFitter>();
            AspectRatioFitter_Ref.StartShowingAlpha(hasingTime);
        }

        public void AddIfMatch(BuildingObject matchbuildingObject)
        {
            // Matching is by reference to the same BuildingObject.
            if (buildingObject == matchbuildingObject)
            {
                IncCount();
            }
        }
    }

    /// <summary>
    /// DoInit runs only for the first instance.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DoInit();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns the first matching card, or null if the building is not in the database list.
    /// </summary>
    public Transform GetBuildingCardTransfromHandle(BuildingObject ButtonBuildingObject)
    {
        for (int i = 0; i < DataItems.Count; i++)
        {
            if (DataItems[i].buildingObject == ButtonBuildingObject)
            {
                return DataItems[i].ControlledObject.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// The duration comes from the hashed-cards controller's instance, while PostHashBuilding takes
    /// it as an argument. Every matching record is processed, not only the first.
    /// </summary>
    public void PreHashBuilding(BuildingObject ButtonBuildingObject)
    {
        for (int i = 0; i < DataItems.Count; i++)
        {
            if (DataItems[i].buildingObject == ButtonBuildingObject)
            {
                DataItems[i].PreHashItem(UI_HashedCardsTransformRootController.instance.HashedCardMovementTime);
            }
        }
    }

    public void PostHashBuilding(BuildingObject ButtonBuildingObject, float transferTime)
    {
        for (int i = 0; i < DataItems.Count; i++)
        {
            if (DataItems[i].buildingObject == ButtonBuildingObject)
            {
                DataItems[i].PostHashItem(transferTime);
            }
        }
    }

    /// <summary>
    /// Only the first matching record is incremented. An unknown building is ignored.
    /// </summary>
    public void PutCardIntoHand(BuildingObject building)
    {
        for (int i = 0; i < DataItems.Count; i++)
        {
            if (DataItems[i].buildingObject == building)
            {
                DataItems[i].IncCount();
                break;
            }
        }
    }

    /// <summary>
    /// Without an instance, the hand counts as free.
    /// </summary>
    public static bool sIsHandFree()
    {
        if (instance == null)
        {
            return true;
        }
        return instance.IsHandFree();
    }

    public bool IsHandFree()
    {
        for (int i = 0; i < DataItems.Count; i++)
        {
            if (DataItems[i].Count > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Passing null hides the previous overlay but leaves LastActiveOverlay pointing at it.
    /// Registering the same overlay again hides it and then shows it.
    /// </summary>
    public static void sRegisterOverlay(GameObject activeOverlay)
    {
        if (instance == null)
        {
            return;
        }
        if (instance.LastActiveOverlay != null)
        {
            instance.LastActiveOverlay.SetActive(false);
        }
        if (activeOverlay != null)
        {
            instance.LastActiveOverlay = activeOverlay;
            activeOverlay.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the count left after removal. Zero also comes back with no instance or an unknown
    /// building, just as when the last card is removed.
    /// </summary>
    public static int sRemoveCardFromHand(BuildingObject building)
    {
        if (instance == null)
        {
            return 0;
        }
        for (int i = 0; i < instance.DataItems.Count; i++)
        {
            if (instance.DataItems[i].buildingObject == building)
            {
                instance.DataItems[i].DecCount();
                return instance.DataItems[i].Count;
            }
        }
        return 0;
    }

    /// <summary>
    /// The template is deactivated first so its clones start inactive. Children carrying
    /// subUI_Marker_BuildingPanelIgnore survive the rebuild.
    /// </summary>
    public void DoInit()
    {
        BaseButtonItem.SetActive(false);
        List<GameObject> ChildsToDestroy = new List<GameObject>();

        foreach (Transform child in BaseButtonItem.transform.parent)
        {
            if (child != BaseButtonItem.transform)
            {
                if (child.GetComponent<subUI_Marker_BuildingPanelIgnore>() == null)
                {
                    ChildsToDestroy.Add(child.gameObject);
                }
            }
        }
        // Children are collected first and destroyed in a second pass, so the child collection is
        // not changed while it is being iterated. In play mode Destroy is deferred to the end of
        // the frame; in the editor DestroyImmediate removes them at once.
        if (Application.isPlaying)
        {
            ChildsToDestroy.ForEach((child) =>
            {
                Destroy(child);
            });
        }
        else
        {
            ChildsToDestroy.ForEach((child) =>
            {
                DestroyImmediate(child);
            });
        }
        DataItems.Clear();
        // One clone per buildable building, in database order, so DataItems[i] matches
        // BuildableBuildings[i].
        for (int i = 0; i < buildingsDb.BuildableBuildings.Count; i++)
        {
            GameObject newInst = Object.Instantiate(BaseButtonItem, BaseButtonItem.transform.parent);
            DataItems.Add(new BuildingInfoDataItem(buildingsDb.BuildableBuildings[i], newInst));
        }
        LastSpaceObject.UpdateIndex();
    }

    /// <summary>
    /// Rebuilds all cards and gives one of each.
    /// </summary>
    public void TestReloadButtonsNow()
    {
        DoInit();
        for (int i = 0; i < DataItems.Count; i++)
        {
            DataItems[i].IncCount();
        }
    }

    public List<BuildingInfoDataItem> DataItems = new List<BuildingInfoDataItem>();

    /// <summary>
    /// Every card drops to zero and is hidden.
    /// </summary>
    public void ResetAllCardsInHand()
    {
        for (int i = 0; i < DataItems.Count; i++)
        {
            DataItems[i].SetCount(0);
        }
    }

    /// <summary>
    /// Saves building IDs rather than object references, so load can resolve them through
    /// buildingsDb.GetBuildingByID.
    /// </summary>
    [System.Serializable]
    public class Serialization_BuildingPanel
    {
        [System.Serializable]
        public struct Serialization_BuildingsData
        {
            public int buildingID;
            public int Count;

            public Serialization_BuildingsData(BuildingObject _building, int _Count)
            {
                buildingID = _building.BuildingID;
                Count = _Count;
            }
        }

        public Serialization_BuildingsData[]
            buildingsData;
    }

    /// <summary>
    /// One entry per record, including zero counts.
    /// </summary>
    public Serialization_BuildingPanel SerializeData()
    {
        Serialization_BuildingPanel result = new Serialization_BuildingPanel();
        result.buildingsData = new Serialization_BuildingPanel.Serialization_BuildingsData[DataItems.Count];

        for (int i = 0; i < DataItems.Count; i++)
        {
            result.buildingsData[i] = new Serialization_BuildingPanel.Serialization_BuildingsData(DataItems[i].buildingObject, DataItems[i].Count);
        }

        return result;
    }



    /// <summary>
    /// Counts are added onto the current hand rather than replacing it. Example: a saved 3 on top
    /// of a held 1 gives 4. Unknown IDs are skipped, and zero or negative counts add nothing. A
    /// null input still runs DoVisibleAllCardsNow.
    /// </summary>
    public void DeSerializeData(Serialization_BuildingPanel inputData)
    {
        if (inputData != null && inputData.buildingsData != null)
        {
            for (int i = 0; i < inputData.buildingsData.Length; i++)
            {
                BuildingObject building = buildingsDb.GetBuildingByID(inputData.buildingsData[i].buildingID);
                if (building != null)
                {
                    for (int c = inputData.buildingsData[i].Count; c > 0; c--)
                    {
                        PutCardIntoHand(building);
                    }
                }
            }
        }
        DoVisibleAllCardsNow();

    }

    /// <summary>
    /// Sets alpha to 1 on every card that has an aspect-ratio fitter and skips cards without one.
    /// </summary>
    void DoVisibleAllCardsNow()
    {
        for (int i = 0; i < DataItems.Count; i++)
        {
            LayoutElem_AspectRatioFitter AspectRatioFitter_Ref = DataItems[i].ControlledObject.GetComponent<LayoutElem_AspectRatioFitter>();
            if (AspectRatioFitter_Ref != null)
            {
                AspectRatioFitter_Ref.SetAlpha(1f);
            }
        }
    }
}
