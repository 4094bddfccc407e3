using System;
using System.Runtime.Serialization;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Custom exception to represent general exception in the rule system.
    /// </summary>
    [Serializable]
    public class RuleEngineApplicationException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public RuleEngineApplicationException() : base() { }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        public RuleEngineApplicationException(string message) : base(message) { }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Message describing this exception</param>
        /// <param name="innerException">Exception that caused firing of this exception</param>
        public RuleEngineApplicationException(string message, Exception innerException) : base(message, innerException) { }


        /// <summary>
        /// Constructor.
        /// </summary>
        protected RuleEngineApplicationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
