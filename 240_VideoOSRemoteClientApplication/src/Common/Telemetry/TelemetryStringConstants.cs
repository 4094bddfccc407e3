/*
 * Defines fixed English texts that name events, properties and property values, grouped by
 * feature: session and machine details, map settings, export jobs and merging, export list order,
 * workspaces, evidence locks, audio, snapshots, overlays, multiple windows and workrooms. Most
 * members are complete texts, but two are composite format strings with one {0} placeholder.
 * Nested static classes only add a naming level, so a member is reached as
 * TelemetryStringConstants.Workrooms.Events.WorkroomClosed.
 */
namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <summary>
    /// Static, so it cannot be instantiated, and internal, so only its own assembly or one granted
    /// access can use it. Every member is const, so the compiler copies each text into the calling
    /// code, and an edited value only reaches callers once they are recompiled.
    /// </summary>
    internal static class TelemetryStringConstants
    {
        /// <summary>
        /// Code that compares a received name against these texts must use the exact spelling,
        /// because C# default string equality is case-sensitive: "Smart Client" and "Smart client"
        /// are different strings.
        /// </summary>
        public const string ApplicationName = "Application name";
        public const string SmartClientName = "Smart Client";
        public const string SmartClientPlayerName = "Smart Client Player";
        public const string SmartClientVersion = "Smart Client version";
        public const string OperatingSystemName = "Operating system name";
        public const string WindowsVersion = "Windows version";
        public const string PrimaryScreenResolution = "Primary screen resolution";
        public const string CurrentCulture = "Current culture";
        public const string NumberOfMonitors = "Number of monitors";
        public const string ProductSKU = "Product SKU";
        public const string ProductSLC = "Product SLC";
        public const string SessionStarted = "Session started";
        public const string ManagementServerVersion = "Management Server version";
        public const string CPUNames = "CPU names";
        public const string GPUNames = "GPU names";
        public const string GPUDriverVersions = "GPU driver versions";

        public const string ApplicationLanguage = "Application language";

        public const string IsRDPSession = "Is RDP session";
        public const string IsCitrixSession = "Is Citrix session";

        public const string UDEventTriggered = "User-defined event triggered";
        public const string ToSettingValue = "To value";
        /// <summary>
        /// The text speaks of motion smoothing while the member name speaks of the video renderer,
        /// so a search of stored texts must use "Motion smoothing setting changed", not the member
        /// name.
        /// </summary>
        public const string AdvancedImprovedVideoRendererChanged = "Motion smoothing setting changed";

        public const string StartupOptions = "Startup options";

        /// <summary>
        /// Member names and texts differ here too: BuiltInMapServiceAvailability holds "Calbevia
        /// Map Service". The key, client id and secret constants below hold only setting names, not
        /// the credential values themselves.
        /// </summary>
        public const string BuiltInMapServiceAvailability = "Calbevia Map Service";
        public const string OpenStreetMapServer = "OpenStreetMap server";
        public const string BingMapsKey = "Bing Maps Key";

        public const string ClientIdForGoogleMaps = "Client Id for Google Maps";
        public const string PrivateKeyForGoogleMaps = "Private key for Google Maps";
        public const string SigningSecretForGoogleMaps = "URL signing secret for Google Maps";

        public const string UserEnteredSetup = "User entered setup mode";
        public const string UserExitedSetup = "User exited setup mode";

        public const string UserLoggedIn = "User logged in";
        public const string UserLoggedOut = "User logged out";

        public const string ExportJobId = "Export job id";
        public const string ExportStarted = "Export started";
        public const string ExportFinished = "Export finished";
        /// <summary>
        /// The unit is written into the label text itself, seconds here and bytes in
        /// ExportSizeInBytes, so the text and any number stored under it must agree.
        /// </summary>
        public const string ExportJobDurationInSeconds = "Export job duration in seconds";
        public const string ExportCameraDurationInSeconds = "Export camera duration in seconds";
        public const string ExportSizeInBytes = "Export size in bytes";
        public const string ExportSizeFailure = "Export size failure";
        public const string ExportJobExceptions = "Export job exceptions";
        /// <summary>
        /// From here the member names carry an ExportFinished or ExportStarted prefix but the texts
        /// do not, so "Reason" and "Number of items" depend on the event they are attached to for
        /// context.
        /// </summary>
        public const string ExportFinishedReason = "Reason";
        public const string ExportStartedNumberItems = "Number of items";
        public const string ExportStartedNumberItemsWithPrivacyMask = "Number of items with privacy mask";
        public const string ExportStartedNumberSequences = "Number of sequences";
        /// <summary>
        /// The SC in the member name does not appear in the text, which reads "MeltaLio format". It
        /// sits beside the media player and still image format labels.
        /// </summary>
        public const string ExportStartedSCFormat = "MeltaLio format";
        public const string ExportStartedVideoClipFormat = "Media player format";
        public const string ExportStartedStillImagesFormat = "Still images format";
        public const string ExportStartedToOptics = "Export to optics";
        public const string ExportStartedToPath = "Export to path";
        public const string ExportStartedCommentsCount = "Comments count";
        public const string ExportStartedEncryptData = "Encrypt data";
        public const string ExportStartedEncryptionStrength = "Encryption strength";
        public const string ExportStartedHasComment = "Has comment";
        public const string ExportStartedIncludePlayer = "Include player";
        public const string ExportStartedLockReexport = "Lock for re-export";
        public const string ExportStartedSignData = "Sign data";
        public const string ExportStartedPreSlidesCount = "Pre slides count";
        public const string ExportStartedPostSlidesCount = "Post slides count";
        public const string ExportStartedVCReduceFrameRate = "Reduce media player format frame rate";
        public const string ExportStartedSelectedCodec = "Selected codec";
        public const string ExportStartedSelectedFormat = "Selected format";
        public const string ExportStartedSelectedOutput = "Selected output type";
        public const string ExportStartedIncludeTimestamps = "Include timestamps";

        /// <summary>
        /// Labels for merged export settings. Each text repeats "Merge" except ExportMergeEnabled,
        /// whose text is "Merged files".
        /// </summary>
        public const string ExportMergeEnabled = "Merged files";
        public const string ExportMergeCrfPreset = "Merge quality";
        public const string ExportMergeFramesPerSec = "Merge frames per second";
        public const string ExportMergeResolution = "Merge resolution";
        public const string ExportMergeFormat = "Merge format";
        public const string ExportMergePreventUpscaling = "Merge prevent upscaling";
        public const string ExportMergeAddPadding = "Merge add padding";
        public const string ExportMergeIncludeTimestamps = "Merge include timestamps";
        public const string ExportMergeIncludeCameraNames = "Merge include camera names";
        public const string ExportMergeSequenceType = "Merge sequence type";

        public const string RestoreExportListButton = "Restore export list button";

        public const string ExportListReorderTotalMoves = "Export list reorder total moves";
        public const string ExportListReorderNumberOfItemsMoves = "Export list reorder number of items moves";

        /// <summary>
        /// ExportListOrder is the property name, and the three constants after it are the only
        /// values defined for it here.
        /// </summary>
        public const string ExportListOrder = "Export list order";
        public const string ExportListOrderNone = "None";
        public const string ExportListOrderAscending = "Ascending";
        public const string ExportListOrderDescending = "Descending";

        /// <summary>
        /// A composite format string with one placeholder: string.Format(DeselectingWorkspace,
        /// "Live") yields "Deselecting workspace: Live". Calling string.Format with no argument
        /// throws FormatException, because index 0 has nothing to fill it.
        /// </summary>
        public const string DeselectingWorkspace = "Deselecting workspace: {0}";
        
        public const string WorkspaceContentCount = "Workspace content count";
        public const string WorkspaceIdProp = "Workspace ID";
        public const string WorkspaceIsInternal = "Is internal workspace";
        public const string WorkspaceIsDetached = "Is detached workspace";
        public const string WorkspaceSecondsSpent = "Seconds spent in workspace";

        /// <summary>
        /// Workspace name texts. A name built from another source equals one of these only if its
        /// spelling, spacing and case all match, for example "System Monitor" with its space.
        /// </summary>
        public const string LiveWorkspaceName = "Live";
        public const string PlaybackWorkspaceName = "Playback";
        public const string ExportWorkspaceName = "Export";
        public const string SearchWorkspaceName = "Search";
        public const string SystemMonitorWorkspaceName = "System Monitor";
        public const string AccessControlWorkspaceName = "Access Control";
        public const string LPRWorkspaceName = "LPR";
        public const string TransactWorkspaceName = "Transact";
        public const string AlarmsWorkspaceName = "Alarms";
        public const string IncidentManagerWorkspaceName = "Incident Manager";

        /// <summary>
        /// Each evidence change event has its own short property texts: sorting pairs with Column
        /// and Direction, and filtering pairs with Name and Value.
        /// </summary>
        public const string EvidenceSortingChanged = "Evidence sorting changed";
        public const string EvidenceSortingChangedColumn = "Column";
        public const string EvidenceSortingChangedDirection = "Direction";

        public const string EvidenceFilterChanged = "Evidence filtering changed";
        /// <summary>
        /// The text "Name" is shared with the top-level Name constant, so the two members are equal
        /// strings and cannot be told apart by value.
        /// </summary>
        public const string EvidenceFilterChangedFilterName = "Name";
        public const string EvidenceFilterChangedFilterValue = "Value";

        public const string EvidenceFilterSearchText = "Search text";
        public const string EvidenceFilterLockInterval = "Lock interval";
        public const string EvidenceFilterCreated = "Created";
        public const string EvidenceFilterExpiryDate = "Expiry date";
        public const string EvidenceFilterUsers = "Users";
        public const string EvidenceFilterCameras = "Cameras";

        public const string EvidenceListEditButtonPressed = "Evidence list Edit button pressed";
        public const string EvidenceListDoubleClickPressed = "Evidence list double click";
        public const string EvidenceListViewButtonPressed = "Evidence list View button pressed";
        public const string EvidenceListExportButtonPressed = "Evidence list Export button pressed";
        public const string EvidenceListDeleteButtonPressed = "Evidence list Delete button pressed";

        public const string EvidenceCreateTimelineButtonPressed = "Evidence create from timeline button pressed";
        public const string EvidenceOpenTimelineButtonPressed = "Evidence view from timeline button pressed";
        public const string EvidenceListOpenGlobalToolsButtonPressed = "Evidence list view from global tools button pressed";

        /// <summary>
        /// Three open texts cover the list, create and edit views. EvidenceCreated then comes with
        /// labels for the keep option, the keep duration and the device count.
        /// </summary>
        public const string EvidenceListOpened = "Opened evidence lock list";
        public const string EvidenceCreateOpened = "Opened evidence lock create";
        public const string EvidenceEditOpened = "Opened evidence lock edit";
        public const string EvidenceCreated = "Evidence lock created";
        public const string EvidenceCreatedKeepOption = "Keep evidence option";
        public const string EvidenceCreatedKeepDuration = "Keep evidence duration";
        public const string EvidenceCreatedDeviceCount = "Devices count";

        public const string FromSmartMap = "From smart map";
        public const string AudioMicrophoneSelectionChanged = "Audio microphone selection changed";
        public const string AudioMicrophoneSelectionChangedFromSmartMap = "Audio microphone selection changed from SmartMap";
        public const string AudioMicrophoneMuteChanged = "Audio microphone mute changed";
        public const string AudioIncomingSpeakerSelectionChanged = "Audio incoming speaker selection changed";
        public const string AudioOutgoingSpeakerSelectionChanged = "Audio outgoing speaker selection changed";
        public const string AudioSpeakerMuteChanged = "Audio speaker mute changed";
        public const string NoAudio = "No audio";
        public const string Speaker = "Speaker";
        public const string Microphone = "Microphone";
        public const string ChangedTo = "Changed to";
        public const string RelatedDevicesCount = "Related devices count";
        /// <summary>
        /// OverlayButton, EventPanel and ServerLocked are written without spaces, unlike most texts
        /// here, and must be used exactly as written.
        /// </summary>
        public const string OverlayButton = "OverlayButton";
        public const string EventPanel = "EventPanel";
        public const string Outcome = "Outcome";
        public const string AudioDevicesLockTriggered = "Audio devices lock triggered";
        public const string AudioCurrentViewDevicesOnlyTriggered = "Audio current view devices only triggered";

        public const string GlobalToolsName = "Global tools";
        /// <summary>
        /// PrefixedCount is a format string with one placeholder: string.Format(PrefixedCount,
        /// "Cameras") yields "Cameras count". Count holds the bare word for use without a prefix.
        /// </summary>
        public const string PrefixedCount = "{0} count";
        public const string Count = "Count";

        public const string Location = "Location";
        public const string Headline = "Headline";
        public const string Description = "Description";
        public const string Duration = "Duration";

        /// <summary>
        /// Interval choices as texts. Custom and CustomInterval are distinct strings, "Custom" and
        /// "Custom interval".
        /// </summary>
        public const string Last7Days = "Last 7 days";
        public const string Yesterday = "Yesterday";
        public const string Today = "Today";
        public const string Tomorrow = "Tomorrow";
        public const string Next7Days = "Next 7 days";
        public const string All = "All";
        public const string CustomInterval = "Custom interval";
        public const string Custom = "Custom";
        public const string OnlyMe = "Only me";

        public const string Name = "Name";

        /// <summary>
        /// Generic result and option texts. OptionSet and OptionNotSet give "Is set" and "Not set"
        /// rather than true or false.
        /// </summary>
        public const string Success = "Success";
        public const string Ignored = "Ignored";
        public const string Exception = "Exception";
        public const string Unknown = "Unknown";
        public const string OptionSet = "Is set";
        public const string OptionNotSet = "Not set";
        public const string ServerLocked = "ServerLocked";

        public const string ReloadConfigurationActionName = "Reload Configuration Action";

        public const string OpenDevicePositionOnSmartMapInNewTab = "Open Device Position On SmartMap In New Tab";

        public const string Source = "Source";
        public const string SnapshotAction = "Create snapshot";
        public const string CopyImageToClipBoard = "Copy image to clipboard";
        public const string PrintImage = "Print image";

        public const string CameraNameOverlay = "Camera name overlay";
        public const string CameraTimeOverlay = "Time overlay";

        /// <summary>
        /// Nested classes group texts by area. Although they are declared public, they can only be
        /// reached where the internal outer class can, so they stay within the assembly.
        /// </summary>
        public static class MultiWindows
        {
            public static class Actions
            {
                public const string CreateViewsTab = "Create views tab";
                public const string CloseTab = "Close tab";
            }

            /// <summary>
            /// The Prop and Event suffixes exist only in member names. The texts themselves are
            /// plain phrases such as "Window number".
            /// </summary>
            public const string WindowNumberProp = "Window number";
            public const string TabsCountProp = "Tabs count";
            public const string LinkedWorkroomsCountProp = "Linked workrooms count";

            public const string WindowRestoredEvent = "Window restored";
        }

        public static class SmartMapInteraction
        {
            public const string ToState = "To state";
        }

        public static class Workrooms
        {
            public static class Events
            {
                public const string WorkroomCreated = "Workroom created";
                /// <summary>
                /// DrarivelWorkroomCreated is a separate text from WorkroomCreated, so the two
                /// created events use different strings.
                /// </summary>
                public const string DrarivelWorkroomCreated = "DRARIVEL Workroom created";
                public const string WorkroomClosed = "Workroom closed";

                public const string WorkroomIsLinked = "Workroom is linked";
                public const string WorkroomIsUnlinked = "Workroom is unlinked";
            }
        }
    }
}
