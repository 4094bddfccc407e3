/*
 * Adds only a distinct type to CorporateApplicationException, so callers can catch this case
 * separately; all constructors delegate unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class HandlerNameNotFoundException : CorporateApplicationException
	{
		public HandlerNameNotFoundException()
			: base()
		{
		}

		public HandlerNameNotFoundException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Keeps the causing exception as InnerException for the catch site.
		/// </summary>
		public HandlerNameNotFoundException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected HandlerNameNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
