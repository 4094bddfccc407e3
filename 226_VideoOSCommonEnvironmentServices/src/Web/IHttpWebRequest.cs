/*
 * An HTTP request that also reports whether a response has arrived.
 */
namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IHttpWebRequest : IWebRequest
    {
        bool HaveResponse { get; }
    }
}
