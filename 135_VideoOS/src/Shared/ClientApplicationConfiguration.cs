using System;
using System.Configuration;
using System.IdentityModel.Tokens;
using System.Reflection;
using System.Runtime;
using VideoOS.Platform.Data;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Universal.Utilities.Configuration.ApplicationConfiguration;
using System.Linq;

namespace VideoOS.Shared
{
    /// <summary>
    /// Configuration values that can be specified in the application configuration file. If a configuration value is missing or fails to convert we use the default value specified in the property.
    /// It shall be configurable using the same name for the client as for the management client.
    /// </summary>
    public static class ClientApplicationConfiguration
    {
        /// <summary>
        /// Created once per AppDomain from the AppSettings collection loaded at startup; every
        /// property below reads through this single instance and its cache.
        /// </summary>
        static readonly ApplicationConfiguration ApplicationConfiguration = new ApplicationConfiguration(ConfigurationManager.AppSettings);

        /// <summary>
        /// The https port number.
        /// </summary>
        public static int HttpsPortNumber
        {
            // Default 443 is the standard HTTPS port; no minimum or maximum is passed, so any
            // integer the reader accepts is returned.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("HttpsPortNumber", 443);
        }

        /// <summary>
        /// The disable API gateway communication.
        /// </summary>
        public static bool DisableAPIGatewayCommunication
        {
            // The key is looked up by exact name, and absent or unconvertible text yields false.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("DisableAPIGatewayCommunication", false);
        }

        /// <summary>
        /// The service channel max clock skew in minutes.
        /// </summary>
        public static int ServiceChannelMaxClockSkewInMinutes
        {
            // Default 300 minutes equals 5 hours of allowed skew; minValue 0 rules out negative
            // skews.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("ServiceChannelMaxClockSkewInMinutes", defaultValue: 300, minValue: 0);
        }

