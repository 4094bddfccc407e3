using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.ConfigurationApi;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception raised when automatic activation isn't provided with user credentials.
    /// </summary>
    [Serializable]
    public class AutomaticActivationUserCredentialsMissingException : VmoServiceException
    {
        /// <inheritdoc/>
        protected override int ErrorCodeDefault => (int)SystemErrorCode.AutomaticActivationUserCredentialsMissing;

        /// <log4net_exception>
        /// <summary>
        /// Initializes the exception with a default message.
        /// </summary>
        /// </log4net_exception>
        public AutomaticActivationUserCredentialsMissingException()
            : base(VmoResources.VMO65009)
        { }

        /// <summary>
        /// Base constructor for exception serialization,
        /// called by infrastructure when an exception is thrown in a web service.
        /// Required for the structured exceptions to work.
        /// </summary>
        /// <param name="info">Serialization info parameter</param>
        /// <param name="context">Serialization context</param>
        protected AutomaticActivationUserCredentialsMissingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <log4net_exception>
        /// <summary>
        /// General purpose exception taking a message as argument.
        /// </summary>
        /// <param name="message">The error that causes this exception</param>
        /// </log4net_exception>
        public AutomaticActivationUserCredentialsMissingException(string message) : base(message)
        { }

        /// <log4net_exception>
        /// <summary>
        /// General purpose exception taking a message and an inner exception or system exception as argument.
        /// </summary>
        /// <param name="message">The error that causes this exception</param>
        /// <param name="ex">An inner exception or system exception error that causes this exception</param>
        /// </log4net_exception>
        public AutomaticActivationUserCredentialsMissingException(string message, Exception ex) : base(message, ex)
        { }
    }
}
