/*
 * Reads a named request header, reporting through its return value whether it exists.
 */
namespace VideoOS.EventServer.Common.RestApi.Services
{
    public interface IHttpRequestHeaderReader
    {
        bool TryGetHeaderValue(string name, out string value);
    }
}
