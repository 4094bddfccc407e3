/*
 * Accepts a server certificate only when the TLS handshake reported no SSL policy errors, so any
 * name, chain or availability error rejects it.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Owin.Security;

namespace VideoOS.Recorder.WebApi
{
    internal sealed class IgnoreCertificateErrors : ICertificateValidator
    {
        public bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
