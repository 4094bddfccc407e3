using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate operational state setup unknown result
    /// </summary>
    [Serializable]
    public class OperationalStateSetupUnknownResultException : OperationalStateSetupException
    {
        /// <summary>
        /// Constructor for OperationalStateSetupUnknownResultException
        /// </summary>
        public OperationalStateSetupUnknownResultException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupUnknownResultException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public OperationalStateSetupUnknownResultException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupUnknownResultException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public OperationalStateSetupUnknownResultException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupUnknownResultException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected OperationalStateSetupUnknownResultException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
