using System;
using System.IdentityModel.Selectors;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.OAuth;
using DrarivelTokenCache = VideoOS.Platform.SDK.OAuth.DrarivelTokenCache;
using ManualDrarivelTokenCache = VideoOS.Platform.SDK.OAuth.ManualDrarivelTokenCache;

namespace VideoOS.Platform.SDK.Util
{
    /// <summary>
    /// This class is used by SDK to ensure all WCF clients towards the management server are constructed the same way.
    /// <para>This helper class is used to make the WCF set-up work for PRIBEZO and other products</para>
    /// </summary>
    public class ManagementServerWcfHelper
    {
        /// <summary>
        /// Get the binding created for secure communication.
        /// </summary>
        /// <param name="isHttps">true when using secured communication, false otherwise</param>
        /// <param name="namespaceName">The namespace.</param>
        /// <returns>The binding</returns>
        public static Binding GetBinding(bool isHttps, string namespaceName)
        {
            // The namespace is set on a new binding, so callers never share an instance.
            var binding = GetOAuthBinding(isHttps);
            binding.Namespace = namespaceName;
            return binding;
        }

        /// <summary>
        /// Get the binding created for secure communication with OAuth.
        /// </summary>
        /// <param name="isHttps">true when using secured communication</param>
        /// <returns>The binding</returns>
        public static Binding GetOAuthBinding(bool isHttps)
        {
            // Defaults: ten minutes each for receive and send, one minute each for open and close.
            return GetOAuthBinding(isHttps, TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Gets the OAuth binding.
        /// </summary>
        /// <param name="isHttps">if set to <c>true</c> [is HTTPS].</param>
        /// <param name="receiveTimeout">The receive timeout.</param>
        /// <param name="sendTimeout">The send timeout.</param>
        /// <param name="openTimeout">The open timeout.</param>
        /// <param name="closeTimeout">The close timeout.</param>
        /// <returns></returns>
        public static Binding GetOAuthBinding(bool isHttps, TimeSpan receiveTimeout, TimeSpan sendTimeout, TimeSpan openTimeout, TimeSpan closeTimeout)
        {
            var binding = CreateBasicHttpBinding(isHttps);
            binding.ReceiveTimeout = receiveTimeout;
            binding.SendTimeout = sendTimeout;
            binding.CloseTimeout = closeTimeout;
            binding.OpenTimeout = openTimeout;
            // Setting this to false routes even local addresses through the default proxy.
            binding.BypassProxyOnLocal = false;
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.UseDefaultWebProxy = true;
            // OAuth calls carry a bearer token rather than a session cookie, unlike the non-OAuth
            // binding below.
            binding.AllowCookies = false;
            // Max quotas lift every reader limit, building on the string length set in
            // CreateBasicHttpBinding.
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            return binding;
        }
        
        /// <summary>
        /// Get the binding created for secure communication.
        /// </summary>
        /// <param name="isHttps">true when using secured communication</param>
        public static Binding GetNonOAuthBinding(bool isHttps)
        {
            var binding = CreateBasicHttpBinding(isHttps);
            binding.AllowCookies = true;
            return binding;
        }

        private static BasicHttpBinding CreateBasicHttpBinding(bool isHttps)
        {
            return new BasicHttpBinding
            {
                Security = { Mode = isHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None },
                ReaderQuotas = { MaxStringContentLength = Int32.MaxValue },
                MaxReceivedMessageSize = 2147483647,
                MaxBufferPoolSize = 2147483647,
            };
        }

        internal static void ConfigureEndpoint(ServiceEndpoint serviceEndpoint, IDrarivelTokenCache drarivelTokenCache)
        {
            if (serviceEndpoint == null)
            {
                throw new ArgumentNullException(nameof(serviceEndpoint));
            }
            if (drarivelTokenCache == null)
            {
                throw new ArgumentNullException(nameof(drarivelTokenCache));
            }
            // The three known cache types each expose their own TokenCache. Any other
            // IDrarivelTokenCache type fails below.
            ITokenCache tokenCache = (drarivelTokenCache as DrarivelTokenCacheInternal)?.TokenCache;
            if (tokenCache == null)
            {
                tokenCache = (drarivelTokenCache as DrarivelTokenCache)?.TokenCache;
            }
            if (tokenCache == null)
            {
                tokenCache = (drarivelTokenCache as ManualDrarivelTokenCache)?.TokenCache;
            }
            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(drarivelTokenCache), "TokenCache could not be retrieved from given drarivelTokenCache");
            }

            // Every call on this endpoint then carries a bearer token from the cache.
            serviceEndpoint.EndpointBehaviors.Add(new BearerTokenBehaviour(tokenCache));
            foreach (OperationDescription operation in serviceEndpoint.Contract.Operations)
            {
                var dataContractBehavior = operation.Behaviors[typeof(DataContractSerializerOperationBehavior)] as DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    // This lifts the serializer's object-count limit, so large object graphs can
                    // be returned.
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
        }

        /// <summary>
        /// Get EndpointAddress for server clients to use.
        /// </summary>
        /// <param name="serverUrl">Uri of server</param>
        /// <returns>EndpointAddress object</returns>
        public static EndpointAddress GetEndpointAddress(Uri serverUrl)
        {
            if (serverUrl != null)
            {
                return new EndpointAddress(serverUrl.AbsoluteUri);
            }
            // Thrown for a null URL.
            throw new NotImplementedException("Authentication type not supported");
        }

        /// <summary>
        /// Setup certificate validation (Called from clients that acts upon secure communication certification).
        /// </summary>
        /// <typeparam name="T">Generic parameter</typeparam>
        /// <param name="soapClient">The web service proxy</param>
        public static void SetupCertificateValidation<T>(ClientBase<T> soapClient) where T : class
        {
            // Custom mode hands server certificate checks to CustomSSLValidator for both the
            // message and the TLS paths.
            soapClient.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.Custom;
            try
            {
                soapClient.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
                {
                    CertificateValidationMode = X509CertificateValidationMode.Custom,
                    CustomCertificateValidator = new CustomSSLValidator()
                };
            }
            catch (NotImplementedException)
            {
                // Mono's WCF has no separate TLS certificate authentication; the message check above stands.
            }
        }

        /// <summary>
        /// Gets called when communication has ended with the communication handler.
        /// </summary>
        internal static ClientBase<T> DisposeSoapClient<T>(ClientBase<T> soapClient) where T : class
        {
            try
            {
                // Close can throw on a faulted channel, and Abort then releases it without
                // waiting.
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
                // Other exceptions still abort the channel but are rethrown.
                throw;
            }
            finally
            {
                soapClient = null;
            }

            // This is always null, so callers can clear their field with the return value.
            return soapClient;
        }

        /// <summary>
        /// Used to handle certificate validation
        /// </summary>
        private class CustomSSLValidator : X509CertificateValidator
        {
            public override void Validate(X509Certificate2 certificate)
            {
                if (certificate == null)
                {
                    throw new ArgumentNullException("certificate", @"Certificate was not supplied.");
                }
                // The certificate must chain to a trusted root, so self-signed certificates not in
                // the store are refused.
                ChainTrust.Validate(certificate);
            }
        }
    }
}
