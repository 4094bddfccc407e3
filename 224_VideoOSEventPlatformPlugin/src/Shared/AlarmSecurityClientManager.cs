using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.Shared.AlarmSecurity;
using System.ServiceModel;
using VideoOS.Common.Services;
using VideoOS.Management.Common;
using VideoOS.Event.PlatformPlugin.Shared.AlarmClient;
using VideoOS.Event.PlatformPlugin.Resources.Strings;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    /// <summary>
    /// Manager for AlarmSecurity Clients.
    /// </summary>
    public class AlarmSecurityClientManager
    {
        /// <summary>
        /// One cached client per server, shared by all callers in the process. All access goes
        /// through _lockObject.
        /// </summary>
        private static Dictionary<ServerId, IAlarmSecurityClient> _clients = new Dictionary<ServerId, IAlarmSecurityClient>();
        private static object _lockObject = new object();
        private static AlarmSecurityClientFactory _clientFactory = new AlarmSecurityClientFactory();

        /// <summary>
        /// Retrieve an AlarmSecurity Client from the manager.
        /// </summary>
        /// <param name="serverId">The Server ID of the server to target.</param>
        /// <returns>The created client.</returns>
        private static IAlarmSecurityClient GetClient(ServerId serverId)
        {
            // Holding the lock across creation and OpenClient keeps two callers from creating or
            // opening clients for the same server at the same time.
            lock (_lockObject)
            {
                IAlarmSecurityClient client = null;
                if (!_clients.TryGetValue(serverId, out client))
                {
                    client = CreateAlarmSecurityClient(serverId);
                    if (client == null)
                    {
                        // A null result from creation is reported the same way as an unregistered
                        // service.
                        throw new ServiceNotRegisteredException();
                    }
                    _clients.Add(serverId, client);
                }

                // A WCF communication object that is Closed, Closing or Faulted cannot be reused,
                // so it is replaced with a new one.
                if (client.State == CommunicationState.Closed || client.State == CommunicationState.Closing || client.State == CommunicationState.Faulted)
                {
                    _clients.Remove(serverId);
                    client = CreateAlarmSecurityClient(serverId);
                    if (client == null)
                    {
                        throw new ServiceNotRegisteredException();
                    }
                    _clients.Add(serverId, client);
                }

                // Called on every lookup, including for a client that was already cached.
                client.OpenClient();
                return client;
            }
        }

        /// <summary>
        /// Create a client in order to connect to a specific Alarm Server.
        /// </summary>
        /// <param name="serverId">The ID of the Alarm Server to reach.</param>
        /// <returns>The created client.</returns>
        private static IAlarmSecurityClient CreateAlarmSecurityClient(ServerId serverId)
        {
            Configuration config = Configuration.Instance;
            try
            {
                // Only the first URI of the first registered Event Server service for this server
                // is used.
                List<Configuration.ServiceURIInfo> serviceList = config.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
                if (serviceList.Count == 0 || serviceList[0].UriArray.Count == 0)
                {
                    throw new ServiceNotRegisteredException();
                }
                return _clientFactory.Create(serverId, serviceList[0].UriArray[0]);
            }
            catch (CommunicationDRARIVELException cmipe)
            {
                // DRARIVEL communication errors surface as ServiceNotRegisteredException, with the
                // cause kept as the inner exception.
                throw new ServiceNotRegisteredException("Error retrieving registered services", cmipe);
            }
        }

        /// <summary>
        /// Retrieve a list of users that have access to a specific object.
        /// </summary>
        /// <param name="serverId">The Server ID of the target Alarm Server.</param>
        /// <param name="objectId">The object ID of the object to look for.</param>
        /// <returns>A list of users that have access.</returns>
        public static Identity[] GetUsersPermittedByObject(ServerId serverId, string objectId)
        {
            try
            {
                IAlarmSecurityClient client = GetClient(serverId);
                return client.GetUsersPermittedByObject(objectId);
            }
            catch (Exception)
            {
                // Any failure, including ServiceNotRegisteredException, reaches the caller as a
                // plain Exception carrying only the localized message. The lookups below behave
                // the same way.
                throw new Exception(StringResources.FailedToObtainUserList);
            }
        }

        /// <summary>
        /// Retrieve a list of users that have access to a specific list of objects.
        /// </summary>
        /// <param name="serverId">The Server ID of the target Alarm Server.</param>
        /// <param name="objectIdArray">The object IDs of the objects to look for.</param>
        /// <returns>A list of users that have access.</returns>
        public static Identity[] GetUsersPermittedByObjectList(ServerId serverId, string[] objectIdArray)
        {
            try
            {
                IAlarmSecurityClient client = GetClient(serverId);
                return client.GetUsersPermittedByObjectList(objectIdArray);
            }
            catch (Exception)
            {
                throw new Exception(StringResources.FailedToObtainUserList);
            }
        }

        /// <summary>
        /// Retrieve a list of users that have access to a specific kind of object.
        /// </summary>
        /// <param name="serverId">The Server ID of the target Alarm Server.</param>
        /// <param name="type">The kind of object to look for.</param>
        /// <returns>A list of users that have access.</returns>
        public static Identity[] GetUsersPermittedByKind(ServerId serverId, Guid type)
        {
            try
            {
                IAlarmSecurityClient client = GetClient(serverId);
                return client.GetUsersPermittedByKind(type);
            }
            catch (Exception)
            {
                throw new Exception(StringResources.FailedToObtainUserList);
            }
        }

        /// <summary>
        /// Retrieve a list of users that have access to a specific list of objects.
        /// </summary>
        /// <param name="serverId">The Server ID of the target Alarm Server.</param>
        /// <param name="type">The kind of object to look for.</param>
        /// <param name="ids">The object IDs of the objects to look for.</param>
        /// <returns>A list of users that have access.</returns>
        public static Identity[] GetUsersPermittedByKindOnServer(ServerId serverId, Guid type, String[] ids)
        {
            try
            {
                IAlarmSecurityClient client = GetClient(serverId);
                return client.GetUsersPermittedByKind(type, ids);
            }
            catch (Exception)
            {
                throw new Exception(StringResources.FailedToObtainUserList);
            }
        }

        /// <summary>
        /// Retrieve a list of all existing users on the specified Alarm Server.
        /// </summary>
        /// <param name="serverId">The Server ID of the target Alarm Server.</param>
        /// <returns>A list of users.</returns>
        public static Identity[] GetAllUsers(ServerId serverId)
        {
            try
            {
                IAlarmSecurityClient client = GetClient(serverId);
                return client.GetAllUsers();
            }
            catch (Exception)
            {
                throw new Exception(StringResources.FailedToObtainUserList);
            }
        }

        /// <summary>
        /// Close all clients and cleanup manager.
        /// </summary>
        public static void Close()
        {
            lock (_lockObject)
            {
                foreach (IAlarmSecurityClient client in _clients.Values)
                {
                    // Only Opened clients are closed. Clients in other states are just dropped
                    // from the cache, and the next GetClient creates new ones.
                    if (client.State == CommunicationState.Opened)
                    {
                        client.Close();
                    }
                }
                _clients.Clear();
            }
        }
    }
}
