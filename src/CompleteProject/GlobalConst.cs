/*
 * Holds game-wide constants and a scene singleton that resolves layer indices and masks at
 * startup, plus holders that localize a key lazily. GlobalLocalizedString caches a translation on
 * the first read of Value and falls back to the key when the lookup throws. OnLanguageChange
 * clears the cache of each public static field typed exactly GlobalLocalizedString and then clears
 * instance, so Value yields an empty string until another GlobalConst wakes. The static layer
 * getters read from instance. The negative execution order makes Awake run before scripts with a
 * higher order, such as the poolers at -1998.
 */
using UnityEngine;

using TMPro;
using Assets.SimpleLocalization;

namespace CompleteProject
{
    [DefaultExecutionOrder(-2001)]
    public class GlobalConst : MonoBehaviour
    {
        /// <summary>
        /// Caches one translation per key. An empty cached value means "not read yet", so a key
        /// that localizes to an empty string is looked up again on every read.
        /// </summary>
        public class GlobalLocalizedString
        {
            public readonly string LocaleKey;
            string LocalizedValue = string.Empty;

            public GlobalLocalizedString(string _LocaleKey) 
            {
                LocaleKey = _LocaleKey;
            }

            public void Reset()
            {
                LocalizedValue = string.Empty;
            }

            /// <summary>
            /// While no GlobalConst instance exists this returns an empty string without reading or
            /// caching anything, so reads made before the singleton's Awake leave nothing behind.
            /// </summary>
            public string Value 
            {
                get 
                {
                    if (GlobalConst.instance == null) 
                    {
                        return string.Empty;
                    }

                    if (LocalizedValue == string.Empty)
                    {
                        ReadLocalizationNow();
                    }

                    return LocalizedValue;
                }
            }

            /// <summary>
            /// Lets a holder be used wherever a string is expected; a null holder throws because
            /// Value is read on it.
            /// </summary>
            public static implicit operator string(GlobalLocalizedString gls) 
            {
                return gls.Value;
            }

            /// <summary>
            /// Any exception from the lookup leaves the key itself as the cached text, which also
            /// ends the lazy retry in Value.
            /// </summary>
            public void ReadLocalizationNow() 
            {
                try
                {
                    LocalizedValue = LocalizationManager.Localize(LocaleKey);
                }
                catch
                {
                    LocalizedValue = LocaleKey;
                }
            }
        }

        /// <summary>
        /// Re-reads its text whenever LocalizationManager raises LocalizationChanged.
        /// OnLanguageChange compares field types exactly, so fields declared with this subclass are
        /// not reset there.
        /// </summary>
        public class GlobalLocalizedString_AutoRelang : GlobalLocalizedString
        {
            public GlobalLocalizedString_AutoRelang(string _LocaleKey) : base(_LocaleKey)
            {
                LocalizationManager.LocalizationChanged += ReadLocalizationNow;
            }

            void OnDestroy()
            {
                LocalizationManager.LocalizationChanged -= ReadLocalizationNow;
            }
        }

        /// <summary>
        /// Serializable so LocaleKey can be set in the inspector. The private holder is not
        /// serialized and must be created by Init before Value is read, or Value throws. As a
        /// struct it is copied by value, so Init must run on the stored field, not on a copy.
        /// </summary>
        [System.Serializable]
        public struct GlobalLocalizedStringEX
        {
            public string LocaleKey;

            GlobalLocalizedString localizedData;

            public string Value
            {
                get {
                    return localizedData.Value;
                }
            }

            public void Init() 
            {
                if (localizedData == null) 
                {
                    localizedData = new GlobalLocalizedString(LocaleKey);
                }
            }
        }

        public const float FloatingOffsetBase = 0.5f;

        public const int BaseBuildingContainer = -65535;

        /// <summary>
        /// One in-game hour equals HourToReal real-time units, so a 12-hour day is 10 × 12 = 120
        /// and a human life of 24 days is 120 × 24 = 2880. HourToDayConversion is 1/12.
        /// </summary>
        public const float TimeTick = 0.2f;
        public const float HourToReal = 10.0f;
        public const float DayInHours = 12.0f;
        public const float HourToDayConversion = 1.0f / DayInHours;
        public const float DayToToReal = HourToReal * DayInHours;

        public const float HumanLife = 24.0f;
        public const float FullHumanLifeToReal = DayToToReal * HumanLife;

        public const string LeftMouseButton = "LeftMouse";
        public const string RightMouseButton = "RightMouse";
        public const string Camera_Rotation = "Camera_Rotation";
        public const string Camera_Scale = "ScaleCamera";
        public const string Building_Rotation = "Rotate_Building";
        public const string Control = "Control";
        public const string Z = "Z";



        /// <summary>
        /// Set by the first GlobalConst to wake; the static getters and GlobalLocalizedString.Value
        /// read it.
        /// </summary>
        public static GlobalConst instance = null;

