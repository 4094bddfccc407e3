/*
 * Builds a session for the recorder command SOAP service. Both constructors turn their input into
 * a ServerInfo, and Initialize derives the service URL from server type, host, port and scheme. It
 * then configures a basic HTTP binding, endpoint and credentials through the shared static helpers
 * and hands the finished client to SetClient.
 */
using System;
using System.Net.Security;
using System.Security.Principal;
using Calbevia.AxWrapper.Extensions;
using Calbevia.AxWrapper.Models;
using Calbevia.AxWrapper.RecorderCommand;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

namespace Calbevia.AxWrapper.ServiceClients
{
    internal class RecorderCommandSession : CalbeviaServiceSession<RecorderCommandServiceSoapClient>
    {
        public const int DefaultPort = 80;
        public const string ServicePath_Corporate = "/RecorderAPI/ServerCommandService.asmx";
        public const string ServicePath_Enterprise = "/RecorderCommandService/RecorderCommandService.asmx";

        public RecorderCommandSession(ServerInfo serverInfo)
        {
            Initialize(serverInfo);
        }

        public RecorderCommandSession(VideoOS.Platform.SDK.Proxy.Server.RecorderInfo recorder)
        {
            // The SDK recorder description is wrapped in RecorderInfo, so both constructors share
            // the same Initialize path.
            ServerInfo serverInfo = new RecorderInfo(recorder);
            Initialize(serverInfo);
        }

        #region " * Methods "

        /// <summary>
        /// ServerUri is set first because both the endpoint address and the via behavior read it;
        /// credentials are configured on the client before SetClient attaches it.
        /// </summary>
        private void Initialize(ServerInfo serverInfo)
        {
            ServerInfo = serverInfo;
            ServerUri = BuildUrl(serverInfo);

            var binding = BuildBasicHttpBinding();
            ConfigureBinding(binding, serverInfo);

            var endpointAddress = BuildEndpointAddress(ServerUri);
            var client = new RecorderCommandServiceSoapClient(binding, endpointAddress);
            ConfigureEndpoint(client.Endpoint, ServerUri);
            ConfigureCredentials(client.ClientCredentials, serverInfo);
            SetClient(client);
        }

        public static Uri BuildUrl(ServerInfo serverInfo)
        {
            var scheme = serverInfo.SecureConnection ? ConnectionScheme.Https : ConnectionScheme.Http;
            return BuildUrl(serverInfo.ServerType, serverInfo.HostName, serverInfo.Port, scheme);
        }

        public static Uri BuildUrl(ServerType serverType, string host, int port, ConnectionScheme scheme)
        {
            var uriBuilder = new UriBuilder
                             {
                                 Scheme = GetUriScheme(scheme),
                                 Host = host,
                                 Port = port > 0 ? port : (scheme == ConnectionScheme.Https ? 443 : GetDefaultPort(serverType)),
                                 Path = GetServicePath(serverType)
                             };
            return uriBuilder.Uri;
        }

        /// <summary>
        /// Accepts only plain Corporate and Enterprise and their combinations with the Recorder
        /// flag; Recorder alone or any other value throws.
        /// </summary>
        public static int GetDefaultPort(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                case ServerType.Enterprise:
                case (ServerType.Corporate | ServerType.Recorder):
                case (ServerType.Enterprise | ServerType.Recorder):
                    return DefaultPort;
                default:
                    throw new ArgumentOutOfRangeException("serverType");
            }
        }

        public static string GetServicePath(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                case (ServerType.Corporate | ServerType.Recorder):
                    return ServicePath_Corporate;

                case ServerType.Enterprise:
                case (ServerType.Enterprise | ServerType.Recorder):
                    return ServicePath_Enterprise;

                default:
                    throw new ArgumentOutOfRangeException("serverType");
            }
        }

        #endregion
    }
}
