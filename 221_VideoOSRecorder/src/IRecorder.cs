using Microsoft.Extensions.Logging;

using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Lifecycle: Close stops the recorder services and keeps the OS service running; Shutdown also
    /// stops the OS service; Delete stops the services and then removes the recorder's
    /// configuration.
    /// </summary>
    public interface IRecorder
    {
        string DisplayName { get; }

        bool IsClosing { get; }

        event EventHandler<StatusMessageEventArgs> StatusMessage;
        /// <summary>
        /// Fired When this recorder is deleted by configuration.
        /// </summary>
        event EventHandler<EventArgs> RecorderDeleted;
        event EventHandler<EventArgs> RequestShutdown;
        event EventHandler<CommunicationStateEventArgs> CommunicationStateChanged;

        /// <summary>
        /// Start all RecorderServices and the operating system service itself
        /// </summary>
        void Start();

        /// <summary>
        /// Stops all RecorderServices but leave the operating system service running
        /// </summary>
        void Close();

        /// <summary>
        /// Stop all RecorderServices and the operating system service itself.
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Equivalent of configuration removal of a recorder after stopping all RecorderServices.
        /// </summary>
        void Delete();
    }

    public interface IRecorderConfig
    {
        /// <summary>
        /// Has a setter so the logger can be replaced after the configuration is built.
        /// </summary>
        ILogger Logger { get; set; }
        IFilesConfig Files { get; }
        IMainConfig Main { get; }
        IServerConfig Server { get; }
        IPipelineConfig Pipeline { get; }
        IDatabaseConfig Database { get; }
        ILogManagerConfig LogManager { get; }
        IEventLimiterConfig EventLimiter { get; }
        IWebServerConfig WebServer { get; }
        IWebApiConfig WebApi { get; }
        IFrameMediaDbConsumerConfig FrameMediaDbConsumer { get; }
        IRulesConfig Rules { get; }
        ITrayControllerConfig TrayController { get; }

        IDriverServicesConfig DriverServices { get; }
        IDriverEventListenerConfig DriverEventListener { get; }
        IFailoverServerConfig FailoverServer { get; }
        ISmartSearchConfig SmartSearch { get; }
        IHardwareCheckConfig HardwareCheck { get; }
        IEdgeStorageConfig EdgeStorage { get; }
        IMulticastConfiguration Multicast { get; }
        IPerformanceCounterConfig PerformanceCounter { get; }
        IFileStorageConfig FileStorage { get; }
        IFirmwareUpdateConfig FirmwareUpdateConfig { get; }

        VideoOS.Common.Integration.Configuration.RecordingServerServiceType ServiceType { get; }

        /// <summary>
        /// Loads the settings from XML; AdjustBasedOnInstanceId then tunes values for this
        /// instance, so call it after LoadXml.
        /// </summary>
        void LoadXml();
        void AdjustBasedOnInstanceId();
    }

    /// <summary>
    /// Root service locator for recorder subsystems; each property exposes one shared component.
    /// </summary>
    interface IRecorderEnvironment
    {
        IRecorderConfig RecorderConfig { get; }
        ICommManager CommManager { get; }
        IMessageManager MessageManager { get; }
        IMediaDbManager MediaDbManager { get; }
        IMediaDb MediaDb { get; }
        IConfigurationLookupProvider ConfigurationLookupProvider { get; }
        IDeviceProvider DeviceProvider { get; }
        IDeviceStateManager DeviceStateManager { get; }
        IStatusProvider StatusProvider { get; }
        ISmartSearchProvider SmartSearchProvider { get; }
        ILiveMulticastProcessor LiveMulticastProcessor { get; }
        ISecurityProvider SecurityProvider { get; }
        VideoOS.Common.Interfaces.Scheduler.IScheduler Scheduler { get; }
        VideoOS.Rules.Interfaces.IRuleEngine RuleEngine { get; }
        IPtzProvider PtzProvider { get; }
        IPtzExtensionProvider PtzExtensionProvider { get; }
        IDriverFactory DriverFactory { get; }
        ILogger EngineLogger { get; }
        VideoOS.Common.Integration.ILogManager LogManager { get; }
        VideoOS.Utilities.Telemetry.ILocalizedLogger AuditAndSystemLogger { get; }
        VideoOS.Utilities.Telemetry.ILocalizedLogger ForwardAuditAndSystemLogger { get; }
        VideoOS.IdentityServer.Common.Handlers.ITokenCache RecorderTokenCache { get; }
        VideoOS.Common.Integration.Command.ICommandProcessor CommandProcessor { get; }
        VideoOS.Common.Integration.ICallContextInfo RecorderCallContextInfo { get; }
        IRecorderInfo RecorderInfo { get; }
        VideoOS.Recorder.EdgeStorage.IEdgeStorageManager EdgeStorageManager { get; }
        VideoOS.Common.Interfaces.Licensing.ILicenseFeatureProvider LicenseFeatureProvider { get; }
        VideoOS.Common.Interfaces.Licensing.ILicensedHardwareProvider LicensedHardwareProvider { get; }
        IUpdateHardwareDefinitionHelper UpdateHardwareDefinitionHelper { get; }
        IAutomaticDeviceDiscoveryManager AutomaticDeviceDiscoveryManager { get; }

        IRecorderLogManager RecorderLogManager { get; }
        VideoOS.Common.Integration.Command.ILocalCommandProcessor LocalCommandProcessor { get; }
        VideoOS.Common.Integration.Tasks.ITaskManager TaskManager { get; }
        VideoOS.Common.Integration.IPluginFactory PluginFactory { get; }
        VideoOS.Vms.Utilities.Diagnostics.IDiagnosticsProviderRepository DiagnosticsProviderRepository { get; }
        VideoOS.Common.Integration.IServerFileStorage RecorderFileStorage { get; }
        VideoOS.Common.Integration.Drivers.IDriverProxyInstanceManager DriverProxyInstanceManager { get; }
    }

    /// <summary>
    /// Identity, state and location of the running recorder.
    /// </summary>
    interface IRecorderInfo
    {
        /// <summary>Get LogsCachePath</summary>
        string LogsCachePath { get; }
        /// <summary>Gets the RecorderId</summary>
        Guid RecorderId { get; }
        /// <summary>Gets the ServiceId</summary>
        Guid ServiceId { get; }
        /// <summary>Gets Recorder Display name</summary>
        string DisplayName { get; }
        /// <summary>Gets whether this recorder is blocked as long as this is a Hot Standby Failover Server</summary>
        bool IsBlockedInHotStandby { get; }
        /// <summary>Get Host name</summary>
        string HostName { get; }
        /// <summary>Get WebServer URI</summary>
        Uri WebServerUri { get; }
        /// <summary>Get Scan Ranges</summary>
        string ScanRanges { get; }
        /// <summary>Gets the time zone name of the timeZone on this recorder instance</summary>
        string TimeZone { get; }
        /// <summary>
        /// Gets whether this recorder has been started or not
        /// </summary>
        bool IsStarted { get; }

        /// <summary>Gets whether engine is started</summary>
        bool IsEngineStarted { get; }

        /// <summary>Gets whether recorder is in the process of closing</summary>
        bool IsClosing { get; }

        /// <summary>Generate Event Server Host as URI.
        /// ONly relevant for EventServer integration purpose.</summary>
        string GetEventServerHost(bool useDnsNames, Uri driverUri);

        /// <summary>
        /// Gets the transient identifier of the scheduled re-apply hardware settings logic.
        /// </summary>
        Guid ScheduledReapplyHardwareSettingsTaskId { get; set; }

        /// <summary>
        /// Recorder secret; do not log it.
        /// </summary>
        string Secret { get; }

        VideoOS.Common.Integration.ICallContextInfo RecorderCallContextInfo { get; }

        /// <summary>Version of Recorder</summary>
        Version Version { get; }

        /// <summary>
        /// Applies a diffgram to the configuration. The options flags decide persistence and
        /// hardware handling, and the outcome goes to responseSink.
        /// </summary>
        void UpdateConfigurationDataSetFromDiffGram(VideoOS.Common.Integration.Configuration.ConfigurationDataSet configurationDataSet, UpdateConfigurationDataSetOptions options, VideoOS.Common.Integration.Command.IResponseSink responseSink, ICallContextInfo callContextInfo);
    }

    /// <summary>
    /// Flags that can be combined; All sets every bit, 0xF.
    /// </summary>
    [Flags]
    enum RecorderInfoTypes
    {
        DiskUsageInfo = 0x1,
        StorageUsageInfo = 0x2,
        ArchiveInfo = 0x4,
        RepairInfo = 0x8,
        All = DiskUsageInfo | StorageUsageInfo | ArchiveInfo | RepairInfo
    };
}
