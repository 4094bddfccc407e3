using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The exception that is thrown when a view could not be created.
    /// </summary>
    [Serializable]
    public class ViewCreationException : VmoException
    {
        /// <summary>Exception with no reason.</summary>
        public ViewCreationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewCreationException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewCreationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewCreationException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ViewCreationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewCreationException" /> class with
        /// serialized data.
        /// </summary>
        /// <param name="serializationInfo">The serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        protected ViewCreationException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
