namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// Export failed
    /// </summary>
    internal interface IFailedExportOption
    {
        /// <summary>
        /// Should we allow failed exports or not.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Indicates if failed exports should delete all the persisted files or if those should be left in file system.
        /// </summary>
        bool LeaveFailedExportData { get; }
    }
}
