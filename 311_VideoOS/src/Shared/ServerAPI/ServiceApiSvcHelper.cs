/*
 * Sets up WCF client bindings and credentials for a server, using either Basic authentication over
 * HTTPS or Windows message security. IsBasicUser makes the choice by asking the supplied
 * credentials for a Basic entry for the server's scheme, host and port. GetBinding and
 * SetCredentials each repeat that check, so they agree when given the same credentials and
 * address.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Xml;

namespace VideoOS.Shared.ServerAPI
{
    internal class ServiceApiSvcHelper
    {
        internal static Binding GetBinding(ICredentials credentials, Uri serverAddress)
        {
            Binding binding;
            // Basic users get transport security with Basic authentication, and the message size,
            // buffer pool and reader quotas are raised to their maximums.
            if (IsBasicUser(credentials, serverAddress))
            {
                binding = new BasicHttpBinding();
                ((BasicHttpBinding)binding).Security.Mode = BasicHttpSecurityMode.Transport;
                ((BasicHttpBinding)binding).Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
                ((BasicHttpBinding)binding).MaxBufferPoolSize = int.MaxValue;
                ((BasicHttpBinding)binding).MaxReceivedMessageSize = int.MaxValue;
                ((BasicHttpBinding)binding).ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            }
            else
            {
                // Other users get message security carrying Windows credentials, with the same
                // maximum limits.
                binding = new WSHttpBinding();
                ((WSHttpBinding)binding).Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                ((WSHttpBinding)binding).MaxBufferPoolSize = int.MaxValue;
                ((WSHttpBinding)binding).MaxReceivedMessageSize = int.MaxValue;
                ((WSHttpBinding)binding).ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            }

            // Both kinds of binding use one 15-second limit for send, open, close and receive.
            TimeSpan timeout = TimeSpan.FromSeconds(15);
            binding.SendTimeout = timeout;
            binding.OpenTimeout = timeout;
            binding.CloseTimeout = timeout;
            binding.ReceiveTimeout = timeout;
            return binding;
        }

        internal static bool IsBasicUser(ICredentials credentials, Uri serverAddress)
        {
            // The lookup key keeps only the scheme, host and port, so any path or query in the
            // address does not affect the match.
            var schemeIpPort = new Uri(new UriBuilder(serverAddress.Scheme, serverAddress.Host, serverAddress.Port).Uri.AbsoluteUri);
            var basic = credentials.GetCredential(schemeIpPort, "Basic");
            if (basic != null)
                return true;
            return false;
        }

        /// <summary>
        /// Users who are not Basic get the Negotiate credential, looked up against the full server
        /// address rather than the reduced key.
        /// </summary>
        internal static void SetCredentials(ClientCredentials clientCredentials, ICredentials credentials, Uri serverAddress)
        {
            if (IsBasicUser(credentials, serverAddress))
            {
                var schemeIpPort = new Uri(new UriBuilder(serverAddress.Scheme, serverAddress.Host, serverAddress.Port).Uri.AbsoluteUri);
                var basic = credentials.GetCredential(schemeIpPort, "Basic");
                var user = string.IsNullOrEmpty(basic.Domain) ? basic.UserName : basic.Domain + @"\" + basic.UserName;
                clientCredentials.UserName.UserName = user;
                clientCredentials.UserName.Password = basic.Password;
                // The server's TLS certificate is checked by chain trust.
                clientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
                {
                    CertificateValidationMode = X509CertificateValidationMode.ChainTrust,
                };
            }
            // Windows user
            else
                 clientCredentials.Windows.ClientCredential = credentials.GetCredential(serverAddress, "Negotiate");
        }
    }
}
