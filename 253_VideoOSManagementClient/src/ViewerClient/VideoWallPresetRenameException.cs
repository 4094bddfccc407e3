using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when an existing video wall preset can not be renamed.
    /// </summary>
    [Serializable]
    public class VideoWallPresetRenameException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetRenameException"/> class.
        /// </summary>
        public VideoWallPresetRenameException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetRenameException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public VideoWallPresetRenameException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetRenameException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public VideoWallPresetRenameException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetRenameException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected VideoWallPresetRenameException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
