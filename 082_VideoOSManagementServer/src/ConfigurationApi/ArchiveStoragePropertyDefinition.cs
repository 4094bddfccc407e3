/*
 * Builds the Property descriptors for archive storage items and for the AddArchiveStorage and
 * RemoveArchiveStorage forms. Each factory takes a current or default value, converts it to the
 * property's string form and attaches the value type, display name, translation ids and, for
 * numbers, a declared range. All of them use SortKey 100, default UI importance and
 * ServerValidation false.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using ConfigurationAPI;

    using Properties;

    /// <summary>
    /// Stateless; every method returns a new Property, so callers can change the returned object
    /// without affecting later calls.
    /// </summary>
    internal static class ArchiveStoragePropertyDefinition
    {
        /// <summary>
        /// Indicates whether <see cref="ArchiveStoragePropertyDefinition.TargetFramerateProperty(double)"/> should be applied during archiving.
        /// </summary>
        public static Property FramerateReductionEnabledProperty(bool isEnabled)
        {
            // The bool is turned into text by PropertyTypesHelper.GetValue; ValueType Tick is used
            // for every boolean property in this class.
            return new Property("FramerateReductionEnabled", PropertyTypesHelper.GetValue(isEnabled))
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyArchiveStorageFramerateReductionEnabled,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyArchiveStorageFramerateReductionEnabled",
                ToolTipTranslationId = "PropertyArchiveStorageFramerateReductionEnabledToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Specifies what framerate to reduce video to (if lower than established framerate)
        /// </summary>
        public static Property TargetFramerateProperty(double framerate)
        {
            // The range 0.00028 to 100 is declared as metadata only; this method does not check
            // the framerate passed in, so the default 5 and any caller value go out as given.
            return new Property("TargetFramerate", PropertyTypesHelper.GetValue(framerate))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyArchiveStorageTargetFramerate,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyArchiveStorageTargetFramerate",
                ToolTipTranslationId = "PropertyArchiveStorageTargetFramerateToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0.00028, 100)
            };
        }

        /// <summary>
        /// Unlike the other factories the value is used as a raw string without conversion, and it
        /// is settable only on request: the AddArchiveStorage form passes true, while the default
        /// false gives a read-only property.
        /// </summary>
        public static Property DiskPathProperty(string diskPath, bool isSettable = false)
        {
            return new Property("DiskPath", diskPath)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyArchiveStorageDiskPath,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyArchiveStorageDiskPath",
                ToolTipTranslationId = "PropertyArchiveStorageDiskPathToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// The time, in minutes, that the recorded data remains on the archive.
        /// </summary>
        public static Property RetainMinutesProperty(int retainMinutes)
        {
            // The class default of 1440 minutes lies well inside the declared range of 1 to
            // 525600000.
            return new Property("RetainMinutes", PropertyTypesHelper.GetValue(retainMinutes))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyArchiveStorageRetainMinutes,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyArchiveStorageRetainMinutes",
                ToolTipTranslationId = "PropertyArchiveStorageRetainMinutesToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetIntegerRange(1, 525600000) // 1000 years
            };
        }

        /// <summary>
        /// The value is a long, and the upper limit 1099511627776 equals 2^40, above int.MaxValue,
        /// even though ValueType is Int.
        /// </summary>
        public static Property MaxSizeProperty(long maxSize)
        {
            return new Property("MaxSize", PropertyTypesHelper.GetValue(maxSize))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyArchiveStorageMaxSize,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyArchiveStorageMaxSize",
                ToolTipTranslationId = "PropertyArchiveStorageMaxSizeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetIntegerRange(1, 1099511627776) // 1 TB
            };
        }

        /// <summary>
        /// RemoveArchiveStorage reads this back and accepts only an empty value or one that
        /// bool.TryParse understands.
        /// </summary>
        public static Property DeleteIfOfflineProperty(bool deleteIfOffline)
        {
            // when removing a disk path configured with this ConfigAPI
            return new Property("DeleteIfOffline", PropertyTypesHelper.GetValue(deleteIfOffline))
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyArchiveStorageDeleteIfOffline,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyArchiveStorageDeleteIfOffline",
                ToolTipTranslationId = "PropertyArchiveStorageDeleteIfOfflineToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
        
        /// <summary>
        /// Always read-only; AddArchiveStorage creates archives with Mounted set to true on the
        /// data contract.
        /// </summary>
        public static Property MountedProperty(bool mounted)
        {
            return new Property("Mounted", PropertyTypesHelper.GetValue(mounted))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyArchiveStorageMounted,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyArchiveStorageMounted",
                ToolTipTranslationId = "PropertyArchiveStorageMountedToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
