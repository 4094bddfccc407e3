using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Exception that is thrown when a rename operation on a report fails
    /// </summary>
    [Serializable]
    public class ReportRenameException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportRenameException"/> class.
        /// </summary>
        public ReportRenameException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportRenameException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        public ReportRenameException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportRenameException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        /// <param name="innerException">Underlying exception</param>
        public ReportRenameException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportRenameException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected ReportRenameException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
