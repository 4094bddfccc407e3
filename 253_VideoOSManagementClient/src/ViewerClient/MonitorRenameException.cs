using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when an endpoint monitor can not be renamed.
    /// </summary>
    [Serializable]
    public class MonitorRenameException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorRenameException"/> class.
        /// </summary>
        public MonitorRenameException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorRenameException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public MonitorRenameException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorRenameException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public MonitorRenameException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorRenameException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected MonitorRenameException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
