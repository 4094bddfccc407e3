using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// The exception that is thrown when a command tries to remove a non existing view.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingViewException : VmoException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingViewException"/> class.
        /// </summary>
        public RemoveNonExistingViewException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingViewException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public RemoveNonExistingViewException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingViewException"/> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="innerException">The inner exception.</param>
        public RemoveNonExistingViewException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingViewException"/> class.
        /// </summary>
        /// <param name="serializationInfo">The serialization info.</param>
        /// <param name="streamingContext">The streaming context.</param>
        protected RemoveNonExistingViewException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }
    }
}
