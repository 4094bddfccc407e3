using System;

namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    /// <summary>
    ///     Event server data class representing the network adapter status.
    /// </summary>
    public class NetworkAdapterStatusDetail : INetworkAdapterStatusDetail
    {
        private ulong _bytesReceivedPerSec;
        private ulong _bytesSentPerSec;
        private ulong _currentBandwidthInBytes;
        /// <summary>
        /// The nullable fields mark an explicitly set value. While null, the getters compute the
        /// value from the other fields.
        /// </summary>
        private double? _percentNetworkUtilization;
        private ulong? _bytesTotalPerSec;

        /// <summary>
        /// Default constructor for NetworkAdapterStatusDetail
        /// </summary>
        /// <remarks>
        /// Default constructor for NetworkAdapterStatusDetail
        /// </remarks>
        public NetworkAdapterStatusDetail()
        {
        }

        /// <summary>
        /// Constructor for NetworkAdapterStatusDetail
        /// The easiest way to create a copy - with value semantics.
        /// </summary>
        /// <remarks>
        /// Constructor for NetworkAdapterStatusDetail
        /// The easiest way to create a copy - with value semantics.
        /// </remarks>
        public NetworkAdapterStatusDetail(INetworkAdapterStatusDetail networkAdapterStatusDetail)
        {
            // Reading the source's derived getters and assigning them fixes their current values
            // on the copy. Later changes to received or sent counts on the copy therefore do not
            // alter the copied total or percentage.
            Timestamp = networkAdapterStatusDetail.Timestamp;
            Name = networkAdapterStatusDetail.Name;
            CurrentBandwithInBytes = networkAdapterStatusDetail.CurrentBandwithInBytes;
            PercentNetworkUtilization = networkAdapterStatusDetail.PercentNetworkUtilization;
            BytesTotalPerSec = networkAdapterStatusDetail.BytesTotalPerSec;
        }

        /// <summary>
        /// Timestamp for when the event was last created, i.e. when the monitoring was performed
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Name of the network adapter
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The network utilization i expressed as percent
        /// </summary>
        public double PercentNetworkUtilization
        {
            get {
                // An explicitly set value wins over the computed one.
                if (_percentNetworkUtilization.HasValue)
                    return _percentNetworkUtilization.Value;
                try
                {
                    // Integer arithmetic truncates. Example: 250 bytes/s of 1000 bytes/s bandwidth
                    // gives 25; 3 of 1000 gives 0.
                    return (BytesTotalPerSec * 100) / CurrentBandwithInBytes;
                }
                catch (DivideByZeroException)
                {
                    // A bandwidth of 0 reports 0 percent instead of throwing.
                    return 0;
                }
            }
            set { _percentNetworkUtilization = value; }
        }

        /// <summary>
        /// The number of bytes has been received
        /// </summary>
        public ulong BytesReceivedPerSec
        {
            get { return _bytesReceivedPerSec; }
            set { _bytesReceivedPerSec = value; }
        }

        /// <summary>
        /// The number of bytes is sent
        /// </summary>
        public ulong BytesSentPerSec
        {
            get { return _bytesSentPerSec; }
            set { _bytesSentPerSec = value; }
        }

        /// <summary>
        /// The number of bytes transmitted in total (sent and received)
        /// </summary>
        public ulong BytesTotalPerSec
        {
            get {
                if (_bytesTotalPerSec.HasValue)
                    return _bytesTotalPerSec.Value;
                // When no total was set, it is the sum of received and sent. Example: 300 + 200
                // gives 500.
                return _bytesReceivedPerSec + _bytesSentPerSec;
            }
            set { _bytesTotalPerSec = value; }
        }

        /// <summary>
        /// Gets or sets the current bandwidth in bytes.
        /// </summary>
        /// <value>The current bandwith in bytes.</value>
        public ulong CurrentBandwithInBytes
        {
            get { return _currentBandwidthInBytes; }
            set { _currentBandwidthInBytes = value; }
        }
    }
}
