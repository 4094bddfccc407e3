using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The exception that is thrown when a view could not be found.
    /// </summary>
    [Serializable]
    public class ViewNotFoundException : VmoException
    {
        /// <summary>Exception with no reason.</summary>
        public ViewNotFoundException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewNotFoundException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewNotFoundException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ViewNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewNotFoundException" /> class with
        /// serialized data.
        /// </summary>
        /// <param name="serializationInfo">The serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        protected ViewNotFoundException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
