using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Exception class that is used to indicate operational state setup unsupported
    /// </summary>
    [Serializable]
    public class OperationalStateSetupUnsupportedException : OperationalStateSetupException
    {
        /// <summary>
        /// Constructor for OperationalStateSetupUnsupportedException
        /// </summary>
        public OperationalStateSetupUnsupportedException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupUnsupportedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        public OperationalStateSetupUnsupportedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupUnsupportedException
        /// </summary>
        /// <param name="message">Exception error message.</param>
        /// <param name="inner">Inner exception</param>
        public OperationalStateSetupUnsupportedException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for OperationalStateSetupUnsupportedException
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        protected OperationalStateSetupUnsupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
