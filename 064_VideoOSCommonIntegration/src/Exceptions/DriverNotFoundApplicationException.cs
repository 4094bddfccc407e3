/*
 * Serializable exception derived from CorporateApplicationException, so handlers that catch that
 * base type also catch it; it adds no state of its own.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class DriverNotFoundApplicationException : CorporateApplicationException
	{
		public DriverNotFoundApplicationException()
			: base()
		{
		}

		public DriverNotFoundApplicationException(string message)
			: base(message)
		{
		}

		public DriverNotFoundApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Chained by serialization to rebuild the message and inner exception.
		/// </summary>
		protected DriverNotFoundApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
