/*
 * Declares the contract for translating between configuration item types, property keys and method
 * ids on one side and REST resource names, fields and tasks on the other, along with the item-type
 * strings it translates. INameConvert holds signatures only: most conversions come as forward and
 * reverse pairs, and several come as overloads that differ by a bool or string argument. ItemTypes
 * is a flat table of const strings, one per item type, many paired with a Folder variant. No
 * shared state or call order is declared, and every member takes its inputs as arguments.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    /// <summary>
    /// Forward and reverse conversions are separate members with no link between them in the
    /// contract, so an implementation that adds a mapping in one direction needs the other as well,
    /// or a value converted out and back will not return to itself.
    /// </summary>
    internal interface INameConvert
    {
        /// <summary>
        /// Typed as List&lt;string&gt; rather than a read-only collection, so the contract itself
        /// does not stop a caller from adding or removing entries in whatever list the
        /// implementation hands out.
        /// </summary>
        List<string> UnderstoodItemTypes { get; }
        /// <summary>
        /// Takes the candidate method ids as an array plus the item type and returns a single id;
        /// GetAddMethodId below has the same shape for the add side, and both leave the result for
        /// a missing match to the implementation.
        /// </summary>
        string GetRemoveMethodId(string[] methodIds, string itemType);
        /// <summary>
        /// A call with one string binds to this overload, while a call that adds a bool binds to
        /// the two-argument form below, which is the only one that lets the caller choose full.
        /// </summary>
        string ConfigApiPathToResource(string path);
        string ConfigApiPathToResource(string configApiPath, bool full);
        /// <summary>
        /// Returns a ResourceEntry object rather than a string, unlike the other resource-name
        /// conversions here.
        /// </summary>
        ResourceEntry GetResourcePlural(string resourceName);
        string GetDisplayNameKey(string itemType);
        /// <summary>
        /// Paired with ChildFieldNameToItemType, which maps field names back to child item types.
        /// </summary>
        string ChildItemTypeToFieldName(string childItemType);
        /// <summary>
        /// noCasingOfDRARIVELItems defaults to false, so callers that omit it get the default casing
        /// treatment for DRARIVEL items too.
        /// </summary>
        string PropertyKeyToField(string itemType, string key, bool noCasingOfDRARIVELItems = false);
        /// <summary>
        /// A string third argument, including a bare null literal, binds here, since null cannot
        /// convert to bool; a bool or no third argument binds to the overload above. That
        /// overload's default of false comes from the declaration the call is compiled against, so
        /// calls made through this interface use it even if an implementation declares another
        /// default.
        /// </summary>
        string PropertyKeyToField(string itemType, string key, string methodId);
        /// <summary>
        /// Paired with TaskToMethodId below, which converts in the opposite direction.
        /// </summary>
        string MethodIdToTask(string methodId);
        /// <summary>
        /// Paired with ResourcePluralToFolderItemType; folder and non-folder forms are separate
        /// methods, so callers pick by whether the type string is a folder type such as
        /// CameraFolder.
        /// </summary>
        string FolderItemTypeToResourcePlural(string folderItemType);
        string ItemTypeToResourcePlural(string itemType);
        /// <summary>
        /// This form does not take throwForInvalid, so what it does with an unknown resource name
        /// is left to the implementation; use the overload below to choose.
        /// </summary>
        string ResourcePluralToItemType(string resourceName);
        /// <summary>
        /// A call with a bool binds here, and passing the flag explicitly is the only way this
        /// contract lets a caller choose the behavior for an unknown resource name.
        /// </summary>
        string ResourcePluralToItemType(string resourceName, bool throwForInvalid);
        /// <summary>
        /// Unlike the string-only conversions, this receives the whole ConfigurationItem along with
        /// the key, so the result can depend on the item as well as on the key.
        /// </summary>
        string FieldToPropertyKeyNameConvert(ConfigurationItem item, string key);
        string ChildFieldNameToItemType(string childFieldName);
        string ResourcePluralToFolderItemType(string resourceName);
        /// <summary>
        /// Returns only yes or no for an item type, while SupportRootFolderSuggest below takes the
        /// same argument and returns a string instead.
        /// </summary>
        bool SupportRootFolder(string itemType);
        string SupportRootFolderSuggest(string itemType);
        string GetAddMethodId(string[] methodIds, string itemType);
        string TaskToMethodId(string task);
        /// <summary>
        /// Returns only a bool per item type, not the child types themselves.
        /// </summary>
        bool HasMultipleChildItems(string itemType);
    }

    /// <summary>
    /// Members are const, so their values are copied into each compiled caller; changing a value
    /// without rebuilding those callers leaves them using the old string.
    /// </summary>
    [DataContract]
    internal static class ItemTypes
    {
        /// <summary>
        /// Each value in this class spells its member name exactly, so nameof(ItemTypes.System)
        /// equals ItemTypes.System, and every entry below keeps to that.
        /// </summary>
        public const string System = "System";
        public const string SystemAddress = "SystemAddress";
        public const string SystemAddressFolder = "SystemAddressFolder";

        /// <summary>
        /// Many types have a companion equal to the type's string plus Folder, e.g. RecordingServer
        /// and RecordingServerFolder, while others, such as TransactSource, PTZSettings or
        /// External, have none here.
        /// </summary>
        public const string RecordingServer = "RecordingServer";
        public const string RecordingServerFolder = "RecordingServerFolder";
        public const string Hardware = "Hardware";
        public const string HardwareFolder = "HardwareFolder";
        public const string HardwareDriver = "HardwareDriver";
        public const string HardwareDriverFolder = "HardwareDriverFolder";
        public const string HardwareDeviceEvent = "HardwareDeviceEvent";
        public const string HardwareDeviceEventFolder = "HardwareDeviceEventFolder";

        public const string Camera = "Camera";
        public const string CameraFolder = "CameraFolder";
        public const string Speaker = "Speaker";
        public const string SpeakerFolder = "SpeakerFolder";
        public const string Microphone = "Microphone";
        public const string MicrophoneFolder = "MicrophoneFolder";
        public const string InputEvent = "InputEvent";
        public const string InputEventFolder = "InputEventFolder";
        public const string Output = "Output";
        public const string OutputFolder = "OutputFolder";
        public const string Metadata = "Metadata";
        public const string MetadataFolder = "MetadataFolder";

        /// <summary>
        /// Group types insert Group before Folder, e.g. CameraGroup and CameraGroupFolder, with one
        /// pair for each of the six device kinds above: Camera, Speaker, Microphone, InputEvent,
        /// Output and Metadata.
        /// </summary>
        public const string CameraGroup = "CameraGroup";
        public const string CameraGroupFolder = "CameraGroupFolder";
        public const string SpeakerGroup = "SpeakerGroup";
        public const string SpeakerGroupFolder = "SpeakerGroupFolder";
        public const string MicrophoneGroup = "MicrophoneGroup";
        public const string MicrophoneGroupFolder = "MicrophoneGroupFolder";
        public const string InputEventGroup = "InputEventGroup";
        public const string InputEventGroupFolder = "InputEventGroupFolder";
        public const string OutputGroup = "OutputGroup";
        public const string OutputGroupFolder = "OutputGroupFolder";
        public const string MetadataGroup = "MetadataGroup";
        public const string MetadataGroupFolder = "MetadataGroupFolder";

        public const string Storage = "Storage";
        public const string StorageFolder = "StorageFolder";

        /// <summary>
        /// The PTZ abbreviation is cased two ways: PTZ, PTZFolder, PTZSettings and
        /// PTZSessionTimeout use capitals, while PtzPreset, PtzPresetFolder and the HardwarePtz
        /// types do not; an ordinal string comparison treats the two spellings as different, so
        /// copy the exact constant.
        /// </summary>
        public const string PTZ = "PTZ";
        public const string PTZFolder = "PTZFolder";
        public const string PTZSettings = "PTZSettings";

        public const string FisheyeLens = "FisheyeLens";
        public const string FisheyeLensFolder = "FisheyeLensFolder";

        /// <summary>
        /// The SuppressMessage attributes only silence analyzer naming rules and do not touch the
        /// constant, so FPS and FPSFolder keep their all-capital values.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "FPS")]
        public const string FPS = "FPS";
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "FPS")]
        public const string FPSFolder = "FPSFolder";
        public const string ClientSettingsFolder = "ClientSettingsFolder";
        public const string ClientSettings = "ClientSettings";
        public const string Matrix = "Matrix";
        public const string MatrixFolder = "MatrixFolder";
        public const string MotionDetection = "MotionDetection";
        public const string MotionDetectionFolder = "MotionDetectionFolder";
        public const string TransactSource = "TransactSource";
        /// <summary>
        /// Preset and PtzPreset further down are distinct strings, each with its own folder, and
        /// nothing in this class makes one an alias of the other.
        /// </summary>
        public const string Preset = "Preset";
        public const string PresetFolder = "PresetFolder";
        public const string TriggerEvent = "TriggerEvent";
        public const string TriggerEventFolder = "TriggerEventFolder";
        public const string UserDefinedEvent = "UserDefinedEvent";
        public const string UserDefinedEventFolder = "UserDefinedEventFolder";

        public const string Message = "Message";
        public const string MessageFolder = "MessageFolder";
        public const string Role = "Role";
        public const string RoleFolder = "RoleFolder";
        public const string User = "User";
        public const string UserFolder = "UserFolder";
        public const string Claim = "Claim";
        public const string ClaimFolder = "ClaimFolder";
        /// <summary>
        /// As with FPS, these attributes only quiet an analyzer rule about the word Login and leave
        /// the values unchanged.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login")]
        public const string LoginProvider = "LoginProvider";
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Login")]
        public const string LoginProviderFolder = "LoginProviderFolder";
        public const string RegisteredClaim = "RegisteredClaim";
        public const string RegisteredClaimFolder = "RegisteredClaimFolder";

        public const string TimeProfile = "TimeProfile";
        public const string TimeProfileFolder = "TimeProfileFolder";
        /// <summary>
        /// The three appointment types and TimeProfileSunclock have no Folder companion here,
        /// unlike TimeProfile.
        /// </summary>
        public const string TimeProfileAppointmentRoot = "TimeProfileAppointmentRoot";
        public const string TimeProfileAppointmentRecur = "TimeProfileAppointmentRecur";
        public const string TimeProfileAppointmentVariance = "TimeProfileAppointmentVariance";
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sunclock")]
        public const string TimeProfileSunclock = "TimeProfileSunclock";

        public const string Stream = "Stream";
        public const string StreamFolder = "StreamFolder";
        public const string StreamSettings = "StreamSettings";

        public const string Task = "Task";
        public const string TaskFolder = "TaskFolder";

        public const string UpdateHardwareDetail = "UpdateHardwareDetail";
        public const string DeviceDriverSettings = "DeviceDriverSettings";
        public const string DeviceDriverSettingsFolder = "DeviceDriverSettingsFolder";
        public const string HardwareDriverSettings = "HardwareDriverSettings";
        public const string HardwareDriverSettingsFolder = "HardwareDriverSettingsFolder";
        public const string GeneralSettings = "GeneralSettings";

        public const string BasicUserFolder = "BasicUserFolder";
        public const string BasicUser = "BasicUser";

        public const string PtzPresetFolder = "PtzPresetFolder";
        public const string PtzPreset = "PtzPreset";

        /// <summary>
        /// StorageInformation and ArchiveStorageInformation have no Folder companion here, while
        /// Storage and ArchiveStorage do.
        /// </summary>
        public const string ArchiveStorage = "ArchiveStorage";
        public const string ArchiveStorageFolder = "ArchiveStorageFolder";
        public const string StorageInformation = "StorageInformation";
        public const string ArchiveStorageInformation = "ArchiveStorageInformation";
        public const string ArchiveSchedule = "ArchiveSchedule";

        public const string PrivacyMask = "PrivacyMask";
        public const string PrivacyMaskFolder = "PrivacyMaskFolder";
        public const string PrivacyProtection = "PrivacyProtection";
        public const string PrivacyProtectionFolder = "PrivacyProtectionFolder";

        public const string Layout = "Layout";
        public const string LayoutFolder = "LayoutFolder";
        public const string LayoutGroup = "LayoutGroup";
        public const string LayoutGroupFolder = "LayoutGroupFolder";

        public const string VideoWall = "VideoWall";
        public const string VideoWallFolder = "VideoWallFolder";
        public const string Monitor = "Monitor";
        public const string MonitorFolder = "MonitorFolder";
        public const string VideoWallPreset = "VideoWallPreset";
        public const string VideoWallPresetFolder = "VideoWallPresetFolder";
        public const string MonitorPreset = "MonitorPreset";
        public const string MonitorPresetFolder = "MonitorPresetFolder";

        public const string AudioMessage = "AudioMessage";
        public const string AudioMessageFolder = "AudioMessageFolder";

        public const string AnalyticsEvent = "AnalyticsEvent";
        public const string AnalyticsEventFolder = "AnalyticsEventFolder";
        public const string GenericEvent = "GenericEvent";
        public const string GenericEventFolder = "GenericEventFolder";
        public const string GenericEventDataSource = "GenericEventDataSource";
        public const string GenericEventDataSourceFolder = "GenericEventDataSourceFolder";
        public const string GisMapLocation = "GisMapLocation";
        public const string GisMapLocationFolder = "GisMapLocationFolder";
        public const string DRARIVELKind = "DRARIVELKind";
        public const string DRARIVELKindFolder = "DRARIVELKindFolder";
        public const string DRARIVELItem = "DRARIVELItem";
        public const string DRARIVELItemFolder = "DRARIVELItemFolder";

        public const string AlarmDefinition = "AlarmDefinition";
        public const string AlarmDefinitionFolder = "AlarmDefinitionFolder";
        public const string LprMatchList = "LprMatchList";
        public const string LprMatchListFolder = "LprMatchListFolder";

        /// <summary>
        /// FindSaveSearches shares the SaveSearches stem but is a separate value, and only
        /// SaveSearches has a Folder entry.
        /// </summary>
        public const string SaveSearches = "SaveSearches";
        public const string FindSaveSearches = "FindSaveSearches";
        public const string SaveSearchesFolder = "SaveSearchesFolder";


        public const string CustomPropertiesFolder = "CustomPropertiesFolder";
        public const string CustomProperties = "CustomProperties";

        public const string InvokeInfo = "InvokeInfo";

        public const string InvokeResult = "InvokeResult";

        public const string Rule = "Rule";
        public const string RuleFolder = "RuleFolder";

        public const string AccessControlSystem = "AccessControlSystem";
        public const string AccessControlSystemFolder = "AccessControlSystemFolder";
        public const string AccessControlUnit = "AccessControlUnit";
        public const string AccessControlUnitFolder = "AccessControlUnitFolder";

        public const string Site = "Site";
        public const string SiteFolder = "SiteFolder";
        public const string SiteAddress = "SiteAddress";
        public const string SiteAddressFolder = "SiteAddressFolder";

        public const string LicenseInformationFolder = "LicenseInformationFolder";
        public const string LicenseInformation = "LicenseInformation";
        public const string LicenseInstalledProductFolder = "LicenseInstalledProductFolder";
        public const string LicenseInstalledProduct = "LicenseInstalledProduct";
        public const string LicenseOverviewAllFolder = "LicenseOverviewAllFolder";
        public const string LicenseOverviewAll = "LicenseOverviewAll";
        public const string LicenseDetailFolder = "LicenseDetailFolder";
        public const string LicenseDetail = "LicenseDetail";

        public const string BasicOwnerInformationFolder = "BasicOwnerInformationFolder";
        public const string BasicOwnerInformation = "BasicOwnerInformation";

        public const string External = "External";

        public const string ToolOptionFolder = "ToolOptionFolder";
        public const string ToolOption = "ToolOption";

        /// <summary>
        /// In the view family, ViewGroup and View each have a Folder entry, while ViewItem has
        /// none.
        /// </summary>
        public const string ViewGroupFolder = "ViewGroupFolder";
        public const string ViewGroup = "ViewGroup";
        public const string ViewFolder = "ViewFolder";
        public const string View = "View";
        public const string ViewItem = "ViewItem";

        public const string RecordingServerMulticastFolder = "RecordingServerMulticastFolder";
        public const string RecordingServerMulticast = "RecordingServerMulticast";

        public const string HardwarePtzSettingsFolder = "HardwarePtzSettingsFolder";
        public const string HardwarePtzSettings = "HardwarePtzSettings";
        public const string HardwarePtzDeviceSetting = "HardwarePtzDeviceSetting";
        public const string PTZSessionTimeout = "PTZSessionTimeout";

        public const string PatrollingProfileFolder = "PatrollingProfileFolder";
        public const string PatrollingProfile = "PatrollingProfile";
        public const string PatrollingEntry = "PatrollingEntry";

        public const string FailoverRecorderFolder = "FailoverRecorderFolder";
        public const string FailoverRecorder = "FailoverRecorder";

        public const string FailoverGroupFolder = "FailoverGroupFolder";
        public const string FailoverGroup = "FailoverGroup";

        public const string ClientProfileFolder = "ClientProfileFolder";
        public const string ClientProfile = "ClientProfile";

        public const string RecordingServerFailoverFolder = "RecordingServerFailoverFolder";
        public const string RecordingServerFailover = "RecordingServerFailover";

        public const string CustomSettingGlobal = "CustomSettingGlobal";
        public const string CustomSettingUser = "CustomSettingUser";

        public const string EventTypeGroupFolder = "EventTypeGroupFolder";
        public const string EventTypeGroup = "EventTypeGroup";
        public const string EventTypeFolder = "EventTypeFolder";
        public const string EventType = "EventType";

        public const string StateGroupFolder = "StateGroupFolder";
        public const string StateGroup = "StateGroup";

        public const string InfoItemFolder = "InfoItemFolder";
        /// <summary>
        /// A new type goes in as a const whose value equals its name, because a value repeated
        /// under a second name could not be told apart from the first as a string.
        /// </summary>
        public const string InfoItem = "InfoItem";
    }
}
