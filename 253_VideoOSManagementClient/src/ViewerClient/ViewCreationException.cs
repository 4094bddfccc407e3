using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when a new view can not be created.
    /// </summary>
    [Serializable]
    public class ViewCreationException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreationException"/> class.
        /// </summary>
        public ViewCreationException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public ViewCreationException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ViewCreationException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCreationException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected ViewCreationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
