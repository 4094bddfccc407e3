/*
 * Marker exception under CorporateApplicationException; it holds no fields, so serialization needs
 * only the base data.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class ParserApplicationException : CorporateApplicationException
	{
		public ParserApplicationException()
			: base()
		{
		}

		public ParserApplicationException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Chains a lower-level error as InnerException for diagnostics.
		/// </summary>
		public ParserApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected ParserApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
