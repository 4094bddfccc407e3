/*
 * Calls the token variant of the alarm security service. The proxy uses a basic HTTP binding with
 * no client credentials, and every query passes the current login token as its first argument.
 * Construction and RecreateClient build the proxy, CloseClient drops it so State reports Closed,
 * and each query runs inside the base class's Retry.
 */
using VideoOS.EventServer.Communication.AlarmSecurity.Client;
using VideoOS.Management.Common;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.EventServer.Communication.AlarmSecurity
{
    public class AlarmSecurityClientToken : AlarmSecurityClient
    {
        private AlarmSecurityTokenClient _client;

        public AlarmSecurityClientToken(ServerId serverId, string eventServerAddress, int eventServerVersion)
            : base(serverId, eventServerAddress, eventServerVersion, new Uri(new Uri(eventServerAddress), "Central/AlarmSecurityServiceToken").AbsoluteUri)
        {
            CreateClient();
        }

        protected override void RecreateClient()
        {
            CreateClient();
        }

        private void CreateClient()
        {
            Binding binding = BindingFactory.CreateBasicHttpBindingToken();
            _client = new AlarmSecurityTokenClient(binding, new EndpointAddress(new Uri(_uri)));
            AddClientSessionIdHeaderBehavior<IAlarmSecurityToken>(_client);
            EnsureLargeObjectGraphsAllowed(_client);
        }

        protected override void CloseClient()
        {
            ShutdownClient(_client);
            _client = null;
        }

        /// <summary>
        /// A dropped proxy reads as Closed, which the manager treats as a cue to replace this
        /// client.
        /// </summary>
        public override CommunicationState State
        {
            get
            {
                if (_client == null)
                {
                    return CommunicationState.Closed;
                }
                return _client.State;
            }
        }

        /// <summary>
        /// Reads the login cache on every call instead of storing the token, so each request sends
        /// whatever token the cache holds at that moment; a missing login entry throws
        /// LoginSettingsNotFoundException.
        /// </summary>
        private string GetToken()
        {
            LoginSettings loginsettings = LoginSettingsCache.GetLoginSettings(ServerId);

            if (loginsettings == null)
            {
                throw new LoginSettingsNotFoundException(ServerId);
            }

            return loginsettings.Token;
        }

        public override Identity[] GetUsersPermittedByObject(string objectId)
        {
            return Retry(() =>
            {
                // GetToken sits inside the lambda, so it runs each time Retry invokes the lambda,
                // not once per method call.
                return _client.GetUsersPermittedByObject(GetToken(), objectId);
            });
        }

        public override Identity[] GetUsersPermittedByObjectList(string[] objectIdList)
        {
            return Retry(() =>
            {
                return _client.GetUsersPermittedByObjectList(GetToken(), objectIdList);
            });
        }

        /// <summary>
        /// Unlike the credentials client, kind queries here are forwarded to the service.
        /// </summary>
        public override Identity[] GetUsersPermittedByKind(Guid type)
        {
            return Retry(() =>
            {
                return _client.GetUsersPermittedByKind(GetToken(), type);
            });
        }

        public override Identity[] GetUsersPermittedByKindOnServer(Guid type, string[] serverIds)
        {
            return Retry(() =>
            {
                return _client.GetUsersPermittedByKindOnServer(GetToken(), type, serverIds);
            });
        }

        public override Identity[] GetAllUsers()
        {
            return Retry(() =>
            {
                return _client.GetAllUsers(GetToken());
            });
        }
    }
}
