using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
    /// <summary>
    /// Exception that is thrown when there us an issue with the rule engine
    /// </summary>
    [Serializable()]
	public class RuleEngineApplicationException : CorporateApplicationException
	{
        /// <summary>
		/// Constructor
        /// </summary>
		public RuleEngineApplicationException()
			: base()
		{
		}

        /// <summary>
        /// Exception with message string
        /// </summary>
        /// <param name="message">exception string</param>
		public RuleEngineApplicationException(string message)
			: base(message)
		{
		}

        /// <summary>
        /// Exception with inner message and inner exception
        /// </summary>
        /// <param name="message">exception string</param>
        /// <param name="innerException">inner exception</param>
		public RuleEngineApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

        /// <summary>
        /// Exception constructor for serialized and streamed exceptions
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        protected RuleEngineApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
