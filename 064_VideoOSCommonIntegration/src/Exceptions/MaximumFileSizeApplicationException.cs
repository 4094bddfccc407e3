/*
 * Serializable subtype of CorporateApplicationException; the type itself is the only information
 * it adds, and every constructor delegates to the base.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class MaximumFileSizeApplicationException : CorporateApplicationException
	{
		public MaximumFileSizeApplicationException()
			: base()
		{
		}

		public MaximumFileSizeApplicationException(string message)
			: base(message)
		{
		}

		public MaximumFileSizeApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Deserialization entry point; it passes the stream data on so the base rebuilds the
		/// message and inner exception.
		/// </summary>
		protected MaximumFileSizeApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
