using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate operational state setup secure port unsupported
    /// </summary>
    [Serializable]
    public class OperationalStateSetupSecurePortUnsupportedException : OperationalStateSetupException
    {
        /// <summary>
        /// Constructor for OperationalStateSetupSecurePortUnsupportedException
        /// </summary>
        public OperationalStateSetupSecurePortUnsupportedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupSecurePortUnsupportedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public OperationalStateSetupSecurePortUnsupportedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupSecurePortUnsupportedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public OperationalStateSetupSecurePortUnsupportedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupSecurePortUnsupportedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected OperationalStateSetupSecurePortUnsupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
