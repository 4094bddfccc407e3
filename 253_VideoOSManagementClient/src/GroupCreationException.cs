using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// An exception thrown during creation of a new identity. The identity already exists on 
    /// another mamagement server.
    /// </summary>
    [Serializable]
    public class GroupCreationException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the GroupCreationException class.
        /// </summary>
        public GroupCreationException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GroupCreationException class.
        /// </summary>
        /// <param name="message">Exception message</param>
        public GroupCreationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GroupCreationException class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public GroupCreationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GroupCreationException class.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected GroupCreationException(SerializationInfo serializationInfo,
                                         StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
