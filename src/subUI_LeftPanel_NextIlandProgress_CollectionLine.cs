/*
 * Fills one line of a building collection list with the icon, the localized name and a confirmed
 * marker. The icon is grayed through the line's own material copy when the building is neither
 * collected nor marked for the current round.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class subUI_LeftPanel_NextIlandProgress_CollectionLine : MonoBehaviour
{
    public LocalizedText_Interface KeyAlreadyReached_Base_Lang;
    public UnityEngine.Color CollectedColor;
    public UnityEngine.Color UnCollectedColor;

    public RawImage ImageItem		     ;
    public TextMeshProUGUI InfoLine	     ;
    Material GrayscaleMaterial;
    int GrayscaleId;
    public GameObject IconConfirmed			 ;

    public void Awake () 
    {
        if (GrayscaleMaterial != null) { return; }
        // Each line clones the material so that setting the gray amount on one icon leaves the
        // others unchanged. The early return keeps a second call from cloning again.
        GrayscaleMaterial = Instantiate(ImageItem.material);
        ImageItem.material = GrayscaleMaterial;

        GrayscaleId = Shader.PropertyToID("_GrayAmounte");
    }

    void OnDestroy()
    {
        // The line's own material copy goes with it.
        Destroy(GrayscaleMaterial);
    }

    public void UpdateLineData(BuildingObject building, bool CurrentRoundMarker)
    {
        // Covers a line that is updated before its Awake has run, for example while its object is
        // still inactive.
        if (GrayscaleMaterial == null) 
        {
            Awake();
        }

        bool inCollection = CompleteProject.BuildingsCardsController.sIsCardInCollection(building);

        ImageItem.texture = building.BuildingTexture;

        // The collection check wins. CurrentRoundMarker counts only for a building not yet
        // collected, and it gives the same full-color look without the already-reached prefix.
        if (inCollection)
        {
            InfoLine.text = KeyAlreadyReached_Base_Lang.LocalizedString() + building.GetNameLang();
            InfoLine.color = CollectedColor;
            GrayscaleMaterial.SetFloat(GrayscaleId, 0.0f);
            IconConfirmed.SetActive(true);
        }
        else if (CurrentRoundMarker)
        {
            InfoLine.text = building.GetNameLang();
            InfoLine.color = CollectedColor;
            GrayscaleMaterial.SetFloat(GrayscaleId, 0.0f);
            IconConfirmed.SetActive(true);
        }
        else
        {
            InfoLine.text = building.GetNameLang();
            InfoLine.color = UnCollectedColor;
            GrayscaleMaterial.SetFloat(GrayscaleId, 1.0f);
            IconConfirmed.SetActive(false);
        }
    }
}
