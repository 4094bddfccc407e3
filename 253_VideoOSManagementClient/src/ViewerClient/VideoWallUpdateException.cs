using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when an existing video wall can not be updated.
    /// </summary>
    [Serializable]
    public class VideoWallUpdateException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallUpdateException"/> class.
        /// </summary>
        public VideoWallUpdateException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallUpdateException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public VideoWallUpdateException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallUpdateException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public VideoWallUpdateException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallUpdateException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected VideoWallUpdateException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
