using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The exception that is thrown when a view could not be updated.
    /// </summary>
    [Serializable]
    public class ViewUpdateException : VmoException
    {
        /// <summary>Exception with no reason.</summary>
        public ViewUpdateException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewUpdateException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewUpdateException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewUpdateException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ViewUpdateException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewUpdateException" /> class with
        /// serialized data.
        /// </summary>
        /// <param name="serializationInfo">The serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        protected ViewUpdateException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
