/*
 * CorporateApplicationException subtype used as its own catch target; it carries no data beyond
 * the base exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class SqlServerApplicationException : CorporateApplicationException
	{
		public SqlServerApplicationException()
			: base()
		{
		}

		public SqlServerApplicationException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Lets a caught lower-level exception travel along as InnerException.
		/// </summary>
		public SqlServerApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected SqlServerApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
