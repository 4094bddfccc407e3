using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class for operational state setup exceptions
    /// </summary>
    [Serializable]
    public class OperationalStateSetupException : Exception
    {
        /// <summary>
        /// Constructor for OperationalStateSetupException
        /// </summary>
        public OperationalStateSetupException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public OperationalStateSetupException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public OperationalStateSetupException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected OperationalStateSetupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
