/*
 * Client for the event server's alarm security token service, reached over a BasicHttpBinding with
 * raised size limits. Each permission query reads the current login token for the stored ServerId
 * from LoginSettingsCache and sends it with the request. On a failure, the query rebuilds the WCF
 * client and tries again, up to three attempts, then rethrows the last exception. CreateClient
 * replaces _client on the shared binding and address, so State, OpenClient and Close always act on
 * whichever client was built last. GetAllUsers does not contact the service.
 */
using System;
using System.ServiceModel;
using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.AlarmSecurityClient;

namespace VideoOS.Event.PlatformPlugin.Shared.AlarmSecurity
{
    public class AlarmSecurityClientToken: IAlarmSecurityClient
    {
        /// <summary>
        /// 0x1DCD6500 is 500,000,000. The same figure is applied to the message size, buffer sizes
        /// and every reader quota, including MaxDepth.
        /// </summary>
        const int MESSAGE_BUFFER_SIZE = 0x1DCD6500; // 500MB;
        /// <summary>
        /// Set as MaxItemsInObjectGraph on each operation's serializer in CreateClient.
        /// </summary>
        const int MAX_ITEMS = 1000000;
        AlarmSecurityTokenClient _client;
        BasicHttpBinding _binding;

        string _alarmServiceUri;
        ServerId _serverId;

        public AlarmSecurityClientToken(ServerId serverId, string eventServerAddr)
        {
            _binding = new BasicHttpBinding();
            _binding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            _binding.MaxBufferSize = MESSAGE_BUFFER_SIZE;
            _binding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            _binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;
            _alarmServiceUri = new Uri(new Uri(eventServerAddr), "Central/AlarmSecurityServiceToken").AbsoluteUri;
            _serverId = serverId;
            // The client is built here so that _client is never null for State, OpenClient or
            // Close.
            CreateClient();
        }

        public Management.Common.Identity[] GetUsersPermittedByObject(string objectId)
        {
            // tries goes 3 to 2, 1, 0 across the checks, giving three attempts. Only a failure
            // after the last decrement (tries == 0) is rethrown; the first two failures rebuild
            // the client.
            int tries = 3;
            while (tries-- > 0)
            {
                try
                {
                    // The token is re-read on every attempt rather than cached in this class.
                    VideoOS.Platform.Login.LoginSettings ls = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetUsersPermittedByObject(ls.Token, objectId);
                }
                catch (Exception)
                {
                    if (tries == 0)
                        throw;
                    CreateClient();//force re-login
                }
            }
            // The loop either returns or rethrows, so this line is never reached.
            return null; // not reached;
        }

        /// <summary>
        /// Same three-attempt pattern as GetUsersPermittedByObject, for a list of object ids.
        /// </summary>
        public Management.Common.Identity[] GetUsersPermittedByObjectList(string[] objectIdList)
        {
            int tries = 3;
            while (tries-- > 0)
            {
                try
                {
                    VideoOS.Platform.Login.LoginSettings ls = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetUsersPermittedByObjectList(ls.Token, objectIdList);
                }
                catch (Exception)
                {
                    if (tries == 0)
                        throw;
                    CreateClient();//force re-login
                }
            }
            return null; // not reached;
        }

        public Management.Common.Identity[] GetUsersPermittedByKind(Guid type)
        {
            int tries = 3;
            while (tries-- > 0)
            {
                try
                {
                    VideoOS.Platform.Login.LoginSettings ls = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetUsersPermittedByKind(ls.Token, type);
                }
                catch (Exception)
                {
                    if (tries == 0)
                        throw;
                    CreateClient();//force re-login
                }
            }
            return null; // not reached;
        }

        /// <summary>
        /// Maps to the service's GetUsersPermittedByKindOnServer operation, limited to the given
        /// server ids, with the same retry pattern.
        /// </summary>
        public Management.Common.Identity[] GetUsersPermittedByKind(Guid type, string[] serverIds)
        {
            int tries = 3;
            while (tries-- > 0)
            {
                try
                {
                    VideoOS.Platform.Login.LoginSettings ls = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
                    return _client.GetUsersPermittedByKindOnServer(ls.Token, type, serverIds);
                }
                catch (Exception)
                {
                    if (tries == 0)
                        throw;
                    CreateClient();//force re-login
                }
            }
            return null; // not reached;
        }

        /// <summary>
        /// Returns null without calling the service.
        /// </summary>
        public Management.Common.Identity[] GetAllUsers()
        {
            return null;
        }



        public void OpenClient()
        {
            try
            {
                // Opens only a freshly created client; in any other state the call does nothing.
                if (_client.State == CommunicationState.Created)
                    _client.Open();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public CommunicationState State
        {
            get
            {
                return _client.State;
            }
        }

        public void Close()
        {
            // Only an opened client is closed. If the graceful close throws, Abort tears the
            // channel down instead.
            if (_client.State == CommunicationState.Opened)
            {
                try
                {
                    _client.Close();
                }
                catch (Exception)
                {
                    _client.Abort();
                }
            }
        }
        private void CreateClient()
        {
            _client = new AlarmSecurityTokenClient(_binding, new EndpointAddress(new Uri(_alarmServiceUri)));
           
            // Raises the object-graph item limit on each operation that carries a
            // DataContractSerializer behavior.
            foreach (System.ServiceModel.Description.OperationDescription op in _client.Endpoint.Contract.Operations)
            {
                var dataContractBehavior = op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>() as
                        System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = MAX_ITEMS;
                }
            }
        }
    }
    
}
