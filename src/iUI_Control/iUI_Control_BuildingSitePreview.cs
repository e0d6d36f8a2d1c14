/*
 * Binds a Slider on this object to the placement time of BuildingPreview, with the range taken
 * from MinMaxValue. Awake sets the range, subscribes and loads the current value when a preview
 * exists; each change shows the value with two decimals, sends it to the preview and stores it
 * through MainGameDataController.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace iUI_Control
{
    [DefaultExecutionOrder(90000)]
    public class iUI_Control_BuildingSitePreview : MonoBehaviour
    {
        public TextMeshProUGUI text;
        public Vector2 MinMaxValue = new Vector2(0.01f, 0.125f);

        public void Awake()
        {
            Slider sl = GetComponent<Slider>();
            sl.minValue = MinMaxValue.x;
            sl.maxValue = MinMaxValue.y;

            // The listener is added first, so setting the value below also runs OnValueChanged and
            // updates the label.
            sl.onValueChanged.AddListener(OnValueChanged);

            if(BuildingPreview.instance == null)
            {
                return;
            }

            sl.value = BuildingPreview.instance.GetPlacePosTWTime();
        }

        public void OnValueChanged(float newValue)
        {
            // The label updates even when no preview exists.
            text.text = $"{newValue:0.00}";

            if (BuildingPreview.instance == null)
            {
                return;
            }

            BuildingPreview.instance.SetPlacePosTWTime(newValue);
            MainGameDataController.sSetBuildingPreviewReactionTime(newValue);
        }
    }
}