        /// <summary>
        /// The IDPC ommunication timeout.
        /// </summary>
        public static TimeSpan IDPCommunication_Timeout
        {
            // minValue TimeSpan.Zero keeps negative timeouts out; the default is 60 seconds.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("IDPCommunication_Timeout", defaultValue: TimeSpan.FromSeconds(60), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The WCF communication send timeout
        /// </summary>
        public static TimeSpan WCFCommunication_SendTimeout
        {
            // The send and receive defaults (10 minutes) are deliberately longer than open and
            // close (1 minute).
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("WCFCommunication_SendTimeout", defaultValue: TimeSpan.FromMinutes(10), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The WCF communication open timeout
        /// </summary>
        public static TimeSpan WCFCommunication_OpenTimeout
        {
            // Default 1 minute; same zero floor as the other WCF timeouts.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("WCFCommunication_OpenTimeout", defaultValue: TimeSpan.FromMinutes(1), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The WCF communication close timeout
        /// </summary>
        public static TimeSpan WCFCommunication_CloseTimeout
        {
            // Default 1 minute; same zero floor as the other WCF timeouts.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("WCFCommunication_CloseTimeout", defaultValue: TimeSpan.FromMinutes(1), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The WCF communication receive timeout
        /// </summary>
        public static TimeSpan WCFCommunication_ReceiveTimeout
        {
            // Default 10 minutes, matching the send timeout.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("WCFCommunication_ReceiveTimeout", defaultValue: TimeSpan.FromMinutes(10), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The service channel endpoint to use.
        /// Set to "NetTcpEncrypted", "NetTcpSignedAndEncrypted", "BasicHttps" or "WSHttp" according to the desired bindings for service channel (/ServiceEndpoint)
        /// </summary>
        public static string ServiceChannelURI
        {
            // An empty string means no binding was chosen in configuration; callers have to handle
            // that case themselves.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("ServiceChannelURI", defaultValue: string.Empty);
        }

        /// <summary>
        /// The API gateway communication timeout.
        /// </summary>
        public static TimeSpan APIGatewayCommunication_Timeout
        {
            // Default 1 minute with a zero floor.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("APIGatewayCommunication_Timeout", defaultValue: TimeSpan.FromMinutes(1), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// Whether to enable the diagnostics or not.
        /// </summary>
        public static bool EnableDiagnostics
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("EnableDiagnostics", defaultValue: false);
        }

        /// <summary>
        /// Absolute path for the DRARIVEL data folder. Will be used if default path for data folder cannot be created.
        /// The value specified should be an EnvironmentSpecialFolder name.
        /// </summary>
        public static string AbsoluteDataPathByEnvironmentSpecialFolder
        {
            // Empty string is the "not configured" value; a non-empty value is expected to name an
            // Environment.SpecialFolder member.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AbsoluteDataPathByEnvironmentSpecialFolder", defaultValue: string.Empty);
        }

        /// <summary>
        /// Absolute path for the DRARIVEL data folder. Will be used if default path for data folder cannot be created.
        /// The value specified should be a path to a directory.
        /// </summary>
        public static string AbsoluteDataPathByText
        {
            // Empty string is the "not configured" value.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AbsoluteDataPathByText", defaultValue: string.Empty);
        }

        /// <summary>
        /// The sound notification file.
        /// </summary>
        public static string SoundNotificationFile
        {
            // Unlike the other string settings, the default is null rather than empty, so callers
            // must check for null.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SoundNotificationFile", defaultValue: (string)null);
        }

        /// <summary>
        /// The time the restart manager warns before a restart.
        /// </summary>
        public static TimeSpan RestartManagerWarningBeforeRestartInterval
        {
            // Default 30 seconds with a zero floor.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("RestartManagerWarningBeforeRestartInterval", defaultValue: TimeSpan.FromSeconds(30), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The content toolbar will fade away after this time interval.
        /// </summary>
        public static int ContentToolbarAutoHideInterval
        {
            // Value is in milliseconds: default 5000 is 5 seconds.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("ContentToolbarAutoHideInterval", defaultValue: 5000, minValue: 0);
        }

        /// <summary>
        /// The pending PTZ timeout in milli seconds
        /// </summary>
        public static int PendingPtzTimeoutMilliSec
        {
            // Default 2000 ms is 2 seconds.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("PendingPtzTimeoutMilliSec", defaultValue: 2000, minValue: 0);
        }

        /// <summary>
        /// The playback timer frequency.
        /// </summary>
        public static int PlaybackTimerFrequencyMilliSec
        {
            // Default 16 ms gives about 62.5 ticks per second (1000 / 16), roughly one tick per 60
            // Hz frame.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("PlaybackTimerFrequencyMilliSec", defaultValue: 16, minValue: 0);
        }

        /// <summary>
        /// The pause between two polls of a joystick's axes for PTZ, in milliseconds (the joystick plug-in, 046; the joystick
        /// component, 012, reads the same setting with the same default).
        /// </summary>
        public static int SleepPtzPollingMilliSec
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SleepPtzPollingMilliSec", defaultValue: 10);
        }

        /// <summary>
        /// Whether the PlaybackTimer shall use Multimedia timer or Thread.Sleep
        /// </summary>
        public static bool PlaybackTimerThreadSleepBased
        {
            // Default true, so the Thread.Sleep-based timer is used unless configuration turns it
            // off.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("PlaybackTimerThreadSleepBased", defaultValue: true);
        }

        /// <summary>
        /// The desired multimedia timer resolution
        /// Non-windows platforms always uses 1 ms resolution
        /// </summary>
        public static int MultimediaTimerResolutionMilliSec
        {
            // Default 1 ms; the 0 floor only rules out negative values.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("MultimediaTimerResolutionMilliSec", defaultValue: 1, minValue: 0);
        }

        /// <summary>
        /// When true, no blocks will be loaded.
        /// Can only activate when the timeline is of no use at all.
        /// </summary>
        public static bool Timeline_DisableDataFetchingCompletely
        {
            // Default false; enable it only when the timeline is not needed at all.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_DisableDataFetchingCompletely", defaultValue: false);
        }

        /// <summary>
        /// The Timeline block length.
        /// </summary>
        public static TimeSpan Timeline_BlockLength
        {
            // Floor is 1 minute, so a configured block length never drops below that; the default
            // is 1 hour.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_BlockLength", defaultValue: TimeSpan.FromHours(1), minValue: TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// The minimal ratio between how many blocks should be prefetched at a given time and how many
        /// blocks that can be made visible at one time for at least two seconds. 
        /// Example: If only 1 block is prefetched and 8 blocks can be made visible at one time, the ratio will be 1/8=0.125
        /// If the value is only 0.01, only one block will be prefetched if 8 blocks can be made visible at one time.
        /// The ratio can be 0 only in way it will still prefetch a little.
        /// </summary>
        public static double Timeline_PrefetchRatio
        {
            // Example from the summary: 1 prefetched block out of 8 visible gives 1 / 8 = 0.125;
            // the default 0.1 with 8 visible blocks gives 0.8 of a block.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_PrefetchRatio", defaultValue: 0.1, minValue: 0.0);
        }

        /// <summary>
        /// The ratio between how many blocks should be keep when moving on the timeline and how many
        /// blocks that can be made visible at one time for at least two seconds. 
        /// </summary>
        public static double Timeline_KeepRatio
        {
            // Default 1.0 keeps as many blocks as can be visible at once; the floor is 0.0.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_KeepRatio", defaultValue: 1.0, minValue: 0.0);
        }

        /// <summary>
        /// The TimeSpan between loading live only data.
        /// </summary>
        public static TimeSpan Timeline_LiveViewsRefreshSpan
        {
            // Floor of 1 second stops the live-only refresh from repeating with no interval
            // between runs.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_LiveViewsRefreshSpan", defaultValue: TimeSpan.FromSeconds(30), minValue: TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// The TimeSpan before database start time, to start loading data from.
        /// </summary>
        public static TimeSpan Timeline_DatabaseStartRefreshSpan
        {
            // Default 1 minute with a 1 second floor.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_DatabaseStartRefreshSpan", defaultValue: TimeSpan.FromMinutes(1), minValue: TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// The TimeSpan to keep unused data in the Timeline.
        /// </summary>
        public static TimeSpan Timeline_UnusedDataKeepSpan
        {
            // Zero is allowed, which means unused data is kept for no extra time.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_UnusedDataKeepSpan", defaultValue: TimeSpan.FromMinutes(1), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// Time span of skin change animations.
        /// </summary>
        public static TimeSpan Timeline_AnimateDuration
        {
            // Default 200 ms; zero is allowed.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_AnimateDuration", defaultValue: TimeSpan.FromMilliseconds(200), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The maximum concurrent queries allowed, when fetching data for the timeline.
        /// </summary>
        public static int Timeline_MaxConcurrentQueries
        {
            // Floor of 1 ensures at least one query can run at a time.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_MaxConcurrentQueries", defaultValue: 5, minValue: 1);
        }

        /// <summary>
        /// The TimeSpan used to tell the server how long TimelineQueryBlocks will likely be.
        /// </summary>
        public static TimeSpan Timeline_TimeSpanOptimizationHint
        {
            // Default 6 hours, which is six of the default 1-hour blocks; floor 1 minute.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_TimeSpanOptimizationHint", defaultValue: TimeSpan.FromHours(6), minValue: TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// The maximum number of TimelineQueryResults allowed. Queries limited to a smaller size.
        /// </summary>
        public static int Timeline_MaxResultCount
        {
            // Floor of 1 ensures a query can return at least one result.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_MaxResultCount", defaultValue: 2000, minValue: 1);
        }

        /// <summary>
        /// The Timeline_PlaybackSliderMax.
        /// </summary>
        public static int Timeline_PlaybackSliderMax
        {
            // Arguments are named, so the order of minValue and defaultValue here does not matter;
            // the default is 4.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Timeline_PlaybackSliderMax", minValue: 0, defaultValue: 4);
        }

        /// <summary>
        /// The timeline metadata process frequency in milli seconds
        /// </summary>
        public static int MetadataProcessFrequencyMilliSec
        {
            // Default 30 ms; floor 10 ms.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("MetadataProcessFrequencyMilliSec", minValue: 10, defaultValue: 30);
        }

        /// <summary>
        /// Whether to use Backward compatible ViewUpdate when loading from .viewitemmanifest (no delta)
        /// </summary>
        public static bool BackwardCompatibleViewUpdate
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("BackwardCompatibleViewUpdate", defaultValue: false);
        }

        /// <summary>
        /// Whether Performance Counters are enabled.
        /// </summary>
        public static bool SmartClient_EnablePerformanceCounters
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartClient_EnablePerformanceCounters", defaultValue: false);
        }

        /// <summary>
        /// Whether to reuse a video player when changing the camera of a VideoImage.
        /// </summary>
        public static bool VideoImage_ReuseVideoPlayes
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("VideoImage_ReuseVideoPlayes", defaultValue: true);
        }

        /// <summary>
        /// Whether Performance Counters are enabled.
        /// </summary>
        public static bool VideoImage_EnablePerformanceCounters
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("VideoImage_EnablePerformanceCounters", defaultValue: false);
        }

        /// <summary>
        /// The delay in milli seconds between a state change and a text being displayed.
        /// </summary>
        public static int VideoImage_StateTextDelayMilliSec
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("VideoImage_StateTextDelayMilliSec", minValue: 0, defaultValue: 200);
        }

        /// <summary>
        /// The video render priority.
        /// </summary>
        public static VideoPlayerVideoRenderPriorities VideoImage_VideoRenderPriority
        {
            // An enum default; the reader is expected to convert the text to an enum member or
            // fall back to High.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("VideoImage_VideoRenderPriority", defaultValue: VideoPlayerVideoRenderPriorities.High);
        }

        /// <summary>
        /// The video render mode.
        /// </summary>
        public static VideoPlayerVideoRenderMode VideoImage_VideoRenderMode
        {
            // Enum setting that falls back to Default.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("VideoImage_VideoRenderMode", defaultValue: VideoPlayerVideoRenderMode.Default);
        }

        /// <summary>
        /// Whether to force the viewitem selection in ViewDisplayPane.
        /// </summary>
        public static bool GlobalViewItemSelectionMode
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("GlobalViewItemSelectionMode", defaultValue: false);
        }

        /// <summary>
        /// The do not offer codecs.
        /// </summary>
        public static string DoNotOfferCodecs
        {
            // Empty string means no codecs are listed.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("DoNotOfferCodecs", defaultValue: string.Empty);
        }

        /// <summary>
        /// Audio buffer time.
        /// </summary>
        public static TimeSpan AudioBufferTime
        {
            // Default 64 ms with a zero floor.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AudioBufferTime", defaultValue: TimeSpan.FromMilliseconds(64), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// Desired Audio Recording Frequency
        /// </summary>
        public static int AudioRecordingFrequency
        {
            // Uses the overload that takes a set of allowed values: only 8000 or 16000 are
            // intended, and the default is 16000.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AudioRecordingFrequency", 16000, new int[] { 8000, 16000 });
        }

        /// <summary>
        /// Whether the monitor timer is enabled or not.
        /// </summary>
        public static bool EnableMonitorTimer
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("EnableMonitorTimer", defaultValue: true);
        }

        /// <summary>
        /// The monitor timer interval.
        /// </summary>
        public static TimeSpan UpdateMonitorTimerInterval
        {
            // The defaults are ordered throttle 20 ms < interval 180 ms < max interval 400 ms;
            // nothing here enforces that order when they are configured.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("UpdateMonitorTimerInterval", defaultValue: TimeSpan.FromMilliseconds(180), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The monitor throttle.
        /// </summary>
        public static TimeSpan UpdateMonitorThrottle
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("UpdateMonitorThrottle", defaultValue: TimeSpan.FromMilliseconds(20), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The monitor max interval.
        /// </summary>
        public static TimeSpan UpdateMonitorMaxInterval
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("UpdateMonitorMaxInterval", defaultValue: TimeSpan.FromMilliseconds(400), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// The renderer fall through priority.
        /// </summary>
        public static FallThroughPriorities FallThroughPriority
        {
            // Enum setting; the default AutoNvidia has the numeric value 2.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("FallThroughPriority", defaultValue: FallThroughPriorities.AutoNvidia);
        }

        /// <summary>
        /// Priority of renderer
        /// </summary>
        public enum FallThroughPriorities
        {
            /// <summary>
            /// Only Intel renderer
            /// </summary>
            OnlyIntel = 0,
            /// <summary>
            /// Only Nvidia renderer
            /// </summary>
            OnlyNvidia = 1,
            /// <summary>
            /// Use Nvidia if CUDA is supported
            /// </summary>
            AutoNvidia = 2
        }

        /// <summary>
        /// Whether help is available.
        /// </summary>
        public static bool HelpAvailable
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("HelpAvailable", defaultValue: true);
        }

        /// <summary>
        /// The help component.
        /// </summary>
        public static bool UseOnlineHelp
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("UseOnlineHelp", defaultValue: true);
        }

        /// <summary>
        /// The local help path.
        /// </summary>
        public static string LocalHelpPath
        {
            // Empty string means no local help path is set.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("LocalHelpPath", defaultValue: string.Empty);
        }

        /// <summary>
        /// The online help Url.
        /// </summary>
        public static string OnlineHelpUrl
        {
            // Empty string means no online help URL is set.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("OnlineHelpUrl", defaultValue: string.Empty);
        }

        /// <summary>
        /// Whether runtime compilation is allowed on the startup script.
        /// If this option is changed, the config file must be deleted manually.
        /// </summary>
        public static bool StartupScript_AllowRuntimeCompilation
        {
            // Per the summary, changing this also requires deleting the config file manually.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("StartupScript_AllowRuntimeCompilation", defaultValue: false);
        }

        /// <summary>
        /// Whether to show the Restore Views dialog if the startup procedure has executed the startup script.
        /// </summary>
        public static bool StartupScript_ShowRestoreViewsDialogWhenStartupScriptHasExecuted
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("StartupScript_ShowRestoreViewsDialogWhenStartupScriptHasExecuted", defaultValue: false);
        }

        /// <summary>
        /// Whether the ReportViewer refresh on the token change.
        /// </summary>
        public static bool ReportViewer_RefreshOnTokenChange
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("ReportViewer_RefreshOnTokenChange", defaultValue: false);
        }

        /// <summary>
        /// The time between two states is saved to the configuration.
        /// </summary>
        public static int StateManagerSaveIntervalInMs
        {
            // Positional arguments are key, default and minValue: the default is (int)300000.0 =
            // 300000 ms, which is 5 minutes, and the floor is 0.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("StateManagerSaveIntervalInMs", (int)TimeSpan.FromMinutes(5).TotalMilliseconds, 0);
        }

        /// <summary>
        /// Whether to enable the Client Message Panel.
        /// </summary>
        public static bool EnableClientMessagePanel
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("EnableClientMessagePanel", defaultValue: true);
        }

        /// <summary>
        /// client message ids to disables
        /// </summary>
        public static string DisabledClientMessages
        {
            // Empty string means no client messages are disabled.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("DisabledClientMessages", defaultValue: string.Empty);
        }

        /// <summary>
        /// Max 1 decoding thread for PTZ cameras
        /// </summary>
        public static bool Max1DecodingThreadForPtzCams
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Max1DecodingThreadForPtzCams", defaultValue: true);
        }

        /// <summary>
        /// Whether to use login cache for certain device configuration messages. Otherwise uses local file cache.
        /// </summary>
        public static bool Login_UseDeviceConfigurationCache
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Login_UseDeviceConfigurationCache", defaultValue: false);
        }

        /// <summary>
        /// Desired audio latency (smaller is better)
        /// </summary>
        public static int Audio_DesiredLatencyMillis
        {
            // Value is in milliseconds; the default is 200.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Audio_DesiredLatencyMillis", defaultValue: 200, minValue: 0);
        }

        /// <summary>
        /// Accumulation before starting playback (smaller values are better for live audio, lipsync, higher value gives smooth playback)
        /// should be lower than Audio_DesiredLatencyMillis
        /// </summary>
        public static int Audio_BufferedDurationThresholdMillis
        {
            // Default 200 ms equals the latency default, while the summary says it should be lower
            // than Audio_DesiredLatencyMillis.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Audio_BufferedDurationThresholdMillis", defaultValue: 200,minValue: 0);
        }

        /// <summary>
        /// Fixed toast duration in seconds, -1 means toasts will show until clicked
        /// </summary>
        public static int Toast_FixedToastDurationSeconds
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Toast_FixedToastDurationSeconds", defaultValue: -1, minValue: 0);
        }

        /// <summary>
        /// Temp feature flag: do not write wmv file to disk, for debugging performance
        /// </summary>
        public static bool OpticalMediaRecorder_PrepareMediaButSkipWriting
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("OpticalMediaRecorder_PrepareMediaButSkipWriting", defaultValue: false);
        }

