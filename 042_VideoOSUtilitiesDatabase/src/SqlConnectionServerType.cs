namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Server types for connection registry
    /// </summary>
    public enum SqlConnectionServerType
    {
        /// <summary>
        /// Server is a management server
        /// </summary>
        ManagementServer,
        /// <summary>
        /// Server is an event server
        /// </summary>
        EventServer,
        /// <summary>
        /// Server is an reporting server
        /// </summary>
        ReportServer,
        /// <summary>
        /// Server service
        /// </summary>
        ServerService,
        /// <summary>
        /// identity server service
        /// </summary>
        IDP,
        /// <summary>
        /// Incident manager
        /// </summary>
        IncidentManager,
        /// <summary>
        /// Log server
        /// </summary>
        LogServer,
        /// <summary>
        /// The master database of the SQL Server
        /// </summary>
        MasterSql
    }

}
