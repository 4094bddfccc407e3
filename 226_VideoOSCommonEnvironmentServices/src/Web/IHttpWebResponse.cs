/*
 * A web response that also exposes the HTTP status code.
 */
using System.Net;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IHttpWebResponse : IWebResponse
    {
        HttpStatusCode StatusCode { get; }
    }
}
