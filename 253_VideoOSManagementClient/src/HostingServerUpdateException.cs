using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    ///  The exception that is thrown when the Server could NOT 
    ///  update the requested Hosting Server.
    /// </summary>
    [Serializable()]
    public class HostingServerUpdateException : VmoException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HostingServerUpdateException()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HostingServerUpdateException(string message) : base(message)
        {
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public HostingServerUpdateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HostingServerUpdateException class with serialized data.
        /// </summary>
        /// <param name="serializationInfo">The object that holds the serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        protected HostingServerUpdateException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
