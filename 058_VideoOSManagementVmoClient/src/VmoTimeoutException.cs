using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The exception that is thrown when a Management Server operation times out.
    /// </summary>
    [Serializable]
    public class VmoTimeoutException : VmoException
    {
        /// <summary>Exception with no reason.</summary>
        public VmoTimeoutException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.VmoTimeoutException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public VmoTimeoutException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.VmoTimeoutException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        public VmoTimeoutException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.VmoTimeoutException" /> class with
        /// serialized data.
        /// </summary>
        /// <param name="info">The serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected VmoTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
