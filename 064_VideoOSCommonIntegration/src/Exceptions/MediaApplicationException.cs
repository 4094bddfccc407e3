/*
 * Thin CorporateApplicationException subtype, useful mainly as a separate catch target; its
 * constructors forward their arguments unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class MediaApplicationException : CorporateApplicationException
	{
		public MediaApplicationException()
			: base()
		{
		}

		public MediaApplicationException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Wraps a lower-level failure while keeping it reachable through InnerException.
		/// </summary>
		public MediaApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected MediaApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
