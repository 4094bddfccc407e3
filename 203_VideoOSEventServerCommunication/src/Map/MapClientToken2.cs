/*
 * Forwards map operations (create, update, read and delete visual elements, plus plug-in, icon and
 * change polling) to an event server's token endpoint through a WCF proxy. Each public method
 * wraps one proxy call in the base Retry, and the lambda fetches the current login token from the
 * login settings cache and passes it as the first argument. The `_client` field is the shared
 * state: CreateClient replaces it, CloseClient sets it to null, and State reports on it. The
 * constructor calls CreateClient, so a proxy exists before any operation runs.
 */
using System;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.EventServer.Communication.Map
{
    /// <summary>
    /// Map client that signs its calls with the login token from the cached login settings (XPE
    /// servers and basic users), over the token endpoint. Every call goes through the base Retry.
    /// </summary>
    public class MapClientToken2 : MapClient
    {
        /// <summary>
        /// The single proxy all operations share. Lambdas read this field on each attempt instead
        /// of capturing a copy, and it is null between CloseClient and the next CreateClient.
        /// </summary>
        private MapCommandToken2Client _client;

        public MapClientToken2(ServerId serverId, string eventServerAddress, int eventServerVersion):
            base(serverId, eventServerAddress, eventServerVersion, new Uri(new Uri(eventServerAddress), "Central/MapServiceToken2").AbsoluteUri)
        {
            // The base constructor has already run at this point, so `_uri` and ServerId are
            // available to CreateClient and GetToken.
            CreateClient();
        }

        /// <summary>
        /// Called by the base class to get a fresh proxy. It builds the proxy the same way the
        /// constructor does.
        /// </summary>
        protected override void RecreateClient()
        {
            CreateClient();
        }

        private void CreateClient()
        {
            // A token basic HTTP binding is used because the token travels as an ordinary call
            // argument, not as a transport credential.
            Binding binding = BindingFactory.CreateBasicHttpBindingToken();
            // The proxy targets `_uri`, the endpoint URI that was handed to the base constructor.
            _client = new MapCommandToken2Client(binding, new System.ServiceModel.EndpointAddress(new System.Uri(_uri)));
            // The session-id header behaviour and the large object graph setting are applied right
            // after construction, while the proxy is still unopened.
            AddClientSessionIdHeaderBehavior(_client);
            EnsureLargeObjectGraphsAllowed(_client);
        }

        /// <summary>
        /// Reads the login token for this server on every call, so a renewed token is picked up
        /// without rebuilding the client.
        /// </summary>
        private string GetToken()
        {
            // The lookup is keyed by ServerId, so each map client only ever sends the token
            // belonging to its own server.
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(ServerId);
            // If no settings are cached, this throws instead of sending a null token; the
            // exception is raised inside the Retry lambda of whichever operation asked.
            if (settings == null)
                throw new LoginSettingsNotFoundException(ServerId);
            return settings.Token;
        }

        protected override void CloseClient()
        {
            // The proxy is shut down before the reference is dropped, so the channel is not left
            // open.
            ShutdownClient(_client);
            // Clearing _client makes State report Closed until the proxy is recreated.
            _client = null;
        }

        public override CommunicationState State
        {
            get 
            {
                // A null proxy reports Closed rather than throwing.
                if (_client == null)
                    return CommunicationState.Closed;
                // Otherwise it passes through the proxy's own WCF state, such as Opened or
                // Faulted.
                return _client.State;
            }
        }

        public override VisualElement CreateObject(VisualElement visualElement)
        {
            // Reads _client inside the lambda, so any retry after the proxy is recreated uses the
            // new proxy.
            return Retry<VisualElement>(() => { 
                return _client.CreateObject(GetToken(), visualElement); 
            });
        }

        public override VisualElement[] CreateObjects(VisualElement[] visualElements)
        {
            return Retry<VisualElement[]>(() => { 
                // The whole array is sent in one call, and the result comes back as one array.
                return _client.CreateObjects(GetToken(), visualElements); 
            });
        }

        public override DateTime UpdateObject(VisualElement visualElement, bool force)
        {
            return Retry<DateTime>(() => { 
                // force is passed straight through; any conflict handling it controls happens on
                // the server.
                return _client.UpdateObject(GetToken(), visualElement, force); 
            });
        }

        public override DateTime[] UpdateObjects(VisualElement[] visualElements, bool force)
        {
            return Retry<DateTime[]>(() => { 
                return _client.UpdateObjects(GetToken(), visualElements, force); 
            });
        }

        public override DateTime UpdateName(string id, string visualOwnerId, string name, DateTime timestamp, bool force)
        {
            return Retry<DateTime>(() => { 
                // The timestamp is passed unchanged along with force; this class does not compare
                // or adjust it.
                return _client.UpdateName(GetToken(), id, visualOwnerId, name, timestamp, force); 
            });
        }

        public override DateTime UpdateBounds(string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force)
        {
            return Retry<DateTime>(() => { 
                return _client.UpdateBounds(GetToken(), id, visualOwnerId, bounds, timestamp, force); 
            });
        }

        public override DateTime UpdateDisplayXML(string id, string visualOwnerId, string displayXML, DateTime timestamp, bool force)
        {
            return Retry<DateTime>(() => { 
                return _client.UpdateDisplayXML(GetToken(), id, visualOwnerId, displayXML, timestamp, force); 
            });
        }

        public override VisualElement GetObject(string id, string visualOwnerId)
        {
            return Retry<VisualElement>(() => { 
                return _client.GetObject(GetToken(), id, visualOwnerId); 
            });
        }

        public override TypeForTree[] GetAllObjectsOfType(Guid type, Guid relationType, string id, int maxLevels, bool includeRoot)
        {
            return Retry<TypeForTree[]>(() => { 
                // maxLevels and includeRoot go through unchanged; this class does no tree walking
                // or trimming.
                return _client.GetAllObjectsOfType(GetToken(), type, relationType, id, maxLevels, includeRoot); 
            });
        }

        public override VisualElement[] GetAllObjectsOnVisualElement(string id)
        {
            return Retry<VisualElement[]>(() => { return _client.GetAllObjectsOnVisualElement(GetToken(), id); });
        }

        public override SimpleVisualElement[] GetAllObjectsContaining(Guid type, string[] ids)
        {
            return Retry<SimpleVisualElement[]>(() => { return _client.GetAllObjectsContaining(GetToken(), type, ids); });
        }

        public override VisualElement[] GetObjectsWithinGPSArea(Bounds area)
        {
            // area is sent as the Bounds value the caller supplied, with no conversion here.
            return Retry<VisualElement[]>(() => { return _client.GetObjectsWithinGPSArea(GetToken(), area); });
        }

        public override TypeID[] GetAllObjectIDsOnVisualElement(string id)
        {
            return Retry<TypeID[]>(() => { return _client.GetAllObjectIDsOnVisualElement(GetToken(), id); });
        }

        public override VisualElement[] DeleteObject(VisualElement visualElement)
        {
            // The server returns an array even for a single element; it is returned to the caller
            // unchanged.
            return Retry<VisualElement[]>(() => { return _client.DeleteObject(GetToken(), visualElement); });
        }

        public override VisualElement[] DeleteObjects(VisualElement[] elementsToDelete)
        {
            return Retry<VisualElement[]>(() => { return _client.DeleteObjects(GetToken(), elementsToDelete); });
        }

        public override void DeleteObjectAndChildObjects(string id, string visualOwnerId, bool recursive)
        {
            // Same pattern with the overload that returns no value.
            Retry(() => { 
                _client.DeleteObjectAndChildObjects(GetToken(), id, visualOwnerId, recursive); 
            });
        }

        public override MapPlugIn[] GetPlugIns()
        {
            return Retry<MapPlugIn[]>(() => { return _client.GetPlugIns(GetToken()); } );
        }

        public override MapPlugIn[] GetPluginsExtended(Guid[] kinds, string language)
        {
            // kinds and language are forwarded as-is to the GetPlugInsExtended call on the proxy.
            return Retry<MapPlugIn[]>(() => { return _client.GetPlugInsExtended(GetToken(), kinds, language); });
        }

        public override MapPlugInItems GetPlugInItems()
        {
            return Retry<MapPlugInItems>(() => { return _client.GetPlugInItems(GetToken()); });
        }

        public override MapPlugInItems GetPluginItemsExtended(Guid[] kinds, string language)
        {
            return Retry<MapPlugInItems>(() => { return _client.GetPlugInItemsExtended(GetToken(), kinds, language); });
        }

        public override MapPlugInItems GetPlugInItemChanges(DateTime timestamp, int timeout)
        {
            // timestamp and timeout are forwarded untouched; this method does no waiting or
            // polling of its own and returns after a single server reply.
            return Retry<MapPlugInItems>(() => { return _client.GetPlugInItemChanges(GetToken(), timestamp, timeout); });
        }

        public override MapPlugInItems GetPluginItemChangesExtended(DateTime timestamp, int timeout, Guid[] kinds, string language)
        {
            return Retry<MapPlugInItems>(() => { return _client.GetPlugInItemChangesExtended(GetToken(), timestamp, timeout, kinds, language); });
        }

        public override void ActivatePlugInAction(Guid typeId, string itemId, string actionId)
        {
            Retry(() => { 
                // No value is returned, so this uses the same void Retry overload as
                // DeleteObjectAndChildObjects.
                _client.ActivatePlugInAction(GetToken(), typeId, itemId, actionId); 
            });
        }

        public override byte[] GetIconData(Guid type, Guid iconId)
        {
            // The icon bytes are returned exactly as received, with no decoding.
            return Retry<byte[]>(() => { return _client.GetIconData(GetToken(), type, iconId); });
        }

        public override TypeChanged GetTypeChanged(Guid[] types, DateTime timestamp, int timeout)
        {
            // types is sent as one array, so a single call covers every requested type.
            return Retry<TypeChanged>(() => { return _client.GetTypeChanged(GetToken(), types, timestamp, timeout); });
        }

        public override VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp, int timeout)
        {
            // The token goes first, then the flags, id, timestamp and timeout in the same order as
            // this method's own parameters.
            return Retry<VisualElementChange[]>(() => { return _client.GetVisualElementChanges(GetToken(), includeSubElementChanges, ignoreCleanup, id, timestamp, timeout);});
        }
    }
}
