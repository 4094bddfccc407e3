using System;
using System.Runtime.Serialization;

namespace VideoOS.GatewayService.InstallerPlugin
{
    /// <summary>
    /// Exception thrown for Gateway Service certificate registration failure.
    /// </summary>
    [Serializable]
    public class GatewayServiceCertificateRegistrationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayServiceCertificateRegistrationException"/> class.
        /// </summary>
        public GatewayServiceCertificateRegistrationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayServiceCertificateRegistrationException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public GatewayServiceCertificateRegistrationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayServiceCertificateRegistrationException"/> class
        /// with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public GatewayServiceCertificateRegistrationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayServiceCertificateRegistrationException"/> class
        /// with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" />that contains contextual information about the source or destination.</param>
        protected GatewayServiceCertificateRegistrationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