        public static readonly Vector3 BaseNumbersTextSize = new Vector3(1.5f, 1.5f, 1.0f);
        public static readonly Vector3 BaseSubCenterNumbersTextSize = new Vector3(1.5f, 1.5f, 1.0f);
        public static readonly Vector3 BaseCenterNumbersSize = new Vector3(2.3f, 2.3f, 1.0f);

        // Layer base string
        public const string IconLayer = "T_Icon";
        public const string VirtualWaterPlane = "T_ZeroLevelOcean";
        public const string VirtualFloorObjectsLayer = "T_Ground";
        /// <summary>
        /// Filled in Awake from the layer name; NameToLayer gives -1 if no such layer is defined.
        /// </summary>
        [ReadOnly]
        public int VirtualFloorObjectsLayer_INT;
        /// <summary>
        /// Combines the ground layer and the zero-level water layer, so a test against this mask
        /// matches either one.
        /// </summary>
        int VirtualFloorObjectsLayer_MASK_INT;

        public const string BuildingsObjectsLayer = "T_Buildings";
        [ReadOnly]
        public int BuildingsObjectsLayer_INT;
        int BuildingsObjectsLayer_MASK_INT;

        public TextMeshProUGUI VersionText;
        public string Version;

        /// <summary>
        /// Empty input returns empty without a lookup, and a lookup that throws returns the key
        /// unchanged. A null key throws on Length.
        /// </summary>
        public static string TryLocalizeString(string KeyToLocalize) 
        {
            if (KeyToLocalize.Length == 0)
            { 
                return string.Empty;
            }

            try
            {
                return LocalizationManager.Localize(KeyToLocalize);
            }
            catch
            {
                return KeyToLocalize;
            }
        }

        public static void OnLanguageChange() 
        {
            var dummy_cache = new GlobalConst();

            try
            {
                var objType = dummy_cache.GetType();

                // Only public static fields are visited, and they are read through reflection with
                // the throwaway object as target.
                var fields = objType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);

                foreach (var fi in fields)
                {
                    var typeForReCreate = typeof(GlobalLocalizedString);
                    var ReflectedType = fi.FieldType;

                    // This is exact type equality rather than assignability, so fields declared as
                    // a subclass are passed over and keep their cached text.
                    if (typeForReCreate == ReflectedType)
                    {
                        var _item = fi.GetValue(dummy_cache) as GlobalLocalizedString;

                        if (_item != null)
                        {
                            _item.Reset();
                        }
                    }
                }
            }
            catch (System.Exception ex) 
            {
                // Reflection errors are only logged; instance is still cleared below.
                Debug.Log(ex.ToString());
            }

            // With instance null, every GlobalLocalizedString.Value returns empty and the layer
            // getters return -1 until a GlobalConst runs Awake again.
            instance = null;
        }

        void Awake()
        {
            // The first object to wake becomes the singleton. Later copies destroy their
            // GameObject, though the lines after this still run for them in this call.
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }

            Debug.Log("GlobalConst instance start");

            ObjectsLayerID_INIT();
        }

        /// <summary>
        /// Caches the layer indices and masks once, so the static getters need no name lookups.
        /// </summary>
        void ObjectsLayerID_INIT() 
        {
            VirtualFloorObjectsLayer_INT = LayerMask.NameToLayer(VirtualFloorObjectsLayer);
            VirtualFloorObjectsLayer_MASK_INT = 
                LayerMask.GetMask  (VirtualFloorObjectsLayer) |
                LayerMask.GetMask  (VirtualWaterPlane);

            BuildingsObjectsLayer_INT = LayerMask.NameToLayer(BuildingsObjectsLayer);
            BuildingsObjectsLayer_MASK_INT = 
                LayerMask.GetMask  (BuildingsObjectsLayer);
        }

        /// <summary>
        /// This getter and the three below it return -1 while no singleton exists. For a mask, -1
        /// has every bit set.
        /// </summary>
        public static int GetVirtualFloorObjectsLayerID()
        {
            if (instance != null)
            {
                return instance.VirtualFloorObjectsLayer_INT;
            }
            else
            {
                return -1;
            }
        }

        public static int GetVirtualFloorObjectsLayer_MASK()
        {
            if (instance != null)
            {
                return instance.VirtualFloorObjectsLayer_MASK_INT;
            }
            else
            {
                return -1;
            }
        }

        public static int GetBuildingsObjectsID()
        {
            if (instance != null)
            {
                return instance.BuildingsObjectsLayer_INT;
            }
            else
            {
                return -1;
            }
        }

        public static int GetBuildingsObjectsLayer_MASK()
        {
            if (instance != null)
            {
                return instance.BuildingsObjectsLayer_MASK_INT;
            }
            else
            {
                return -1;
            }
        }

        void OnValidate()
        {
            // Runs in the editor on inspector changes, before VersionText may be assigned.
            if (VersionText != null)
                VersionText.text = Version;
        }
    }
}
