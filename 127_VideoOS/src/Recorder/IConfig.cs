using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Defines certificate config for web server.
    /// </summary>
    public interface ICertificateConfig
    {
        /// <summary>
        /// Gets a value indicating whether certificate is enabled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if certificate is enabled; otherwise, <c>false</c>.
        /// </value>
        bool Enabled { get; }

        /// <summary>
        /// Gets the hash string.
        /// </summary>
        /// <value>
        /// The hash string.
        /// </value>
        string HashString { get; }
    }

    /// <summary>
    /// Defines database authentication configuration.
    /// </summary>
    public interface IDatabaseAuthenticationConfig
    {
        /// <summary>
        /// Gets a value indicating whether [anonymous enabled].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [anonymous enabled]; otherwise, <c>false</c>.
        /// </value>
        bool AnonymousEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether [token enabled].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [token enabled]; otherwise, <c>false</c>.
        /// </value>
        bool TokenEnabled { get; }
    }

    /// <summary>
    /// Defines database caching configuration.
    /// </summary>
    public interface IDatabaseCachingConfig
    {
        /// <summary>
        /// The timeout before the disk usage information bank is cleared from memory which otherwise resets automatically every 5 minutes.
        /// </summary>
        TimeSpan DiskUsageInformationBankTimeout { get; }

        /// <summary>
        /// Returns the maximum amount of time that file system disk usage information can be returned from memory.
        /// Subsequent calls for ListFileSystemDiskUsage will start polling for this information within this time span time only.
        /// </summary>
        TimeSpan ListFileSystemDiskUsageTimeout { get; }
    }

    /// <summary>
    /// Defines database client configuration.
    /// </summary>
    public interface IDatabaseClientConfig
    {
        /// <summary>
        /// Gets address.
        /// </summary>
        string Address { get; }

        /// <summary>
        /// Gets or sets port.
        /// </summary>
        ushort Port { get; set; }
        
        /// <summary>
        /// Gets database authentication configuration.
        /// </summary>
        IDatabaseAuthenticationConfig Authentication { get; }
    }

    /// <summary>
    /// Defines database configuration.
    /// </summary>
    public interface IDatabaseConfig
    {
        /// <summary>
        /// Gets server XML.
        /// </summary>
        byte[] ServerXml { get; }

        /// <summary>
        /// Gets default database name.
        /// </summary>
        string DefaultDatabaseName { get; }
    
        /// <summary>
        /// Gets default database path.
        /// </summary>
        string DefaultDatabasePath { get; }

        /// <summary>
        /// Gets tables database directory.
        /// </summary>
        string TablesDbDirectory { get; }

        /// <summary>
        /// Gets server port.
        /// </summary>
        ushort ServerPort { get; }

        /// <summary>
        /// Gets server certificate hash.
        /// </summary>
        string ServerCertificateHash { get; }

        /// <summary>
        /// Gets a value indicating whether recore storages database cache is to be kept if failure occurs.
        /// </summary>
        /// <value>
        /// <c>true</c> if failure is to be kept; otherwise, <c>false</c>.
        /// </value>
        bool KeepFailingRecordingStorageOffline { get; }

        /// <summary>
        /// Gets a value indicating whether start is to allow with offline record storage.
        /// </summary>
        /// <value>
        /// <c>true</c> if start is not to be delayed by a storage being offline; otherwise, <c>false</c>.
        /// </value>
        bool AllowStartWithOfflineRecordingStorage { get; }

        /// <summary>
        /// Gets the light encryption bytes.
        /// </summary>
        int LightEncryptionBytes { get; }

        /// <summary>
        /// Gets failover storage  configuration.
        /// </summary>
        IFailoverStorageConfig FailoverStorage { get; }

        /// <summary>
        /// Gets client configuration.
        /// </summary>
        IDatabaseClientConfig Client { get; }
        
        /// <summary>
        /// Gets database authentication configuration.
        /// </summary>
        IDatabaseAuthenticationConfig Authentication { get; }

        /// <summary>
        /// Gets database caching configuration.
        /// </summary>
        IDatabaseCachingConfig Caching { get; }

        /// <summary>
        /// Gets the timeout for client waiting to receive events from the Edge database.
        /// </summary>
        uint EventChannelTimeoutMs { get; }

        /// <summary>
        /// Gets size of the event request queue.
        /// </summary>
        /// <remarks>There are up to 5 simultaneous request queues per client.</remarks>
        uint EventChannelQueueSize { get; }
    }


    /// <summary>
    /// Defines driver event listener configuration.
    /// </summary>
    public interface IDriverEventListenerConfig
    {
        /// <summary>
        /// Gets or sets port.
        /// </summary>
        int Port { get; set; }
    }

    /// <summary>
    /// Defines driver services configuration.
    /// </summary>
    public interface IDriverServicesConfig
    {
        /// <summary>
        /// Gets a value indicating whether [alert port enabled].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [alert port enabled]; otherwise, <c>false</c>.
        /// </value>
        bool AlertPortEnabled { get; }

        /// <summary>
        /// Gets alert port.
        /// </summary>
        int AlertPort { get; }

        /// <summary>
        /// Gets alert maximum sessions.
        /// </summary>
        int AlertMaxSessions { get; }

        /// <summary>
        /// Gets a value indicating whether [SMTP enabled].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [SMTP enabled]; otherwise, <c>false</c>.
        /// </value>
        bool SmtpEnabled { get; }

        /// <summary>
        /// Gets SMTP port.
        /// </summary>
        int SmtpPort { get; }

        /// <summary>
        /// Gets a value indicating whether [SMTP log commands].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [SMTP log commands]; otherwise, <c>false</c>.
        /// </value>
        bool SmtpLogCommands { get; }

        /// <summary>
        /// Gets the SMTP maximum sessions.
        /// </summary>
        int SmtpMaxSessions { get; }

        /// <summary>
        /// Gets the SMTP maximum message size.
        /// </summary>
        int SmtpMaxMessageSize { get; }

        /// <summary>
        /// Gets host.
        /// </summary>
        string Host { get; }
    }

    /// <summary>
    /// Defines edge storage configuration.
    /// </summary>
    public interface IEdgeStorageConfig
    {
        /// <summary>
        /// Gets the startup retrieve interval in seconds.
        /// </summary>
        int StartupRetrieveSeconds { get; }

        /// <summary>
        /// Gets the failover skip retrieve interval in seconds.
        /// </summary>
        int FailoverSkipRetrieveSeconds { get; }

        /// <summary>
        /// Gets the job thread maximum stack size.
        /// </summary>
        int JobThreadMaxStackSize { get; }

        /// <summary>
        /// Gets the maximum number of simultaneous jobs.
        /// </summary>
        int MaxSimultaneousJobs { get; }

        /// <summary>
        /// Gets the maximum number of jobs across hardware.
        /// </summary>
        int MaxJobsAcrossHardware { get; }

        /// <summary>
        /// Gets the minimum job in seconds.
        /// </summary>
        int JobMinSeconds { get; }

        /// <summary>
        /// Gets the periodic update in milliseconds.
        /// </summary>
        int PeriodicUpdateMilliseconds { get; }

        /// <summary>
        /// Gets the write finished jobs to XML file in milliseconds.
        /// </summary>
        int WriteFinishedJobsXmlMilliseconds { get; }
    }

    /// <summary>
    /// Defines event limiter configuration.
    /// </summary>
    public interface IEventLimiterConfig
    {
        /// <summary>
        /// Gets the disk full event span.
        /// </summary>
        TimeSpan DiskFullEventSpan { get; }
    }

    /// <summary>
    /// Defines failover server configuration.
    /// </summary>
    public interface IFailoverServerConfig
    {
        /// <summary>
        /// Gets the failover id.
        /// </summary>
        Guid FailoverId { get; }

        /// <summary>
        /// Gets a value indicating whether [installed as failover server].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [installed as failover server]; otherwise, <c>false</c>.
        /// </value>
        bool InstalledAsFailoverServer { get; }

        /// <summary>
        /// Gets a value indicating whether [hot standby].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [hot standby]; otherwise, <c>false</c>.
        /// </value>
        bool IsHotStandby { get; }

        /// <summary>
        /// Gets or sets port.
        /// </summary>
        int Port { get; set; }
        /// <summary>
        /// Gets token maximum size.
        /// </summary>
        int TokenMaxSize { get; }
    }

    /// <summary>
    /// Defines failover storage configuration.
    /// </summary>
    public interface IFailoverStorageConfig
    {
        /// <summary>
        /// Gets the maximum retention in minutes.
        /// </summary>
        int MaxRetentionMinutes { get; }

        /// <summary>
        /// Gets the maximum size in MB.
        /// </summary>
        int MaxSizeMB { get; }
    }

    /// <summary>
    /// Defines file storage configuration.
    /// </summary>
    public interface IFileStorageConfig
    {
        /// <summary>
        /// Gets the file storage quota limit in MB.
        /// </summary>
        uint FileStorageQuotaMBLimit { get; }

        /// <summary>
        /// Gets the persisted entry duration.
        /// </summary>
        TimeSpan PersistedEntryDuration { get; }

        /// <summary>
        /// Gets the temporary entry duration.
        /// </summary>
        TimeSpan TemporaryEntryDuration { get; }
    }

    /// <summary>
    /// Defines files configuration.
    /// </summary>
    public interface IFilesConfig
    {
        /// <summary>
        /// Gets the base directory.
        /// </summary>
        string BaseDirectory { get; set; }

        /// <summary>
        /// Gets the common application data folder.
        /// </summary>
        string CommonApplicationDataFolder { get; }

        /// <summary>
        /// Gets the configuration file path.
        /// </summary>
        string ConfigFilePath { get; }

        /// <summary>
        /// Gets the configuration data set cache path.
        /// </summary>
        string ConfigurationDataSetCachePath { get; }

        /// <summary>
        /// Gets the device discovery cache directory.
        /// </summary>
        string DeviceDiscoveryCacheDirectory { get; }

        /// <summary>
        /// Gets the driver cache directory.
        /// </summary>
        string DriverCacheDirectory { get; }

        /// <summary>
        /// Gets the drivers directory.
        /// </summary>
        string DriversDirectory { get; }

        /// <summary>
        /// Gets the logs cache path.
        /// </summary>
        string LogsCachePath { get; }

        /// <summary>
        /// Gets the DRARIVEL drivers directory.
        /// </summary>
        string DRARIVELDriversDirectory { get; }

        /// <summary>
        /// Gets the offline directory.
        /// </summary>
        string OfflineDirectory { get; }

        /// <summary>
        /// Gets the plugins directory.
        /// </summary>
        string PluginsDirectory { get; }

        /// <summary>
        /// Gets the rule actions directory.
        /// </summary>
        string RuleActionsDirectory { get; }

        /// <summary>
        /// Gets the security data set cache path.
        /// </summary>
        string SecurityDataSetCachePath { get; }

        /// <summary>
        /// Gets the file storage directory.
        /// </summary>
        string FileStorageDirectory { get; }

        /// <summary>
        /// Gets the tables in storages cache file.
        /// </summary>
        string TablesInStoragesCacheFile { get; }

    }

    /// <summary>
    /// Defines the configuration for firmware updates
    /// </summary>
    public interface IFirmwareUpdateConfig
    {
        /// <summary>
        /// Upper limit on firmware updates that may run at the same time.
        /// </summary>
        int MaximumSimultaneousFirmwareUpdates
        { get; }
    }

    /// <summary>
    /// Defines frame media database consumer configuration.
    /// </summary>
    public interface IFrameMediaDbConsumerConfig
    {
        /// <summary>
        /// Gets the Framerate constant
        /// </summary>
        double FramerateConstant { get; }
    }

    /// <summary>
    /// Defines hardware check configuration.
    /// </summary>
    public interface IHardwareCheckConfig
    {
        /// <summary>
        /// Gets the check frequency.
        /// </summary>
        int CheckFrequency { get; }
    }

    /// <summary>
    /// Defines log manager configuration.
    /// </summary>
    public interface ILogManagerConfig
    {
        /// <summary>
        /// Gets the time recurrence span.
        /// </summary>
        TimeSpan TimeRecurrenceSpan { get; }
    }

    /// <summary>
    /// Defines main configuration.
    /// </summary>
    public interface IMainConfig
    {
        /// <summary>
        /// Gets the display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the garbage collect interval.
        /// </summary>
        TimeSpan GarbageCollectInterval { get; }

        /// <summary>
        /// Gets the hardware startup maximum delay.
        /// </summary>
        int HardwareStartupMaxDelay { get; }

        /// <summary>
        /// Gets the IPv4 addresses.
        /// </summary>
        Collection<System.Net.IPAddress> IPAddressesIPv4 { get; }

        /// <summary>
        /// Gets the IPv6 addresses.
        /// </summary>
        Collection<System.Net.IPAddress> IPAddressesIPv6 { get; }

        /// <summary>
        /// Gets the IPv4 address.
        /// </summary>
        IPAddress IPv4Address { get; }

        /// <summary>
        /// Gets the IPv6 address.
        /// </summary>
        IPAddress IPv6Address { get; }

        /// <summary>
        /// Gets the memory log interval.
        /// </summary>
        TimeSpan MemoryLogInterval { get; }

        /// <summary>
        /// Gets the minimum thread pool worker threads.
        /// </summary>
        int MinThreadPoolWorkerThreads { get; }

        /// <summary>
        /// Gets the minimum thread pool I/O completion port threads.
        /// </summary>
        int MinThreadPoolIOCompletionPortThreads { get; }

        /// <summary>
        /// Gets the recorder id.
        /// </summary>
        Guid RecorderId { get; }

        /// <summary>
        /// Gets the service id.
        /// </summary>
        Guid ServiceId { get; }

        /// <summary>
        /// Gets the shutdown maximum time to wait.
        /// </summary>
        int ShutdownMaxTimeToWait { get; }

        /// <summary>
        /// Gets the unmanaged memory pressure.
        /// </summary>
        int UnmanagedMemoryPressure { get; }

        /// <summary>
        /// Gets the client registration id.
        /// </summary>
        /// <value>
        /// The client registration id.
        /// </value>
        Guid ClientRegistrationId { get; }

        /// <summary>
        /// Gets the server encryption configuration.
        /// </summary>
        EncryptionConfiguration ServerEncryptionConfiguration { get; }

        /// <summary>
        /// Get the maximum simultaneus video streams per proxy
        /// </summary>
        int MaxVideoStreamsPerProxy { get; }
    }

    /// <summary>
    /// Defines multicast configuration.
    /// </summary>
    public interface IMulticastConfiguration
    {
        /// <summary>
        /// Gets the session linger seconds.
        /// </summary>
        int SessionLingerSeconds { get; }
    }

    /// <summary>
    /// Defines performance counter configuration.
    /// </summary>
    public interface IPerformanceCounterConfig
    {
        /// <summary>
        /// Gets the device disk usage interval in seconds.
        /// </summary>
        int DeviceDiskUsageIncrementIntervalInSeconds { get; }
        /// <summary>
        /// Gets the media database disk usage interval in seconds.
        /// </summary>
        int MediaDBDiskUsageIncrementIntervalInSeconds { get; }
    }

    /// <summary>
    /// Defines pipeline configuration.
    /// </summary>
    public interface IPipelineConfig
    {

        /// <summary>
        /// Gets GOP frame count limit.
        /// </summary>
        int GopFrameCountLimit { get; }

        /// <summary>
        /// Gets GOP byte count limit.
        /// </summary>
        int GopByteCountLimit { get; }

        /// <summary>
        /// Gets GOP timespan limit
        /// </summary>
        TimeSpan GopTimeSpanLimit { get; }

        /// <summary>
        /// Gets audio GOP timespan
        /// </summary>
        TimeSpan AudioGopTimeSpan { get; }

        /// <summary>
        /// Gets metadata GOP timespan
        /// </summary>
        TimeSpan MetadataGopTimeSpan { get; }

        /// <summary>
        /// Gets audio burst delay
        /// </summary>
        TimeSpan AudioBurstDelay { get; }

        /// <summary>
        /// Gets the live thread maximum stack size.
        /// </summary>
        int LiveThreadMaxStackSize { get; }

        /// <summary>
        /// Gets the maximum frames in queue.
        /// </summary>
        int MaxFramesInQueue { get; }

        /// <summary>
        /// Gets the maximum bytes in queue.
        /// </summary>
        ulong MaxBytesInQueue { get; }

        /// <summary>
        /// Gets the processing thread maximum stack size.
        /// </summary>
        int ProcessingThreadMaxStackSize { get; }

        /// <summary>
        /// Gets the max active time pipeline 2.
        /// </summary>
        TimeSpan MaxActiveTimePipeline2 { get; }
}

    /// <summary>
    /// Interface for configuration
    /// </summary>
    public interface IRecorderConfig
    {
        /// <summary>
        /// Access the internal log facility, in case other classes/assemblies in process need to log to the same destination.
        /// Recorder must call LoadXml() to create own instance.
        /// </summary>
        ILog Logger { get; set; }

        /// <summary>
        /// Gets the files configuration.
        /// </summary>
        IFilesConfig Files { get; }

        /// <summary>
        /// Gets the main configuration.
        /// </summary>
        IMainConfig Main { get; }

        /// <summary>
        /// Gets the server configuration.
        /// </summary>
        IServerConfig Server { get; }

        /// <summary>
        /// Gets the pipeline configuration.
        /// </summary>
        IPipelineConfig Pipeline { get; }

        /// <summary>
        /// Gets the database configuration.
        /// </summary>
        IDatabaseConfig Database { get; }

        /// <summary>
        /// Gets the log manager configuration.
        /// </summary>
        ILogManagerConfig LogManager { get; }

        /// <summary>
        /// Gets the event limiter configuration.
        /// </summary>
        IEventLimiterConfig EventLimiter { get; }

        /// <summary>
        /// Gets the web server configuration.
        /// </summary>
        IWebServerConfig WebServer { get; }

        /// <summary>
        /// Gets the web API configuration.
        /// </summary>
        IWebApiConfig WebApi { get; }

        /// <summary>
        /// Gets the frame media database consumer configuration.
        /// </summary>
        IFrameMediaDbConsumerConfig FrameMediaDbConsumer { get; }

        /// <summary>
        /// Gets the rules configuration.
        /// </summary>
        IRulesConfig Rules { get; }

        /// <summary>
        /// Gets the tray controller configuration.
        /// </summary>
        ITrayControllerConfig TrayController { get; }

        /// <summary>
        /// Gets the driver services configuration.
        /// </summary>
        IDriverServicesConfig DriverServices { get; }

        /// <summary>
        /// Gets the driver event listener configuration.
        /// </summary>
        IDriverEventListenerConfig DriverEventListener { get; }

        /// <summary>
        /// Gets the failover server configuration.
        /// </summary>
        IFailoverServerConfig FailoverServer { get; }

        /// <summary>
        /// Gets the smart search configuration.
        /// </summary>
        ISmartSearchConfig SmartSearch { get; }

        /// <summary>
        /// Gets the hardware check configuration.
        /// </summary>
        IHardwareCheckConfig HardwareCheck { get; }

        /// <summary>
        /// Gets the edge storage configuration.
        /// </summary>
        IEdgeStorageConfig EdgeStorage { get; }

        /// <summary>
        /// Gets the multicast configuration.
        /// </summary>
        IMulticastConfiguration Multicast { get; }

        /// <summary>
        /// Gets the performance counter configuration.
        /// </summary>
        IPerformanceCounterConfig PerformanceCounter { get; }

        /// <summary>
        /// Gets the file storage configuration.
        /// </summary>
        IFileStorageConfig FileStorage { get; }

        /// <summary>
        /// Gets the firmware update configuration.
        /// </summary>
        IFirmwareUpdateConfig FirmwareUpdateConfig { get; }

        /// <summary>
        /// Gets the recording service type.
        /// </summary>
        RecordingServerServiceType ServiceType { get; }
        /// <summary>
        /// Loads the XML.
        /// Logger must be set before this call.  It will overwrite the Logger property.
        /// </summary>
        /// <exception cref="RecorderConfigurationInvalidException">
        /// Recording server configuration is invalid
        /// </exception>
        void LoadXml();

        /// <summary>
        /// Adjust the basedirectory, HTTP and Webapi ports, hot standby's port based on the InstanceId value
        /// </summary>
        void AdjustBasedOnInstanceId();
    }

    /// <summary>
    /// Defines rules configuration.
    /// </summary>
    public interface IRulesConfig
    {
        /// <summary>
        /// The maximum amount of time for executing RuleActions from the time the related RuleActionsPending was received.
        /// </summary>
        double MaxExecuteRuleActionsCommandDelay { get; }
    }

    /// <summary>
    /// Defines server configuration.
    /// </summary>
    public interface IServerConfig
    {
        /// <summary>
        /// Gets the address.
        /// </summary>
        string Address { get; }

        /// <summary>
        /// Gets the web API port.
        /// </summary>
        int WebApiPort { get; }

        /// <summary>
        /// Gets the authorization server address.
        /// </summary>
        Uri AuthorizationServerAddress { get; }

        /// <summary>
        /// Gets a value indicating whether logging to the server is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        bool LogEnabled { get; }

        /// <summary>
        /// Gets the bundle span of messages to be logged to the server
        /// </summary>
        TimeSpan LogBundleInterval { get; }

        /// <summary>
        /// Gets the maximum size of the bundle sent to the server
        /// </summary>
        /// <value>
        /// The maximum number of the bundle.
        /// </value>
        int LogBundleMaxCount { get; }

        /// <summary>
        /// Gets the interval between sending the recorder status to the server
        /// </summary>
        TimeSpan SendStatusToServerEvery { get; }

        /// <summary>
        /// Gets the config version check interval
        /// </summary>
        TimeSpan ConfigVersionCheckInterval { get; }
    }

    /// <summary>
    /// Defines smart search configuration.
    /// </summary>
    public interface ISmartSearchConfig
    {
        /// <summary>
        /// Gets a value indicating whether [use secondary columns in search].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [use secondary columns in search]; otherwise, <c>false</c>.
        /// </value>
        bool UseSecondaryColumnsInSearch { get; }
    }

    /// <summary>
    /// Defines tray controller configuration.
    /// </summary>
    public interface ITrayControllerConfig
    {
        /// <summary>
        /// Gets port.
        /// </summary>
        int Port { get; }
    }

    /// <summary>
    /// Defines web API configuration.
    /// </summary>
    public interface IWebApiConfig
    {
        /// <summary>
        /// Gets the internal port.
        /// </summary>
        int Port { get; }

        /// <summary>
        /// Gets the public port.
        /// </summary>
        int PublicPort { get; }

        /// <summary>
        /// Gets the timeout fraction.
        /// </summary>
        int TimeoutFraction { get; }

        /// <summary>
        /// Gets the public URI.
        /// </summary>
        Uri PublicUri { get; }

        /// <summary>
        /// Gets a value indicating whether [secure server].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [secure server]; otherwise, <c>false</c>.
        /// </value>
        bool SecureServer { get; }
    }

    /// <summary>
    /// Defines web server configuration.
    /// </summary>
    public interface IWebServerConfig
    {
        /// <summary>
        /// Gets host.
        /// </summary>
        string Host { get; }

        /// <summary>
        /// Gets or sets port.
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Gets the certificate.
        /// </summary>
        ICertificateConfig Certificate { get; }

        /// <summary>
        /// Gets the request thread maximum stack size.
        /// </summary>
        int RequestThreadMaxStackSize { get; }

        /// <summary>
        /// Gets the maximum size of the request.
        /// </summary>
        int RequestMaxSize { get; }

        /// <summary>
        /// Accept the clients connecting to this server when privacy mask is no support.
        /// </summary>
        bool AllowConnectIfPrivacyMaskNotSupported { get; }

        /// <summary>
        /// Use relaxed check on tokens. Assume that an invalid signature is actually OK. Used to avoid blocking all the connections when the public key
        /// can't be obtained on time from the authorization server.
        /// </summary>
        bool UseRelaxedTokenCheck { get; }

        /// <summary>
        /// Gets the maximum thread stack size running the live clients through WebHandler
        /// </summary>
        int ImageServerLiveThreadMaxStackSize { get; }

        /// <summary>
        /// Gets the accounts whose live client feeds are ignored.
        /// </summary>
        ISet<string> LiveClientFeedIgnoredAccounts { get; }
    }
}
