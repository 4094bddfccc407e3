using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The exception that is thrown when a view could not be renamed.
    /// </summary>
    [Serializable]
    public class ViewRenameException : VmoException
    {
        /// <summary>Exception with no reason.</summary>
        public ViewRenameException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewRenameException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewRenameException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewRenameException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ViewRenameException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.ViewRenameException" /> class with
        /// serialized data.
        /// </summary>
        /// <param name="serializationInfo">The serialized object data.</param>
        /// <param name="streamingContext">The contextual information about the source or destination.</param>
        protected ViewRenameException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
