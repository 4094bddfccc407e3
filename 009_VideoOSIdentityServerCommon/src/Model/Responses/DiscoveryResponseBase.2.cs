/*
 * Common fields of a discovery result: the HTTP status, a reason text and the discovery type that
 * produced it.
 */
using System.Net;
using VideoOS.IdentityServer.Common.Discovery;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    public class DiscoveryResponseBase
    {
        public HttpStatusCode HttpStatusCode { get; set; }
        public string Reason { get; set; }
        public DiscoveryType DiscoveryType { get; set; }
    }
}
