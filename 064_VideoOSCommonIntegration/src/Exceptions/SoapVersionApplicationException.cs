/*
 * Distinct exception type under CorporateApplicationException; it adds nothing but its type, and
 * each constructor passes its arguments straight to the base.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class SoapVersionApplicationException : CorporateApplicationException
	{
		/// <summary>
		/// Leaves the message to the base default.
		/// </summary>
		public SoapVersionApplicationException()
			: base()
		{
		}

		public SoapVersionApplicationException(string message)
			: base(message)
		{
		}

		public SoapVersionApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected SoapVersionApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
