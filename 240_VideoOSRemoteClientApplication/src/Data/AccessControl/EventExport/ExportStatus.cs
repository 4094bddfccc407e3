namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Export status information.
    /// </summary>
    public class ExportStatus
    {
        /// <summary>
        /// State of the export.
        /// </summary>
        public ExportState State
        {
            // This drives the buttons, closability and error display in ExportJob.
            get;
            set;
        }

        /// <summary>
        /// Current progress if export is in progress.
        /// </summary>
        public int Progress
        {
            // Copied directly to the client message's progress value.
            get;
            set;
        }

        /// <summary>
        /// Text representation of progress.
        /// </summary>
        public string ProgressText
        {
            get;
            set;
        }
    }
}
