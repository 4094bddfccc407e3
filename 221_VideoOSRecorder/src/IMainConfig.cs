using System;
using System.Collections.ObjectModel;
using System.Net;

using VideoOS.Common.Integration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The main configuration of the Recording Server service
    /// </summary>
    public interface IMainConfig
    {
        /// <summary>
        /// Gets the display name
        /// </summary>
        string DisplayName { get; }
        /// <summary>
        /// Gets the garbage collect interval
        /// </summary>
        TimeSpan GarbageCollectInterval { get; }
        /// <summary>
        /// Gets the hardware startup max delay
        /// </summary>
        int HardwareStartupMaxDelay { get; }
        /// <summary>
        /// Gets how many times an output's deactivation is retried (0: no retries)
        /// </summary>
        int RetryOutputDeactivationCount { get; }
        /// <summary>
        /// Gets the seconds between retries of an output's deactivation (0: no retries)
        /// </summary>
        int RetryOutputDeactivationInterval { get; }
        /// <summary>
        /// Gets the list of ipv4 addresses
        /// </summary>
        Collection<IPAddress> IPAddressesIPv4 { get; }
        /// <summary>
        /// Gets the list of ipv6 addresses
        /// </summary>
        Collection<IPAddress> IPAddressesIPv6 { get; }

        /// <summary>
        /// Kept for older callers; IPAddressesIPv4 can hold more than one address.
        /// </summary>
        [Obsolete("Use IPAddressesIPv4 instead")]
        IPAddress IPv4Address { get; }
        /// <summary>
        /// Gets the Recording Server's IP v6 address
        /// </summary>
        [Obsolete("Use IPAddressesIPv6 instead")]
        IPAddress IPv6Address { get; }
        /// <summary>
        /// Gets the time between memory logs
        /// </summary>
        TimeSpan MemoryLogInterval { get; }
        /// <summary>
        /// Gets the min threads
        /// </summary>
        int MinThreadPoolWorkerThreads { get; }
        /// <summary>
        /// Gets the min IO completion port threads
        /// </summary>
        int MinThreadPoolIOCompletionPortThreads { get; }
        /// <summary>
        /// Gets the recorder id
        /// </summary>
        Guid RecorderId { get; }
        /// <summary>
        /// Gets the recording service id
        /// </summary>
        Guid ServiceId { get; }
        /// <summary>
        /// Gets the shutdown wait time
        /// </summary>
        int ShutdownMaxTimeToWait { get; }
        /// <summary>
        /// Gets the access client registration id
        /// </summary>
        Guid ClientRegistrationId { get; }
        /// <summary>
        /// The unmanaged memory pressure
        /// </summary>
        int UnmanagedMemoryPressure { get; }
        /// <summary>
        /// Gets the server encryption configuration
        /// </summary>
        EncryptionConfiguration ServerEncryptionConfiguration { get; }

        /// <summary>
        /// Gets the maximum number of streams per device that will be shared via proxy
        /// </summary>
        int MaxVideoStreamsPerProxy { get; }
    }
}
