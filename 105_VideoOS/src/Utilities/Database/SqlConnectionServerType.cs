namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Represents different types of VMS installation servers, from which the connection string can be read.
    /// </summary>
    public enum SqlConnectionServerType
    {
        /// <summary>
        /// Indicates the Management Server.
        /// </summary>
        ManagementServer,

        /// <summary>
        /// Indicates the Event Server.
        /// </summary>
        EventServer,

        /// <summary>
        /// Indicates the Report Server.
        /// </summary>
        ReportServer,

        /// <summary>
        /// Indicates the Server Service.
        /// </summary>
        ServerService,
        /// <summary>
        /// Indicates the Idenitity Provider
        /// </summary>
        IDP,

        /// <summary>
        /// Indicates the Incident Manager
        /// </summary>
        IncidentManager,

        /// <summary>
        /// Indicates the Log Server
        /// </summary>
        LogServer
    }
}
