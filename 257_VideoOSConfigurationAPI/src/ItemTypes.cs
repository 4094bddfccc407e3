/*
 * Collects item-type names as string constants, each spelled exactly like its field, so code can
 * pass or compare type strings without typing literals. Most types come as an X and XFolder pair,
 * while some settings, detail and single entries have no folder string. Because the values are
 * const, each one is compiled into the assemblies that use it, so changing a value needs all of
 * them rebuilt. Field names are unique and each value equals its name, so no two constants share a
 * value, and all of them can be separate case labels in one switch.
 */
namespace VideoOS.ConfigurationAPI
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// The DataContract attribute has nothing to act on here: a static class cannot be instantiated
	/// or used as an operation parameter or return type, and const fields are never serialized.
	/// </summary>
	[DataContract]
	public static class ItemTypes
	{
		/// <summary>
		/// System has no SystemFolder string while SystemAddress does, so not every type has a
		/// folder counterpart.
		/// </summary>
		public const string System				= "System";
		public const string SystemAddress		= "SystemAddress";
		public const string SystemAddressFolder	= "SystemAddressFolder";

		/// <summary>
		/// RecordingServer has a folder pair here, and further down it has more pairs for multicast
		/// and failover, each a separate string.
		/// </summary>
		public const string RecordingServer			= "RecordingServer";
		public const string RecordingServerFolder	= "RecordingServerFolder";

		/// <summary>
		/// Hardware, drivers and device events each have a folder; HardwareDriver is a different
		/// value from HardwareDriverSettings further down.
		/// </summary>
		public const string Hardware						= "Hardware";
		public const string HardwareFolder					= "HardwareFolder";
		public const string HardwareDriver					= "HardwareDriver";
		public const string HardwareDriverFolder			= "HardwareDriverFolder";
        public const string HardwareDeviceEvent				= "HardwareDeviceEvent";
		public const string HardwareDeviceEventFolder		= "HardwareDeviceEventFolder";

        /// <summary>
        /// Each device kind here is followed by its folder string, formed by appending Folder to
        /// the value.
        /// </summary>
        public const string Camera							= "Camera";
		public const string CameraFolder					= "CameraFolder";
		public const string Speaker							= "Speaker";
		public const string SpeakerFolder					= "SpeakerFolder";
        public const string Microphone						= "Microphone";
        public const string MicrophoneFolder				= "MicrophoneFolder";
        public const string InputEvent						= "InputEvent";
		public const string InputEventFolder				= "InputEventFolder";
		public const string Output							= "Output";
		public const string OutputFolder					= "OutputFolder";
        public const string Metadata						= "Metadata";
        public const string MetadataFolder					= "MetadataFolder";

        /// <summary>
        /// Group types append Group to the device string, and folders append Folder after that, for
        /// example Camera, CameraGroup, CameraGroupFolder.
        /// </summary>
        public const string CameraGroup						= "CameraGroup";
		public const string CameraGroupFolder				= "CameraGroupFolder";
		public const string SpeakerGroup					= "SpeakerGroup";
		public const string SpeakerGroupFolder				= "SpeakerGroupFolder";
        public const string MicrophoneGroup					= "MicrophoneGroup";
        public const string MicrophoneGroupFolder			= "MicrophoneGroupFolder";
        public const string InputEventGroup					= "InputEventGroup";
		public const string InputEventGroupFolder			= "InputEventGroupFolder";
		public const string OutputGroup						= "OutputGroup";
		public const string OutputGroupFolder				= "OutputGroupFolder";
        public const string MetadataGroup					= "MetadataGroup";
        public const string MetadataGroupFolder				= "MetadataGroupFolder";

        /// <summary>
        /// PTZSettings has no folder string, unlike PTZ, FisheyeLens and FPS beside it.
        /// </summary>
        public const string Storage							= "Storage";
		public const string StorageFolder					= "StorageFolder";
		public const string PTZ								= "PTZ";
		public const string PTZFolder						= "PTZFolder";
		public const string PTZSettings						= "PTZSettings";
		public const string FisheyeLens						= "FisheyeLens";
		public const string FisheyeLensFolder				= "FisheyeLensFolder";
		public const string FPS								= "FPS";
		public const string FPSFolder						= "FPSFolder";

		/// <summary>
		/// The folder constant comes before the item here; declaration order has no effect on const
		/// values.
		/// </summary>
		public const string ClientSettingsFolder			= "ClientSettingsFolder";
		public const string ClientSettings					= "ClientSettings";

		public const string Matrix							= "Matrix";
		public const string MatrixFolder					= "MatrixFolder";

        public const string MotionDetection					= "MotionDetection";
        public const string MotionDetectionFolder			= "MotionDetectionFolder";

        public const string TransactSource					= "TransactSource";
        public const string TransactSourceFolder			= "TransactSourceFolder";

        /// <summary>
        /// ObsoleteAttribute without its error flag only makes each reference a compiler warning;
        /// the value is still compiled in, so existing comparisons against it keep working.
        /// </summary>
        [Obsolete("ItemTypes.Preset is obsolete. Use ItemTypes.PtzPreset or ItemTypes.MonitorPreset instead.")]
        public const string Preset							= "Preset";
        /// <summary>
        /// The same warning-only rule applies, and this string stays distinct from both replacement
        /// folder strings.
        /// </summary>
        [Obsolete("ItemTypes.PresetFolder is obsolete. Use ItemTypes.PtzPresetFolder or ItemTypes.MonitorPresetFolder instead.")]
        public const string PresetFolder					= "PresetFolder";

		public const string TriggerEvent					= "TriggerEvent";
		public const string TriggerEventFolder				= "TriggerEventFolder";

		public const string UserDefinedEvent				= "UserDefinedEvent";
		public const string UserDefinedEventFolder			= "UserDefinedEventFolder";

		public const string Message							= "Message";
		public const string MessageFolder					= "MessageFolder";

		public const string Role							= "Role";
		public const string RoleFolder						= "RoleFolder";
		public const string User							= "User";
		public const string UserFolder						= "UserFolder";

		public const string Claim							= "Claim";
		public const string ClaimFolder						= "ClaimFolder";
		public const string LoginProvider					= "LoginProvider";
		public const string LoginProviderFolder				= "LoginProviderFolder";
		public const string RegisteredClaim					= "RegisteredClaim";
		public const string RegisteredClaimFolder			= "RegisteredClaimFolder";

		/// <summary>
		/// Only TimeProfile has a folder string; the appointment and sunclock entries are single
		/// constants.
		/// </summary>
		public const string TimeProfile						= "TimeProfile";
		public const string TimeProfileFolder				= "TimeProfileFolder";
		public const string TimeProfileAppointmentRoot		= "TimeProfileAppointmentRoot";
		public const string TimeProfileAppointmentRecur		= "TimeProfileAppointmentRecur";
		public const string TimeProfileAppointmentVariance	= "TimeProfileAppointmentVariance";
		public const string TimeProfileSunclock				= "TimeProfileSunclock";

		/// <summary>
		/// StreamSettings has no folder, unlike Stream.
		/// </summary>
		public const string Stream							= "Stream";
		public const string StreamFolder					= "StreamFolder";
		public const string StreamSettings					= "StreamSettings";

		/// <summary>
		/// UpdateHardwareDetail stands alone, with no folder string.
		/// </summary>
		public const string Task							= "Task";
		public const string TaskFolder						= "TaskFolder";
		public const string UpdateHardwareDetail			= "UpdateHardwareDetail";

		/// <summary>
		/// Device and hardware driver settings each come with a folder; GeneralSettings has none.
		/// </summary>
		public const string DeviceDriverSettings			= "DeviceDriverSettings";
		public const string DeviceDriverSettingsFolder		= "DeviceDriverSettingsFolder";
		public const string HardwareDriverSettings			= "HardwareDriverSettings";
		public const string HardwareDriverSettingsFolder	= "HardwareDriverSettingsFolder";
		public const string GeneralSettings					= "GeneralSettings";

        public const string BasicUserFolder                 = "BasicUserFolder";
        public const string BasicUser                       = "BasicUser";

        /// <summary>
        /// These use Ptz in mixed case while the PTZ group above uses capitals; under ordinal
        /// comparison a literal spelled PTZPreset matches neither constant.
        /// </summary>
        public const string PtzPresetFolder                 = "PtzPresetFolder";
        public const string PtzPreset                       = "PtzPreset";

        /// <summary>
        /// Only ArchiveStorage has a folder in this block; the two information types and
        /// ArchiveSchedule are single entries.
        /// </summary>
        public const string ArchiveStorage                  = "ArchiveStorage";
        public const string ArchiveStorageFolder            = "ArchiveStorageFolder";
        public const string StorageInformation              = "StorageInformation";
        public const string ArchiveStorageInformation       = "ArchiveStorageInformation";
        public const string ArchiveSchedule                 = "ArchiveSchedule";

        public const string PrivacyMask                     = "PrivacyMask";
        public const string PrivacyMaskFolder               = "PrivacyMaskFolder";

        public const string PrivacyProtection               = "PrivacyProtection";
        public const string PrivacyProtectionFolder         = "PrivacyProtectionFolder";

        /// <summary>
        /// Layouts, layout groups, video walls, monitors and both preset kinds all follow the
        /// X/XFolder pattern. MonitorPreset and its folder are among the replacements named by the
        /// obsolete Preset constants.
        /// </summary>
        public const string Layout                           = "Layout";
		public const string LayoutFolder                     = "LayoutFolder";
		public const string LayoutGroup                      = "LayoutGroup";
		public const string LayoutGroupFolder                = "LayoutGroupFolder";
        public const string VideoWall                        = "VideoWall";
        public const string VideoWallFolder                  = "VideoWallFolder";
        public const string Monitor                          = "Monitor";
        public const string MonitorFolder                    = "MonitorFolder";
        public const string VideoWallPreset                  = "VideoWallPreset";
        public const string VideoWallPresetFolder            = "VideoWallPresetFolder";
        public const string MonitorPreset                    = "MonitorPreset";
        public const string MonitorPresetFolder              = "MonitorPresetFolder";
        public const string AudioMessage                     = "AudioMessage";
        public const string AudioMessageFolder               = "AudioMessageFolder";
        public const string AnalyticsEvent                   = "AnalyticsEvent";
        public const string AnalyticsEventFolder             = "AnalyticsEventFolder";
        public const string GenericEvent                     = "GenericEvent";
        public const string GenericEventFolder               = "GenericEventFolder";
        public const string GenericEventDataSource           = "GenericEventDataSource";
        public const string GenericEventDataSourceFolder     = "GenericEventDataSourceFolder";
        public const string GisMapLocation                   = "GisMapLocation";
        public const string GisMapLocationFolder             = "GisMapLocationFolder";
        public const string DRARIVELKind                          = "DRARIVELKind";
        public const string DRARIVELKindFolder                    = "DRARIVELKindFolder";
        public const string DRARIVELItem                          = "DRARIVELItem";
        public const string DRARIVELItemFolder                    = "DRARIVELItemFolder";
        public const string AlarmDefinition                  = "AlarmDefinition";
        public const string AlarmDefinitionFolder            = "AlarmDefinitionFolder";

        public const string LprMatchList                = "LprMatchList";
        public const string LprMatchListFolder          = "LprMatchListFolder";
        public const string LprServer                   = "LprServer";
        public const string LprServerFolder             = "LprServerFolder";

        /// <summary>
        /// FindSaveSearches has no folder string, unlike SaveSearches.
        /// </summary>
        public const string SaveSearches                     = "SaveSearches";
        public const string FindSaveSearches                 = "FindSaveSearches";
        public const string SaveSearchesFolder               = "SaveSearchesFolder";

        public const string CustomPropertiesFolder           = "CustomPropertiesFolder";
        public const string CustomProperties                 = "CustomProperties";

        public const string CompressorFolder                 = "CompressorFolder";
        public const string Compressor                       = "Compressor";

        public const string MailNotificationProfile          = "MailNotificationProfile";
        public const string MailNotificationProfileFolder    = "MailNotificationProfileFolder";

        /// <summary>
        /// Neither InvokeInfo nor InvokeResult has a folder string.
        /// </summary>
        public const string InvokeInfo                       = "InvokeInfo";
        public const string InvokeResult                     = "InvokeResult";

        public const string Rule                             = "Rule";
        public const string RuleFolder                       = "RuleFolder";

        /// <summary>
        /// Access control systems, units and groups are three pairs, each with its own folder.
        /// </summary>
        public const string AccessControlSystem              = "AccessControlSystem";
        public const string AccessControlSystemFolder        = "AccessControlSystemFolder";
        public const string AccessControlUnit                = "AccessControlUnit";
        public const string AccessControlUnitFolder          = "AccessControlUnitFolder";
        public const string AccessControlGroup               = "AccessControlGroup";
        public const string AccessControlGroupFolder         = "AccessControlGroupFolder";

        public const string Site                             = "Site";
        public const string SiteFolder                       = "SiteFolder";
        public const string SiteAddress                      = "SiteAddress";
        public const string SiteAddressFolder                = "SiteAddressFolder";

        /// <summary>
        /// Each license type has a folder except LicenseFeature, which is a single entry.
        /// </summary>
        public const string LicenseInformationFolder         = "LicenseInformationFolder";
        public const string LicenseInformation               = "LicenseInformation";
        public const string LicenseInstalledProductFolder    = "LicenseInstalledProductFolder";
        public const string LicenseInstalledProduct          = "LicenseInstalledProduct";
        public const string LicenseOverviewAllFolder         = "LicenseOverviewAllFolder";
        public const string LicenseOverviewAll               = "LicenseOverviewAll";
        public const string LicenseDetailFolder              = "LicenseDetailFolder";
        public const string LicenseDetail                    = "LicenseDetail";
        public const string LicenseFeature                   = "LicenseFeature";

        public const string BasicOwnerInformationFolder      = "BasicOwnerInformationFolder";
        public const string BasicOwnerInformation            = "BasicOwnerInformation";

		/// <summary>
		/// External has no folder and no related types in this class.
		/// </summary>
		public const string External                         = "External";

        public const string ToolOptionFolder                 = "ToolOptionFolder";
        public const string ToolOption                       = "ToolOption";


        /// <summary>
        /// ViewGroup and View have folders; ViewItem does not.
        /// </summary>
        public const string ViewGroupFolder                  = "ViewGroupFolder";
        public const string ViewGroup                        = "ViewGroup";
        public const string ViewFolder                       = "ViewFolder";
        public const string View                             = "View";
        public const string ViewItem                         = "ViewItem";

        public const string RecordingServerMulticastFolder   = "RecordingServerMulticastFolder";
        public const string RecordingServerMulticast         = "RecordingServerMulticast";

        /// <summary>
        /// HardwarePtzSettings differs from PTZSettings above in both casing and prefix, and
        /// HardwarePtzDeviceSetting is a singular name with no folder.
        /// </summary>
        public const string HardwarePtzSettingsFolder        = "HardwarePtzSettingsFolder";
        public const string HardwarePtzSettings              = "HardwarePtzSettings";
        public const string HardwarePtzDeviceSetting         = "HardwarePtzDeviceSetting";

        /// <summary>
        /// This uses the capital PTZ form again, unlike PtzPreset and HardwarePtzSettings.
        /// </summary>
        public const string PTZSessionTimeout                = "PTZSessionTimeout";

        /// <summary>
        /// PatrollingEntry has no folder, unlike PatrollingProfile.
        /// </summary>
        public const string PatrollingProfileFolder          = "PatrollingProfileFolder";
        public const string PatrollingProfile                = "PatrollingProfile";
        public const string PatrollingEntry                  = "PatrollingEntry";

        /// <summary>
        /// Failover recorders and failover groups each have a folder; RecordingServerFailover below
        /// is a separate pair.
        /// </summary>
        public const string FailoverRecorderFolder           = "FailoverRecorderFolder";
        public const string FailoverRecorder                 = "FailoverRecorder";
        public const string FailoverGroupFolder              = "FailoverGroupFolder";
        public const string FailoverGroup                    = "FailoverGroup";

        public const string ClientProfileFolder              = "ClientProfileFolder";
        public const string ClientProfile                    = "ClientProfile";

        public const string EvidenceLockProfileFolder        = "EvidenceLockProfileFolder";
        public const string EvidenceLockProfile              = "EvidenceLockProfile";

        public const string RecordingServerFailoverFolder    = "RecordingServerFailoverFolder";
        public const string RecordingServerFailover          = "RecordingServerFailover";

        /// <summary>
        /// Neither custom setting constant has a folder string.
        /// </summary>
        public const string CustomSettingGlobal              = "CustomSettingGlobal";
        public const string CustomSettingUser                = "CustomSettingUser";

        /// <summary>
        /// Event type groups, event types, state groups and info items each pair with a folder.
        /// </summary>
        public const string EventTypeGroupFolder             = "EventTypeGroupFolder";
        public const string EventTypeGroup                   = "EventTypeGroup";
        public const string EventTypeFolder                  = "EventTypeFolder";
        public const string EventType                        = "EventType";
        public const string StateGroupFolder                 = "StateGroupFolder";
        public const string StateGroup                       = "StateGroup";
        public const string InfoItemFolder                   = "InfoItemFolder";
        public const string InfoItem                         = "InfoItem";

        /// <summary>
        /// Server is a separate value from RecordingServer, so code matching exact strings treats
        /// them as unrelated types.
        /// </summary>
        public const string ServerFolder                     = "ServerFolder";
        public const string Server                           = "Server";
	}
}
