/*
 * Serializable exception deriving from CorporateApplicationException, so base handlers catch it
 * too; it defines no fields or logic.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class TimeProfileApplicationException : CorporateApplicationException
	{
		public TimeProfileApplicationException()
			: base()
		{
		}

		public TimeProfileApplicationException(string message)
			: base(message)
		{
		}

		public TimeProfileApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Deserialization constructor; only base state is restored.
		/// </summary>
		protected TimeProfileApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
