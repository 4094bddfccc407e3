using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Exception that is thrown when an operation is performed on a report that does not exist in the system
    /// </summary>
    [Serializable]
    public class RemoveNonExistingReportException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingReportException"/> class.
        /// </summary>
        public RemoveNonExistingReportException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingReportException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        public RemoveNonExistingReportException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingReportException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        /// <param name="innerException">Underlying exception</param>
        public RemoveNonExistingReportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingReportException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected RemoveNonExistingReportException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
