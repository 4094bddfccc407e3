using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when a command tries to remove a non existing monitor.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingMonitorException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingMonitorException"/> class.
        /// </summary>
        public RemoveNonExistingMonitorException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingMonitorException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public RemoveNonExistingMonitorException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingMonitorException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public RemoveNonExistingMonitorException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingMonitorException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected RemoveNonExistingMonitorException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
