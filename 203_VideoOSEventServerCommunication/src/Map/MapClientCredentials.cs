/*
 * Implements the map client for logins that use Windows credentials. It builds a WCF proxy for the
 * event server's credentials map endpoint, gives it the network credential cached for the server,
 * and forwards each map operation to that proxy through the base class's Retry helper. The base
 * can drop the proxy through CloseClient or rebuild it through RecreateClient, and both act on the
 * single _client field that every operation reads. CreateClient must have run before any
 * operation, and the constructor makes sure it has.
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
    public class MapClientCredentials : MapClient
    {
        /// <summary>
        /// The one proxy instance. CreateClient replaces it and CloseClient sets it to null. Each
        /// operation's lambda reads this field when it runs rather than holding a copy, so a
        /// rebuilt proxy is picked up without further changes.
        /// </summary>
        private MapCommandCredentialsClient _client;

        public MapClientCredentials(ServerId serverId, string eventServerAddress, int eventServerVersion):
            base(serverId, eventServerAddress, eventServerVersion, new Uri(new Uri(eventServerAddress), "Central/MapServiceCredentials").AbsoluteUri)
        {
            // The proxy is built at once, so a server with no cached login settings makes the
            // constructor throw LoginSettingsNotFoundException.
            CreateClient();
        }

        /// <summary>
        /// Rebuilding follows the same path as construction, so a recreated proxy gets the same
        /// binding, SPN identity, credential and behaviors as the first one.
        /// </summary>
        protected override void RecreateClient()
        {
            CreateClient();
        }

        private void CreateClient()
        {
            Binding binding = BindingFactory.CreateWSHttpBindingCredentials();
            // The address comes from the inherited _uri. The SPN identity is what Windows
            // authentication checks the service against.
            _client = new MapCommandCredentialsClient(binding, new System.ServiceModel.EndpointAddress(new System.Uri(_uri), EndpointIdentity.CreateSpnIdentity("CentralServerMapCommandCredentials")));
            LoginSettings settings = LoginSettingsCache.GetLoginSettings(ServerId);
            if (settings == null)
                throw new LoginSettingsNotFoundException(ServerId);

            // Credentials have to be on the proxy before its channel opens, so they are set here,
            // once for each proxy, and not for each call.
            _client.ClientCredentials.Windows.ClientCredential = settings.NetworkCredential;

            // Both base helpers are applied before the proxy is used, so its first request already
            // has them. Because they are applied here and not in the constructor, rebuilt proxies
            // get them too.
            AddClientSessionIdHeaderBehavior(_client);
            EnsureLargeObjectGraphsAllowed(_client);

        }

        protected override void CloseClient()
        {
            // The proxy is handed to the base's ShutdownClient and then the field is cleared, so
            // State reports Closed until CreateClient runs again.
            ShutdownClient(_client);
            _client = null;
        }

        public override CommunicationState State
        {
            get 
            {
                // A cleared proxy is reported as Closed instead of being dereferenced, so State
                // can be read at any time after CloseClient.
                if (_client == null)
                    return CommunicationState.Closed;
                return _client.State;
            }
        }

        public override VisualElement CreateObject(VisualElement visualElement)
        {
            // Retry receives a lambda, not a result, so the call itself runs inside Retry. The
            // lambda reads _client each time it runs, so any run after RecreateClient goes to the
            // new proxy.
            return Retry<VisualElement>(() => { 
                return _client.CreateObject(visualElement); 
            });
        }

        public override VisualElement[] CreateObjects(VisualElement[] visualElements)
        {
            return Retry<VisualElement[]>(() => { 
                return _client.CreateObjects(visualElements); 
            });
        }

        public override DateTime UpdateObject(VisualElement visualElement, bool force)
        {
            return Retry<DateTime>(() => { 
                return _client.UpdateObject(visualElement, force); 
            });
        }

        public override DateTime[] UpdateObjects(VisualElement[] visualElements, bool force)
        {
            return Retry<DateTime[]>(() => { 
                return _client.UpdateObjects(visualElements, force); 
            });
        }

        public override DateTime UpdateName(string id, string visualOwnerId, string name, DateTime timestamp, bool force)
        {
            return Retry<DateTime>(() => { 
                return _client.UpdateName(id, visualOwnerId, name, timestamp, force); 
            });
        }

        public override DateTime UpdateBounds(string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force)
        {
            return Retry<DateTime>(() => { 
                return _client.UpdateBounds(id, visualOwnerId, bounds, timestamp, force); 
            });
        }

        public override DateTime UpdateDisplayXML(string id, string visualOwnerId, string displayXML, DateTime timestamp, bool force)
        {
            return Retry<DateTime>(() => { 
                return _client.UpdateDisplayXML(id, visualOwnerId, displayXML, timestamp, force); 
            });
        }

        public override VisualElement GetObject(string id, string visualOwnerId)
        {
            return Retry<VisualElement>(() => { 
                return _client.GetObject(id, visualOwnerId); 
            });
        }

        public override TypeForTree[] GetAllObjectsOfType(Guid type, Guid relationType, string id, int maxLevels, bool includeRoot)
        {
            return Retry<TypeForTree[]>(() => { 
                return _client.GetAllObjectsOfType(type, relationType, id, maxLevels, includeRoot); 
            });
        }

        public override VisualElement[] GetAllObjectsOnVisualElement(string id)
        {
            return Retry<VisualElement[]>(() => { return _client.GetAllObjectsOnVisualElement(id); });
        }

        public override SimpleVisualElement[] GetAllObjectsContaining(Guid type, string[] ids)
        {
            return Retry<SimpleVisualElement[]>(() => { return _client.GetAllObjectsContaining(type, ids); });
        }

        public override VisualElement[] GetObjectsWithinGPSArea(Bounds area)
        {
            return Retry<VisualElement[]>(() => { return _client.GetObjectsWithinGPSArea(area); });
        }

        public override TypeID[] GetAllObjectIDsOnVisualElement(string id)
        {
            return Retry<TypeID[]>(() => { return _client.GetAllObjectIDsOnVisualElement(id); });
        }

        public override VisualElement[] DeleteObject(VisualElement visualElement)
        {
            return Retry<VisualElement[]>(() => { return _client.DeleteObject(visualElement); });
        }

        public override VisualElement[] DeleteObjects(VisualElement[] elementsToDelete)
        {
            return Retry<VisualElement[]>(() => { return _client.DeleteObjects(elementsToDelete); });
        }

        public override void DeleteObjectAndChildObjects(string id, string visualOwnerId, bool recursive)
        {
            // Operations that return nothing use the non-generic Retry overload. Operations that
            // return something use Retry<T> with the result type.
            Retry(() => { 
                _client.DeleteObjectAndChildObjects(id, visualOwnerId, recursive); 
            });
        }

        public override MapPlugIn[] GetPlugIns()
        {
            return Retry<MapPlugIn[]>(() => { return _client.GetPlugIns(); } );
        }

        public override MapPlugIn[] GetPluginsExtended(Guid[] kinds, string language)
        {
            // kinds and language are passed unchanged to the proxy's GetPlugInsExtended, whose
            // casing differs from this method's name. No filtering or defaulting happens on this
            // side.
            return Retry<MapPlugIn[]>(() => { return _client.GetPlugInsExtended(kinds, language); });
        }

        public override MapPlugInItems GetPlugInItems()
        {
            return Retry<MapPlugInItems>(() => { return _client.GetPlugInItems(); });
        }

        public override MapPlugInItems GetPluginItemsExtended(Guid[] kinds, string language)
        {
            return Retry<MapPlugInItems>(() => { return _client.GetPlugInItemsExtended(kinds, language); });
        }

        public override MapPlugInItems GetPlugInItemChanges(DateTime timestamp, int timeout)
        {
            // timestamp and timeout go to the server exactly as given. No default, unit conversion
            // or range check is applied here.
            return Retry<MapPlugInItems>(() => { return _client.GetPlugInItemChanges(timestamp, timeout); });
        }

        public override MapPlugInItems GetPluginItemChangesExtended(DateTime timestamp, int timeout, Guid[] kinds, string language)
        {
            return Retry<MapPlugInItems>(() => { return _client.GetPlugInItemChangesExtended(timestamp, timeout, kinds, language); });
        }

        public override void ActivatePlugInAction(Guid typeId, string itemId, string actionId)
        {
            Retry(() => { 
                _client.ActivatePlugInAction(typeId, itemId, actionId); 
            });
        }

        public override byte[] GetIconData(Guid type, Guid iconId)
        {
            return Retry<byte[]>(() => { return _client.GetIconData(type, iconId); });
        }

        public override TypeChanged GetTypeChanged(Guid[] types, DateTime timestamp, int timeout)
        {
            return Retry<TypeChanged>(() => { return _client.GetTypeChanged(types, timestamp, timeout); });
        }

        public override VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp, int timeout)
        {
            // All five arguments are forwarded in the proxy's parameter order. The two leading
            // booleans are next to each other, so a swap at a call site would compile without any
            // warning.
            return Retry<VisualElementChange[]>(() => { return _client.GetVisualElementChanges(includeSubElementChanges, ignoreCleanup, id, timestamp, timeout);});
        }
    }
}
