using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Text;
using System.Xml;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.WebService.Common.Framework;

public class ManagementServerWcfHelper : ManagementServerWcfHelperBase
{
    internal static Binding GetBinding(ServerAuthentication serverAuthentication)
    {
        return GetBinding(serverAuthentication, null, TimeSpan.FromMinutes(1));
    }

    internal static Binding GetBinding(ServerAuthentication serverAuthentication, TimeSpan timeout)
    {
        return GetBinding(serverAuthentication, null, timeout);
    }

    internal static new Binding GetBinding(ServerAuthentication serverAuthentication, string namespaceName)
    {
        return GetBinding(serverAuthentication, namespaceName, TimeSpan.FromMinutes(1));
    }

    /// <summary>
    /// Legacy Windows modes get message security over WSHttpBinding; basic sign-in gets HTTPS with
    /// Basic credentials; the rest falls to the OAuth bindings.
    /// </summary>
    internal static new Binding GetBinding(ServerAuthentication serverAuthentication, string namespaceName, TimeSpan timeout)
    {
        Binding binding;
        if (serverAuthentication == ServerAuthentication.LegacyWindows || serverAuthentication == ServerAuthentication.LegacyWindowsCurrentUser)
        {
            binding = GetWindowsSecurityBinding(timeout);
        }
        else
        {
            if (serverAuthentication == ServerAuthentication.LegacyBasic)
            {
                binding = Bindings.GetBasicBinding(true, true, timeout);
            }
            else
            {
                binding = ManagementServerWcfHelperBase.GetBinding(serverAuthentication, namespaceName, timeout);
                // Unknown yields no binding from the base helper and ends here.
                if (binding == null)
                {
                    throw new NotImplementedException();
                }
            }
        }

        if (namespaceName != null)
        {
            binding.Namespace = namespaceName;
        }
        return binding;
    }

    /// <summary>
    /// Windows credentials travel in the message layer, so the endpoint identity must carry an SPN.
    /// </summary>
    private static Binding GetWindowsSecurityBinding(TimeSpan timeout)
    {
        var wsHttpBinding = new WSHttpBinding
        {
            Security = { Message = { ClientCredentialType = MessageCredentialType.Windows } },
            ReaderQuotas = { MaxStringContentLength = int.MaxValue },
            MaxReceivedMessageSize = 2147483647L,
            MaxBufferPoolSize = 2147483647L
        };
        // Set timeout for debugging - will default to 10 minutes for binding (This makes debugging easier ...)
        wsHttpBinding.SendTimeout = System.Diagnostics.Debugger.IsAttached ? TimeSpan.FromMinutes(10) : timeout;
        wsHttpBinding.CloseTimeout = System.Diagnostics.Debugger.IsAttached ? TimeSpan.FromMinutes(10) : timeout;

        wsHttpBinding.BypassProxyOnLocal = false;
        wsHttpBinding.TransactionFlow = false;
        wsHttpBinding.MessageEncoding = WSMessageEncoding.Text;
        wsHttpBinding.TextEncoding = Encoding.UTF8;
        wsHttpBinding.UseDefaultWebProxy = true;
        wsHttpBinding.AllowCookies = false;
        wsHttpBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
        return wsHttpBinding;
    }

    internal static void ConfigureCredentials(ServerAuthentication serverAuthentication, ClientCredentials clientCredentials, string userName, string password)
    {
        if (clientCredentials == null)
        {
            throw new ArgumentNullException(nameof(clientCredentials));
        }

#if NETFRAMEWORK
        // Allows interactive credential prompts when the supplied credentials are not enough.
        clientCredentials.SupportInteractive = true;
#endif
        if (serverAuthentication == ServerAuthentication.LegacyWindowsCurrentUser)
        {
            // The current user's default credentials are used and any given name or password is
            // ignored.
            clientCredentials.Windows.ClientCredential = (NetworkCredential)CredentialCache.DefaultCredentials;
            return;
        }

        bool isWindowsLogIn = serverAuthentication == ServerAuthentication.LegacyWindows;
        bool isBasicLogIn = serverAuthentication == ServerAuthentication.LegacyBasic;
        // OAuth and unknown modes need no client credentials here.
        if (!(isBasicLogIn || isWindowsLogIn))
        {
            return;
        }

        if (userName == null)
        {
            throw new ArgumentNullException(nameof(userName));
        }

        if (string.IsNullOrEmpty(userName))
        {
            throw new ArgumentException(nameof(userName));
        }

        if (password == null)
        {
            throw new ArgumentNullException(nameof(password));
        }

        if (string.IsNullOrEmpty(password))
        {
            throw new ArgumentException(nameof(password));
        }

        if (isWindowsLogIn)
        {
            NetworkCredential networkCredential = new NetworkCredential();
            string[] userNameParts = userName.Split('\\');
            if (userNameParts.Length == 2)
            {
                networkCredential.Domain = userNameParts[0];
                networkCredential.UserName = userNameParts[1];
            }
            else
            {
                networkCredential.UserName = userName;
            }

            networkCredential.Password = password;
            clientCredentials.Windows.ClientCredential = networkCredential;
        }
        else if (isBasicLogIn)
        {
            // Basic sign-in validates the server's TLS certificate against the trusted chain.
            clientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
            {
                CertificateValidationMode = X509CertificateValidationMode.ChainTrust
            };
            clientCredentials.UserName.UserName = userName;
            clientCredentials.UserName.Password = password;
        }
    }

    internal static new void ConfigureEndpoint(ServerAuthentication serverAuthentication, ServiceEndpoint serviceEndpoint, ITokenCache tokenCache)
    {
        ManagementServerWcfHelperBase.ConfigureEndpoint(serverAuthentication, serviceEndpoint, tokenCache);
    }

    internal static new EndpointAddress GetEndpointAddress(ServerAuthentication authenticationType, Uri serverUrl)
    {
        // Windows modes attach an SPN identity derived from the server URL so Kerberos can target
        // the right service.
        if (authenticationType == ServerAuthentication.LegacyWindows || authenticationType == ServerAuthentication.LegacyWindowsCurrentUser)
        {
            string spn = SpnFactory.GetSpn(serverUrl);
            return new EndpointAddress(serverUrl, new SpnEndpointIdentity(spn), Array.Empty<AddressHeader>());
        }

        if (authenticationType == ServerAuthentication.LegacyBasic)
        {
            return new EndpointAddress(serverUrl.AbsoluteUri);
        }

        return ManagementServerWcfHelperBase.GetEndpointAddress(authenticationType, serverUrl);
    }
}
