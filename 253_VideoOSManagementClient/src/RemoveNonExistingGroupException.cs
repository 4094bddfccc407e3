using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// An exception that is thrown when an attempt to remove a non-exist group is made
    /// </summary>
    [Serializable]
    public class RemoveNonExistingGroupException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the RemoveNonExistingGroupException class.
        /// </summary>
        public RemoveNonExistingGroupException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RemoveNonExistingGroupException class.
        /// </summary>
        /// <param name="message">Exception message</param>
        public RemoveNonExistingGroupException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RemoveNonExistingGroupException class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public RemoveNonExistingGroupException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Initializes a new instance of the RemoveNonExistingGroupException class.
        /// </summary>
        /// <param name="serializationInfo">Serialization info</param>
        /// <param name="streamingContext">Streaming context</param>
        protected RemoveNonExistingGroupException(SerializationInfo serializationInfo,
                                                  StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
