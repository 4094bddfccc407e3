using System.Collections.Generic;
using VideoOS.Mobile.Portable.Http.HttpMessage;

namespace VideoOS.Mobile.Portable.Upnp.SsdpMessage
{
    /// <summary>
    /// A device's answer to an M-SEARCH: an HTTP response naming the search type it matched, its
    /// unique service name and the location of its description.
    /// </summary>
    public class SsdpMessageSearchResponse : HttpMessageResponse
    {
        public SsdpMessageSearchResponse(HttpMessageResponse response) : base(response)
        {
        }

        public string SearchType
        {
            get { return GetHeaderValue(SsdpConstants.St); }
        }

        public string Usn
        {
            get { return GetHeaderValue(SsdpConstants.Usn); }
        }

        public string Location
        {
            get { return GetHeaderValue(SsdpConstants.Location); }
        }

        private static readonly List<string> _requiredParams = new List<string>
        {
            SsdpConstants.St,
            SsdpConstants.Usn,
            SsdpConstants.Location
        };

        /// <summary>
        /// Accepts an HTTP/1.1 response carrying ST, USN and LOCATION; anything else gives false,
        /// with messageResponse null.
        /// </summary>
        public static bool TryParse(string message, out SsdpMessageSearchResponse messageResponse)
        {
            messageResponse = null;
            HttpMessageResponse httpResponse;
            if (HttpMessageResponse.TryParse(message, out httpResponse, _requiredParams))
            {
                messageResponse = new SsdpMessageSearchResponse(httpResponse);
                return true;
            }
            return false;
        }
    }
}
