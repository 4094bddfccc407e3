using System;
using System.Runtime.Serialization;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Exception because client registration id not in a valid format.
    /// </summary>
    [Serializable]
    public class ClientRegistrationIdInvalidException : System.InvalidOperationException
    {
        /// <summary>
        /// Initializes a new instance of the ClientRegistrationIdInvalidException class.
        /// </summary>
        public ClientRegistrationIdInvalidException() : base("Client registration id is not in a valid format") { }

        /// <summary>
        /// Initializes a new instance of the ClientRegistrationIdInvalidException.
        /// </summary>
        /// <param name="message">Message accompanying the exception</param>
        public ClientRegistrationIdInvalidException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the ClientRegistrationIdInvalidException class.
        /// </summary>
        /// <param name="message">Message about the exception</param>
        /// <param name="exception">Inner exception.</param>
        public ClientRegistrationIdInvalidException(string message, Exception exception) : base(message, exception) { }

        /// <summary>
        /// Initializes a new instance of the ClientRegistrationIdInvalidException class.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        protected ClientRegistrationIdInvalidException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
