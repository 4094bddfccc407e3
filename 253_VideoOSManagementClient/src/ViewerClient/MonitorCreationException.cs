using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when a monitor can not be created.
    /// </summary>
    [Serializable]
    public class MonitorCreationException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorCreationException"/> class.
        /// </summary>
        public MonitorCreationException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public MonitorCreationException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public MonitorCreationException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorCreationException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected MonitorCreationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
