using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Common.EnvironmentServices.Web
{
    /// <summary>
    /// Creates IHttpClient instances, so tests can hand in clients with faked replies.
    /// </summary>
    public interface IHttpClientFactory
    {
        IHttpClient Create();

        IHttpClient Create(HttpMessageHandler httpMessageHandler);

        IHttpClient Create(Func<HttpRequestMessage, X509Certificate2, X509Chain, SslPolicyErrors, bool> serverCertificateCustomValidationCallback);
    }
}
