/*
 * Builds the Property descriptors for each motion detection setting that
 * ConvertToMotionDetectionConfigurationItem puts on a MotionDetection item. Each method takes one
 * stored value and turns it into value text with PropertyTypesHelper.GetValue. It names the
 * property with the matching MotionDetectionConfigurationApi constant, the same key
 * ValidateItemInternal later reads back. Boolean settings are typed "Tick" with the shared Boolean
 * choice list, and enum settings are typed "Enum" with a choice list built from the enum type. The
 * rest are "Int" or "String" with no range. The methods share no state.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using VideoOS.ConfigurationAPI;
    using VideoOS.Management.Common;
    using static VideoOS.Management.Common.DetectionMethod;
    using static VideoOS.Management.Common.GridSize;
    using static VideoOS.Management.Common.HardwareAccelerationMode;
    using static VideoOS.Management.Common.ProcessTime;
    using VideoOS.Management.Server.ConfigurationApi.Protected;
    using VideoOS.Management.Server.Properties;

    /// <summary>
    /// All eleven factories mark their property settable, set ItemReference and ServerValidation to
    /// false, and use default importance with SortKey 100.
    /// </summary>
    internal static class MotionDetectionPropertyDefinition
    {
        /// <summary>
        /// Typed "Tick" with the Boolean choice list from PropertyTypesHelper. KeyframesOnly,
        /// GenerateMotionMetadata and UseExcludeRegions follow the same pattern.
        /// </summary>
        public static Property ManualSensitivityEnabled(bool isEnabled)
        {
            return new Property(
                MotionDetectionConfigurationApi.ManualSensitivityEnabled,
                PropertyTypesHelper.GetValue(isEnabled))
                {
                    ValueType = "Tick",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionManualSensitivityEnabled,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionManualSensitivityEnabled",
                    ToolTipTranslationId = "PropertyMotionDetectionManualSensitivityEnabledToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos()
                };
        }

        /// <summary>
        /// ConvertToMotionDetectionConfigurationItem fills this from the stored MotionPixThreshold.
        /// No range is attached, so none is advertised to clients. ValidateItemInternal passes
        /// incoming values to DeviceMotionDetection.UpdateMotionDetectionValidation for checking.
        /// </summary>
        public static Property ManualSensitivity(int level)
        {
            return new Property(
                MotionDetectionConfigurationApi.ManualSensitivity,
                PropertyTypesHelper.GetValue(level))
                {
                    ValueType = "Int",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionManualSensitivity,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionManualSensitivity",
                    ToolTipTranslationId = "PropertyMotionDetectionManualSensitivityToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }

        /// <summary>
        /// Filled from the stored MotionPixCountThreshold. Like ManualSensitivity, it is an "Int"
        /// with no advertised range.
        /// </summary>
        public static Property Threshold(int thresholdValue)
        {
            return new Property(
                MotionDetectionConfigurationApi.Threshold,
                PropertyTypesHelper.GetValue(thresholdValue))
                {
                    ValueType = "Int",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionThreshold,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionThreshold",
                    ToolTipTranslationId = "PropertyMotionDetectionThresholdToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }

        /// <summary>
        /// Same Tick pattern as ManualSensitivityEnabled. ValidateItemInternal reads this value
        /// back but passes it only to the update, not to the validation call.
        /// </summary>
        public static Property KeyframesOnly(bool isEnabled)
        {
            return new Property(
                MotionDetectionConfigurationApi.KeyframesOnly,
                PropertyTypesHelper.GetValue(isEnabled))
                {
                    ValueType = "Tick",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionKeyFramesOnly,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionKeyFramesOnly",
                    ToolTipTranslationId = "PropertyMotionDetectionKeyFramesOnlyToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos()
                };
        }

        /// <summary>
        /// The enum value goes through PropertyTypesHelper.GetValue, unlike the monitor properties,
        /// which use ToString(). The choice list comes from ProcessTimeType, and
        /// ValidateItemInternal reads the incoming value into that type.
        /// </summary>
        public static Property ProcessTime(ProcessTimeType time)
        {
            return new Property(
                MotionDetectionConfigurationApi.ProcessTime,
                PropertyTypesHelper.GetValue(time))
                {
                    ValueType = "Enum",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionProcessTime,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionProcessTime",
                    ToolTipTranslationId = "PropertyMotionDetectionProcessTimeToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(ProcessTimeType))
                };
        }

        /// <summary>
        /// The parameter type is written out in full, while the body names DetectionMethodType
        /// through the static import. Both refer to the same nested enum.
        /// </summary>
        public static Property DetectionMethod(VideoOS.Management.Common.DetectionMethod.DetectionMethodType method)
        {
            return new Property(
                MotionDetectionConfigurationApi.DetectionMethod,
                PropertyTypesHelper.GetValue(method))
                {
                    ValueType = "Enum",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionDetectionMethod,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionDetectionMethod",
                    ToolTipTranslationId = "PropertyMotionDetectionDetectionMethodToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(DetectionMethodType))
                };
        }

        /// <summary>
        /// Same Tick pattern again. The incoming value is sent to the update but not to the
        /// validation call.
        /// </summary>
        public static Property GenerateMotionMetadata(bool isEnabled)
        {
            return new Property(
                MotionDetectionConfigurationApi.GenerateMotionMetadata,
                PropertyTypesHelper.GetValue(isEnabled))
                {
                    ValueType = "Tick",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionGenerateMotionMetadata,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionGenerateMotionMetadata",
                    ToolTipTranslationId = "PropertyMotionDetectionGenerateMotionMetadataToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos()
                };
        }

        /// <summary>
        /// Paired by name with ExcludeRegions, but it is its own property and is sent to the update
        /// as a separate value.
        /// </summary>
        public static Property UseExcludeRegions(bool value)
        {
            return new Property(
                MotionDetectionConfigurationApi.UseExcludeRegions,
                PropertyTypesHelper.GetValue(value))
                {
                    ValueType = "Tick",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionUseExcludeRegions,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionUseExcludeRegions",
                    ToolTipTranslationId = "PropertyMotionDetectionUseExcludeRegionsToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos()
                };
        }

        /// <summary>
        /// Choice list built from GridSizeType. Unlike the Boolean settings, the incoming grid size
        /// is also passed to the validation call.
        /// </summary>
        public static Property GridSize(GridSizeType size)
        {
            return new Property(
                MotionDetectionConfigurationApi.GridSize,
                PropertyTypesHelper.GetValue(size))
                {
                    ValueType = "Enum",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionGridSize,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionGridSize",
                    ToolTipTranslationId = "PropertyMotionDetectionGridSizeToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(GridSizeType))
                };
        }

        /// <summary>
        /// Plain "String" with no choice list; the stored text goes through GetValue. On the way
        /// back, ValidateItemInternal treats an empty string as null.
        /// </summary>
        public static Property ExcludeRegions(string regions)
        {
            return new Property(
                MotionDetectionConfigurationApi.ExcludeRegions,
                PropertyTypesHelper.GetValue(regions))
                {
                    ValueType = "String",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionExcludeRegions,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionExcludeRegions",
                    ToolTipTranslationId = "PropertyMotionDetectionExcludeRegionsToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100
                };
        }

        /// <summary>
        /// Choice list built from HardwareAccelerationModeType. An ArgumentException raised while
        /// reading this value back in ValidateItemInternal becomes a failed validation whenever
        /// ErrorHelper can map it.
        /// </summary>
        public static Property HardwareAccelerationMode(HardwareAccelerationModeType mode)
        {
            return new Property(
                MotionDetectionConfigurationApi.HardwareAccelerationMode,
                PropertyTypesHelper.GetValue(mode))
                {
                    ValueType = "Enum",
                    IsSettable = true,
                    DisplayName = ConfigurationApiResources.PropertyMotionDetectionHardwareAccelerationMode,
                    ItemReference = false,
                    ServerValidation = false,
                    TranslationId = "PropertyMotionDetectionHardwareAccelerationMode",
                    ToolTipTranslationId = "PropertyMotionDetectionHardwareAccelerationModeToolTip",
                    UIImportance = UIImportance.Default,
                    SortKey = 100,
                    ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(HardwareAccelerationModeType))
                };
        }
    }
}
