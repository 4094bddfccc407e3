using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when a command tries to remove a non existing video wall preset.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingVideoWallPresetException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingVideoWallPresetException"/> class.
        /// </summary>
        public RemoveNonExistingVideoWallPresetException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingVideoWallPresetException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public RemoveNonExistingVideoWallPresetException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingVideoWallPresetException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public RemoveNonExistingVideoWallPresetException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingVideoWallPresetException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected RemoveNonExistingVideoWallPresetException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
