namespace VideoOS.UI.Common.WPF.Dashboard.Details
{
    /// <summary>
    /// Types of reports
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Server Details report
        /// </summary>
        ServerDetails = 0,

        /// <summary>
        /// Recording Server Details report
        /// </summary>
        RecordingServerDetails = 1,

        /// <summary>
        /// Camera Details report
        /// </summary>
        CameraDetails = 2,

        /// <summary>
        /// Failover Server Details report
        /// </summary>
        FailoverServerDetails = 3,
    }
}
