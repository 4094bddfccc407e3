using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Exception that is thrown when an update operation on a report fails
    /// </summary>
    [Serializable]
    public class ReportUpdateException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportUpdateException"/> class.
        /// </summary>
        public ReportUpdateException() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportUpdateException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        public ReportUpdateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportUpdateException"/> class
        /// with a short message and information to aid in the programmatic handling of this exception.
        /// </summary>
        /// <param name="message">A short message describing the exceptional condition.</param>
        /// <param name="innerException">Underlying exception</param>
        public ReportUpdateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportUpdateException"/> class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected ReportUpdateException(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
