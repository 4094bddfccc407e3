using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate operational state setup network error
    /// </summary>
    [Serializable]
    public class OperationalStateSetupNetworkErrorException : OperationalStateSetupException
    {
        /// <summary>
        /// Constructor for OperationalStateSetupNetworkErrorException
        /// </summary>
        public OperationalStateSetupNetworkErrorException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupNetworkErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public OperationalStateSetupNetworkErrorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupNetworkErrorException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public OperationalStateSetupNetworkErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupNetworkErrorException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected OperationalStateSetupNetworkErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
