using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when an endpoint monitor can not be updated.
    /// </summary>
    [Serializable]
    public class MonitorUpdateException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorUpdateException"/> class.
        /// </summary>
        public MonitorUpdateException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorUpdateException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public MonitorUpdateException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorUpdateException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public MonitorUpdateException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorUpdateException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected MonitorUpdateException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
