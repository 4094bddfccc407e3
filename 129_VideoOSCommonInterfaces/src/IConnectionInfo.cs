/*
 * Declares what describes one server connection: address, a ConnectionAuthenticationType,
 * credentials and identity, user and domain names, plain and encrypted password, scopes and
 * versions. Only AuthorizationId and the client and server display versions are settable here;
 * every other member is read-only through this interface.
 */
using System;
using System.Net;
using System.Security.Principal;

namespace VideoOS.Common.Interfaces
{
    public interface IConnectionInfo
    {
        ConnectionAuthenticationType AuthenticationType { get; }
        string AuthorizationId { get; set; }
        string ClientDisplayVersion { get; set; }
        ICredentials Credentials { get; }
        string DomainName { get; }
        string EncryptedPassword { get; }
        string LoginProviderId { get; }
        string Password { get; }
        Uri ServerAddress { get; }
        string ServerDisplayVersion { get; set; }
        Guid ServerTypeId { get; }
        string UserDomainName { get; }
        IIdentity UserIdentity { get; }
        string UserName { get; }
        bool UseSecureConnection { get; }
        string[] SupportedScopes { get; }
        string ExternalProvider { get; }
    }
}
