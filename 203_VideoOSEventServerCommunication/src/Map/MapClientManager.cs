/*
 * Keeps one MapClient per ServerId, builds each on demand from the event server URI registered in
 * the platform configuration, and funnels the reply events of every client into one set of events
 * on the manager. Callers get a client through GetMapClient, send requests on it, and receive
 * results through the manager's events, which carry a requestId but no ServerId. CreateMapClient
 * attaches the manager's Fire forwarders and DestroyMapClient detaches the same set before
 * closing, so a replaced client stops raising events here. All access to the client dictionary
 * goes through one lock; Close shuts every cached client and empties the cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.Platform;

namespace VideoOS.EventServer.Communication.Map
{
    public class MapClientManager
    {
        #region delegates
        /// <summary>
        /// Each delegate below matches an event of the same name on MapClient, so the manager can
        /// both subscribe its Fire methods to the client and re-expose the event with an identical
        /// signature to its own subscribers.
        /// </summary>
        public delegate void CreateObjectHandler(int requestId, VisualElement visualElement);
        public delegate void CreateObjectsHandler(int requestId, VisualElement[] visualElements);
        public delegate void UpdateObjectHandler(int requestId, DateTime time);
        public delegate void UpdateObjectsHandler(int requestId, DateTime[] times);
        public delegate void UpdateNameHandler(int requestId, DateTime time);
        public delegate void UpdateBoundsHandler(int requestId, DateTime time);
        public delegate void UpdateDisplayXMLHandler(int requestId, DateTime time);
        public delegate void GetObjectHandler(int requestId, VisualElement visualElement);
        public delegate void GetAllObjectsOfTypeHandler(int requestId, TypeForTree[] typeForTreeTypes);
        public delegate void GetAllObjectsOnVisualElementHandler(int requestId, VisualElement[] visualElements);
        public delegate void GetAllObjectsContainingHandler(int requestId, SimpleVisualElement[] simpleVisualElements);
        public delegate void GetObjectsWithinGPSAreaHandler(int requestId, VisualElement[] visualElements);
        public delegate void GetAllObjectIDsOnVisualElementHandler(int requestId, TypeID[] typeIds);
        /// <summary>
        /// Takes an array of VisualElement, the same payload as DeleteObjectsHandler, and is
        /// forwarded unchanged by FireDeleteObject.
        /// </summary>
        public delegate void DeleteObjectHandler(int requestId, VisualElement[] visualElements);
        public delegate void DeleteObjectsHandler(int requestId, VisualElement[] visualElements);
        /// <summary>
        /// Carries only the requestId, so subscribers learn only that the request finished, not
        /// which objects were removed.
        /// </summary>
        public delegate void DeleteObjectAndChildObjectsHandler(int requestId);
        public delegate void GetPlugInsHandler(int requestId, MapPlugIn[] mapPlugins);
        /// <summary>
        /// The suppression silences the analyzer rule against public nested types; it has no effect
        /// at run time.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void GetPluginsExtendedEventHandler(int requestId, MapPlugIn[] mapPlugins);
        public delegate void GetPlugInItemsHandler(int requestId, MapPlugInItems mapPluginItems);
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void GetPluginItemsExtendedEventHandler(int requestId, MapPlugInItems mapPluginItems);
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void GetPluginItemChangesEventHandler(int requestId, MapPlugInItems mapPluginItems);
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate void GetPluginItemChangesExtendedEventHandler(int requestId, MapPlugInItems mapPluginItems);
        public delegate void ActivatePlugInActionHandler(int requestId);
        /// <summary>
        /// Unlike every other handler here, the requestId comes second and the exception first, so
        /// handlers must be written with this parameter order.
        /// </summary>
        public delegate void FaultExceptionHandler(Exception error, int requestId);
        public delegate void GetIconDataHandler(int requestId, byte[] iconData);
        public delegate void GetTypeChangedHandler(int requestId, TypeChanged typeChanged);
        public delegate void GetVisualElementChangesHandler(int requestId, VisualElementChange[] visualElementChanges);
        #endregion

        #region Fields
        /// <summary>
        /// Cache of live clients, at most one per ServerId; it is read and changed only while
        /// _lockObject is held.
        /// </summary>
        private Dictionary<ServerId, MapClient> _clients = new Dictionary<ServerId, MapClient>();
        /// <summary>
        /// Guards _clients in GetMapClient and Close; the Fire methods do not take it.
        /// </summary>
        private object _lockObject = new object();
        /// <summary>
        /// Builds MapClient instances from a server id, a URI and a messaging version in
        /// CreateMapClient.
        /// </summary>
        private MapClientFactory _clientFactory = new MapClientFactory();
        #endregion

        /// <summary>
        /// Returns a cached, usable client for serverId, creating one when none is cached and
        /// replacing one whose channel is Closed, Closing or Faulted. The lock is held across the
        /// configuration lookup, creation and Open, so a slow open blocks other callers and Close.
        /// Throws ServiceNotRegisteredException when no client can be built.
        /// </summary>
        public MapClient GetMapClient(ServerId serverId)
        {
            lock (_lockObject)
            {
                MapClient mapClient;
                // First request for this server: build and cache a new client.
                if (!_clients.ContainsKey(serverId))
                {
                    mapClient = CreateMapClient(serverId);
                    // A null client is treated the same as an unregistered service so callers see
                    // one kind of failure.
                    if (mapClient == null)
                    {
                        throw new ServiceNotRegisteredException();
                    }
                    _clients.Add(serverId, mapClient);
                }
                else
                {
                    mapClient = _clients[serverId];
                    // Closed, Closing and Faulted channels cannot be reused, so such clients are
                    // replaced; Created, Opening and Opened clients are kept.
                    if (mapClient.State == CommunicationState.Closed || mapClient.State == CommunicationState.Closing || mapClient.State == CommunicationState.Faulted)
                    {
                        // Detaching the forwarders before dropping the entry keeps a replaced
                        // client from raising results through the manager's events.
                        DestroyMapClient(mapClient);
                        _clients.Remove(serverId);

                        mapClient = CreateMapClient(serverId);
                        if (mapClient == null)
                        {
                            throw new ServiceNotRegisteredException();
                        }
                        _clients.Add(serverId, mapClient);
                    }
                }

                // Every branch above leaves an entry for serverId in the dictionary, so this
                // lookup yields the client to hand out.
                mapClient = _clients[serverId];
                // Only a freshly Created client is opened here; a client already Opening or Opened
                // is returned as it is.
                if (mapClient.State == CommunicationState.Created)
                    mapClient.Open();
                return mapClient;
            }
        }

        /// <summary>
        /// Closes each cached client and empties the cache; a later GetMapClient for any server
        /// then builds a new client.
        /// </summary>
        public void Close()
        {
            lock (_lockObject)
            {
                foreach (MapClient mapClient in _clients.Values)
                {
                    mapClient.Close();
                }
                _clients.Clear();
            }
        }

        /// <summary>
        /// Looks up the event server service registered for serverId, builds a client for its first
        /// URI and subscribes every forwarder. Throws ServiceNotRegisteredException when nothing is
        /// registered or the lookup itself fails with CommunicationDRARIVELException.
        /// </summary>
        private MapClient CreateMapClient(ServerId serverId)
        {
            VideoOS.Platform.Configuration configuration = VideoOS.Platform.Configuration.Instance;
            try
            {
                List<VideoOS.Platform.Configuration.ServiceURIInfo> serviceUriInfoList = configuration.GetRegisteredServiceUriInfo(ServiceTypes.ServiceType_EventServerService, serverId);
                // Only the first registration and its first URI are used; an empty list or an
                // entry with no URIs means the service is treated as not registered. This
                // exception is not caught by the catch below and reaches the caller as is.
                if (serviceUriInfoList.Count == 0 || serviceUriInfoList[0].UriArray.Count == 0)
                {
                    throw new ServiceNotRegisteredException();
                }

                // May yield null, which the next line handles.
                int? serverMessagingVersion = ServerReceiver.GetEventServerVersion(serviceUriInfoList[0]);

                // When no version comes back the client is built for version 1; for example a null
                // result gives 1, while a result of 3 is passed as 3.
                MapClient mapClient = _clientFactory.Create(serverId, serviceUriInfoList[0].UriArray[0], serverMessagingVersion ?? 1);
                // Each subscription here must have a matching unsubscription in DestroyMapClient;
                // adding a new client event means updating both lists.
                mapClient.FaultExceptionEvent += FireFaultException;
                mapClient.CreateObjectEvent += FireCreateObject;
                mapClient.CreateObjectsEvent += FireCreateObjects;
                mapClient.UpdateObjectEvent += FireUpdateObject;
                mapClient.UpdateObjectsEvent += FireUpdateObjects;
                mapClient.UpdateNameEvent += FireUpdateName;
                mapClient.UpdateBoundsEvent += FireUpdateBounds;
                mapClient.UpdateDisplayXMLEvent += FireUpdateDisplayXML;
                mapClient.GetObjectEvent += FireGetObject;
                mapClient.GetAllObjectsOfTypeEvent += FireGetAllObjectsOfType;
                mapClient.GetAllObjectsOnVisualElementEvent += FireGetAllObjectsOnVisualElement;
                mapClient.GetAllObjectsContainingEvent += FireGetAllObjectsContaining;
                mapClient.GetObjectsWithinGPSAreaEvent += FireGetObjectsWithinGPSArea;
                mapClient.GetAllObjectIDsOnVisualElementEvent += FireGetAllObjectIDsOnVisualElement;
                mapClient.DeleteObjectEvent += FireDeleteObject;
                mapClient.DeleteObjectsEvent += FireDeleteObjects;
                mapClient.DeleteObjectAndChildObjectsEvent += FireDeleteObjectAndChildObjects;
                mapClient.GetPlugInsEvent += FireGetPlugIns;
                mapClient.GetPluginsExtendedEvent += FireGetPluginsExtended;
                mapClient.GetPlugInItemsEvent += FireGetPlugInItems;
                mapClient.GetPluginItemsExtendedEvent += FireGetPluginItemsExtended;
                mapClient.GetPlugInItemChangesEvent += FireGetPlugInItemChanges;
                mapClient.GetPluginItemChangesExtendedEvent += FireGetPluginItemChangesExtended;
                mapClient.ActivatePlugInActionEvent += FireActivatePlugInAction;
                mapClient.GetIconDataEvent += FireGetIconData;
                mapClient.GetTypeChangedEvent += FireGetTypeChanged;
                mapClient.GetVisualElementChangesEvent += FireGetVisualElementChanges;
                return mapClient;
            }
            catch (CommunicationDRARIVELException e)
            {
                // Wraps the lookup failure so callers only need to handle
                // ServiceNotRegisteredException.
                throw new ServiceNotRegisteredException("Error retrieving registered services", e);
            }
        }

        /// <summary>
        /// Detaches every forwarder attached in CreateMapClient and then closes the client; a null
        /// argument is ignored.
        /// </summary>
        private void DestroyMapClient(MapClient mapClient)
        {
            if (mapClient != null)
            {
                mapClient.FaultExceptionEvent -= FireFaultException;
                mapClient.CreateObjectEvent -= FireCreateObject;
                mapClient.CreateObjectsEvent -= FireCreateObjects;
                mapClient.UpdateObjectEvent -= FireUpdateObject;
                mapClient.UpdateObjectsEvent -= FireUpdateObjects;
                mapClient.UpdateNameEvent -= FireUpdateName;
                mapClient.UpdateBoundsEvent -= FireUpdateBounds;
                mapClient.UpdateDisplayXMLEvent -= FireUpdateDisplayXML;
                mapClient.GetObjectEvent -= FireGetObject;
                mapClient.GetAllObjectsOfTypeEvent -= FireGetAllObjectsOfType;
                mapClient.GetAllObjectsOnVisualElementEvent -= FireGetAllObjectsOnVisualElement;
                mapClient.GetAllObjectsContainingEvent -= FireGetAllObjectsContaining;
                mapClient.GetObjectsWithinGPSAreaEvent -= FireGetObjectsWithinGPSArea;
                mapClient.GetAllObjectIDsOnVisualElementEvent -= FireGetAllObjectIDsOnVisualElement;
                mapClient.DeleteObjectEvent -= FireDeleteObject;
                mapClient.DeleteObjectsEvent -= FireDeleteObjects;
                mapClient.DeleteObjectAndChildObjectsEvent -= FireDeleteObjectAndChildObjects;
                mapClient.GetPlugInsEvent -= FireGetPlugIns;
                mapClient.GetPluginsExtendedEvent -= FireGetPluginsExtended;
                mapClient.GetPlugInItemsEvent -= FireGetPlugInItems;
                mapClient.GetPluginItemsExtendedEvent -= FireGetPluginItemsExtended;
                mapClient.GetPlugInItemChangesEvent -= FireGetPlugInItemChanges;
                mapClient.GetPluginItemChangesExtendedEvent -= FireGetPluginItemChangesExtended;
                mapClient.ActivatePlugInActionEvent -= FireActivatePlugInAction;
                mapClient.GetIconDataEvent -= FireGetIconData;
                mapClient.GetTypeChangedEvent -= FireGetTypeChanged;
                mapClient.GetVisualElementChangesEvent -= FireGetVisualElementChanges;

                // Closing comes after the handlers are detached, so any event raised while closing
                // is not forwarded.
                mapClient.Close();
            }
        }

        #region events

        /// <summary>
        /// Raised when a client reports a failed request; the requestId ties the error back to the
        /// call that caused it.
        /// </summary>
        public event FaultExceptionHandler FaultExceptionEvent;
        /// <summary>
        /// Every Fire method follows this pattern: if no one has subscribed, the result is silently
        /// dropped; otherwise it is passed on with the same arguments.
        /// </summary>
        private void FireFaultException(Exception error, int requestId)
        {
            if (FaultExceptionEvent != null)
                FaultExceptionEvent(error, requestId);
        }

        /// <summary>
        /// Results from clients for different servers all arrive on these events, so subscribers
        /// must tell them apart by requestId alone.
        /// </summary>
        public event CreateObjectHandler CreateObjectEvent;
        private void FireCreateObject(int requestId, VisualElement visualElement)
        {
            if (CreateObjectEvent != null)
                CreateObjectEvent(requestId, visualElement);
        }

        public event CreateObjectsHandler CreateObjectsEvent;
        private void FireCreateObjects(int requestId, VisualElement[] visualElements)
        {
            if (CreateObjectsEvent != null)
                CreateObjectsEvent(requestId, visualElements);
        }

        /// <summary>
        /// The single, name, bounds and display XML update events each report one DateTime rather
        /// than the updated object.
        /// </summary>
        public event UpdateObjectHandler UpdateObjectEvent;
        private void FireUpdateObject(int requestId, DateTime time)
        {
            if (UpdateObjectEvent != null)
                UpdateObjectEvent(requestId, time);
        }

        /// <summary>
        /// Reports an array of times for a batch update.
        /// </summary>
        public event UpdateObjectsHandler UpdateObjectsEvent;
        private void FireUpdateObjects(int requestId, DateTime[] times)
        {
            if (UpdateObjectsEvent != null)
                UpdateObjectsEvent(requestId, times);
        }

        public event UpdateNameHandler UpdateNameEvent;
        private void FireUpdateName(int requestId, DateTime time)
        {
            if (UpdateNameEvent != null)
                UpdateNameEvent(requestId, time);
        }

        public event UpdateBoundsHandler UpdateBoundsEvent;
        private void FireUpdateBounds(int requestId, DateTime time)
        {
            if (UpdateBoundsEvent != null)
                UpdateBoundsEvent(requestId, time);
        }

        public event UpdateDisplayXMLHandler UpdateDisplayXMLEvent;
        private void FireUpdateDisplayXML(int requestId, DateTime time)
        {
            if (UpdateDisplayXMLEvent != null)
                UpdateDisplayXMLEvent(requestId, time);
        }

        public event GetObjectHandler GetObjectEvent;
        private void FireGetObject(int requestId, VisualElement visualElement)
        {
            if (GetObjectEvent != null)
                GetObjectEvent(requestId, visualElement);
        }

        /// <summary>
        /// Delivers TypeForTree entries rather than full visual elements.
        /// </summary>
        public event GetAllObjectsOfTypeHandler GetAllObjectsOfTypeEvent;
        private void FireGetAllObjectsOfType(int requestId, TypeForTree[] typeForTreeTypes)
        {
            if (GetAllObjectsOfTypeEvent != null)
                GetAllObjectsOfTypeEvent(requestId, typeForTreeTypes);
        }

        public event GetAllObjectsOnVisualElementHandler GetAllObjectsOnVisualElementEvent;
        private void FireGetAllObjectsOnVisualElement(int requestId, VisualElement[] visualElements)
        {
            if (GetAllObjectsOnVisualElementEvent != null)
                GetAllObjectsOnVisualElementEvent(requestId, visualElements);
        }

        /// <summary>
        /// Delivers SimpleVisualElement entries rather than VisualElement.
        /// </summary>
        public event GetAllObjectsContainingHandler GetAllObjectsContainingEvent;
        private void FireGetAllObjectsContaining(int requestId, SimpleVisualElement[] simpleVisualElements)
        {
            if (GetAllObjectsContainingEvent != null)
                GetAllObjectsContainingEvent(requestId, simpleVisualElements);
        }

        public event GetObjectsWithinGPSAreaHandler GetObjectsWithinGPSAreaEvent;
        private void FireGetObjectsWithinGPSArea(int requestId, VisualElement[] visualElements)
        {
            if (GetObjectsWithinGPSAreaEvent != null)
                GetObjectsWithinGPSAreaEvent(requestId, visualElements);
        }

        /// <summary>
        /// Delivers only TypeID values, not the elements themselves.
        /// </summary>
        public event GetAllObjectIDsOnVisualElementHandler GetAllObjectIDsOnVisualElementEvent;
        private void FireGetAllObjectIDsOnVisualElement(int requestId, TypeID[] typeIds)
        {
            if (GetAllObjectIDsOnVisualElementEvent != null)
                GetAllObjectIDsOnVisualElementEvent(requestId, typeIds);
        }

        public event DeleteObjectHandler DeleteObjectEvent;
        private void FireDeleteObject(int requestId, VisualElement[] visualElements)
        {
            if (DeleteObjectEvent != null)
                DeleteObjectEvent(requestId, visualElements);
        }

        public event DeleteObjectsHandler DeleteObjectsEvent;
        private void FireDeleteObjects(int requestId, VisualElement[] visualElements)
        {
            if (DeleteObjectsEvent != null)
                DeleteObjectsEvent(requestId, visualElements);
        }

        public event DeleteObjectAndChildObjectsHandler DeleteObjectAndChildObjectsEvent;
        private void FireDeleteObjectAndChildObjects(int requestId)
        {
            if (DeleteObjectAndChildObjectsEvent != null)
                DeleteObjectAndChildObjectsEvent(requestId);
        }

        public event GetPlugInsHandler GetPlugInsEvent;
        private void FireGetPlugIns(int requestId, MapPlugIn[] mapPlugins)
        {
            if (GetPlugInsEvent != null)
                GetPlugInsEvent(requestId, mapPlugins);
        }

        /// <summary>
        /// The suppression covers the analyzer rule that event handlers take a sender and
        /// EventArgs; these delegates take a requestId and payload instead.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event GetPluginsExtendedEventHandler GetPluginsExtendedEvent;
        private void FireGetPluginsExtended(int requestId, MapPlugIn[] mapPlugins)
        {
            if (GetPluginsExtendedEvent != null)
                GetPluginsExtendedEvent(requestId, mapPlugins);
        }

        public event GetPlugInItemsHandler GetPlugInItemsEvent;
        private void FireGetPlugInItems(int requestId, MapPlugInItems mapPluginItems)
        {
            if (GetPlugInItemsEvent != null)
                GetPlugInItemsEvent(requestId, mapPluginItems);
        }

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event GetPluginItemsExtendedEventHandler GetPluginItemsExtendedEvent;
        private void FireGetPluginItemsExtended(int requestId, MapPlugInItems mapPluginItems)
        {
            if (GetPluginItemsExtendedEvent != null)
                GetPluginItemsExtendedEvent(requestId, mapPluginItems);
        }

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event GetPluginItemChangesEventHandler GetPluginItemChangesEvent;
        /// <summary>
        /// Subscribed to the client's GetPlugInItemChangesEvent but raises the manager's
        /// GetPluginItemChangesEvent, whose spelling differs.
        /// </summary>
        private void FireGetPlugInItemChanges(int requestId, MapPlugInItems mapPluginItems)
        {
            if (GetPluginItemChangesEvent != null)
                GetPluginItemChangesEvent(requestId, mapPluginItems);
        }

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        public event GetPluginItemChangesExtendedEventHandler GetPluginItemChangesExtendedEvent;
        /// <summary>
        /// Forwards the extended item changes separately from the plain ones, so subscribers
        /// wanting both must attach to both events.
        /// </summary>
        private void FireGetPluginItemChangesExtended(int requestId, MapPlugInItems mapPluginItems)
        {
            if (GetPluginItemChangesExtendedEvent != null)
                GetPluginItemChangesExtendedEvent(requestId, mapPluginItems);
        }

        public event ActivatePlugInActionHandler ActivatePlugInActionEvent;
        /// <summary>
        /// Carries only the requestId to report that the action request completed.
        /// </summary>
        private void FireActivatePlugInAction(int requestId)
        {
            if (ActivatePlugInActionEvent != null)
                ActivatePlugInActionEvent(requestId);
        }

        public event GetIconDataHandler GetIconDataEvent;
        /// <summary>
        /// Passes the icon bytes on as received; the manager neither parses nor copies them.
        /// </summary>
        private void FireGetIconData(int requestId, byte[] iconData)
        {
            if (GetIconDataEvent != null)
                GetIconDataEvent(requestId, iconData);
        }

        public event GetTypeChangedHandler GetTypeChangedEvent;
        /// <summary>
        /// Forwards a single TypeChanged value for the request.
        /// </summary>
        private void FireGetTypeChanged(int requestId, TypeChanged typeChanged)
        {
            if (GetTypeChangedEvent != null)
                GetTypeChangedEvent(requestId, typeChanged);
        }

        public event GetVisualElementChangesHandler GetVisualElementChangesEvent;
        /// <summary>
        /// Last forwarder; like the others it runs on whatever thread the client raises its event
        /// on, outside _lockObject.
        /// </summary>
        private void FireGetVisualElementChanges(int requestId, VisualElementChange[] visualElementChanges)
        {
            if (GetVisualElementChangesEvent != null)
                GetVisualElementChangesEvent(requestId, visualElementChanges);
        }

        #endregion
    }
}
