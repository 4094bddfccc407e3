namespace VideoOS.SCH.Clients.Generic
{
    using System;
    using System.Globalization;
    using System.ServiceModel;
    using Base;
    using Contracts.schMain;
    using Utilities.Security;
    using Utilities;
    using VideoOS.WebService.Common;

    /// <summary> Creates the service proxies used by the old client. Intended only for backwards compatibility. </summary>
    internal class ProxyUtilOld
    {
        /// <summary> Sets the max clock skew on the symmetric security binding element of the binding.
        ///           If an error occurs, make sure the both server and client UTC times are not off by more than the allowed clock skew.
        /// </summary>
        /// <param name="standardBinding"> Standard WSHttpBinding. </param>
        /// <param name="maxClockSkew"> The max clock skew. </param>
        /// <returns> The custom binding built from the standard binding. </returns>
        public static System.ServiceModel.Channels.Binding SetMaxClockSkew(System.ServiceModel.WSHttpBinding standardBinding, TimeSpan maxClockSkew)
        {
            // Wrapping the standard binding in a custom binding exposes its individual elements,
            // which is the only way to reach the clock skew settings.
            System.ServiceModel.Channels.CustomBinding customBinding = new System.ServiceModel.Channels.CustomBinding(standardBinding);
            // Find returns null when the binding has no symmetric security element, so the next
            // line would throw. The message-security binding from CreateBindingWinMsg with
            // EstablishSecurityContext off is expected to have one.
            System.ServiceModel.Channels.SymmetricSecurityBindingElement securityElements = customBinding.Elements.Find<System.ServiceModel.Channels.SymmetricSecurityBindingElement>();
            // Client and service settings both get the skew because each side of the exchange
            // checks message timestamps against its own limit.
            securityElements.LocalClientSettings.MaxClockSkew = maxClockSkew;
            securityElements.LocalServiceSettings.MaxClockSkew = maxClockSkew;
            return customBinding;
        }

        /// <summary>
        /// Builds a WS HTTP binding with message-level security and Windows credentials. The
        /// service credential is negotiated, so no service certificate has to be configured on the
        /// client.
        /// </summary>
        private static System.ServiceModel.WSHttpBinding CreateBindingWinMsg(int timeoutSeconds)
        {
            System.ServiceModel.WSHttpBinding binding = new System.ServiceModel.WSHttpBinding(System.ServiceModel.SecurityMode.Message);

            binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
            // With no security context, each call is secured on its own. No session token has to
            // be kept or renewed between the short-lived calls made by callers.
            binding.Security.Message.EstablishSecurityContext = false;
            binding.Security.Message.NegotiateServiceCredential = true;
            // The TimeSpan constructor takes hours, minutes and seconds. A value of 90 gives 1
            // minute 30 seconds, and a negative value gives a negative span.
            binding.OpenTimeout = new TimeSpan(0, 0, timeoutSeconds);
            binding.CloseTimeout = new TimeSpan(0, 0, timeoutSeconds);
            binding.SendTimeout = new TimeSpan(0, 0, timeoutSeconds);
            // Receive waits twice as long as send. For example, 30 seconds gives 60 seconds, which
            // leaves room for a server that holds the call open while waiting for messages.
            binding.ReceiveTimeout = new TimeSpan(0, 0, timeoutSeconds * 2);
            binding.BypassProxyOnLocal = true;
            // Together with UseDefaultWebProxy being false, this sends requests straight to the
            // server and ignores any system proxy settings.
            binding.ProxyAddress = null;
            binding.UseDefaultWebProxy = false;
            binding.Security.Message.ClientCredentialType = System.ServiceModel.MessageCredentialType.Windows;
            return binding;
        }

        /// <summary>
        /// Basic authentication over transport security, so credentials travel only inside the
        /// HTTPS channel. The base URL must therefore use https or the channel cannot be opened.
        /// </summary>
        private static System.ServiceModel.BasicHttpBinding CreateBindingBasic(int timeoutSeconds)
        {
            return new System.ServiceModel.BasicHttpBinding(System.ServiceModel.BasicHttpSecurityMode.Transport)
            {
                Security =
                {
                    Transport = { ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Basic }
                },
                OpenTimeout = new TimeSpan(0, 0, timeoutSeconds),
                CloseTimeout = new TimeSpan(0, 0, timeoutSeconds),
                SendTimeout = new TimeSpan(0, 0, timeoutSeconds),
                ReceiveTimeout = new TimeSpan(0, 0, timeoutSeconds * 2),
                BypassProxyOnLocal = true,
                ProxyAddress = null,
                UseDefaultWebProxy = false
            };
        }

        /// <summary>
        /// Every WS binding passes through SetMaxClockSkew, so all proxies built from it get the
        /// caller's skew limit.
        /// </summary>
        private static System.ServiceModel.Channels.Binding CreateBinding(int timeoutSeconds, TimeSpan maxClockSkew)
        {
            return SetMaxClockSkew(CreateBindingWinMsg(timeoutSeconds), maxClockSkew);
        }

        /// <summary>
        /// The SPN identity is built from the address, so the same URI string decides both where
        /// the call goes and which service identity Kerberos expects.
        /// </summary>
        private static System.ServiceModel.EndpointAddress CreateEndpointIdentity(string serverUri)
        {
            // Throws UriFormatException if serverUri is not an absolute URI. Callers do not catch
            // this.
            Uri uri = new Uri(serverUri);

            // THIS IS CODE THAT DEPENDS ON KERBEROS BEING ENABLED
            // It depends on Service Principal Names (SPNs) has been set up for the targeted services.
            // This is done differently for Win2008R2 and earlier, and for Win2012/Win8 / RT  etc

            System.ServiceModel.EndpointIdentity spnIdentity =
                System.ServiceModel.EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(uri));
            // The address here is also used as the logical "To" address. When ClientViaBehavior is
            // added later, the physical destination is different.
            return new System.ServiceModel.EndpointAddress(uri, spnIdentity);
        }

        private static string AddSlashIfNotThere(string serverBaseUri)
        {
            // The match is ordinal and case-sensitive. A null argument throws
            // NullReferenceException here, so callers must reject null first.
            if (!serverBaseUri.EndsWith("/", false, CultureInfo.InvariantCulture))
            {
                serverBaseUri += "/";
            }
            return serverBaseUri;
        }

        /// <summary> Gets the message watch manager service proxy. </summary>
        /// <param name="serviceBaseUrl"> The server web service base URL. </param>
        /// <param name="useLogicalAddress"> Static address (logical address) or machine address/machinename (environment address)? </param>
        /// <param name="userName"> Name of the user to use when authenticating. </param>
        /// <param name="password"> The password. </param>
        /// <param name="connectAsAnonymous"> true to connect as anonymously. </param>
        /// <param name="timeoutSeconds"> The timeout seconds to use when waiting for the service to return. </param>
        /// <param name="maxClockSkewInMinutes"> The maximum clock skew in minutes allowed between client and server. </param>
        /// <returns> The message watch manager service proxy. </returns>
        public static SCHMessageWatchManagerClient GetMessageWatchManagerProxy(string serviceBaseUrl, bool useLogicalAddress, string userName, System.Security.SecureString password, bool connectAsAnonymous, int timeoutSeconds, int maxClockSkewInMinutes)
        {
            // This guard runs before AddSlashIfNotThere, which would throw NullReferenceException
            // on null.
            if (string.IsNullOrEmpty(serviceBaseUrl))
                throw new ServiceChannelException("serviceBaseUrl cannot be null or empty when calling the service.");

            SCHMessageWatchManagerClient proxy;
            string fullServiceUrl = AddSlashIfNotThere(serviceBaseUrl) + "SCHMessageWatchManager.1.svc";
            // With a logical address, the endpoint carries a fixed URN that the server matches on.
            // ClientViaBehavior then routes the request to the real URL.
            if (useLogicalAddress)
            {
                // The SPN identity is derived from the URN rather than a host name, so SpnFactory
                // must accept this URN.
                proxy = new SCHMessageWatchManagerClient(CreateBinding(timeoutSeconds, TimeSpan.FromMinutes(maxClockSkewInMinutes)),
                    CreateEndpointIdentity("urn:videoos:contracts:servicechannel:main:messagewatch:1"));
                proxy.Endpoint.Behaviors.Add(new System.ServiceModel.Description.ClientViaBehavior(new Uri(fullServiceUrl)));
            }
            else
                proxy = new SCHMessageWatchManagerClient(CreateBinding(timeoutSeconds, TimeSpan.FromMinutes(maxClockSkewInMinutes)),
                    CreateEndpointIdentity(fullServiceUrl));
            // The unmodified base URL is stored so callers can mark exactly this address as
            // working or not working.
            proxy.ServiceBaseUrl = serviceBaseUrl;
            if (connectAsAnonymous)
            {
                // Anonymous level lets the server authenticate the connection but not learn or use
                // the caller's identity.
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Anonymous;
            }
            else
            {
                // Identification lets the server read the caller's identity, but it cannot act as
                // the caller.
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Identification;
                if (string.IsNullOrEmpty(userName))
                {
                    // Uses credentials of current user logged in
                    proxy.ClientCredentials.Windows.ClientCredential = System.Net.CredentialCache.DefaultNetworkCredentials;
                }
                else
                {
                    // These fields are set on the existing credential object, not a new one. A
                    // non-empty user name with a null password sends an empty secret.
                    proxy.ClientCredentials.Windows.ClientCredential.UserName = userName;
                    proxy.ClientCredentials.Windows.ClientCredential.SecurePassword = password;
                }
            }

            // Chain trust accepts any service certificate that builds to a trusted root. It does
            // not check the name against a pinned certificate.
            proxy.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
                new System.ServiceModel.Security.X509ServiceCertificateAuthentication { CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust };

            return proxy;
        }

        /// <summary> Gets the message watch manager service proxy, that uses the BasicHttpBinding.
        /// 		  Intended only for backwards compatibility. Use WsHttpBinding when possible. </summary>
        /// <param name="serviceBaseUrl"> The server web service base URL. </param>
        /// <param name="userName"> Name of the user to use when authenticating using basic authentication. </param>
        /// <param name="password"> The password. </param>
        /// <param name="timeoutSeconds"> The timeout seconds to use when waiting for the service to return. </param>
        /// <returns> The message watch manager service proxy. </returns>
        public static SCHMessageWatchManagerClient GetMessageWatchManagerProxy_Basic(string serviceBaseUrl, string userName, System.Security.SecureString password, int timeoutSeconds)
        {
            if (string.IsNullOrEmpty(serviceBaseUrl))
                throw new ServiceChannelException("serviceBaseUrl cannot be null or empty when calling the service.");

            // The service is addressed by URL only. The useLogicalAddress routing and the skew
            // setting are unavailable on this path.
            string fullServiceUrl = AddSlashIfNotThere(serviceBaseUrl) + "SCHMessageWatchManager.1.svc";

            // The password is turned into a plain string here because UserName credentials accept
            // only a string. It then stays in memory for the proxy's lifetime.
            return new SCHMessageWatchManagerClient(CreateBindingBasic(timeoutSeconds), CreateEndpointIdentity(fullServiceUrl))
            {
                ServiceBaseUrl = serviceBaseUrl,
                ClientCredentials =
                {
                    UserName =
                        {
                            UserName = userName,
                            Password = SecureStringUtil.DecryptSecureString(password)
                        },
                    ServiceCertificate =
                        {
                            SslCertificateAuthentication = new System.ServiceModel.Security.X509ServiceCertificateAuthentication
                            {CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust}
                        }
                }
            };
        }

        /// <summary> Gets the message creator manager service proxy. </summary>
        /// <param name="serviceBaseUrl"> The server web service base URL. </param>
        /// <param name="useLogicalAddress"> Static address (or logical address) or machine address/machinename (environment address). </param>
        /// <param name="userName"> Name of the user to use when authenticating. </param>
        /// <param name="password"> The password. </param>
        /// <param name="connectAsAnonymous"> true to connect as anonymously. </param>
        /// <param name="timeoutSeconds"> The timeout seconds to use when waiting for the service to return. </param>
        /// <param name="maxClockSkewInMinutes"> The maximum clock skew in minutes allowed between client and server. </param>
        /// <returns> The message creator manager service proxy. </returns>
        public static SCHMessageCreatorManagerClient GetMessageCreatorManagerProxy(string serviceBaseUrl, bool useLogicalAddress, string userName, System.Security.SecureString password, bool connectAsAnonymous, int timeoutSeconds, int maxClockSkewInMinutes)
        {
            if (string.IsNullOrEmpty(serviceBaseUrl))
                throw new ServiceChannelException("serviceBaseUrl cannot be null or empty when calling the service.");

            SCHMessageCreatorManagerClient proxy;
            string fullServiceUrl = AddSlashIfNotThere(serviceBaseUrl) + "SCHMessageCreatorManager.1.svc";
            // Same scheme as the message watch proxy, but with the message creator URN as the
            // logical address.
            if (useLogicalAddress)
            {
                proxy = new SCHMessageCreatorManagerClient(CreateBinding(timeoutSeconds, TimeSpan.FromMinutes(maxClockSkewInMinutes)),
                    CreateEndpointIdentity("urn:videoos:contracts:servicechannel:main:messagecreator:1"));
                proxy.Endpoint.Behaviors.Add(new System.ServiceModel.Description.ClientViaBehavior(new Uri(fullServiceUrl)));
            }
            else
                proxy = new SCHMessageCreatorManagerClient(CreateBinding(timeoutSeconds, TimeSpan.FromMinutes(maxClockSkewInMinutes)),
                    CreateEndpointIdentity(fullServiceUrl));

            proxy.ServiceBaseUrl = serviceBaseUrl;

            if (connectAsAnonymous)
            {
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Anonymous;
            }
            else
            {
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Identification;
                if (string.IsNullOrEmpty(userName))
                {
                    // Uses credentials of current user logged in
                    proxy.ClientCredentials.Windows.ClientCredential = System.Net.CredentialCache.DefaultNetworkCredentials;
                }
                else
                {
                    proxy.ClientCredentials.Windows.ClientCredential.UserName = userName;
                    proxy.ClientCredentials.Windows.ClientCredential.SecurePassword = password;
                }
            }
            proxy.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
                new System.ServiceModel.Security.X509ServiceCertificateAuthentication { CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust };
            return proxy;
        }

        /// <summary> Gets the message creator manager service proxy, that uses the BasicHttpBinding.
        /// 		  Intended only for backwards compatibility. Use WsHttpBinding when possible. </summary>
        /// <param name="serviceBaseUrl"> The server web service base URL. </param>
        /// <param name="userName"> Name of the user to use when authenticating using basic authentication. </param>
        /// <param name="password"> The password. </param>
        /// <param name="timeoutSeconds"> The timeout seconds to use when waiting for the service to return. </param>
        /// <returns> The message creator manager service proxy. </returns>
        public static SCHMessageCreatorManagerClient GetMessageCreatorManagerProxy_Basic(string serviceBaseUrl, string userName, System.Security.SecureString password, int timeoutSeconds)
        {
            if (string.IsNullOrEmpty(serviceBaseUrl))
                throw new ServiceChannelException("serviceBaseUrl cannot be null or empty when calling the service.");

            string fullServiceUrl = AddSlashIfNotThere(serviceBaseUrl) + "SCHMessageCreatorManager.1.svc";

            return new SCHMessageCreatorManagerClient(CreateBindingBasic(timeoutSeconds), CreateEndpointIdentity(fullServiceUrl))
            {
                ServiceBaseUrl = serviceBaseUrl,
                ClientCredentials =
                {
                    UserName =
                        {
                            UserName = userName,
                            Password = SecureStringUtil.DecryptSecureString(password)
                        },
                    ServiceCertificate =
                        {
                            SslCertificateAuthentication = new System.ServiceModel.Security.X509ServiceCertificateAuthentication
                            {CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust}
                        }
                }
            };
        }


        /// <summary> Gets the operation info manager service proxy. </summary>
        /// <param name="serviceBaseUrl"> The server web service base URL. </param>
        /// <param name="useLogicalAddress"> Static address (or logical address) or machine address/machinename (environment address). </param>
        /// <param name="userName"> Name of the user to use when authenticating. </param>
        /// <param name="password"> The password. </param>
        /// <param name="connectAsAnonymous"> true to connect as anonymously. </param>
        /// <param name="timeoutSeconds"> The timeout seconds to use when waiting for the service to return. </param>
        /// <param name="maxClockSkewInMinutes"> The maximum clock skew in minutes allowed between client and server. </param>
        /// <returns> The operation info manager service proxy. </returns>
        public static SCHOperationInfoManagerClient GetOpInfoManagerProxy(string serviceBaseUrl, bool useLogicalAddress, string userName, System.Security.SecureString password, bool connectAsAnonymous, int timeoutSeconds, int maxClockSkewInMinutes)
        {
            if (string.IsNullOrEmpty(serviceBaseUrl))
                throw new ServiceChannelException("serviceBaseUrl cannot be null or empty when calling the service.");

            SCHOperationInfoManagerClient proxy;
            string fullServiceUrl = AddSlashIfNotThere(serviceBaseUrl) + "SCHOperationInfoManager.1.svc";
            // Unlike the other services, both branches use the full URL as the identity. The via
            // behavior here points at the same address.
            if (useLogicalAddress)
            {
                proxy = new SCHOperationInfoManagerClient(CreateBinding(timeoutSeconds, TimeSpan.FromMinutes(maxClockSkewInMinutes)),
                    CreateEndpointIdentity(fullServiceUrl));
                proxy.Endpoint.Behaviors.Add(new System.ServiceModel.Description.ClientViaBehavior(new Uri(fullServiceUrl)));
            }
            else
                proxy = new SCHOperationInfoManagerClient(CreateBinding(timeoutSeconds, TimeSpan.FromMinutes(maxClockSkewInMinutes)),
                    CreateEndpointIdentity(fullServiceUrl));

            proxy.ServiceBaseUrl = serviceBaseUrl;

            if (connectAsAnonymous)
            {
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Anonymous;
            }
            else
            {
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Identification;
                if (string.IsNullOrEmpty(userName))
                {
                    // Uses credentials of current user logged in
                    proxy.ClientCredentials.Windows.ClientCredential = System.Net.CredentialCache.DefaultNetworkCredentials;
                }
                else
                {
                    proxy.ClientCredentials.Windows.ClientCredential.UserName = userName;
                    proxy.ClientCredentials.Windows.ClientCredential.SecurePassword = password;
                }
            }
            proxy.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
                new System.ServiceModel.Security.X509ServiceCertificateAuthentication { CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust };
            return proxy;
        }

        /// <summary> Gets the operation info manager service proxy, that uses the BasicHttpBinding.
        /// 		  Intended only for backwards compatibility. Use WsHttpBinding when possible. </summary>
        /// <param name="serviceBaseUrl"> The server web service base URL. </param>
        /// <param name="userName"> Name of the user to use when authenticating using basic authentication. </param>
        /// <param name="password"> The password. </param>
        /// <param name="timeoutSeconds"> The timeout seconds to use when waiting for the service to return. </param>
        /// <returns> The operation info manager service proxy. </returns>
        public static SCHOperationInfoManagerClient GetOpInfoManagerProxy_Basic(string serviceBaseUrl, string userName, System.Security.SecureString password, int timeoutSeconds)
        {
            if (string.IsNullOrEmpty(serviceBaseUrl))
                throw new ServiceChannelException("serviceBaseUrl cannot be null or empty when calling the service.");

            string fullServiceUrl = AddSlashIfNotThere(serviceBaseUrl) + "SCHOperationInfoManager.1.svc";

            return new SCHOperationInfoManagerClient(CreateBindingBasic(timeoutSeconds), CreateEndpointIdentity(fullServiceUrl))
            {
                ServiceBaseUrl = serviceBaseUrl,
                ClientCredentials =
                {
                    UserName =
                        {
                            UserName = userName,
                            Password = SecureStringUtil.DecryptSecureString(password)
                        },
                    ServiceCertificate =
                        {
                            SslCertificateAuthentication = new System.ServiceModel.Security.X509ServiceCertificateAuthentication
                            {CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust}
                        }
                }
            };
        }

        /// <summary> Gets the service registration service proxy. </summary>
        /// <param name="serviceRegistrationBaseUrl">   Server web service base URL. </param>
        /// <param name="userName">                     Name of the user. </param>
        /// <param name="password">                     The password. </param>
        /// <param name="connectAsAnonymous">           true to connect as anonymously. </param>
        /// <param name="timeoutSeconds">               The timeout seconds. </param>
        /// <returns> The service registration service proxy. </returns>
        public static ServiceRegistrationProxyAsmxOld GetServiceRegistrationProxy_Windows(string serviceRegistrationBaseUrl, string userName, System.Security.SecureString password, bool connectAsAnonymous, int timeoutSeconds)
        {
            // TransportCredentialOnly sends Windows credentials over plain HTTP without encrypting
            // the message, so the certificate setting below has no channel to apply to.
            System.ServiceModel.BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding(System.ServiceModel.BasicHttpSecurityMode.TransportCredentialOnly);
            binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Windows;
            // Only the send timeout is set. Open, close and receive keep the binding defaults.
            binding.SendTimeout = new TimeSpan(0, 0, timeoutSeconds);
            // No null or empty check here, so a null base URL throws NullReferenceException
            // instead of ServiceChannelException.
            System.ServiceModel.EndpointAddress remoteAddress = new System.ServiceModel.EndpointAddress(new Uri(AddSlashIfNotThere(serviceRegistrationBaseUrl) + "ServiceRegistrationService.asmx"));
            ServiceRegistrationProxyAsmxOld proxy = new ServiceRegistrationProxyAsmxOld(binding, remoteAddress);
            if (connectAsAnonymous)
            {
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Anonymous;
            }
            else
            {
                proxy.ClientCredentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Identification;
                if (string.IsNullOrEmpty(userName))
                {
                    // Uses credentials of current user logged in
                    proxy.ClientCredentials.Windows.ClientCredential = System.Net.CredentialCache.DefaultNetworkCredentials;
                }
                else
                {
                    proxy.ClientCredentials.Windows.ClientCredential.UserName = userName;
                    proxy.ClientCredentials.Windows.ClientCredential.SecurePassword = password;
                }
            }
            proxy.ClientCredentials.ServiceCertificate.SslCertificateAuthentication =
                new System.ServiceModel.Security.X509ServiceCertificateAuthentication { CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust };

            return proxy;
        }

        /// <summary> Gets the service registration service proxy, that uses the BasicHttpBinding. </summary>
        /// <param name="serviceRegistrationBaseUrl"> Server web service base URL. </param>
        /// <param name="userName"> Name of the user. </param>
        /// <param name="password"> The password. </param>
        /// <param name="timeoutSeconds"> The timeout seconds. </param>
        /// <returns> The service registration service proxy. </returns>
        public static ServiceRegistrationProxySvcOld GetServiceRegistrationProxy_Basic(string serviceRegistrationBaseUrl, string userName, System.Security.SecureString password, int timeoutSeconds)
        {
            // Transport mode requires an https base URL for Basic credentials to be sent.
            System.ServiceModel.BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding(System.ServiceModel.BasicHttpSecurityMode.Transport);
            binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.Basic;
            binding.SendTimeout = new TimeSpan(0, 0, timeoutSeconds);
            // Unlike the Windows variant, this uses the .svc endpoint rather than the .asmx one.
            System.ServiceModel.EndpointAddress remoteAddress = new System.ServiceModel.EndpointAddress(new Uri(AddSlashIfNotThere(serviceRegistrationBaseUrl) + "ServiceRegistrationService.svc"));

            return new ServiceRegistrationProxySvcOld(binding, remoteAddress)
            {
                ClientCredentials =
                {
                    UserName =
                        {
                            UserName = userName,
                            Password = SecureStringUtil.DecryptSecureString(password)
                        },
                    ServiceCertificate =
                        {
                            SslCertificateAuthentication = new System.ServiceModel.Security.X509ServiceCertificateAuthentication
                            {CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust}
                        }
                }
            };
        }
    }
}
