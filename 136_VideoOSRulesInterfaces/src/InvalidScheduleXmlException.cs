using System;
using System.Runtime.Serialization;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Exception thrown whenever schedule xml is syntactically invalid
    /// </summary>
    [Serializable]
    public class InvalidScheduleXmlException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public InvalidScheduleXmlException() : base() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        public InvalidScheduleXmlException(string message) : base(message) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing the exception</param>
        /// <param name="inner">Exception to contain as inner exception</param>
        public InvalidScheduleXmlException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected InvalidScheduleXmlException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
