using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Exception Thrown at the invalid  Schedule xml
    /// </summary>
    [Serializable]
    public class InvalidScheduleXmlException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidScheduleXmlException"/> class.
        /// </summary>
        public InvalidScheduleXmlException() : base() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidScheduleXmlException"/> class.
        /// </summary>
        /// <param name="message">Custom Message</param>
        public InvalidScheduleXmlException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidScheduleXmlException"/> class.
        /// </summary>
        /// <param name="message">Custom Message</param>
        /// <param name="inner">Inner Exception</param>
        public InvalidScheduleXmlException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidScheduleXmlException"/> class.
        /// </summary>
        protected InvalidScheduleXmlException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
