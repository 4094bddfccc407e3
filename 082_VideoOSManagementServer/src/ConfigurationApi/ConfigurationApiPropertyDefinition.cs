/*
 * Builds the Configuration API Property records that describe device group and camera settings,
 * with one static factory per setting. Each factory takes the current value, turns it into the
 * property's string value and fixes its metadata: the key, the value type, whether clients may set
 * it, a localized display name and a TranslationId naming the same resource entry.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class DeviceGroupPropertyDefinition
    {
        /// <summary>
        /// Read-only (IsSettable false). The value comes from bool.ToString(), so it is "True" or
        /// "False", rather than from PropertyTypesHelper like the camera properties.
        /// </summary>
        public static Property BuiltInProperty(bool builtIn)
        {
            return new Property("BuiltIn", builtIn.ToString())
            { ValueType = "Tick", IsSettable = false, DisplayName = ConfigurationApiResources.PropertyDeviceGroupBuiltIn, ItemReference = false, ServerValidation = false, TranslationId = "PropertyDeviceGroupBuiltIn" };
        }

        /// <summary>
        /// The only settable device group property here. Neither device group property attaches
        /// ValueTypeInfos.
        /// </summary>
        public static Property RemoveMembersProperty(bool removeMembers)
        {
            return new Property("RemoveMembers", removeMembers.ToString())
            { ValueType = "Tick", IsSettable = true, DisplayName = ConfigurationApiResources.PropertyDeviceGroupRemoveMembers, ItemReference = false, ServerValidation = false, TranslationId = "PropertyDeviceGroupRemoveMembers" };
        }
    }
    
    internal static class CameraPropertyDefinition
    {
        /// <summary>
        /// PropertyTypesHelper.GetValue formats the double and the property is typed "Double", with
        /// no ValueTypeInfos attached.
        /// </summary>
        public static Property RecordingFramerateProperty(double recordingFramerate) =>
            new Property("RecordingFramerate", PropertyTypesHelper.GetValue(recordingFramerate))
            { ValueType = "Double", IsSettable = true, DisplayName = ConfigurationApiResources.PropertyDeviceRecordingFramerate, ItemReference = false, ServerValidation = false, TranslationId = "PropertyDeviceRecordingFramerate" };

        /// <summary>
        /// The key is "RecordKeyframesOnly" with a lowercase f, while the display name and
        /// TranslationId use "KeyFrames". Each camera Tick property attaches the bool
        /// ValueTypeInfos from PropertyTypesHelper.
        /// </summary>
        public static Property RecordKeyFramesOnlyProperty(bool recordKeyFramesOnly) =>
            new Property("RecordKeyframesOnly", PropertyTypesHelper.GetValue(recordKeyFramesOnly))
            { ValueType = "Tick", IsSettable = true, DisplayName = ConfigurationApiResources.PropertyDeviceRecordKeyFramesOnly, ItemReference = false, ServerValidation = false, TranslationId = "PropertyDeviceRecordKeyFramesOnly", ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };

        public static Property RecordOnRelatedDevicesProperty(bool recordOnRelatedDevices) =>
            new Property("RecordOnRelatedDevices", PropertyTypesHelper.GetValue(recordOnRelatedDevices))
            { ValueType = "Tick", IsSettable = true, DisplayName = ConfigurationApiResources.PropertyRecordOnRelatedDevices, ItemReference = false, ServerValidation = false, TranslationId = "PropertyRecordOnRelatedDevices", ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };

        /// <summary>
        /// Unlike the other camera flags, clients cannot set this one through the property.
        /// </summary>
        public static Property PtzEnabledProperty(bool ptzEnabled) =>
            new Property("PtzEnabled", PropertyTypesHelper.GetValue(ptzEnabled))
            { ValueType = "Tick", IsSettable = false, DisplayName = ConfigurationApiResources.PropertyPtzEnabled, ItemReference = false, ServerValidation = false, TranslationId = "PropertyPtzEnabled", ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
    }
}
