using System;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    /// <summary>
    /// Exception will be thrown when an export job fails
    /// </summary>
    public class ExportFailedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the ExportFailedException class
        /// </summary>
        public ExportFailedException()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the ExportFailedException class
        /// </summary>
        /// <param name="message">Error message that explains the reason for the exception</param>
        public ExportFailedException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the ExportFailedException class
        /// </summary>
        /// <param name="message">Error message that explains the reason for the exception</param>
        /// <param name="innerException">Inner exception that triggered the exception</param>
        public ExportFailedException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }
}
