using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Platform;

namespace VideoOS.EventServer.Communication.Configuration
{
	/// <summary>
	/// Holds at most one configuration client per server id, rebuilding it once it is closed or
	/// faulted, and forwards each client's replies and errors through its own events.
	/// </summary>
	public class ConfigurationClientManager
	{
		private readonly Dictionary<ServerId, ConfigurationClient> _clients =
			new Dictionary<ServerId, ConfigurationClient>();
		private readonly object _lockObject = new object();
		private readonly ConfigurationClientFactory _clientFactory = new ConfigurationClientFactory();

		/// <summary>
		/// Returns an opened or opening client for the server. Throws ServiceNotRegisteredException
		/// when the server has no usable registered address.
		/// </summary>
		public ConfigurationClient GetConfigurationClient(ServerId serverId)
		{
			ConfigurationClient client;
			// Lookup, replacement and Open all run under one lock, so concurrent callers for the
			// same server share one client and never open it twice.
			lock (_lockObject)
			{
				if (!_clients.ContainsKey(serverId))
				{
					var newClient = CreateConfigurationClient(serverId);
					if (newClient == null)
						throw new ServiceNotRegisteredException();

					_clients.Add(serverId, newClient);
				}
				else
				{
					client = _clients[serverId];
					// Closing, Closed and Faulted connections cannot be opened again, so they are
					// dropped and rebuilt rather than reused.
					if (client.State == CommunicationState.Closed ||
						client.State == CommunicationState.Closing ||
						client.State == CommunicationState.Faulted)
					{
						// Handlers are detached before the old client is dropped, so any late
						// replies or errors it raises no longer reach this manager's subscribers.
						DestroyConfigurationClient(client);
						_clients.Remove(serverId);

						var newClient = CreateConfigurationClient(serverId);
						if (newClient == null)
							throw new ServiceNotRegisteredException();

						_clients.Add(serverId, newClient);
					}
				}

				client = _clients[serverId];
				// Only a Created client is opened here; a client that is Opening or Opened is
				// returned as it is.
				if (client.State == CommunicationState.Created)
				{
					client.Open();
				}

				return client;
			}
		}

		/// <summary>
		/// Closes every cached client and empties the cache. A later GetConfigurationClient call
		/// then creates a new client.
		/// </summary>
		public void Close()
		{
			lock (_lockObject)
			{
				foreach (var client in _clients.Values)
				{
					client.Close();
				}
				_clients.Clear();
			}
		}

		private ConfigurationClient CreateConfigurationClient(ServerId serverId)
		{
			VideoOS.Platform.Configuration configuration = VideoOS.Platform.Configuration.Instance;

			List<VideoOS.Platform.Configuration.ServiceURIInfo> serviceUriInfo;
			int? communicationVersion = null;
			try
			{
				serviceUriInfo =
					configuration.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
				// An empty result list or an entry with no addresses is treated like an
				// unregistered service. The caller then sees the same exception type as for a
				// lookup failure.
				if (serviceUriInfo.Count == 0 || serviceUriInfo[0].UriArray.Count == 0)
				{
					throw new ServiceNotRegisteredException();
				}

				communicationVersion = ServerReceiver.GetEventServerVersion(serviceUriInfo[0]);

				// Only the first registered entry and its first address are used. A missing
				// protocol version falls back to 1.
				var client = _clientFactory.Create(serverId, serviceUriInfo[0].UriArray[0], communicationVersion ?? 1);
				// These subscriptions must match the detach list in DestroyConfigurationClient, or
				// replaced clients would keep forwarding events.
				client.FaultExceptionEvent += FireFaultException;
				client.GetEventTypesForUserEvent += FireGetEventTypesForUser;
				client.GetDisableAlarmItemsEvent += FireGetDisableAlarmItems;
				client.AddDisableAlarmItemsEvent += FireAddDisableAlarmItems;
				client.ModifyDisableAlarmItemEvent += FireModifyDisableAlarmItem;
				client.DeleteDisableAlarmItemEvent += FireDeleteDisableAlarmItem;
				return client;
			}
			catch (CommunicationDRARIVELException ex)
			{
				// Communication errors from the lookup are rethrown as
				// ServiceNotRegisteredException, with the original kept as the inner exception.
				throw new ServiceNotRegisteredException("Error retrieving registered services", ex);
			}
		}

		/// <summary>
		/// A null client is ignored.
		/// </summary>
		private void DestroyConfigurationClient(ConfigurationClient configurationClient)
		{
			if (configurationClient != null)
			{
				configurationClient.FaultExceptionEvent -= FireFaultException;
				configurationClient.GetEventTypesForUserEvent -= FireGetEventTypesForUser;
				configurationClient.GetDisableAlarmItemsEvent -= FireGetDisableAlarmItems;
				configurationClient.AddDisableAlarmItemsEvent -= FireAddDisableAlarmItems;
				configurationClient.ModifyDisableAlarmItemEvent -= FireModifyDisableAlarmItem;
				configurationClient.DeleteDisableAlarmItemEvent -= FireDeleteDisableAlarmItem;
			}
		}

		#region FaultException

		public delegate void FaultExceptionHandler(Exception error);

		public event FaultExceptionHandler FaultExceptionEvent;

		private void FireFaultException(Exception error)
		{
			// The handler is copied to a local first, so a subscriber removed between the null
			// check and the call cannot cause a null invocation.
			var handler = FaultExceptionEvent;
			if (handler != null) handler(error);
		}

		#endregion

		#region GetEventTypesForUser

