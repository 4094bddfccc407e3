/*
 * Exposes read-only login data: the user name and password, the authentication type, an authorizer
 * credential, the server type and address, and a client credentials object.
 */
using System;
using System.Net;
using VideoOS.Common.Login;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Implemented by <see cref="LoginSettings"/>.
    /// </summary>
    public interface ILoginSettings
    {
        string UserName { get; }

        AuthenticationType AuthenticationType { get; }

        NetworkCredential AuthorizerCredential { get; }

        ServerTypes ServerType { get; }

        Uri ServerAddress { get; }

        string Password { get; }

        IClientCredentials Credentials { get; }
    }
}
