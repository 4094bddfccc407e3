/*
 * CorporateApplicationException subtype that, besides the standard forwarding constructors, offers
 * one that builds its message from a numeric website id.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
	[Serializable()]
	public class WebsiteNotFoundException : CorporateApplicationException
	{
		public WebsiteNotFoundException() : base()
		{
		}

		public WebsiteNotFoundException(string message) : base(message)
		{
		}

		public WebsiteNotFoundException(string message, Exception inner) : base(message, inner)
		{
		}

        /// <summary>
        /// Formats with the invariant culture, so 42 always yields "Web site with the id: 42 not
        /// found", whatever the current culture.
        /// </summary>
        public WebsiteNotFoundException(long websiteId) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Web site with the id: {0} not found", websiteId))
		{
		}

		protected WebsiteNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