		/// <summary>
		/// Delegate for handling retrieval of list of all EventTypes.
		/// </summary>
		public delegate void GetEventTypesForUserHandler(int requestId, EventType[] eventTypes);

		/// <summary>
		/// Event which is triggered when the list of all event types has been retreived.
		/// </summary>
		public event GetEventTypesForUserHandler GetEventTypesForUserEvent;

		private void FireGetEventTypesForUser(int requestId, EventType[] eventTypes)
		{
			var handler = GetEventTypesForUserEvent;
			if (handler != null) handler(requestId, eventTypes);
		}

		#endregion

		#region GetDisableAlarmItems

		/// <summary>
		/// Delegate for handling retrieval of list of disable alarm items.
		/// </summary>
		public delegate void GetDisableAlarmItemsHandler(int requestId, DisableAlarmItem[] disableAlarmItems);

		/// <summary>
		/// Event which is triggered when the list of disable alarm items has been retreived.
		/// </summary>
		public event GetDisableAlarmItemsHandler GetDisableAlarmItemsEvent;

		private void FireGetDisableAlarmItems(int requestId, DisableAlarmItem[] disableAlarmItems)
		{
			var handler = GetDisableAlarmItemsEvent;
			if (handler != null) handler(requestId, disableAlarmItems);
		}

		#endregion

		#region AddDisableAlarmItems

		/// <summary>
		/// Delegate for handling addition of disable alarm items.
		/// </summary>
		public delegate void AddDisableAlarmItemsHandler(int requestId);

		/// <summary>
		/// Event which is triggered when disable alarm items has been added.
		/// </summary>
		public event AddDisableAlarmItemsHandler AddDisableAlarmItemsEvent;

		private void FireAddDisableAlarmItems(int requestId)
		{
			var handler = AddDisableAlarmItemsEvent;
			if (handler != null) handler(requestId);
		}

		#endregion

		#region ModifyDisableAlarmItem

		/// <summary>
		/// Delegate for handling modification of disable alarm items.
		/// </summary>
		public delegate void ModifyDisableAlarmItemHandler(int requestId);

		/// <summary>
		/// Event which is triggered when disable alarm items has been modified.
		/// </summary>
		public event ModifyDisableAlarmItemHandler ModifyDisableAlarmItemEvent;

		private void FireModifyDisableAlarmItem(int requestId)
		{
			var handler = ModifyDisableAlarmItemEvent;
			if (handler != null) handler(requestId);
		}

		#endregion

		#region DeleteDisableAlarmItem

		/// <summary>
		/// Delegate for handling deletion of disable alarm items.
		/// </summary>
		public delegate void DeleteDisableAlarmItemHandler(int requestId);

		/// <summary>
		/// Event which is triggered when disable alarm items has been deleted.
		/// </summary>
		public event DeleteDisableAlarmItemHandler DeleteDisableAlarmItemEvent;

		private void FireDeleteDisableAlarmItem(int requestId)
		{
			var handler = DeleteDisableAlarmItemEvent;
			if (handler != null) handler(requestId);
		}

		#endregion

		#region GetSuppressStatusItems

		/// <summary>
		/// Delegate for handling retrieval of list of suppress status items.
		/// </summary>
		public delegate void GetSuppressStatusItemsHandler(int requestId, SuppressStatusItem[] suppressStatusItems);

		/// <summary>
		/// Event which is triggered when the list of suppress status items has been retreived.
		/// </summary>
		public event GetSuppressStatusItemsHandler GetSuppressStatusItemsEvent;

		private void FireGetSuppressStatusItems(int requestId, SuppressStatusItem[] suppressStatusItems)
		{
			var handler = GetSuppressStatusItemsEvent;
			if (handler != null) handler(requestId, suppressStatusItems);
		}

		#endregion

		#region AddSuppressStatusItems

		/// <summary>
		/// Delegate for handling addition of suppress status items.
		/// </summary>
		public delegate void AddSuppressStatusItemsHandler(int requestId);

		/// <summary>
		/// Event which is triggered when suppress status items has been added.
		/// </summary>
		public event AddSuppressStatusItemsHandler AddSuppressStatusItemsEvent;

		private void FireAddSuppressStatusItems(int requestId)
		{
			var handler = AddSuppressStatusItemsEvent;
			if (handler != null) handler(requestId);
		}

		#endregion

		#region ModifySuppressStatusItem

		/// <summary>
		/// Delegate for handling modification of suppress status items.
		/// </summary>
		public delegate void ModifySuppressStatusItemHandler(int requestId);

		/// <summary>
		/// Event which is triggered when suppress status items has been modified.
		/// </summary>
		public event ModifySuppressStatusItemHandler ModifySuppressStatusItemEvent;

		private void FireModifySuppressStatusItem(int requestId)
		{
			var handler = ModifySuppressStatusItemEvent;
			if (handler != null) handler(requestId);
		}

		#endregion

		#region DeleteSuppressStatusItem

		/// <summary>
		/// Delegate for handling deletion of suppress status items.
		/// </summary>
		public delegate void DeleteSuppressStatusItemHandler(int requestId);

		/// <summary>
		/// Event which is triggered when suppress status items has been deleted.
		/// </summary>
		public event DeleteSuppressStatusItemHandler DeleteSuppressStatusItemEvent;

		private void FireDeleteSuppressStatusItem(int requestId)
		{
			var handler = DeleteSuppressStatusItemEvent;
			if (handler != null) handler(requestId);
		}

		#endregion
	}
}
