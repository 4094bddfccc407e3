using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// MonitorNotFoundException is thrown when a monitor is not found
    /// </summary>
    [Serializable]
    public class MonitorNotFoundException : VmoException
    {
        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        public MonitorNotFoundException()
        {
        }

        /// <summary>
        /// Exception constructor setting the message
        /// </summary>
        /// <param name="message">message</param>
        public MonitorNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Exception constructor setting the message
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="innerException">inner exception</param>
        public MonitorNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        /// <param name="serializationInfo">Serialization information</param>
        /// <param name="streamingContext">Streaming context</param>
        protected MonitorNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
        }
    }
}
