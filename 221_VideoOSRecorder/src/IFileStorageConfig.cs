using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The configuration used by the file storage
    /// </summary>
    public interface IFileStorageConfig
    {
        /// <summary>
        /// Gets the file storage's quota limit size in MB
        /// </summary>
        uint FileStorageQuotaMBLimit { get; }
        /// <summary>
        /// Gets the file storage's persisted entry duration
        /// </summary>
        TimeSpan PersistedEntryDuration { get; }
        /// <summary>
        /// Gets the file storage's temporary entry duration
        /// </summary>
        TimeSpan TemporaryEntryDuration { get; }
    }
}
