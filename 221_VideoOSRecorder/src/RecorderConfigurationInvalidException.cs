using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The exception that is thrown when recording server configuration is loaded and is invalid.
    /// </summary>
    [Serializable]
    public class RecorderConfigurationInvalidException : Exception
    {
        #region Constructors and destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderConfigurationInvalidException" /> class.
        /// </summary>
        public RecorderConfigurationInvalidException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderConfigurationInvalidException" /> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public RecorderConfigurationInvalidException(string message) : base($"Recording server configuration is invalid.\r\n\r\nDetails:\r\n{message}")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderConfigurationInvalidException" /> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason of the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner" /> parameter is not <see langword="null" />, the current exception is raised in a <b>catch</b> block that handles the inner exception.</param>
        public RecorderConfigurationInvalidException(string message, Exception inner) : base($"Recording server  configuration is invalid.\r\n\r\nDetails:\r\n{message}", inner)
        {
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderConfigurationInvalidException" /> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="info" /> parameter is null.</exception>
        /// <exception cref="SerializationException">The class name is null or <see cref="System.Exception.HResult" /> is zero (0).</exception>
        protected RecorderConfigurationInvalidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
