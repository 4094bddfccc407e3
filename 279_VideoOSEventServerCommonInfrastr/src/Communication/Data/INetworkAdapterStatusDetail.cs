namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    using System;

    /// <summary>
    /// Interface for the network adapter status detail.
    /// </summary>
    public interface INetworkAdapterStatusDetail
    {
        /// <summary>
        /// Timestamp.
        /// </summary>
        DateTime Timestamp { get; set; }

        /// <summary>
        /// Name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Percent network utilization.
        /// </summary>
        double PercentNetworkUtilization { get; set; }

        /// <summary>
        /// Bytes received per second.
        /// </summary>
        ulong BytesReceivedPerSec { get; set; }

        /// <summary>
        /// Bytes sent per second.
        /// </summary>
        ulong BytesSentPerSec { get; set; }

        /// <summary>
        /// Bytes total per second.
        /// </summary>
        ulong BytesTotalPerSec { get; set; }

        /// <summary>
        /// Current bandwith.
        /// </summary>
        ulong CurrentBandwithInBytes { get; set; }
    }
}
