using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// VideoWallPresetNotFoundException is thrown when a VideoWallPreset is not found
    /// </summary>
    [Serializable]
    public class VideoWallPresetNotFoundException : VmoException
    {
        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        public VideoWallPresetNotFoundException()
        {
        }

        /// <summary>
        /// Exception constructor setting the message
        /// </summary>
        /// <param name="message">message</param>
        public VideoWallPresetNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Exception constructor setting the message
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="innerException">inner exception</param>
        public VideoWallPresetNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        /// <param name="serializationInfo">Serialization information</param>
        /// <param name="streamingContext">Streaming context</param>
        protected VideoWallPresetNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
