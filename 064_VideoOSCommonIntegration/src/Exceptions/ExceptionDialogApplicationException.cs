/*
 * Exception type under CorporateApplicationException with no members beyond the four standard
 * constructors, each passing its arguments straight through.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class ExceptionDialogApplicationException : CorporateApplicationException
	{
		public ExceptionDialogApplicationException()
			: base()
		{
		}

		public ExceptionDialogApplicationException(string message)
			: base(message)
		{
		}

		public ExceptionDialogApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Needed because the class is marked Serializable; since no fields are added, only base
		/// state is restored.
		/// </summary>
		protected ExceptionDialogApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
