using VideoOS.Mobile.Portable.Http.HttpMessage;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.Upnp.SsdpMessage
{
    /// <summary>
    /// An SSDP request: an HTTP request line "METHOD * HTTP/1.1" sent to the SSDP multicast group.
    /// </summary>
    public class SsdpMessageRequest : HttpMessageRequest
    {
        protected SsdpMessageRequest(SsdpMessageMethod method)
        {
            Method = method.GetDescription();
            RequestUri = HttpConstants.AsterixUri;
            // mandatory
            AddHeader(SsdpConstants.Host, SsdpConstants.UpnpMulticastEndPoint);
        }

        /// <summary>
        /// Wraps a parsed request, sharing its headers.
        /// </summary>
        protected SsdpMessageRequest(HttpMessageRequest request) : base(request)
        {
        }
    }
}
