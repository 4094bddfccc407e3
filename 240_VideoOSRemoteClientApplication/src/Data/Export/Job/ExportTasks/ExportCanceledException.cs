using System;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// Exception will be thrown when an export job is canceled
    /// </summary>
    public class ExportCanceledException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ExportCanceledException class
        /// </summary>
        public ExportCanceledException()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the ExportCanceledException class
        /// </summary>
        /// <param name="message">Error message that explains the reason for the exception</param>
        public ExportCanceledException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the ExportCanceledException class
        /// </summary>
        /// <param name="message">Error message that explains the reason for the exception</param>
        /// <param name="innerException">Inner exception that triggered the exception</param>
        public ExportCanceledException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
