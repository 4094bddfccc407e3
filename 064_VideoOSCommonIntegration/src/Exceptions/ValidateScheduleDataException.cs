/*
 * Exception type under CorporateApplicationException with no state of its own; every constructor
 * forwards its arguments unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class ValidateScheduleDataException : CorporateApplicationException
	{
		public ValidateScheduleDataException()
			: base()
		{
		}

		/// <summary>
		/// Takes a message alone, so InnerException stays null.
		/// </summary>
		public ValidateScheduleDataException(string message)
			: base(message)
		{
		}

		public ValidateScheduleDataException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected ValidateScheduleDataException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
