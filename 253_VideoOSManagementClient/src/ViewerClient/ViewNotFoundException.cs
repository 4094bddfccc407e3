using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// ViewNotFoundException is thrown when a View is not found
    /// </summary>
    [Serializable]
    public class ViewNotFoundException : VmoException
    {
        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        public ViewNotFoundException()
        {
        }

        /// <summary>
        /// Exception constructor setting the message
        /// </summary>
        /// <param name="message">message</param>
        public ViewNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Exception constructor setting the message
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="innerException">inner exception</param>
        public ViewNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        /// <param name="serializationInfo">Serialization information</param>
        /// <param name="streamingContext">Streaming context</param>
        protected ViewNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
