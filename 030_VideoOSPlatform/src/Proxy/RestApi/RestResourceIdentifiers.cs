/*
 * Declares the fixed resource identifiers as const strings, each value being the member name with
 * its first letter lowercased, together with ResourceEntry, an immutable record pairing an item
 * type and its folder with a plural resource name. Because the members are const, every place that
 * uses one holds the value itself after compilation, so a changed value takes effect only where
 * code is rebuilt. Neither type has behaviour beyond storing values: RestResourceIdentifiers has
 * no instance state, and ResourceEntry only keeps what its constructor receives.
 */
namespace VideoOS.Platform.Proxy.RestApi
{
    /* Internal helper class. Names/identifiers are defined in the Rest API schema or ManagementServer/api output */
    internal class RestResourceIdentifiers
    {
        /// <summary>
        /// The four access control entries share one prefix but are independent values; whatever
        /// reads them sees the string, not the member name, so renaming a member is harmless while
        /// editing a value is not.
        /// </summary>
        public const string AccessControlGroups = "accessControlGroups";
        public const string AccessControlSystems = "accessControlSystems";
        public const string AccessControlUnits = "accessControlUnits";
        public const string AccessControlRuleGroups = "accessControlRuleGroups";
        public const string AlarmDefinitions = "alarmDefinitions";
        public const string AnalyticsEvents = "analyticsEvents";
        public const string ArchiveStorages = "archiveStorages";
        public const string ArchiveStorageInformation = "archiveStorageInformation";
        public const string ArchiveSchedules = "archiveSchedules";
        public const string AudioMessages = "audioMessages";
        public const string BasicUsers = "basicUsers";
        /// <summary>
        /// Not every value here is a plural collection name: Owner, Hardware, Matrix, Metadata,
        /// Ptz, FisheyeLens and PatrollingEntry name a single kind, so the list cannot be treated
        /// as a uniform set of plurals.
        /// </summary>
        public const string Owner = "owner";
        public const string Cameras = "cameras";
        public const string CameraGroups = "cameraGroups";
        public const string Claims = "claims";
        /// <summary>
        /// RegisteredClaims is separate from Claims; the two differ in their first word, so neither
        /// is a prefix of the other.
        /// </summary>
        public const string RegisteredClaims = "registeredClaims";
        public const string ClientSettings = "clientSettings";
        public const string ClientProfiles = "clientProfiles";
        public const string Compressors = "compressors";
        public const string CustomProperties = "customProperties";
        /// <summary>
        /// CustomSettingGlobal and CustomSettingUser differ only in their final word and are both
        /// singular, unlike the shorter Settings below.
        /// </summary>
        public const string CustomSettingGlobal = "customSettingGlobal";
        public const string CustomSettingUser = "customSettingUser";
        public const string Settings = "settings";
        public const string FailoverGroups = "failoverGroups";
        public const string FailoverRecorders = "failoverRecorders";
        public const string EventTypeGroups = "eventTypeGroups";
        public const string EventTypes = "eventTypes";
        public const string EvidenceLockProfiles = "evidenceLockProfiles";
        public const string Externals = "externals";
        public const string FindSaveSearches = "findSaveSearches";
        public const string FisheyeLens = "fisheyeLens";
        public const string GenericEvents = "genericEvents";
        public const string GenericEventDataSources = "genericEventDataSources";
        public const string GisMapLocations = "gisMapLocations";
        public const string Hardware = "hardware";
        public const string HardwareDrivers = "hardwareDrivers";
        public const string HardwareDeviceEvents = "hardwareDeviceEvents";
        public const string HardwareDriverSettings = "hardwareDriverSettings";
        public const string HardwarePtzSettings = "hardwarePtzSettings";
        public const string HardwarePtzDeviceSettings = "hardwarePtzDeviceSettings";
        public const string InfoItems = "infoItems";
        public const string InputEvents = "inputEvents";
        public const string InputEventGroups = "inputEventGroups";
        public const string Layouts = "layouts";
        public const string LayoutGroups = "layoutGroups";
        public const string LprMatchLists = "lprMatchLists";
        public const string LicenseInformations = "licenseInformations";
        public const string LicenseInstalledProducts = "licenseInstalledProducts";
        public const string LicenseOverviewAll = "licenseOverviewAll";
        public const string LicenseDetails = "licenseDetails";
        public const string LicenseProperties = "licenseProperties";
        public const string LoginProviders = "loginProviders";
        public const string MailNotificationProfiles = "mailNotificationProfiles";
        public const string Matrix = "matrix";
        public const string Metadata = "metadata";
        public const string MetadataGroups = "metadataGroups";
        public const string Microphones = "microphones";
        public const string MicrophoneGroups = "microphoneGroups";
        public const string DrarivelKinds = "drarivelKinds";
        public const string DrarivelItems = "drarivelItems";
        public const string MotionDetections = "motionDetections";
        public const string Sites = "sites";
        public const string Monitors = "monitors";
        public const string MonitorPresets = "monitorPresets";
        public const string Outputs = "outputs";
        public const string OutputGroups = "outputGroups";
        public const string PatrollingProfiles = "patrollingProfiles";
        public const string PatrollingEntry = "patrollingEntry";
        public const string PtzPresets = "ptzPresets";
        public const string Ptz = "ptz";
        public const string PtzSessionTimeouts = "ptzSessionTimeouts";
        public const string PrivacyProtections = "privacyProtections";
        public const string RecordingServerFailovers = "recordingServerFailovers";
        public const string RecordingServers = "recordingServers";
        public const string RecordingServerMulticasts = "recordingServerMulticasts";
        public const string Roles = "roles";
        public const string Rules = "rules";
        public const string SaveSearches = "saveSearches";
        public const string SecurityNamespaces = "securityNamespaces";
        public const string Servers = "servers";
        public const string Speakers = "speakers";
        public const string Storages = "storages";
        /// <summary>
        /// StorageInformation and ArchiveStorageInformation are singular while Storages and
        /// ArchiveStorages are plural, so each storage kind needs both members.
        /// </summary>
        public const string StorageInformation = "storageInformation";
        public const string ChildSites = "childSites";
        public const string SiteAddresses = "siteAddresses";
        public const string StateGroups = "stateGroups";
        public const string Streams = "streams";
        public const string SpeakerGroups = "speakerGroups";
        public const string SystemAddresses = "systemAddresses";
        public const string Tasks = "tasks";
        public const string TimeProfiles = "timeProfiles";
        /// <summary>
        /// The appointment and sunclock values share the timeProfile prefix but are separate
        /// identifiers, and none of them equals TimeProfiles.
        /// </summary>
        public const string TimeProfileAppointmentRoot = "timeProfileAppointmentRoot";
        public const string TimeProfileAppointmentRecur = "timeProfileAppointmentRecur";
        public const string TimeProfileAppointmentVariance = "timeProfileAppointmentVariance";
        public const string TimeProfileSunclock = "timeProfileSunclock";
        public const string ToolOptions = "toolOptions";
        public const string Users = "users";
        public const string UserDefinedEvents = "userDefinedEvents";
        public const string VideoWalls = "videoWalls";
        public const string VideoWallPresets = "videoWallPresets";
        public const string Views = "views";
        public const string ViewItems = "viewItems";
        public const string ViewGroups = "viewGroups";
        /// <summary>
        /// The order of the constants carries no meaning, since each is reached by its name; new
        /// entries can go anywhere.
        /// </summary>
        public const string Bookmarks = "bookmarks";
        public const string EvidenceLocks = "evidenceLocks";
    }
    /// <summary>
    /// Immutable triple linking an item type, its folder and a plural resource name; the properties
    /// have no setters, so an entry cannot change after construction.
    /// </summary>
    internal class ResourceEntry
    {
        /// <summary>
        /// Stores the three arguments exactly as given, without checks, so null or empty strings
        /// are accepted and returned unchanged by the properties.
        /// </summary>
        public ResourceEntry(string itemType, string itemTypeFolder, string resourceNamePlural)
        {
            ItemType = itemType;
            ItemTypeFolder = itemTypeFolder;
            ResourceNamePlural = resourceNamePlural;
        }

        public string ItemType { get; }
        public string ItemTypeFolder { get; }
        /// <summary>
        /// The constructor does not compare this value with RestResourceIdentifiers; any string
        /// passed in is stored.
        /// </summary>
        public string ResourceNamePlural { get; }
    }
}
