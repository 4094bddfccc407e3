using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when a new video wall can not be created.
    /// </summary>
    [Serializable]
    public class VideoWallCreationException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallCreationException"/> class.
        /// </summary>
        public VideoWallCreationException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public VideoWallCreationException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public VideoWallCreationException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallCreationException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected VideoWallCreationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
