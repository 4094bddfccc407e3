namespace VideoOS.Management.Server.ConfigurationApi.Common
{
    /// <summary>
    /// Configuration item types that the rule action definitions name (the item types of the paths, as the
    /// other action definitions write them as literals).
    /// </summary>
    internal static class ConfigurationItemType
    {
        public const string AccessControlRuleGroup = "AccessControlRuleGroup";
        public const string AccessControlSystem = "AccessControlSystem";
        public const string AccessControlUnit = "AccessControlUnit";
        public const string ArchiveStorage = "ArchiveStorage";
        public const string Camera = "Camera";
        public const string CameraGroup = "CameraGroup";
        public const string DRARIVELItem = "DRARIVELItem";
        public const string DRARIVELKind = "DRARIVELKind";
        public const string InputEvent = "InputEvent";
        public const string InputEventGroup = "InputEventGroup";
        public const string Metadata = "Metadata";
        public const string MetadataGroup = "MetadataGroup";
        public const string Microphone = "Microphone";
        public const string MicrophoneGroup = "MicrophoneGroup";
        public const string Output = "Output";
        public const string OutputGroup = "OutputGroup";
        public const string Speaker = "Speaker";
        public const string SpeakerGroup = "SpeakerGroup";
    }

    /// <summary>
    /// Names of the rule action properties that the action definitions name.
    /// </summary>
    internal static class ConfigurationItemPropertyNames
    {
        public const string ArchiveIds = "ArchiveIds";
        public const string Delay = "Delay";
        public const string DeviceGroupIds = "DeviceGroupIds";
        public const string DeviceIds = "DeviceIds";
        public const string Settings = "Settings";
    }

    /// <summary>
    /// Special property types of the rule parameters (RuleParameterDefinition.SpecialPropertyType).
    /// </summary>
    internal static class SpecialPropertyType
    {
        public const string PathList = "PathList";
    }
}
