/*
 * Holds the fixed strings used as telemetry event names, property keys and property values, so
 * every sender uses exactly the same text. TelemetryManager uses the first block and
 * SessionStarted for its session-started event, and ExceptionGenericMessage in TrackException.
 */
namespace VideoOS.Shared.Telemetry
{
    public static class TelemetryStringConstants
    {
        /// <summary>
        /// Property keys of the session-started event; SmartClientName is the value stored under
        /// ApplicationName, not a key.
        /// </summary>
        public const string ApplicationName = "Application name";
        public const string SmartClientName = "Smart Client";
        public const string SmartClientVersion = "Smart Client version";
        public const string OperatingSystemName = "Operating system name";
        public const string PrimaryScreenResolution = "Primary screen resolution";
        public const string CurrentCulture = "Current culture";
        public const string NumberOfMonitors = "Number of monitors";
        public const string ProductSKU = "Product SKU";
        public const string ProductSLC = "Product SLC";

        /// <summary>
        /// Event names; SessionStarted is sent by TelemetryManager's constructor.
        /// </summary>
        public const string SessionStarted = "Session started";
        public const string UserEnteredSetup = "User entered setup mode";
        public const string UserExitedSetup = "User exited setup mode";
        public const string UserLoggedIn = "User logged in";
        public const string UserLoggedOut = "User logged out";

        /// <summary>
        /// Each event name is followed by the property keys that belong with it; short keys such as
        /// Reason and Count only make sense attached to their event.
        /// </summary>
        public const string ExportFinished = "Export finished";
        public const string ExportFinishedReason = "Reason";

        public const string ExportItemsCleared = "Export items cleared";

        public const string ExportItemRemoved = "Export item removed";

        public const string ExportItemSplit = "Export item split";

        public const string ExportItemsAdded = "Export items added";
        public const string ExportItemsAddedCount = "Count";

        public const string ExportButtonClicked = "Export button clicked";

        /// <summary>
        /// Keys describing the options of a started export; they are property names, and the values
        /// sent under them are not fixed here.
        /// </summary>
        public const string ExportStarted = "Export started";
        public const string ExportStartedNumberItems = "Number of items";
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
        /// DeselectingWorkspace is a composite format string with one placeholder, so it must be
        /// passed through string.Format rather than used as is; the other four are property keys.
        /// </summary>
        public const string DeselectingWorkspace = "Deselecting workspace: {0}";
        public const string WorkspaceIdProp = "Workspace ID";
        public const string WorkspaceIsInternal = "Is internal workspace";
        public const string WorkspaceIsDetached = "Is detached workspace";
        public const string WorkspaceSecondsSpent = "Seconds spent in workspace";

        /// <summary>
        /// Workspace display names, used as values rather than keys.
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
        /// TrackException sends this text as the message of every exception, whatever the real
        /// message is.
        /// </summary>
        public const string ExceptionGenericMessage = "Exception message";
    }
}
