using System;
using System.Runtime.Serialization;

namespace VideoOS.GatewayService.InstallerPlugin
{

    /// <summary>
    /// Exception thrown for Gateway Service 'set management server' failure.
    /// </summary>
    [Serializable]
    public class GatewayServiceSetManagementServerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayServiceSetManagementServerException"/> class.
        /// </summary>
        public GatewayServiceSetManagementServerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayServiceSetManagementServerException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public GatewayServiceSetManagementServerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayServiceSetManagementServerException"/> class
        /// with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public GatewayServiceSetManagementServerException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayServiceSetManagementServerException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" />that contains contextual information about the source or destination.</param>
        protected GatewayServiceSetManagementServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
