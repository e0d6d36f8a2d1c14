using UnityEngine;
using UnityEngine.UI;

namespace iUI_Control
{
    /// <summary>
    /// A volume slider of the options: shows the saved volume of its channel, and sets it when moved.
    /// </summary>
    [DefaultExecutionOrder(90000)]
    public class iUI_Control_Volume : MonoBehaviour
    {
        public enum VolumeChannel
        {
            Sfx,
            Ambient,
            Music
        }

        public VolumeChannel Channel;

        public void Awake()
        {
            Slider slider = GetComponent<Slider>();

            // The value is set before the listener so it is not written back.
            switch (Channel)
            {
                case VolumeChannel.Sfx:
                    slider.value = MainGameDataController.sGetSfxVolume();
                    break;
                case VolumeChannel.Ambient:
                    slider.value = MainGameDataController.sGetAmbientVolume();
                    break;
                case VolumeChannel.Music:
                    slider.value = MainGameDataController.sGetMusicVolume();
                    break;
            }

            slider.onValueChanged.AddListener(OnValueChanged);
        }

        public void OnValueChanged(float value)
        {
            switch (Channel)
            {
                case VolumeChannel.Sfx:
                    MainGameDataController.sSetSfxVolume(value);
                    break;
                case VolumeChannel.Ambient:
                    MainGameDataController.sSetAmbientVolume(value);
                    break;
                case VolumeChannel.Music:
                    MainGameDataController.sSetMusicVolume(value);
                    break;
            }
        }
    }
}
