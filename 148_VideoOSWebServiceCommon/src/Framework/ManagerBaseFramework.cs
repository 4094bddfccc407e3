/*
 * Adds the legacy sign-in modes to the manager base. Each constructor fixes the authentication
 * type according to which arguments it receives, and stores the name and password.
 * ConfigureCredentials then passes them, with that type, to the helper. That helper validates them
 * and fills in the Windows or user name credentials.
 */
using System;
using System.ServiceModel.Description;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.WebService.Common.Framework;

public abstract class ManagerBaseFramework<TCommunicationObject, TChannel> : ManagerBase<TCommunicationObject, TChannel>
    where TCommunicationObject : System.ServiceModel.ICommunicationObject
    where TChannel : class
{
    /// <summary>
    /// With a token cache, the base picks the OAuth mode from the URL scheme.
    /// </summary>
    protected ManagerBaseFramework(Uri serverUrl, string namespaceName, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null)
        : base(serverUrl, namespaceName, tokenCache, exceptionHandler)
    {
    }

    protected ManagerBaseFramework(Uri serverUrl, string namespaceName, IWebServiceManagerExceptionHandler exceptionHandler = null)
        : base(serverUrl, namespaceName, exceptionHandler)
    {
        // With no credentials given, the current user's default Windows credentials are used at
        // configuration time.
        AuthenticationType = ServerAuthentication.LegacyWindowsCurrentUser;
    }

    protected ManagerBaseFramework(Uri serverUrl, string namespaceName, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler = null)
        : base(serverUrl, namespaceName, exceptionHandler)
    {
        if (userName == null)
        {
            throw new ArgumentNullException(nameof(userName));
        }

        Password = password ?? throw new ArgumentNullException(nameof(password));
        if (domain == null)
        {
            throw new ArgumentNullException(nameof(domain));
        }

        AuthenticationType = ServerAuthentication.LegacyWindows;
        UserName = $@"{domain}\{userName}";
    }

    protected ManagerBaseFramework(Uri serverUrl, string namespaceName, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler = null)
        : base(serverUrl, namespaceName, exceptionHandler)
    {
        UserName = userName ?? throw new ArgumentNullException(nameof(userName));
        Password = password ?? throw new ArgumentNullException(nameof(password));
        // Basic mode uses HTTPS with Basic credentials on the legacy basic binding.
        AuthenticationType = ServerAuthentication.LegacyBasic;
    }

    /// <summary>
    /// An empty name or password passes the constructors but throws ArgumentException here. With a
    /// domain, the name is never empty because it contains the backslash.
    /// </summary>
    protected internal void ConfigureCredentials(ClientCredentials clientCredentials)
    {
        ManagementServerWcfHelper.ConfigureCredentials(AuthenticationType, clientCredentials, UserName, Password);
    }
}
