using System;
using System.Net;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.WebService.Common;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// The credentials that the command services log in with, as ClientCredentials holds them: the
    /// network credential, the authentication type and whether the login goes through OAuth.
    /// </summary>
    public interface IClientCredentials : ICredentials
    {
        NetworkCredential NetworkCredential { get; }
        AuthenticationType AuthenticationType { get; }
        ServerAuthentication ServerAuthentication { get; }
        string AuthType { get; }
        bool IsBasicUser { get; }
        string UserName { get; }
        string Password { get; }
        string Domain { get; }
        string DomainAndUserName { get; }
        void UpgradeToOAuth(bool secure);
        bool IsOAuth { get; }
    }
}
