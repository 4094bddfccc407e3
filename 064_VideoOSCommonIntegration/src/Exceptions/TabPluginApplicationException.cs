using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	/// <summary>
	/// Error type for tab plug-ins; it derives from CorporateApplicationException, so a catch of
	/// the base type also catches it. Every constructor forwards its arguments unchanged and the
	/// class adds no state of its own.
	/// </summary>
	[Serializable()]
	public class TabPluginApplicationException : CorporateApplicationException
	{
        /// <summary>
		/// Constructor
        /// </summary>
		public TabPluginApplicationException()
			: base()
		{
		}

        /// <summary>
		/// Constructor with string exception
        /// </summary>
        /// <param name="message">exception string</param>
		public TabPluginApplicationException(string message)
			: base(message)
		{
		}

        /// <summary>
		/// Constructor with string exception and inner exception
        /// </summary>
        /// <param name="message">exception string</param>
        /// <param name="innerException">inner exception</param>
		public TabPluginApplicationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

        /// <summary>
		/// Constructor for serialized/streamed exceptions
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
		protected TabPluginApplicationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
