using System;
using System.Runtime.Serialization;


namespace VideoOS.Management.Common
{
    /// <summary>
    /// The base class for all recorder subsystem related exceptions.
    /// </summary>
    [Serializable()]
    public abstract class RecorderSubsystemException : VmoServiceException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Management.Common.RecorderSubsystemException" /> class.
        /// </summary>
        public RecorderSubsystemException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderSubsystemException" /> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public RecorderSubsystemException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderSubsystemException" /> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public RecorderSubsystemException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Management.Common.RecorderSubsystemException" /> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException">The <paramref name="info" /> parameter is null.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        protected RecorderSubsystemException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
