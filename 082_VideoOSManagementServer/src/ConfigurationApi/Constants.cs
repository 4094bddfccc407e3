/*
 * Gathers item type strings used by the Configuration API code. Nearly all alias
 * VideoOS.ConfigurationAPI.ItemTypes constants, so their values follow that library, while
 * ConfigApiEntityName and Folder are literals here and AccessControlRuleGroup comes from the
 * access-control namespace's own Constants. Several names share one value, such as Camera and
 * ConfigApiCameraItemType, so either one matches the same items.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class Constants
    {
        public const string ConfigApiEntityName = "ConfigAPI";
        /// <summary>
        /// A plain literal defined here, unlike the ItemTypes aliases below.
        /// </summary>
        public const string Folder = "Folder";

        // The item types that the FQID converter and the monitor API name (257's ItemTypes).
        public const string System = VideoOS.ConfigurationAPI.ItemTypes.System;
        /// <summary>
        /// Within this class the simple name System now refers to the constant above, so any
        /// framework type used here would need global::System to be reached.
        /// </summary>
        public const string Server = VideoOS.ConfigurationAPI.ItemTypes.Server;
        public const string RecordingServer = VideoOS.ConfigurationAPI.ItemTypes.RecordingServer;
        public const string Hardware = VideoOS.ConfigurationAPI.ItemTypes.Hardware;
        public const string Camera = VideoOS.ConfigurationAPI.ItemTypes.Camera;
        public const string Microphone = VideoOS.ConfigurationAPI.ItemTypes.Microphone;
        public const string Speaker = VideoOS.ConfigurationAPI.ItemTypes.Speaker;
        public const string Metadata = VideoOS.ConfigurationAPI.ItemTypes.Metadata;
        public const string InputEvent = VideoOS.ConfigurationAPI.ItemTypes.InputEvent;
        public const string Output = VideoOS.ConfigurationAPI.ItemTypes.Output;
        public const string UserDefinedEvent = VideoOS.ConfigurationAPI.ItemTypes.UserDefinedEvent;
        public const string GenericEvent = VideoOS.ConfigurationAPI.ItemTypes.GenericEvent;
        public const string AnalyticsEvent = VideoOS.ConfigurationAPI.ItemTypes.AnalyticsEvent;
        public const string DRARIVELItem = VideoOS.ConfigurationAPI.ItemTypes.DRARIVELItem;
        public const string AccessControlSystem = VideoOS.ConfigurationAPI.ItemTypes.AccessControlSystem;
        public const string AccessControlUnit = VideoOS.ConfigurationAPI.ItemTypes.AccessControlUnit;
        /// <summary>
        /// Unqualified AccessControl resolves to the nested ConfigurationApi.AccessControl
        /// namespace, so this reads that namespace's Constants class, not this one.
        /// </summary>
        public const string AccessControlRuleGroup = AccessControl.Constants.AccessControlRuleGroupItemType;
        public const string ConfigApiMonitorItemType = VideoOS.ConfigurationAPI.ItemTypes.Monitor;
        public const string ConfigApiMonitorFolderItemType = VideoOS.ConfigurationAPI.ItemTypes.MonitorFolder;
        public const string ConfigApiMonitorPresetFolderItemType = VideoOS.ConfigurationAPI.ItemTypes.MonitorPresetFolder;
        public const string ConfigApiVideoWallItemType = VideoOS.ConfigurationAPI.ItemTypes.VideoWall;
        /// <summary>
        /// Same value as Camera above; the two names are interchangeable.
        /// </summary>
        public const string ConfigApiCameraItemType = VideoOS.ConfigurationAPI.ItemTypes.Camera;
        public const string ConfigApiCameraGroupItemType = VideoOS.ConfigurationAPI.ItemTypes.CameraGroup;
        public const string ConfigApiLayoutItemType = VideoOS.ConfigurationAPI.ItemTypes.Layout;
        public const string ConfigApiViewItemType = VideoOS.ConfigurationAPI.ItemTypes.View;
        public const string ConfigApiInvokeInfoItemType = VideoOS.ConfigurationAPI.ItemTypes.InvokeInfo;
    }
}
