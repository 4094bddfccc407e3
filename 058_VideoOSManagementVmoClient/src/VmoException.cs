using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The exception that is thrown when a Management Server operation is not valid.
    /// </summary>
    [Serializable]
    public class VmoException : VmoServerException
    {
        /// <summary>Exception with no reason.</summary>
        public VmoException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.VmoException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public VmoException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.VmoException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public VmoException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.Management.VmoClient.VmoException" /> class with
        /// serialized data.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the
        /// exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or
        /// destination.</param>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or
        /// <see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        /// <exception cref="T:System.ArgumentNullException">The info parameter is null.</exception>
        protected VmoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
