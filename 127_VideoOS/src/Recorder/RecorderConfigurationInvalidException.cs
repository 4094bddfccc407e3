using System;
using System.Runtime.Serialization;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Exception thrown when the configured values are invalid.
    /// </summary>
    [Serializable]
    public class RecorderConfigurationInvalidException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderConfigurationInvalidException" /> class.
        /// </summary>
        public RecorderConfigurationInvalidException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderConfigurationInvalidException" /> class.
        /// </summary>
        /// <param name="message">A message describing the inner exception.</param>
        public RecorderConfigurationInvalidException(string message) :
            base(System.FormattableString.Invariant($"Recording server configuration is invalid.\r\n\r\nDetails:\r\n{message}"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderConfigurationInvalidException" /> class.
        /// </summary>
        /// <param name="message">A message describing the inner exception.</param>
        /// <param name="inner">The inner exception.</param>
        public RecorderConfigurationInvalidException(string message, Exception inner) :
            base(System.FormattableString.Invariant($"Recording server  configuration is invalid.\r\n\r\nDetails:\r\n{message}"), inner)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderConfigurationInvalidException" /> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
        protected RecorderConfigurationInvalidException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }
}
