/*
 * Serializable CorporateApplicationException subtype with no added state; its four constructors
 * mirror the base ones one for one.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class RuleControllerApplicationException : CorporateApplicationException
	{
		public RuleControllerApplicationException()
			: base()
		{
		}

		public RuleControllerApplicationException(string message)
			: base(message)
		{
		}

		public RuleControllerApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Serialization constructor, reached when the exception is rebuilt from a stream.
		/// </summary>
		protected RuleControllerApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
