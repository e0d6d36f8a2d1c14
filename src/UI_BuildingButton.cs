/*
 * A card button in the building panel that shows a building's icon and held count. Hovering shows
 * the building info, plays a hover sound and scales the card along the in or out curve. A left
 * click starts building and tells the panel controller to show this card's selection overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;

public class UI_BuildingButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public BuildingObject buildingObject;
    public AnimationCurve InTransition;
    public AnimationCurve OutTransition;
    public float transitionTime = 0.25f;

    public RawImage buildingIcon;

    public GameObject CounterObject;
    public TextMeshProUGUI CounterText;
    public GameObject SelectionOverlay;

    /// <summary>
    /// Syncs the icon and renames the parent to include the building name. It runs in the editor
    /// and from SetBuilding at runtime, and it needs a parent transform.
    /// </summary>
    public void OnValidate()
    {
        if (buildingObject != null && buildingIcon != null)
        {
            if (buildingIcon.texture != buildingObject.BuildingTexture)
            {
                buildingIcon.texture = buildingObject.BuildingTexture;
            }
            transform.parent.name = "BuildingItem_Base (" + buildingObject.name + ")";
        }
    }

    /// <summary>
    /// The overlay is hidden so a reassigned card starts unselected.
    /// </summary>
    public void SetBuilding(BuildingObject newBuildingObject)
    {
        buildingIcon.texture = newBuildingObject.BuildingTexture;
        buildingObject = newBuildingObject;
        SelectionOverlay.SetActive(false);
        OnValidate();
    }

    /// <summary>
    /// The text is always updated, but the badge is hidden at zero or below.
    /// </summary>
    public void SetCount(int count)
    {
        CounterText.text = count.ToString();
        CounterObject.SetActive(count > 0);
    }

    public void PreHashCount(int count)
    {
    }


    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        UI_BuildingInfo.sVisualizeBuilding(buildingObject, transform.parent);
        // Stopping first keeps the in and out transitions from both writing the scale. eTime
        // carries over, so a transition that was cut off leaves time for the next one. For
        // example, with 0.25 s cut off after 0.1 s, the next transition starts at the mirrored
        // curve point 0.6.
        StopAllCoroutines();
        StartCoroutine(InTransitionCoroutine());
        Statistics.sPlayUi_HoverSound();
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        UI_BuildingInfo.sHide();
        StopAllCoroutines();
        StartCoroutine(OutTransitionCoroutine());
    }

    public void OnButtonClicked()
    {
        Statistics.sBeginBuild(buildingObject);
        UI_BuildingPanelController.sRegisterOverlay(SelectionOverlay);
    }

    /// <summary>
    /// Seconds left in the current scale transition. It is shared by both coroutines.
    /// </summary>
    private float eTime;

    private IEnumerator InTransitionCoroutine()
    {
        if (eTime > 0)
        {
            eTime = transitionTime - eTime;
        }
        else
        {
            eTime = transitionTime;
        }
        while (eTime > 0)
        {
            // Progress runs 1 - eTime/transitionTime. Example: with transitionTime 0.25, eTime
            // 0.25 gives 0 and eTime 0.05 gives 0.8.
            transform.localScale = Vector3.one * InTransition.Evaluate(1f - (eTime / transitionTime));
            yield return null;
            eTime -= Time.deltaTime;
        }
        // Ends exactly on the curve's end value even when the last deltaTime overshoots.
        transform.localScale = Vector3.one * InTransition.Evaluate(1f);
    }

    private IEnumerator OutTransitionCoroutine()
    {
        if (eTime > 0)
        {
            eTime = transitionTime - eTime;
        }
        else
        {
            eTime = transitionTime;
        }
        while (eTime > 0)
        {
            transform.localScale = Vector3.one * OutTransition.Evaluate(1f - (eTime / transitionTime));
            yield return null;
            eTime -= Time.deltaTime;
        }
        transform.localScale = Vector3.one * OutTransition.Evaluate(1f);
    }

    /// <summary>
    /// Only the left button starts a build.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            OnButtonClicked();
        }
    }
}
