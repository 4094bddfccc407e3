/*
 * Holds one set of login inputs, namely server type, client credentials, server address, user
 * name, password, authentication type and an authorizer credential, and exposes them through
 * ILoginSettings.
 */
using System;
using System.Net;
using VideoOS.Common.Login;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;

namespace VideoOS.RemoteClient.Application.Common
{
    public class LoginSettings : ILoginSettings
    {
        public ServerTypes ServerType { get; }

        public IClientCredentials Credentials { get; }

        public NetworkCredential AuthorizerCredential { get; }

        public Uri ServerAddress { get; }
        public string UserName { get; }
        public string Password { get; }
        public AuthenticationType AuthenticationType { get; }

        /// <summary>
        /// Internal, so only this assembly creates instances; every argument is stored as given
        /// without null or format checks, and the get-only properties cannot change afterwards.
        /// </summary>
        internal LoginSettings(ServerTypes serverType,
            IClientCredentials credentials,
            Uri serverAddress,
            string userName,
            string password,
            AuthenticationType authenticationType,
            NetworkCredential authorizerCredential)

        {
            ServerType = serverType;
            Credentials = credentials;
            ServerAddress = serverAddress;
            UserName = userName;
            Password = password;
            AuthenticationType = authenticationType;
            AuthorizerCredential = authorizerCredential;
        }
    }
}
