using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Database caching config
    /// </summary>
    public interface IDatabaseCachingConfig
    {
        /// <summary>
        /// Gets the bank usage info timeout
        /// </summary>
        TimeSpan DiskUsageInformationBankTimeout { get; }

        /// <summary>
        /// Gets the file system usage info timeout
        /// </summary>
        TimeSpan ListFileSystemDiskUsageTimeout { get; }
    }

    /// <summary>
    /// Database authentication config
    /// </summary>
    public interface IDatabaseAuthenticationConfig
    {
        /// <summary>
        /// Gets a value indicating whether anonymous access is enabled
        /// </summary>
        bool AnonymousEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether token access is enabled
        /// </summary>
        bool TokenEnabled { get; }
    }

    /// <summary>
    /// Database client config
    /// </summary>
    public interface IDatabaseClientConfig
    {
        /// <summary>
        /// Gets the server address
        /// </summary>
        string Address { get; }
        /// <summary>
        /// Gets or sets the server port
        /// </summary>
        ushort Port { get; set; }

        /// <summary>
        /// Gets the authentication config
        /// </summary>
        IDatabaseAuthenticationConfig Authentication { get; }
    }

    /// <summary>
    /// Database config
    /// </summary>
    public interface IDatabaseConfig
    {
        /// <summary>
        /// Gets the server xml
        /// </summary>
        string ServerXml { get; }
        /// <summary>
        /// Gets the default database name
        /// </summary>
        string DefaultDatabaseName { get; }
        /// <summary>
        /// Gets the default database path
        /// </summary>
        string DefaultDatabasePath { get; }
        /// <summary>
        /// Gets the live tables directory
        /// </summary>
        string TablesDbDirectory { get; }
        /// <summary>
        /// Gets the server port
        /// </summary>
        ushort ServerPort { get; }
        /// <summary>
        /// Gets the certificate hash
        /// </summary>
        string ServerCertificateHash { get; }
        /// <summary>
        /// Gets a value indicating whether to keep offline banks offline or 
        /// let the database try to go online when problems with recording
        /// storages are reported
        /// </summary>
        bool KeepFailingRecordingStorageOffline { get; }
        /// <summary>
        /// Gets a value indicating whether to allow start on offline banks
        /// </summary>
        bool AllowStartWithOfflineRecordingStorage { get; }
        /// <summary>
        /// Gets the ammount of bytes to encrypt
        /// </summary>
        int LightEncryptionBytes { get; }

        /// <summary>
        /// Gets the failover database storage configuration
        /// </summary>
        IFailoverStorageConfig FailoverStorage { get; }

        /// <summary>
        /// Gets the database client configuration
        /// </summary>
        IDatabaseClientConfig Client { get; }
        /// <summary>
        /// Gets the database authentication configuration
        /// </summary>
        IDatabaseAuthenticationConfig Authentication { get; }
        /// <summary>
        /// Gets the database caching configuration
        /// </summary>
        IDatabaseCachingConfig Caching { get; }

        /// <summary>
        /// Gets the database event channel timeout
        /// </summary>
        uint EventChannelTimeoutMs { get; }

        /// <summary>
        /// Gets the database event channel queue size
        /// </summary>
        uint EventChannelQueueSize { get; }
    }
}
