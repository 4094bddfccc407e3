using System.ServiceModel;
using VideoOS.WebService.Common.Framework;

namespace VideoOS.WebService.Common;

/// <summary>
/// Base interface for webservice responsible for fetching information from webservice.
/// </summary>
/// <typeparam name="TClient">ClientProxy type for webservice</typeparam>
/// <typeparam name="TChannel">IClientProxy Type for webservice</typeparam>
public interface IWebServiceManager<out TClient, out TChannel> : IRetryChannel<TChannel>
    where TClient : class
    where TChannel : class
{
    /// <summary>
    /// Gets the service object through which webservice methods are called without
    /// worrying about keeping channels alive and opening/closing them.
    /// </summary>
    TClient Instance { get; }
}

/// <summary>
/// The ServerAuthentication specifies whether to authentication method of MeltaLio Management Server to use.
/// </summary>
public enum ServerAuthentication
{
    /// <summary>
    /// Authentication method is unknown
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Uses Basic Authentication with username and password
    /// </summary>
    LegacyBasic = 1,

    /// <summary>
    /// Uses the current user account to authenticate
    /// </summary>
    LegacyWindowsCurrentUser = 2,

    /// <summary>
    /// Uses the username and password to authenticate, if you are not logging in with the current user account
    /// </summary>
    LegacyWindows = 3,

    /// <summary>
    /// Uses OAuth unsecured endpoint on MeltaLio Management Server
    /// </summary>
    OAuthUnsecure = 4,

    /// <summary>
    /// Uses OAuth secured endpoint on MeltaLio Management Server
    /// </summary>
    OAuthSecure = 5
}
