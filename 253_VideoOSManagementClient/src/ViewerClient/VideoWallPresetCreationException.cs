using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when a new video wall preset can not be created.
    /// </summary>
    [Serializable]
    public class VideoWallPresetCreationException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetCreationException"/> class.
        /// </summary>
        public VideoWallPresetCreationException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public VideoWallPresetCreationException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetCreationException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public VideoWallPresetCreationException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPresetCreationException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected VideoWallPresetCreationException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
