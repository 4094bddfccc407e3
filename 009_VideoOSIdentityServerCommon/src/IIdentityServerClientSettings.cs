/*
 * Read-only client settings: identity server base address, client id and grant type.
 */
using System;

namespace VideoOS.IdentityServer.Common
{
    public interface IIdentityServerClientSettings
    {
        Uri BaseServerAddress { get; }
        string ClientId { get; }
        string GrantType { get;}
    }
}
