using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// VideoWallNotFoundException is thrown when a VideoWall is not found
    /// </summary>
    [Serializable]
    public class VideoWallNotFoundException : VmoException
    {
        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        public VideoWallNotFoundException()
        {
        }

        /// <summary>
        /// Exception constructor setting the message
        /// </summary>
        /// <param name="message">message</param>
        public VideoWallNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Exception constructor setting the message
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="innerException">inner exception</param>
        public VideoWallNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        /// <param name="serializationInfo">Serialization information</param>
        /// <param name="streamingContext">Streaming context</param>
        protected VideoWallNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
