/*
 * CorporateApplicationException subtype, unrelated to System.NotSupportedException, so catching
 * one does not catch the other; its constructors forward unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class NotSupportedApplicationException : CorporateApplicationException
	{
		public NotSupportedApplicationException()
			: base()
		{
		}

		public NotSupportedApplicationException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Preserves the triggering exception as InnerException.
		/// </summary>
		public NotSupportedApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected NotSupportedApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
