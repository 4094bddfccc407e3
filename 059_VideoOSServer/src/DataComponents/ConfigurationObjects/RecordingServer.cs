/*
 * Holds the settings of one recording server row and offers two static shortcuts that create a
 * RecordingServerComponent, make one call on it and dispose it. These shortcuts construct the
 * component directly, without a factory.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class RecordingServer
    {
        public DateTime LastModified { get; set; }
        public Guid RecorderId { get; set; }
        public Guid ServiceId { get; set; }
        public RecordingServerServiceType Type { get; set; }
        public bool Active { get; set; }
        public bool Enabled { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The only property declared internal rather than public.
        /// </summary>
        internal int SynchronizationTime { get; set; }
        public bool CertificateConfigured { get; set; }
        public string WebServerHostName { get; set; }
        public int WebServerPort { get; set; }
        public bool PublicAccessEnabled { get; set; }
        public string PublicWebServerHostName { get; set; }
        public int PublicWebServerPort { get; set; }
        public string HostName { get; set; }
        public string ScanRanges { get; set; }
        public string TimeZoneName { get; set; }
        public Guid FailoverPrimaryGroupId { get; set; }
        public Guid FailoverSecondaryGroupId { get; set; }
        /// <summary>
        /// Unsigned 16-bit, so it holds only ports from 0 to 65535.
        /// </summary>
        public ushort FailoverUdpPort { get; set; }
        public string MulticastSettings { get; set; }
        public string DevicePackInfo { get; set; }
        public bool X64 { get; set; }
        public int DatabasePort { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// Returns whatever QueryRecordingServerActive gives for the recorder id; the component is
        /// disposed as the method returns.
        /// </summary>
        public static RecordingServer QueryActiveRecordingServer(Guid recorderId)
        {
            using (var component = new RecordingServerComponent())
                return component.QueryRecordingServerActive(recorderId);
        }

        /// <summary>
        /// All fourteen arguments are passed through unchanged, and the Tuple&lt;bool, bool&gt; is
        /// returned as the component gives it.
        /// </summary>
        public static Tuple<bool, bool> CreateOrUpdateRecorder(Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string name, string hostName, Uri webServerUri, string scanRanges, string timeZoneName, string devicePackInfo, ushort failoverServerPort, int databasePort, Guid failoverId, Version version, bool isMulticastLicensed)
        {
            using (var component = new RecordingServerComponent())
                return component.CreateOrUpdateRecorder(recorderId, serviceId, serviceType, name, hostName, webServerUri, scanRanges, timeZoneName, devicePackInfo, failoverServerPort, databasePort, failoverId, version, isMulticastLicensed);
        }
    }
}
