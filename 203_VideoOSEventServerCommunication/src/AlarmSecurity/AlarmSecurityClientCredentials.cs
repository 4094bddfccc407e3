/*
 * Calls the alarm security service with Windows credentials. The constructor resolves the service
 * URI and builds a WCF proxy. Each query runs through the base class's Retry. CloseClient drops
 * the proxy, so State reports Closed until RecreateClient builds another one. The proxy field is
 * the only state this class adds, and all query methods share it.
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
    public class AlarmSecurityClientCredentials : AlarmSecurityClient
    {
        private Client.AlarmSecurityClient _client;

        public AlarmSecurityClientCredentials(ServerId serverId, string eventServerAddress, int eventServerVersion)
            : base(serverId, eventServerAddress, eventServerVersion, new Uri(new Uri(eventServerAddress), "Central/AlarmSecurityService").AbsoluteUri)
        {
            CreateClient();
        }

        protected override void RecreateClient()
        {
            CreateClient();
        }

        private void CreateClient()
        {
            Binding binding = BindingFactory.CreateWSHttpBindingCredentials();
            // The SPN identity names the service principal the server must authenticate as.
            _client = new Client.AlarmSecurityClient(binding, new EndpointAddress(new Uri(_uri), EndpointIdentity.CreateSpnIdentity("CentralServerAlarmSecurity")));

            LoginSettings loginsettings = LoginSettingsCache.GetLoginSettings(ServerId);

            // If there is no cached login for this server, construction or recreation fails with
            // LoginSettingsNotFoundException.
            if (loginsettings == null)
            {
                throw new LoginSettingsNotFoundException(ServerId);
            }

            _client.ClientCredentials.Windows.ClientCredential = loginsettings.NetworkCredential;
            AddClientSessionIdHeaderBehavior<IAlarmSecurity>(_client);
            EnsureLargeObjectGraphsAllowed(_client);
        }

        protected override void CloseClient()
        {
            ShutdownClient(_client);
            _client = null;
        }

        public override CommunicationState State
        {
            get
            {
                // A dropped proxy reads as Closed, which makes the manager discard and replace
                // this client.
                if (_client == null)
                {
                    return CommunicationState.Closed;
                }
                return _client.State;
            }
        }

        public override Identity[] GetUsersPermittedByObject(string objectId)
        {
            return Retry(() =>
            {
                return _client.GetUsersPermittedByObject(objectId);
            });
        }

        public override Identity[] GetUsersPermittedByObjectList(string[] objectIdList)
        {
            return Retry(() =>
            {
                return _client.GetUsersPermittedByObjectList(objectIdList);
            });
        }

        /// <summary>
        /// Returns null without a service call, so callers must handle a null array from this
        /// variant.
        /// </summary>
        public override Identity[] GetUsersPermittedByKind(Guid type)
        {
            return null;
        }

        public override Identity[] GetUsersPermittedByKindOnServer(Guid type, string[] serverIds)
        {
            return null;
        }

        public override Identity[] GetAllUsers()
        {
            return Retry(() =>
            {
                return _client.GetAllUsers();
            });
        }
    }
}