        /// <summary>
        /// Temp feature flag: enables TA detectable bounding boxes.
        /// </summary>
        public static bool UseTADetectableBoundingBoxes
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("UseTADetectableBoundingBoxes", defaultValue: false);
        }

        /// <summary>
        /// Chunk size for BoomkarkReader
        /// </summary>
        public static int BookmarkExportWriter_MaxChunkSize
        {
            // Floor of 1 ensures every chunk holds at least one item.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("BookmarkExportWriter_MaxChunkSize", defaultValue: 100, minValue: 1);
        }

        /// <summary>
        /// Gets the maximum time in milliseconds allocated for database connection before timeout occurs
        /// </summary>
        public static int OfflineDatabaseConnectionTimeOut
        {
            // Value is in milliseconds; 5000 is 5 seconds.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("OfflineDatabaseConnectionTimeOut", defaultValue: 5000, minValue: 0);
        }

        /// <summary>
        /// Gets the maximum number of active database connections
        /// </summary>
        public static int OfflineDatabaseMaxActiveConnections
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("OfflineDatabaseMaxActiveConnections", defaultValue: 100, minValue: 0);
        }

        /// <summary>
        /// Log server uri
        /// </summary>
        public static string LogServerURI
        {
            // Empty string means no log server is set.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("LogServerURI", defaultValue: string.Empty);
        }

        /// <summary>
        /// Whether DRARIVEL plugin trace is enabled
        /// </summary>
        public static bool DRARIVELPluginTrace
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("DRARIVELPluginTrace", defaultValue: false);
        }

        /// <summary>
        /// Trim Time  button is disabled by default. Set to True to enable.
        /// </summary>
        public static bool EnableExportTrimTimeButton
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("EnableExportTrimTimeButton", defaultValue: false);
        }

        /// <summary>
        /// The max character limit for the application path when installing Meltalio. Windows has a max limit of 256 characters including the drive and colon (e.g. C:\) in the path
        /// </summary>
        public static int MaxApplicationPathLimit
        {
            // No minimum or maximum is passed, so any integer the reader accepts is returned.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("MaxApplicationPathLimit", defaultValue: 284);
        }

        /// <summary>
        /// if client connects to a server that is not secure (no encryption of credentials) automatically accept to still use http scheme (normally a dialog is shown which the user can decide to abort (which is the default in dialog) and it can be switch to fallback to insecure anyway.
        /// </summary>
        public static bool AutoAcceptNonSecureConnection
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AutoAcceptNonSecureConnection", defaultValue: false);
        }

        /// <summary>
        /// override the default setting (only hardware/software relevant user controls/view items/plugins are included) and include always all plugin type instances.
        /// </summary>
        public static bool IncludeAllPluginTypesInExceptionLog
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("IncludeAllPluginTypesInExceptionLog", defaultValue: false);
        }

        /// <summary>
        /// Whether to force scripting on in VmsHtmlViewer. Defaults to false
        /// </summary>
        public static bool HtmlViewItem_ForceAllowScripting
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("HtmlViewItem_ForceAllowScripting", defaultValue: false);
        }

        /// <summary>
        /// Optionally disabling conflicting shortcut
        /// </summary>
        public static bool DisableShortcutSelectedViewitem
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("DisableShortcutSelectedViewitem", defaultValue: false);
        }

        /// <summary>
        /// Smart map performance settings
        /// </summary>
        public static bool SmartMap_DelayLoadOverlayEnabled
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_DelayLoadOverlayEnabled", defaultValue: true);
        }

        /// <summary>
        /// Used to make the visible map extent larger or smaller than the initial extend the first time data is loaded.
        /// This is in % where 100 is map size.
        /// A higher value will load more data.
        /// A low value will load less data.
        /// For example 10% means overlays will load data that is visible in an extent of 10% larger than the whole map than the whole map visible. 
        /// </summary>
        public static int SmartMap_DelayLoadOverlayExtentMargin
        {
            // Value is a percentage relative to map size: 50 loads an extent 50% larger, and the
            // floor of -99 keeps the extent above zero (100 - 99 = 1%).
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_DelayLoadOverlayExtentMargin", defaultValue: 50, minValue: -99);
        }

        /// <summary>
        /// The minimum size of a geometry object to be loaded when using delay load overlay.
        /// This is in % between 0% and 100% based upon the Square root of the area of the visible extent.
        /// 50 means geometries over 50% of the visible extent will be loaded.
        /// It is advised to use higher values when the smaller features are directly related to a location and less when a server uses CRM.
        /// If you want it to load always (if Delay load overlay is turned on) the value should be set to 0.
        /// </summary>
        public static int SmartMap_DelayLoadOverlayMinSize
        {
            // No bounds are passed, so values outside the documented 0 to 100 range are returned
            // as they are.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_DelayLoadOverlayMinSize", defaultValue: 10);
        }

        /// <summary>
        /// The minimum size of a geometry object of type "building" to be loaded when using delay load overlay.
        /// This is in % between 0% and 100% based upon the Square root of the area of the visible extent.
        /// 50 means geometries over 50% of the visible extent will be loaded.
        /// If you want it to load always (if Delay load overlay is turned on) the value should be set to 0.
        /// </summary>
        public static int SmartMap_DelayLoadBuildingMinSize
        {
            // Default 50 means building geometries larger than 50% of the visible extent are
            // loaded; no bounds are passed here either.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_DelayLoadBuildingMinSize", defaultValue: 50);
        }

        /// <summary>
        /// Cache settings for CAD maps (when enabled)
        /// The cache settings can be found at [VmsDataLocationFolder]\[ClientProgramData]\MapTileCache
        /// NOTE: Not every CAD map will have cache. Cache is generated upon preload for each CAD map.
        /// </summary>
        public static bool SmartMap_CadTileCacheEnabled
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_CadTileCacheEnabled", defaultValue: true);
        }

        /// <summary>
        /// Cache settings for Shapefile maps (when enabled)
        /// The cache settings can be found at [VmsDataLocationFolder]\[ClientProgramData]\MapTileCache
        /// NOTE: Not every Shapefile map will have cache. Cache is generated upon preload for each Shapefile map.
        /// </summary>
        public static bool SmartMap_ShapeFileTileCacheEnabled
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_ShapeFileTileCacheEnabled", defaultValue: true);
        }

        /// <summary>
        /// Defines the number of simultaneous HTTP requests to retrieve OpenStreetMap tiles
        /// When offline tiles are downloaded this should be set to 6
        /// When live tiles are downloaded this should be set to 1
        /// </summary>
        public static int SmartMap_OpenStreetMapThreads
        {
            // Floor of 1 ensures at least one request can run; the summary says 6 for offline
            // tiles and 1 for live tiles.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_OpenStreetMapThreads", defaultValue: 6, minValue: 1);
        }

        /// <summary>
        /// Defines the timeout in seconds for HTTP request to OpenStreetMap to retrieve tiles
        /// </summary>
        public static TimeSpan SmartMap_OpenStreetMapTimeout
        {
            // Default 10 seconds with a 1 second floor.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_OpenStreetMapTimeout", defaultValue: TimeSpan.FromSeconds(10), minValue: TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// The timeout in seconds for service calls to MobileServer for SmartMap data.
        /// </summary>
        public static TimeSpan SmartMap_ReceiveTimeout
        {
            // Default 1 minute with a zero floor.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_ReceiveTimeout", defaultValue: TimeSpan.FromMinutes(1), minValue: TimeSpan.Zero);
        }

        /// <summary>
        /// Smart map clustering settings
        /// </summary>
        public static int SmartMap_Clustering_MinimumScaleToCluster
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_Clustering_MinimumScaleToCluster", defaultValue: 800, minValue: 0);
        }

        /// <summary>
        /// An integer adjustment to the natural level when clustering markers.
        /// </summary>
        public static int SmartMap_Clustering_ClusterLevelOffset
        {
            // Both bounds are passed, so the offset is kept within -3 to 3.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_Clustering_ClusterLevelOffset", defaultValue: 1, minValue: -3, maxValue: 3);
        }

        /// <summary>
        /// The default scale of how far to zoom in the ZoomTo command for a clicked map item.
        /// </summary>
        public static int SmartMap_DefaultZoomToItem
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_DefaultZoomToItem", defaultValue: 300, minValue: 0);
        }

        /// <summary>
        /// The default scale of how far to zoom in the ZoomTo command for a clicked building map item (e.g., Find Location).
        /// </summary>
        public static int SmartMap_DefaultZoomToBuildingItem
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_DefaultZoomToBuildingItem", defaultValue: 190, minValue: 0);
        }

        /// <summary>
        /// The default scale of how far to zoom in the ZoomTo command for a clicked camera marker.
        /// </summary>
        public static int SmartMap_DefaultZoomToCameraMarker
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_DefaultZoomToCameraMarker", defaultValue: 800, minValue: 0);
        }

        /// <summary>
        /// The min scale value for activating geographical layers.
        /// </summary>
        public static double SmartMap_MinGeographicalLayerScale
        {
            // The int literal 0 is widened to double for minValue.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_MinGeographicalLayerScale", defaultValue: 99.0, minValue: 0);
        }

        /// <summary>
        /// Smart map value of the visible area (extent) of the map when the coarsest elements of building geometry preview level begin to
        /// load. The value is the percent height and width that are visible compared to the total height and width of the map.
        /// </summary>
        public static double SmartMap_BuildingPreviewLevelLoadVisibleExtent
        {
            // Default 0.2 with a floor of 0; the int literal 0 is widened to double.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_BuildingPreviewLevelLoadVisibleExtent", defaultValue: 0.2, minValue: 0);
        }

        /// <summary>
        /// Enables the cluster debug overlay.
        /// </summary>
        public static bool SmartMap_Clustering_ShowDebugOverlay
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_Clustering_ShowDebugOverlay", defaultValue: false);
        }

        /// <summary>
        /// Enables animations on details views when in the Alarm Manager and Timeline search (default is true)
        /// </summary>
        public static bool Search_DetailsViewAnimationsEnabled
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Search_DetailsViewAnimationsEnabled", defaultValue: true);
        }

        /// <summary>
        /// Animation time in milliseconds for animations on details views when in the Alarm Manager and Timeline search (default is 250ms)
        /// </summary>
        public static int Search_DetailsViewAnimationTimeMillis
        {
            // Floor of 1 ms keeps the animation time above zero.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Search_DetailsViewAnimationTimeMillis", defaultValue: 250, minValue: 1);
        }

        /// <summary>
        /// Default delay, in milliseconds, before starting to search. User input during this time resets the delay. Without user input the search will wait this amount.
        /// Valid range is between 150 and 10000 milliseconds.
        /// </summary>
        public static int Search_SearchStartDelayMillis
        {
            // Positional arguments are default 300, min 150 and max 10000, matching the range
            // stated in the summary.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("Search_SearchStartDelayMillis", 300, 150, 10000);
        }

        //
        // Summary:
        //     The interval between connection attempts in STATUS
        public static int StatusRequestInterval
        {
            // nameof keeps the configuration key the same as the property name, so renaming the
            // property also renames the key users must set.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(StatusRequestInterval), defaultValue: 3000, minValue: 0);
        }

        //
        // Summary:
        //     Map Longwait default value
        public static int MapTimeoutInGetTypeChanged
        {
            // nameof ties the key to the property name, so a rename changes the configuration key.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(MapTimeoutInGetTypeChanged), defaultValue: 1000, minValue: 0);
        }

        //
        // Summary:
        //     Map longwait default value for GetElementChanges
        public static int MapTimeoutInElementSelector
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(MapTimeoutInElementSelector), defaultValue: 1000, minValue: 0);
        }

        //
        // Summary:
        //     Map longwait default value for GetVisualElementChanges
        public static int MapTimeoutInGetVisualElementChanges
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(MapTimeoutInGetVisualElementChanges), defaultValue: 1000, minValue: 0);
        }

        //
        // Summary:
        //     The interval between Visualization of map status update to map/layer
        public static int MapStatusVisualizationRequestInterval
        {
            // Positional default 60000 ms (1 minute) and min 0.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(MapStatusVisualizationRequestInterval), 60000, 0);
        }

        //
        // Summary:
        //     The server uri used in STATUS
        public static string StatusServerURI
        {
            // Empty string means no STATUS server is set.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(StatusServerURI), defaultValue: string.Empty);
        }

        //
        // Summary:
        //     The server uri used in SmartMap
        public static string MapServerURI
        {
            // Empty string means no SmartMap server is set.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(MapServerURI), defaultValue: string.Empty);
        }

        //
        // Summary:
        //     Should show alarm be ignored when the state change to warn
        public static bool ConfigShowAlarmDelayIgnored
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(ConfigShowAlarmDelayIgnored), defaultValue: false);
        }

        //
        // Summary:
        //     Should the conguration file be used when accessing default map info 
        public static bool EnableMapCache
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(EnableMapCache), defaultValue: true);
        }

        //
        // Summary:
        //     Timeout in Wcf communication (in milliseconds)
        public static int MapCommSendTimeout
        {
            // Positional default 60000 ms (1 minute) and min 0; this is an int in milliseconds,
            // not a TimeSpan.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(MapCommSendTimeout), 60000, 0);
        }

        //
        // Summary:
        //     Effects and settings
        public static bool MapUseMoore
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault(nameof(MapUseMoore), defaultValue: true);
        }

        //
        // Summary:
        //     maximum allowed size of the image file (bytes)
        public static int SmartMap_MaxImageFileSize
        {
            // Positional default and min: 50000000 bytes is 50 million, not a power of two.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_MaxImageFileSize", 50000000, 0);
        }

        /// <summary>
        /// maximum allowed size of the shape file including the required files (.shp, .idx, .shx, .dbf). 
        /// This parameter allows zip file containing all the required files for shape file.
        /// </summary>
        public static int SmartMap_MaxShapeFileSize
        {
            // 83886080 bytes = 80 × 1024 × 1024, which is 80 MiB.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_MaxShapeFileSize", 83886080, 0);
        }

        /// <summary>
        /// maximum allowed size of the cad file (bytes)
        /// </summary>
        public static int SmartMap_MaxCadFileSize
        {
            // 104857600 bytes = 100 × 1024 × 1024, which is 100 MiB.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_MaxCadFileSize", 104857600, 0);
        }

        /// <summary>
        /// Smart map optimal scale value of the smart map control. The value will be used to determine what building information the server will need to send to the client.
        /// </summary>
        public static int SmartMap_AddBuildingOptimalScale
        {
            // No bounds are passed; the default is 2000.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_AddBuildingOptimalScale", defaultValue: 2000);
        }

        /// <summary>
        /// The batch size used for each service call for GetGeographicalFeatures and GetBuildingFeatures. Whole request is broken into multiple
        /// batch requests so it is not too large and cannot process.
        /// </summary>
        public static int SmartMap_LayerRetrievalBatchSize
        {
            // No minimum is passed, so a configured value of 0 or less is not rejected here.
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("SmartMap_LayerRetrievalBatchSize", defaultValue: 100);
        }

        /// <summary>
        /// Whether the client logs in to the access control systems.
        /// </summary>
        public static bool AccessControl_UseAccessControl
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AccessControl_UseAccessControl", true);
        }

        /// <summary>
        /// How long the client keeps an access control state (the defaults are the event server's).
        /// </summary>
        public static TimeSpan AccessControlStateCacheExpireTimeSpan
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AccessControlStateCacheExpireTimeSpan", defaultValue: TimeSpan.MaxValue, minValue: TimeSpan.Zero);
        }

        public static int AccessControlStateCacheSize
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AccessControlStateCacheSize", defaultValue: int.MaxValue, minValue: 1);
        }

        /// <summary>
        /// How long the client keeps a cardholder.
        /// </summary>
        public static TimeSpan AccessControlCredentialHolderCacheExpireTimeSpan
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AccessControlCredentialHolderCacheExpireTimeSpan", defaultValue: TimeSpan.FromDays(1), minValue: TimeSpan.Zero);
        }

        public static int AccessControlCredentialHolderCacheSize
        {
            get => ApplicationConfiguration.GetAppConfigValueOrDefault("AccessControlCredentialHolderCacheSize", defaultValue: 100, minValue: 1);
        }
        /// <summary>
        /// Clears the cache so the application configuration file will be checked again for changes
        /// </summary>
        public static void ClearCache()
        {
            // Changes to the file are picked up only after this call; until then the reader can
            // keep serving values it has already cached.
            ApplicationConfiguration.ClearCache();
        }

        /// <summary>
        /// A string representation of the current configuration, for debugging.
        /// </summary>
        /// <returns></returns>
        public static string ToDebugString()
        {
            // Lists every public property by name with its current value and runtime type name.
            var text = string.Empty;
            // GetProperties returns only public properties, and every one on this static class is
            // static; sorting by Name gives the same order on every call.
            foreach (var propertyInfo in typeof(ClientApplicationConfiguration).GetProperties().OrderBy(x => x.Name))
            {
                // The null target is valid because the properties are static; each call runs the
                // getter and therefore goes through the reader.
                var o = propertyInfo.GetValue(null, null);
                // InvariantCulture keeps numbers and TimeSpans independent of the machine's
                // locale; a null value prints an empty value and empty parentheses.
                text += $"{propertyInfo.Name}: {Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture)} ({o?.GetType().Name})" + Environment.NewLine;
            }
            return text;
        }
    }
}
