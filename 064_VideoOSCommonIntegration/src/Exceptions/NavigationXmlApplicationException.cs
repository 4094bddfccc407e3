/*
 * Serializable exception whose only contribution is its type, which lets catch blocks tell it
 * apart from other CorporateApplicationException errors.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class NavigationXmlApplicationException : CorporateApplicationException
	{
		public NavigationXmlApplicationException()
			: base()
		{
		}

		public NavigationXmlApplicationException(string message)
			: base(message)
		{
		}

		public NavigationXmlApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Protected, so only deserialization and derived classes reach it; the base restores the
		/// message and inner exception.
		/// </summary>
		protected NavigationXmlApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
