using System;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Specifies the what server types to have nodes for.
    /// </summary>
    [Flags]
    public enum ServerTreeSupportedServers
    {
        /// <summary>
        /// Show management servers.
        /// </summary>
        ManagementServer = 1,
        /// <summary>
        /// Show recording servers.
        /// </summary>
        RecordingServer = 2,
        /// <summary>
        /// Show event servers.
        /// </summary>
        EventServer = 4,
        /// <summary>
        /// Show LPR servers.
        /// </summary>
        LicensePlateRecognitionServer = 8,
        /// <summary>
        /// Show Mobile servers.
        /// </summary>
        MobileServer = 16,
        /// <summary>
        /// Show Log servers.
        /// </summary>
        LogServer = 32,
        /// <summary>
        /// Show Reporting servers.
        /// </summary>
        ReportingServer = 64,
        /// <summary>
        /// Show Failover servers.
        /// </summary>
        FailoverServer = 128,
        /// <summary>
        /// Show Access Gateway servers.
        /// </summary>
        GatewayService = 256,
        /// <summary>
        /// Show Incident Managers servers.
        /// </summary>
        IncidentManagerService = 512,
        /// <summary>
        /// Show no servers
        /// </summary>
        None = 1024,
        /// <summary>
        /// Value the administration add-in (080) uses: the system monitor data collectors, always among
        /// the dashboard servers (no tree shows them).
        /// </summary>
        DataCollector = 2048
    }
}
