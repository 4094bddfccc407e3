/*
 * Distinct CorporateApplicationException subtype carrying no extra data; its constructors hand the
 * message and inner exception directly to the base.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class HardwareApplicationException : CorporateApplicationException
	{
		/// <summary>
		/// The parameterless form leaves the message to the default that the base Exception
		/// supplies.
		/// </summary>
		public HardwareApplicationException()
			: base()
		{
		}

		public HardwareApplicationException(string message)
			: base(message)
		{
		}

		public HardwareApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected HardwareApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
