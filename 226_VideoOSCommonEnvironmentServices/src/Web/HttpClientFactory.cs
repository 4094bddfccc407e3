/*
 * Builds IHttpClient instances with the default handler, with a handler supplied by the caller, or
 * with a handler whose server certificate check is done by a callback.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public class HttpClientFactory : IHttpClientFactory
    {
        public IHttpClient Create()
        {
            return new HttpClient();
        }

        public IHttpClient Create(HttpMessageHandler httpMessageHandler)
        {
            // The base client takes ownership of the handler and disposes it together with the
            // client.
            return new HttpClient(httpMessageHandler);
        }

        public IHttpClient Create(Func<HttpRequestMessage, System.Security.Cryptography.X509Certificates.X509Certificate2, System.Security.Cryptography.X509Certificates.X509Chain, System.Net.Security.SslPolicyErrors, bool> serverCertificateCustomValidationCallback)
        {
            // The callback gets the request, certificate, chain and policy errors; returning true
            // accepts the server certificate.
            return new HttpClient(new HttpClientHandler() { ServerCertificateCustomValidationCallback = serverCertificateCustomValidationCallback});
        }
    }

}
