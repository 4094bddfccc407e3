using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Settings containing what applies to motion detection on recording server level 
    /// </summary>
    public class MotionDetectionSettings
    {
        /// <summary>
        /// Relative value representing maximum allowed pixels found to be motion
        /// Tells how big the connected motion regions are allowed to be. Relative to size of image.
        /// </summary>
        public const int PixCountRelativeMax = 100000;

        /// <summary>
        /// Key for MotionPixCountThreshold in xml config
        /// </summary>
        public const string MotionPixCountThresholdKey = "MotionPixCountThreshold";

        /// <summary>
        /// Key for MotionPixThreshold in xml config
        /// </summary>
        public const string MotionPixThresholdKey = "MotionPixThreshold";

        /// <summary>
        /// Key for PixelStep in xml config
        /// </summary>
        public const string PixelStepKey = "PixelStep";

        /// <summary>
        /// Key for KeyframesOnly in xml config
        /// </summary>
        public const string KeyframesOnlyKey = "KeyFramesOnly";

        /// <summary>
        /// Key for ManualSensitivity in xml config
        /// </summary>
        public const string ManualSensitivityKey = "ManualSensitivity";

        /// <summary>
        /// Key for GenerateSearchData in xml config
        /// </summary>
        public const string GenerateSearchDataKey = "GenerateSearchData";

        /// <summary>
        /// Key for TimeThreshold in xml config
        /// </summary>
        public const string TimeThresholdKey = "TimeThresholdMs";

        /// <summary>
        /// Key for UseRegions in xml config
        /// </summary>
        public const string UseRegionsKey = "UseRegions";

        /// <summary>
        /// Key for Enabled in xml config
        /// </summary>
        public const string EnabledKey = "Enabled";

        /// <summary>
        /// Key for RegionSettings in xml config
        /// </summary>
        public const string RegionSettingsKey = "RegionSettings";

        /// <summary>
        /// Key for HardwareAccelerationMode in xml config
        /// </summary>
        public const string HardwareAccelerationKey = "HardwareAccelerationMode";

        /// <summary>
        /// Key for Allow Nvidia decoding in xml config
        /// </summary>
        public const string AllowNvidiaKey = "AllowNvidia";

        /// <summary>
        /// Key for the config section in xml config
        /// </summary>
        public const string ConfigSectionKey = "config";

        /// <summary>
        /// Set only by the SettingsChanged handler during a single Xml2Config call, and reset at
        /// the start of each call.
        /// </summary>
        private bool xml2ConfigSettingsChanged;
        /// <summary>
        /// Maps each XML setting name to a setter; names not in this map still stay in Settings but
        /// do not update any property.
        /// </summary>
        private Dictionary<string, Action<string>> LoadActions;

        /// <summary>
        /// Indicates whether settings have been loaded. Once set, further calls to Xml2Config
        /// merge the settings instead of clearing the existing ones.
        /// </summary>
        public bool SettingsLoaded { get; set; }

        /// <summary>
        /// Provides access to the set of settings.
        /// </summary>
        public Settings Settings { get; private set; }
        /// <summary>
        /// Provides access to the area which is excluded from doing motion detection.
        /// </summary>
        public FillableGridArea MotionExcludedRegions { get; set; }

        public MotionDetectionSettings()
        {
            Settings = new Settings();
            MotionExcludedRegions = new FillableGridArea(0, 0);
            // Initialize also builds LoadActions, so this must run before Xml2Config is called.
            Initialize();
        }

        /// <summary>
        /// Initialize all settings to default values.
        /// </summary>
        public void Initialize()
        {
            TimeThresholdMs = 500;
            KeyframesOnly = true;
            ManualSensitivity = true;
            GenerateSearchData = false;
            MotionPixThreshold = 100;
            MotionPixCountThreshold = 2000;
            PixelStep = 3;
            UseRegions = false;
            Enabled = true;
            HardwareAcceleration = HardwareAccelerationMode.HardwareAccelerationModeType.Automatic;
            AllowNvidiaDecoding = false;
            // Resetting this flag makes the next Xml2Config clear the existing settings instead of
            // merging into them.
            SettingsLoaded = false;

            Settings.Clear();

            // The table is rebuilt on every Initialize call; the lambdas refer to this instance's
            // properties.
            LoadActions = new Dictionary<string, Action<string>>()
            {
                {
                    MotionPixCountThresholdKey, (val) =>
                    {
                        // Values are parsed invariantly to match the invariant formatting in
                        // Config2Xml; a value that is not a number throws FormatException.
                        MotionPixCountThreshold = Convert.ToInt32(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    MotionPixThresholdKey, (val) =>
                    {
                        MotionPixThreshold = Convert.ToInt32(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    PixelStepKey, (val) =>
                    {
                        PixelStep = Convert.ToInt32(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    TimeThresholdKey, (val) =>
                    {
                        TimeThresholdMs = Convert.ToInt32(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    KeyframesOnlyKey, (val) =>
                    {
                        KeyframesOnly = Convert.ToBoolean(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    ManualSensitivityKey, (val) =>
                    {
                        ManualSensitivity = Convert.ToBoolean(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    GenerateSearchDataKey, (val) =>
                    {
                        GenerateSearchData = Convert.ToBoolean(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    UseRegionsKey, (val) =>
                    {
                        UseRegions = Convert.ToBoolean(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    EnabledKey, (val) =>
                    {
                        Enabled = Convert.ToBoolean(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    AllowNvidiaKey, (val) =>
                    {
                        AllowNvidiaDecoding = Convert.ToBoolean(val, CultureInfo.InvariantCulture);
                    }
                },
                {
                    RegionSettingsKey, (val) =>
                    {
                        // The region grid is loaded in place into the current
                        // MotionExcludedRegions object rather than replaced.
                        MotionExcludedRegions.LoadGridAreaFromXml(val);
                    }
                },
                {
                    HardwareAccelerationKey, (val) =>
                    {
                        HardwareAcceleration = StringToHardwareAccelerationMode(val);
                    }
                }
            };
        }
        /// <summary>
        /// Read the Xml configuration provided and process each setting.
        /// On the first load the Settings are cleared first, later loads are merged into the existing Settings.
        /// </summary>
        /// <param name="xmlConfig">
        /// Xml version of these settings.
        /// </param>
        /// <returns>
        /// Either true or false indicating changes occurred.
        /// True means the config was actually changed.
        /// False means the settings passed either had no settings or all the settings were the same as what was already provided.
        /// </returns>
        public bool Xml2Config(string xmlConfig)
        {
            xml2ConfigSettingsChanged = false;

            // The handler is attached only while LoadXml runs, so changes made through
            // Config2Xml's Set calls do not go through LoadActions.
            Settings.SettingsChanged += SettingsChanged;

            // Only the first load clears; later loads merge, so a setting missing from a later XML
            // keeps its earlier value.
            Settings.LoadXml(xmlConfig, SettingsLoaded ? SettingsLoadMethod.MergeSetting : SettingsLoadMethod.ClearExisting);

            SettingsLoaded = true;

            // If LoadXml throws, this line is skipped and the handler stays attached.
            Settings.SettingsChanged -= SettingsChanged;

            return xml2ConfigSettingsChanged;
        }

        private void SettingsChanged(object sender, SettingsEventArgs e)
        {
            for (var i = 0; i < e.SettingsEvents.Length; i++)
            {
                var settingsName = e.SettingsEvents[i].Name;
                var value = e.SettingsEvents[i].ValueAfter;

                if (LoadActions.ContainsKey(settingsName))
                {
                    LoadActions[settingsName].Invoke(value);
                }
            }

            // Any change event counts as a change, including one for a name with no load action.
            xml2ConfigSettingsChanged = true;
        }

        private static HardwareAccelerationMode.HardwareAccelerationModeType StringToHardwareAccelerationMode(string settingValue)
        {
            // Unknown or misspelled names fall back to Auto instead of throwing; IsDefined matches
            // names case-sensitively.
            if (Enum.IsDefined(typeof(HardwareAccelerationMode.HardwareAccelerationModeType), settingValue))
            {
                return (HardwareAccelerationMode.HardwareAccelerationModeType)Enum.Parse(typeof(HardwareAccelerationMode.HardwareAccelerationModeType), settingValue);
            }
            return HardwareAccelerationMode.HardwareAccelerationModeType.Automatic;
        }

        /// <summary>
        /// Write the Xml configuration for the Settings provided.
        /// </summary>
        /// <returns>
        /// Xml version of these settings.
        /// </returns>
        public string Config2Xml()
        {
            // Every property is written back into Settings before saving, so the XML always
            // reflects the current property values and keeps any extra settings loaded earlier.
            Settings.Set(MotionPixCountThresholdKey, Convert.ToString(MotionPixCountThreshold, CultureInfo.InvariantCulture));
            Settings.Set(MotionPixThresholdKey, Convert.ToString(MotionPixThreshold, CultureInfo.InvariantCulture));
            Settings.Set(PixelStepKey, Convert.ToString(PixelStep, CultureInfo.InvariantCulture));
            Settings.Set(TimeThresholdKey, Convert.ToString(TimeThresholdMs, CultureInfo.InvariantCulture));
            Settings.Set(KeyframesOnlyKey, Convert.ToString(KeyframesOnly, CultureInfo.InvariantCulture));
            Settings.Set(ManualSensitivityKey, Convert.ToString(ManualSensitivity, CultureInfo.InvariantCulture));
            Settings.Set(GenerateSearchDataKey, Convert.ToString(GenerateSearchData, CultureInfo.InvariantCulture));
            Settings.Set(UseRegionsKey, Convert.ToString(UseRegions, CultureInfo.InvariantCulture));
            Settings.Set(EnabledKey, Convert.ToString(Enabled, CultureInfo.InvariantCulture));
            Settings.Set(RegionSettingsKey, MotionExcludedRegions.GetGridAreaAsXml());
            Settings.Set(HardwareAccelerationKey, Convert.ToString(HardwareAcceleration, CultureInfo.InvariantCulture));
            Settings.Set(AllowNvidiaKey, Convert.ToString(AllowNvidiaDecoding, CultureInfo.InvariantCulture));

            return Settings.SaveAsXml();
        }

        /// <summary>
        /// Flag indicating Enabled in the Xml config.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Value for TimeThreshold in the xml config.
        /// </summary>
        public int TimeThresholdMs { get; set; }

        /// <summary>
        /// Value for MotionPixThreshold in the xml config.
        /// </summary>
        public int MotionPixThreshold { get; set; }

        /// <summary>
        /// Value for MotionPixCountThreshold in the xml config.
        /// </summary>
        public int MotionPixCountThreshold { get; set; }

        /// <summary>
        /// Value for PixelStep in the xml config.
        /// </summary>
        public int PixelStep { get; set; }

        /// <summary>
        /// Flag indicating KeyframesOnly in the Xml config.
        /// </summary>
        public bool KeyframesOnly { get; set; }

        /// <summary>
        /// Flag indicating ManualSensitivity in the Xml config.
        /// </summary>
        public bool ManualSensitivity { get; set; }

        /// <summary>
        /// Flag indicating GenerateSearchData or Enable historical video search in the Xml config.
        /// </summary>
        public bool GenerateSearchData { get; set; }

        /// <summary>
        /// Flag indicating UseRegions in the Xml config.
        /// </summary>
        public bool UseRegions { get; set; }

        /// <summary>
        /// Flag indicating AllowNvidiaDecoding in the Xml config.
        /// </summary>
        public bool AllowNvidiaDecoding { get; set; }

        /// <summary>
        /// When recording server is generating motion detection in the Xml config, HardwareAccelerationMode defines which hardware acceleration
        /// should be used for decoding of the video stream.
        /// </summary>
        public VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType HardwareAcceleration
        {
            get;
            set;
        }
    }
}
