/*
 * Result of an HTTP GET: the response text and whether the server certificate was valid.
 */
namespace VideoOS.IdentityServer.Common
{
    public interface IHttpGetResult
    {
        string Response { get; }
        bool IsValidCertificate { get; }
    }
}
