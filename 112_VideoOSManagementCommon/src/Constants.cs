#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Feature keys that a license can switch on. The values are matched as exact strings, so
    /// renaming a value breaks lookups of licenses already issued, while the C# member name may
    /// differ from the value.
    /// </summary>
    public static class CorporateFeature
    {
        /// <summary>
        /// Audio recording is enabled in MeltaLio Corporate.
        /// </summary>
        public const string Audio = @"Audio";
        /// <summary>
        /// Device channels enabled
        /// </summary>
        public const string DeviceChannels = @"DeviceChannels";
        /// <summary>
        /// No more live views can be used in DivX for Mobile than licensed through MeltaLio Corporate.
        /// </summary>
        public const string DlkQuota = @"DLKQuota";
        /// <summary>
        /// Supports MeltaLio metadata server component.
        /// </summary>
        public const string Metadata = @"Metadata";
        /// <summary>
        /// Allows the usage of Federated sites.
        /// </summary>
        public const string Sites = @"Sites";
        /// <summary>
        /// Audio recording with Audio AAC Format is enabled in MeltaLio Corporate.
        /// </summary>
        public const string AacAudioSupport = @"AACAudioSupport";
        /// <summary>
        /// The value is the positive feature name. LegacyCorporateFeature holds a separate key,
        /// "PreventAddToFederatedHierarchy", with the inverted meaning.
        /// </summary>
        public const string AddToFederatedHierarchy = @"AddToFederatedHierarchy";
        /// <summary>
        /// Adaptive Streaming decides the optimal delivery according to shared and requested bandwidth for the individual video stream, as well as Re-sizing of the stream according to screen resolution.
        /// </summary>
        public const string AdaptiveStreaming = @"AdaptiveStreaming";
        /// <summary>
        /// The value's casing ("FrameRate") differs from the member name. Lookups use the value, so
        /// keep it as written.
        /// </summary>
        public const string ArchiveReducedFramerate = @"ArchiveReducedFrameRate";
        /// <summary>
        /// Using an installed Axis adapter for MeltaLio, cameras are automatically added to MeltaLio without further definitions.
        /// </summary>
        public const string AxisOneClick = @"AxisOneClick";
        /// <summary>
        /// Bookmark functionality available.
        /// </summary>
        public const string Bookmarking = @"Bookmarking";
        /// <summary>
        /// A Windows group can be granted the same level of administration as a Windows administrator.
        /// </summary>
        public const string DiffAdmin = @"DifferentiatedAdministratorSecurity";
        /// <summary>
        /// Feature key with no description here; its value is the exact string checked against the
        /// license.
        /// </summary>
        public const string DualAuthorization = @"DualAuthorization";
        /// <summary>
        /// Feature key with no description here; its value is the exact string checked against the
        /// license.
        /// </summary>
        public const string EdgeStorage = @"EdgeStorage";
        /// <summary>
        /// Allows use of evidence lock.
        /// </summary>
        public const string EvidenceLock = @"EvidenceLock";
        /// <summary>
        /// Enables the usage of Federated sites. With this feature included in MeltaLio Corporate users can participate with their MeltaLio installation as a Federated site.
        /// </summary>
        public const string FederatedSites = @"FederatedSites";
        /// <summary>
        /// The feature controls if any hardware licensing is enabled at all. If it is not enabled, no hardware license checks will be performed.
        /// </summary>
        public const string HardwareLicensing = @"HardwareLicensing";
        /// <summary>
        /// With this feature included in MeltaLio Corporate all new cameras added to the MeltaLio Surveillance system will be marked as 'Active' depending on the license available.
        /// </summary>
        public const string ChannelLicensing = @"ChannelLicensing";
        /// <summary>
        /// MeltaLio provides interconnected products which are cameras running MeltaLio installed locally on the device through the PMA technology (only cameras).
        /// </summary>
        public const string InterconnectedProducts = @"InterconnectedProducts";
        /// <summary>
        /// MeltaLio calculates the need of bandwidth based on which clients requests the video streams as well as Re-indexing of the live video streams according to screen resolution for the specific camera devices.
        /// </summary>
        public const string LiveMultistreaming = @"LiveMultiStreaming";
        /// <summary>
        /// Counterpart of SmartClientProfiles for the management client; the value must match the
        /// licensed key exactly.
        /// </summary>
        public const string ManagementClientProfiles = @"ManagementClientProfiles";
        /// <summary>
        /// Alarm Manager is available for use in the Surveillance system.
        /// </summary>
        public const string ManageAlarms = @"ManageAlarms";
        /// <summary>
        /// Manage hardware device password functionality available.
        /// </summary>
        public const string DevicePasswordManagement = @"DevicePasswordManagement";
        /// <summary>
        /// Use DRARIVEL internally.
        /// </summary>
        public const string DRARIVELUseInternally = @"DRARIVELUseInternally";
        /// <summary>
        /// Use DRARIVEL externally.
        /// </summary>
        public const string DRARIVELUseExternally = @"DRARIVELUseExternally";
        /// <summary>
        /// Multicast feature is availabel for use.
        /// </summary>
        public const string Multicast = @"Multicast";
        /// <summary>
        /// Multi-stage Video Storage functionality available.
        /// </summary>
        public const string MultistageVideoStorage = @"MultiStageVideoStorage";
        /// <summary>
        /// Failover servers allow for uninterrupted use of Management Server and Recording Servers when hardware or software failure occurs.
        /// Failover servers supervise Management Server and Recording Servers in the system and ensures continuous operation when a server breaks down by taking over the task of the failed server.
        /// </summary>
        public const string RecordingServerFailover = @"RecordingServerFailover";
        /// <summary>
        /// Recording encryption ensures the database is encrypted on the recording server using 256 AES key.
        /// </summary>
        public const string RecordingStorageEncryption = @"RecordingStorageEncryption";
        /// <summary>
        /// Recording signing ensures each block is digitally signed to prevent modification afterwards using SHA-2 algorithm, which calculates the checksum.
        /// </summary>
        public const string RecordingStorageSigning = @"RecordingStorageSigning";
        /// <summary>
        /// Feature key with no description here; its value is the exact string checked against the
        /// license.
        /// </summary>
        public const string RemoteConnectedServices = @"RemoteConnectedServices";
        /// <summary>
        /// Rule based bookmarking available.
        /// </summary>
        public const string RuleBasedBookmarking = @"RuleBasedBookmarking";
        /// <summary>
        /// SmartClient and SmartClient views are available in MeltaLio Corporate.
        /// </summary>
        public const string SmartClientProfiles = @"SmartClientProfiles";
        /// <summary>
        /// Controls the creation of Smart Walls and usage of Smart Wall globally. Feature name and value denotes Smart Wall Role with no license for all Smart Walls.
        /// </summary>
        public const string SmartWall = @"SmartWall";
        /// <summary>
        /// System supervision with simple network management protocol is available.
        /// </summary>
        public const string Snmp = @"SNMP";
        /// <summary>
        /// With this feature available, the management client will check if configuration report templates are available and the Configuration Report function is enabled.
        /// </summary>
        public const string ConfigurationReports = @"ConfigurationReports";
        /// <summary>
        /// PTZPriority functionality available.
        /// </summary>
        public const string PtzPriority = @"PTZPriority";
        /// <summary>
        /// System monitor allows for supervision of the operation of the system on a continuous basis.
        /// </summary>
        public const string SystemMonitor = @"SystemMonitor";
        /// <summary>
        /// Time controlled access rights functionality available. Role members are assigned rights at all times unless time profiles are appplied.
        /// </summary>
        public const string TimeControlledAccessRights = @"TimeControlledAccessRights";
        /// <summary>
        /// SmartClient login allowed by default, when a corporate license is activated.
        /// </summary>
        public const string SmartClientLogOn = @"SmartClientLogin";
        /// <summary>
        /// Mobile login allowed by default, when a corporate license is activated.
        /// </summary>
        public const string MobileLogOn = @"MobileLogin";
        /// <summary>
        /// Extended and customized PTZ feature usage.
        /// </summary>
        public const string ExtendedPtz = @"ExtendedPtz";
        /// <summary>
        /// Licensing feature that enables customer usage tracking, an availability of usage metrics.
        /// </summary>
        public const string CustomerDashboard = @"CustomerDashboard";
        /// <summary>
        /// SmartMap functionality.
        /// </summary>
        public const string SmartMap = @"SmartMap";
        /// <summary>
        /// Hardware acceleration for video motion detection.
        /// </summary>
        public const string HardwareAcceleratedVideoMotionDetection = @"HardwareAcceleratedVMD";
        /// <summary>
        /// This feature is used to mark an activated system that is registered before v2018R3
        /// </summary>
        public const string SystemActivated = @"SystemActivated";
        /// <summary>
        /// Severity levels for privacy masks.
        /// </summary>
        public const string ExtendedPrivacyMasking = @"ExtendedPrivacyMasking";
        /// <summary>
        /// Enables DLNA out Server.
        /// </summary>
        public const string DLNAOutServer = @"DLNAOutServer";
        /// <summary>
        /// Two step Verification available.
        /// </summary>
        public const string TwoStepVerification = @"TwoStepVerification";
        /// <summary>
        /// Hardware acceleration video analytics for Nvidia GPU's.
        /// </summary>
        public const string NvidiaMotionDetection = @"NvidiaVMD";
        /// <summary>
        /// VPS Server available.
        /// </summary>
        public const string VideoProcessingServer = @"VPS";
        /// <summary>
        /// Save searches functionality available.
        /// </summary>
        public const string SaveSearches = @"SaveSearches";
        /// <summary>
        /// Search categories functionality available.
        /// </summary>
        public const string SearchCategories = @"SearchCategories";
        /// <summary>
        /// GUID for people search category.
        /// </summary>
        public const string PeopleSearchCategory = @"7C4765C6-BD67-45A1-9E0B-84313207379C";
        /// <summary>
        /// GUID for vehicle search category.
        /// </summary>
        public const string VehicleSearchCategory = @"DE799EAA-7564-4882-8E86-B0FA85919559";
        /// <summary>
        /// GUID for location search category.
        /// </summary>
        public const string LocationSearchCategory = @"4E22B171-B878-4751-8184-DD87B2DD65F1";
    }

    /// <summary>
    /// Named numeric or text parameters carried by a license, as distinct from on/off features. For
    /// the limits, -1 means unlimited, so code that compares counts against a limit must treat -1
    /// as a special case before any comparison such as count &lt; limit.
    /// </summary>
    public static class CorporateLicenseParameter
    {
        /// <summary>
        /// Parameter denotes the amount of multistage video storages that can be configured, where the value for -1 denotes an unlimited amount.
        /// </summary>
        public const string MultistageVideoStorageLimit = @"MultiStageVideoStorageLimit";
        /// <summary>
        /// Parameter denotes the amount of PTZPriority levels that can be configured, where the value for -1 denotes an unlimited amount of levels.
        /// </summary>
        public const string PtzPriorityLimit = @"PTZPriorityLimit";
        /// <summary>
        /// Parameter denotes the amount of SmartClient profiles with SmartClientsProfile.SmartClientProfiles feature can be configured where the value for -1 denotes an unlimited amount of SmartClient profiles.
        /// </summary>
        public const string SmartClientProfilesLimit = @"SmartClientProfilesLimit";
        /// <summary>
        /// Parameter denotes that the SLC license parameter value for Smart Wall.
        /// </summary>
        public const string SmartWallSLC = @"SLC";
        /// <summary>
        /// Parameter denotes that the Expires license parameter value for Smart Wall.
        /// </summary>
        public const string SmartWallExpires = @"Expires";
        /// <summary>
        /// Parameter denotes which discovery mode is applicable for automatic camera discovery in the MeltaLio system.
        /// </summary>
        public const string AutomaticCameraDiscoveryMode = @"AutomaticCameraDiscoveryMode";
    }
}
#pragma warning restore
