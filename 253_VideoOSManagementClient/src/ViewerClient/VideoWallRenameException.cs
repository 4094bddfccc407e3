using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when an existing video wall can not be renamed.
    /// </summary>
    [Serializable]
    public class VideoWallRenameException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallRenameException"/> class.
        /// </summary>
        public VideoWallRenameException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallRenameException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public VideoWallRenameException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallRenameException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public VideoWallRenameException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallRenameException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected VideoWallRenameException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
