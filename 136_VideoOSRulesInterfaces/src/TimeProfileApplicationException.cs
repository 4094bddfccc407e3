using System;
using System.Runtime.Serialization;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Custom exception to represent exception in application of time profile.
    /// </summary>
    [Serializable]
    public class TimeProfileApplicationException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TimeProfileApplicationException() : base() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        public TimeProfileApplicationException(string message) : base(message) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        /// <param name="innerException">Exception that caused firing of this exception</param>
        public TimeProfileApplicationException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected TimeProfileApplicationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
