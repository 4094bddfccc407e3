/*
 * Builds WCF client settings for SOAP calls to a server: BasicHttpBinding variants, an endpoint
 * address from a URI, custom server-certificate checks, and client shutdown. Every binding comes
 * from one base factory that picks transport security from the isHttps flag and raises the size
 * limits to int.MaxValue. The public binding methods then change timeouts, cookies, quotas or the
 * namespace on that base.
 */
using System;
using System.IdentityModel.Selectors;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Text;
using System.Xml;

namespace VideoOS.EventServer.Communication.Corporate
{
    public class ManagementServerWcfHelper
    {
        public static Binding GetBinding(bool isHttps, string namespaceName)
        {
            // Takes the OAuth settings (10-minute receive and send, 1-minute open and close,
            // cookies off) and changes only the XML namespace.
            var nonOAuthBinding = GetOAuthBinding(isHttps);
            nonOAuthBinding.Namespace = namespaceName;
            return nonOAuthBinding;
        }

        public static Binding GetOAuthBinding(bool isHttps)
        {
            return GetOAuthBinding(isHttps, TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
        }

        public static Binding GetOAuthBinding(bool isHttps, TimeSpan receiveTimeout, TimeSpan sendTimeout, TimeSpan openTimeout, TimeSpan closeTimeout)
        {
            var nonOAuthBinding = CreateBasicHttpBinding(isHttps);
            nonOAuthBinding.ReceiveTimeout = receiveTimeout;
            nonOAuthBinding.SendTimeout = sendTimeout;
            nonOAuthBinding.CloseTimeout = closeTimeout;
            nonOAuthBinding.OpenTimeout = openTimeout;
            nonOAuthBinding.BypassProxyOnLocal = false;
            nonOAuthBinding.MessageEncoding = WSMessageEncoding.Text;
            nonOAuthBinding.TextEncoding = Encoding.UTF8;
            nonOAuthBinding.UseDefaultWebProxy = true;
            nonOAuthBinding.AllowCookies = false;
            // Replaces the whole quota object, so every reader limit is at its maximum, not only
            // the string length set in the base factory.
            nonOAuthBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            return nonOAuthBinding;
        }

        public static Binding GetNonOAuthBinding(bool isHttps)
        {
            var binding = CreateBasicHttpBinding(isHttps);
            // Keeps the framework's default timeouts from the base factory, and lets the binding
            // store cookies the server returns and send them again on later calls.
            binding.AllowCookies = true;
            return binding;
        }

        private static BasicHttpBinding CreateBasicHttpBinding(bool isHttps)
        {
            // Transport mode needs an https endpoint, while None sends plain HTTP. Each size limit
            // is int.MaxValue, so a large status reply is not cut off.
            return new BasicHttpBinding
            {
                Security = { Mode = isHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None },
                ReaderQuotas = { MaxStringContentLength = int.MaxValue },
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue
            };
        }

        public static EndpointAddress GetEndpointAddress(Uri serverUrl)
        {
            if (serverUrl != null)
            {
                return new EndpointAddress(serverUrl.AbsoluteUri);
            }

            // A null URI ends up here, and the caller gets NotImplementedException rather than
            // ArgumentNullException.
            throw new NotImplementedException("Authentication type not supported");
        }

        public static void SetupCertificateValidation<T>(ClientBase<T> soapClient) where T : class
        {
            // This covers message-level service certificates, and the block below sets the same
            // custom check for the TLS handshake.
            soapClient.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode =
                X509CertificateValidationMode.Custom;

            try
            {
                soapClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
                    new X509ServiceCertificateAuthentication
                    {
                        CertificateValidationMode = X509CertificateValidationMode.Custom,
                        CustomCertificateValidator = new CustomSSLValidator()
                    };
            }
            catch (NotImplementedException)
            {
                // Mono's WCF has no separate TLS certificate authentication; the check above stands.
            }
        }

        /// <summary>
        /// Close is tried first. A communication or timeout failure falls back to Abort and is
        /// swallowed, while any other exception aborts and is rethrown. Null is returned so that a
        /// caller can write client = DisposeSoapClient(client).
        /// </summary>
        internal static ClientBase<T> DisposeSoapClient<T>(ClientBase<T> soapClient) where T : class
        {
            try
            {
                soapClient.Close();
            }
            catch (CommunicationException)
            {
                soapClient.Abort();
            }
            catch (TimeoutException)
            {
                soapClient.Abort();
            }
            catch (Exception)
            {
                soapClient.Abort();
                throw;
            }

            soapClient = null;
            return soapClient;
        }

        private sealed class CustomSSLValidator : X509CertificateValidator
        {
            public override void Validate(X509Certificate2 certificate)
            {
                if (certificate == null)
                {
                    throw new ArgumentNullException(nameof(certificate), "Certificate was not supplied.");
                }

                // ChainTrust needs the certificate chain to build to a trusted root. If it
                // doesn't, an exception is thrown and the connection is refused.
                ChainTrust.Validate(certificate);
            }
        }
    }
}
