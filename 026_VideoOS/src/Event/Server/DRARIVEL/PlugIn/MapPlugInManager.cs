/*
 * Loads the installed plug-in definitions, keeps those with a background plug-in that targets the
 * service environment, and wraps each kept definition in a map plug-in event handler keyed by its
 * id. Map queries then route a plug-in type id to the first handler that lists it, for plug-in
 * lists, items, change sets, icons, actions and status. InitializePlugins must run before Start,
 * and Close undoes both and empties the registries. A ReaderWriterLock guards the handler
 * registry: queries take the reader lock and Close takes the writer lock. A second registry of
 * item ids, fed by the handlers' item events and guarded by its own monitor, rejects an item id
 * that another plug-in has already reported. Access-control items are filtered by per-unit read
 * permission for non-administrators and then re-parented and emitted in tree order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.EventServer.Messages.SoapApi;
using VideoOS.EventServer.DRARIVEL.Plugin;
using VideoOS.EventServer.DRARIVEL.Plugin.Data;
using VideoOS.EventServer.DRARIVEL.PlugIn.Interfaces;
using VideoOS.EventServer.Shared.Map;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Util;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.Event.Server.DRARIVEL.Plugins;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.DRARIVEL;
using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
using VideoOS.EventServer.AccessControl;
using VideoOS.Event.Server.DRARIVEL.Environment;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.DRARIVEL.Plugins;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    internal class MapPlugInManager : IMapPlugInManager, IMapPlugInProviderInternal
    {

        /// <summary>
        /// Passed to every MapPlugInEventHandler it creates, and injected into the access-control
        /// plug-in definition once the environment reports it has started.
        /// </summary>
        private readonly IPermissionManager _permissionManager;
        /// <summary>
        /// Registered handlers keyed by their ESPluginDefinition id. Queries read it under the
        /// reader lock, and Close clears it under the writer lock.
        /// </summary>
        private readonly Dictionary<Guid, IMapPlugInEventHandlerInternal> _mapPlugInEventHandlers;
        /// <summary>
        /// Item id to the handler that reported it, used only to detect the same item id coming
        /// from two handlers. Access goes through lock on this dictionary itself, not through
        /// _eventHandlerLock.
        /// </summary>
        private readonly Dictionary<string, IMapPlugInEventHandler> _mapPlugInItems;
        /// <summary>
        /// A thread that already holds the reader lock may acquire it again. GetIcon,
        /// ActivateAction and the other lookups rely on this when they call
        /// FindCorrectTypeEventHandler, which takes the reader lock a second time. Each acquire is
        /// paired with its own release.
        /// </summary>
        private readonly ReaderWriterLock _eventHandlerLock;
        private readonly IPluginsEventTypesBuilder _pluginsEventTypesBuilder;
        private readonly IPluginServerRepository _pluginRepository;
        private readonly IAccessControlSecurityHandler _accessControlSecurityHandler;

        /// <summary>
        /// Assigned only in InitializePlugins. Start uses it without a null check, so Start must
        /// come after InitializePlugins. Close checks it for null and skips environment teardown
        /// when it was never set.
        /// </summary>
        private ESEnvironmentManager _esEnvironmentManager;
        /// <summary>
        /// Used when the requested language is empty or has no resource set. It is also the culture
        /// used to build the Others item that GetIcon compares against.
        /// </summary>
        private const string FallbackCultureString = "en-US";
        /// <summary>
        /// Its started and stopped events are subscribed in Start and unsubscribed in Close.
        /// </summary>
        private readonly IDrarivelStatusEventReceiver _drarivelStatusEventReceiver;

        /// <summary>
        /// Initialized with an empty delegate so the event is never null while nothing is
        /// subscribed.
        /// </summary>
        public event EventHandler MapPluginManagerStartedEvent = (sender, args) => { };
        public event EventHandler MapPluginManagerStoppedEvent = (sender, args) => { };

        /// <summary>
        /// Three dependencies are null-checked. The access-control security handler and the status
        /// receiver are stored as given: Start dereferences the receiver, and user-specific
        /// access-control filtering dereferences the security handler.
        /// </summary>
        public MapPlugInManager(
            IPermissionManager permissionManager,
            IAccessControlSecurityHandler accessControlSecurityHandler,
            IPluginsEventTypesBuilder pluginsEventTypesBuilder,
            IPluginServerRepository esPluginRepository,
            IDrarivelStatusEventReceiver drarivelStatusEventReceiver)
        {
            _permissionManager = permissionManager ?? throw new ArgumentNullException(nameof(permissionManager));
            _mapPlugInEventHandlers = new Dictionary<Guid, IMapPlugInEventHandlerInternal>();
            _mapPlugInItems = new Dictionary<string, IMapPlugInEventHandler>();
            _eventHandlerLock = new ReaderWriterLock();
            _pluginsEventTypesBuilder = pluginsEventTypesBuilder ?? throw new ArgumentNullException(nameof(pluginsEventTypesBuilder));
            _pluginRepository = esPluginRepository ?? throw new ArgumentNullException(nameof(esPluginRepository));
            _accessControlSecurityHandler = accessControlSecurityHandler;
            _drarivelStatusEventReceiver = drarivelStatusEventReceiver;
        }

        /// <summary>
        /// Steps run in a fixed order: store the environment manager, install the access-control
        /// utility, initialize the environment, initialize the communication service, then walk the
        /// plug-in definitions. Each definition is either registered, left loaded, or unloaded. An
        /// exception outside the per-definition try is logged and swallowed, and any definitions
        /// not yet visited are then not processed.
        /// </summary>
        public void InitializePlugins(VmoTokenValidation tokenValidation, IMessageBroker messageBroker, ESEnvironmentManager esEnvironmentManager)
        {
            try
            {
                _esEnvironmentManager = esEnvironmentManager;

                //Create the map type event handlers
                var mapPlugInTypeIdMap = new Dictionary<Guid, IMapPlugInEventHandler>();

                //Related to AC Plugin

                InternalAccessControlUtil.Instance = new AccessControlUtilImpl(new LogWrapper("AccessControlSystemAlarmRepository"));

                Log.Info(this, "Initializing DRARIVEL environment.");
                _esEnvironmentManager.Initialize();

                CommunicationServiceManager.Init(tokenValidation, messageBroker, new EventServerCommunicationServiceHostLog());

                // To avoid modification of enumeration
                foreach (PluginDefinition pluginDefinition in (ArrayList)VideoOS.Platform.Util.PluginManager.GetPluginDefinitions().Clone())
                {
                    // Defaults to removal. A definition with no background plug-ins, with none
                    // targeting EnvironmentType.Service, or one that throws, is unloaded at the
                    // bottom of the loop.
                    var doRemove = true;
                    try
                    {
                        if (pluginDefinition.BackgroundPlugins != null && pluginDefinition.BackgroundPlugins.Count > 0)
                        {
                            foreach (var backgroundPlugin in pluginDefinition.BackgroundPlugins)
                            {
                                // One service-targeted background plug-in is enough to keep the
                                // whole definition.
                                if (backgroundPlugin.TargetEnvironments.Contains(EnvironmentType.Service))
                                {
                                    doRemove = false;
                                    break;
                                }
                            }

                            if (!doRemove)
                            {
                                    // One handler per definition. Every type id of this definition
                                    // that is not already claimed is recorded in
                                    // mapPlugInTypeIdMap against this same handler.
                                    MapPlugInEventHandler mapPlugInEventHandler = new MapPlugInEventHandler(_permissionManager);

                                //For this MapPlugIn implementation check for handlers that are already added. A MapPlugIn is not allowed to override MapPlugIns added by the System.
                                var mapPlugInIssueDetected = false;

                                // The access-control definition id gets the access-control kind;
                                // every other definition gets the DRARIVEL kind. GetAllowedKinds,
                                // GetPlugins and the item queries group and filter by this kind.
                                Guid guiid = (pluginDefinition.Id == AccessControlPluginDefinition.AccessControlPluginDefinitionId) ? MapPluginKinds.AccessControlPluginKind : MapPluginKinds.DrarivelPluginKind;

                                ESPluginDefinition esPluginDefinition = new ESPluginDefinition(pluginDefinition, guiid, this);
                                // The definition is added to the repository before its type ids
                                // are checked. A definition later rejected for a type-id or id
                                // clash is therefore still in the repository, and it is not
                                // unloaded because doRemove is already false.
                                _pluginRepository.Add(pluginDefinition);

                                Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Plugin loaded: {0} v{1} - {2}", pluginDefinition.Name, pluginDefinition.VersionString, pluginDefinition.Manufacturer));

                                try
                                {
                                    foreach (var type in esPluginDefinition.Types)
                                    {
                                        Guid mapPlugInTypeId = type.TypeId;
                                        IMapPlugInEventHandler checkExistingMapPlugInEventHandler;

                                        // mapPlugInTypeIdMap is local to this call but shared
                                        // across all definitions. Claimed ids stay claimed even
                                        // when the definition that claimed them is rejected.
                                        // Example: A has {T1} and B has {T1, T2}. B's T1 is logged
                                        // as a clash, T2 is still mapped to B's handler, and B is
                                        // not registered.
                                        if (mapPlugInTypeIdMap.TryGetValue(mapPlugInTypeId, out checkExistingMapPlugInEventHandler))
                                        {
                                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error initializing: {0} with message: An existing MapPlugIn: {1} is allready using TypeID: {2}",
                                                esPluginDefinition.GetType().ToString(),
                                                checkExistingMapPlugInEventHandler.GetType().ToString(),
                                                mapPlugInTypeId.ToString()));

                                            mapPlugInIssueDetected = true;
                                        }
                                        else
                                        {
                                            mapPlugInTypeIdMap.Add(mapPlugInTypeId, mapPlugInEventHandler);
                                        }
                                    }

                                    if (!mapPlugInIssueDetected)
                                    {
                                        //Create a map to MapPlugInEventHandler based on the IMapPlugInEventHandler ID.
                                        var mapPlugInEventHandlerId = esPluginDefinition.Id;
                                        IMapPlugInEventHandlerInternal checkExistingMapPlugInX;

                                        // A second check, on the definition id against handlers
                                        // already registered. A clash here is logged under a fixed
                                        // source name and the handler is neither initialized nor
                                        // registered.
                                        if (_mapPlugInEventHandlers.TryGetValue(mapPlugInEventHandlerId, out checkExistingMapPlugInX))
                                        {
                                            Log.Error("MapPlugInManager", string.Format(CultureInfo.InvariantCulture, "Error initializing: {0} with message: An existing MapPlugIn: {1} is allready using ID: {2}",
                                                esPluginDefinition.GetType().ToString(),
                                                checkExistingMapPlugInX.GetType().ToString(),
                                                mapPlugInEventHandlerId.ToString()));
                                        }
                                        else
                                        {
                                            // The subscriptions are made before Initialize, so any
                                            // item events the handler raises while initializing
                                            // reach the duplicate-id check in
                                            // MapPlugInEventHandlerItemAddedEvent.
                                            mapPlugInEventHandler.ItemAddedEvent += MapPlugInEventHandlerItemAddedEvent;
                                            mapPlugInEventHandler.ItemDeletedEvent += MapPlugInEventHandlerItemDeletedEvent;

                                            mapPlugInEventHandler.Initialize(esPluginDefinition);
                                            // Registration happens only after Initialize returns.
                                            // If Initialize throws a MapPluginException, the catch
                                            // below shuts the handler down and it is never added.
                                            _mapPlugInEventHandlers.Add(mapPlugInEventHandlerId, mapPlugInEventHandler);
                                        }
                                    }
                                }
                                catch (MapPluginException ex)
                                {
                                    // Only MapPluginException is handled here, and the definition
                                    // stays loaded. Any other exception reaches the per-definition
                                    // catch below, which unloads the definition.
                                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error initializing: {0} with message: {1}",
                                        esPluginDefinition.GetType().ToString(),
                                        ex.Message), ex);
                                    try
                                    {
                                        mapPlugInEventHandler.Shutdown();
                                    }
                                    catch (MapPluginException ex2)
                                    {
                                        Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error shutting down: {0} with message: {1}",
                                            esPluginDefinition.GetType().ToString(),
                                            ex2.Message), ex2);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Overrides the service-target decision, so a definition that threw
                        // anywhere in the block is always unloaded.
                        doRemove = true;
                        Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error initializing plug-in '{0}' with message: {1}",
                                        pluginDefinition.Name,
                                        ex.Message));
                    }

                    if (doRemove)
                    {
                        // Unloading is safe inside the loop because the loop enumerates a clone of
                        // the definition list.
                        VideoOS.Platform.Util.PluginManager.UnloadPluginDefinition(pluginDefinition);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-definition handling, such as environment or
                // communication-service initialization. The error is logged and not rethrown, so
                // callers cannot tell from this method that loading stopped early.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading plug-ins with message: {0}",
                    ex.Message), ex);
            }
        }

        /// <summary>
        /// Subscribes to the environment status events, starts the environment, then builds the
        /// plug-in event types. Any exception is logged and swallowed, and steps after the failing
        /// one do not run. For example, if the environment start throws, Build is never called.
        /// </summary>
        public void Start()
        {
            try
            {
                _drarivelStatusEventReceiver.DrarivelStartedEvent += ESEnvironmentManager_DrarivelStartedEvent;
                _drarivelStatusEventReceiver.DrarivelStoppedEvent += ESEnvironmentManager_DrarivelStoppedEvent;
                _esEnvironmentManager.Start();
                _pluginsEventTypesBuilder.Build();
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error starting DRARIVEL: {0}",
                    ex.Message), ex);
            }
        }

        /// <summary>
        /// Looks up the access-control definition among all loaded definitions and injects the
        /// permission manager when it is an AccessControlPluginDefinition. If the definition is
        /// missing or of another type, an error is logged, but the started event is raised either
        /// way.
        /// </summary>
        private void ESEnvironmentManager_DrarivelStartedEvent(object sender, EventArgs e)
        {
            bool setPermissionManager = false;
            // The permission manager can only be injected once DRARIVEL has started and the plug-in
            // definitions exist.
            PluginDefinition accessControlPluginDefinition = EnvironmentManager.Instance.AllPluginDefinitions.FirstOrDefault<PluginDefinition>(x => x.Id == AccessControlPluginDefinition.AccessControlPluginDefinitionId);
            if (accessControlPluginDefinition != null)
            {
                AccessControlPluginDefinition acpd = accessControlPluginDefinition as AccessControlPluginDefinition;
                if (acpd != null)
                {
                    acpd.PermissionManager = _permissionManager;
                    setPermissionManager = true;
                }
            }
            if (!setPermissionManager)
            {
                Log.Error(this, "Unable to set permission manager on AccessControlPluginDefinition");
            }

            FireMapPlugInManagerStartedEvent();
        }

        /// <summary>
        /// Relays the environment's stopped notification as this manager's stopped event.
        /// </summary>
        private void ESEnvironmentManager_DrarivelStoppedEvent(object sender, EventArgs e)
        {
            FireMapPlugInManagerStoppedEvent();
        }

        /// <summary>
        /// This validation is to ensure that no other MapPlugIn is currently using these ID's. When this happens we do not add them.
        /// </summary>
        private void MapPlugInEventHandlerItemAddedEvent(object sender, IMapPlugInTypeEventHandler typeEventHandler, IMapPlugInInternalItem item)
        {
            // A null item is ignored. An id already in the registry throws, and the exception
            // propagates to whichever handler raised ItemAddedEvent. The id is then not registered
            // a second time.
            lock (_mapPlugInItems)
            {
                if (item != null)
                {
                    if (_mapPlugInItems.TryGetValue(item.ItemId, out var currentPlugInItem))
                    {
                        // The stored value can be null because the registration below uses "sender
                        // as", which stores null when the sender is not an IMapPlugInEventHandler.
                        // Hence the two message variants.
                        if (currentPlugInItem != null)
                        {
                            throw new Exception(string.Format(CultureInfo.InvariantCulture, "The item ID: {0} is allready in use by another map plug-in: {1}.", item.ItemId, currentPlugInItem.Name));
                        }
                        else
                        {
                            throw new Exception(string.Format(CultureInfo.InvariantCulture, "The item ID: {0} is allready in use by another map plug-in.", item.ItemId));
                        }
                    }
                    _mapPlugInItems.Add(item.ItemId, sender as IMapPlugInEventHandler);
                }
            }
        }

        /// <summary>
        /// Removes the item ID from the registered map plug-in items.
        /// </summary>
        private void MapPlugInEventHandlerItemDeletedEvent(object sender, IMapPlugInTypeEventHandler typeEventHandler, string itemID)
        {
            lock (_mapPlugInItems)
            {
                // Removing an id that was never registered is a no-op.
                _mapPlugInItems.Remove(itemID);
            }
        }

        /// <summary>
        /// Administrators see every item, and a null id set tells the reorder step to use each
        /// item's direct parent. Other users get a filtered list plus the set of kept ids, and the
        /// reorder step uses that set to skip hidden ancestors.
        /// </summary>
        private List<IMapPlugInInternalItem> FilterAndReorderAccessControlItems(IUser vmsUser, List<IMapPlugInInternalItem> pluginItems)
        {
            if (vmsUser.IsAdministrator)
            {
                return ReorderAccessControlItems(pluginItems, null);
            }
            else
            {
                return ReorderAccessControlItems(FilterAccessControlItems(vmsUser, pluginItems, out HashSet<Guid> filteredItemIds), filteredItemIds);
            }
        }

        /// <summary>
        /// Only items whose DrarivelItem is an AccessControlIntegrationItem of the unit kind are
        /// checked with CanReadUnit. Every other item, including non-integration items whose kind
        /// is therefore null, is kept. filteredItemIds collects the object id of every kept item,
        /// for use by GetFirstFilteredParent.
        /// </summary>
        private List<IMapPlugInInternalItem> FilterAccessControlItems(IUser vmsUser, List<IMapPlugInInternalItem> pluginItems, out HashSet<Guid> filteredItemIds)
        {
            List<IMapPlugInInternalItem> filtered = new List<IMapPlugInInternalItem>();
            filteredItemIds = new HashSet<Guid>();
            foreach (IMapPlugInInternalItem mapPluginItem in pluginItems)
            {
                Guid itemId = mapPluginItem.DrarivelItem.FQID.ObjectId;
                Guid? kind = (mapPluginItem.DrarivelItem as AccessControlIntegrationItem)?.FQID.Kind;
                if (kind != null && kind == AccessControlKind.AccessControlUnitKind)
                {
                    if (_accessControlSecurityHandler.CanReadUnit(itemId, vmsUser))
                    {
                        filtered.Add(mapPluginItem);
                        filteredItemIds.Add(itemId);
                    }
                    continue;
                }
                else
                {
                    filtered.Add(mapPluginItem);
                    filteredItemIds.Add(itemId);
                }
            }
            return filtered;
        }

        /// <summary>
        /// Items with a blank ParentItemId become roots. Non-root items are kept only when their
        /// DrarivelItem is an AccessControlIntegrationItem; other non-root items are left out of
        /// the result. Kept children are grouped by parent id string, and the result is each root
        /// followed depth-first by its descendants.
        /// </summary>
        private static List<IMapPlugInInternalItem> ReorderAccessControlItems(List<IMapPlugInInternalItem> mapPluginItems, HashSet<Guid> filteredItemIds)
        {
            List<IMapPlugInInternalItem> newCollection = new List<IMapPlugInInternalItem>();
            Dictionary<string, List<IMapPlugInInternalItem>> nonRootItems = new Dictionary<string, List<IMapPlugInInternalItem>>();
            List<IMapPlugInInternalItem> rootItems = new List<IMapPlugInInternalItem>();
            foreach (var item in mapPluginItems)
            {
                if (string.IsNullOrWhiteSpace(item.ParentItemId))
                {
                    rootItems.Add(item.Clone());
                }
                else if (item.DrarivelItem is AccessControlIntegrationItem newItem)
                {
                    IMapPlugInInternalItem clone = item.Clone();

                    Item parent = null;

                    if (filteredItemIds == null)
                    {
                        parent = newItem.GetParent();
                    }
                    else
                    {
                        // For a filtered user, the walk skips ancestors the user cannot see, so a
                        // child is attached to its nearest visible ancestor.
                        parent = GetFirstFilteredParent(newItem, filteredItemIds);
                    }

                    //if parent is NULL then we do not have access to the child item and do not need to reorder it
                    if (parent == null)
                    {
                        // Without a reachable parent the child is promoted to a root.
                        rootItems.Add(clone);
                    }
                    else
                    {
                        // The parent id is rewritten only when the parent's object id is non-empty
                        // and differs from the item's own Kind. Otherwise the clone keeps its
                        // original ParentItemId and is grouped under that.
                        if (parent.FQID != null && parent.FQID.ObjectId != Guid.Empty && parent.FQID.ObjectId != newItem.FQID.Kind)
                        {
                            clone.ParentItemId = parent.FQID.ObjectId.ToString();
                        }


                        // Children are matched to parents by exact string comparison with the
                        // parent's ItemId. A rewritten id comes from Guid.ToString() (lowercase,
                        // hyphenated), so it must equal the parent's ItemId text for the child to
                        // be attached.
                        if (!nonRootItems.TryGetValue(clone.ParentItemId, out List<IMapPlugInInternalItem> childItemList))
                        {
                            childItemList = new List<IMapPlugInInternalItem>();
                            nonRootItems.Add(clone.ParentItemId, childItemList);
                        }
                        childItemList.Add(clone);
                    }
                }
            }

            // Only descendants reachable from a root are emitted. Children grouped under an id
            // that no root's tree reaches are dropped. Example: root R, child C with parent R,
            // grandchild G with parent C gives R, C, G.
            foreach (var item in rootItems)
            {
                // Clears the parent id on every root, including children that were promoted above
                // because no visible parent was found.
                item.ParentItemId = null;
                newCollection.AddRange(BuildItemTree(item, nonRootItems));
            }

            return newCollection;
        }

        /// <summary>
        /// Recurses up the parent chain until it finds an ancestor whose object id is in the kept
        /// set, or returns null when the chain ends. Example: G has parent C (filtered out), and C
        /// has parent R (kept), so the result is R.
        /// </summary>
        private static Item GetFirstFilteredParent(Item item, HashSet<Guid> filteredItemIds)
        {
            Item parent = item.GetParent();
            if (parent == null || filteredItemIds.Contains(parent.FQID.ObjectId))
            {
                return parent;
            }
            return GetFirstFilteredParent(parent, filteredItemIds);
        }

        /// <summary>
        /// Pre-order traversal. The item is emitted first, then each child's subtree in the order
        /// the children were grouped. Recursion depth equals the depth of the tree.
        /// </summary>
        private static List<IMapPlugInInternalItem> BuildItemTree(IMapPlugInInternalItem parentItem, Dictionary<string, List<IMapPlugInInternalItem>> childItems)
        {
            var newCollection = new List<IMapPlugInInternalItem>();
            newCollection.Add(parentItem);

            List<IMapPlugInInternalItem> destinationParentItems;
            if (childItems.TryGetValue(parentItem.ItemId, out destinationParentItems))
            {
                foreach (var dpi in destinationParentItems)
                {
                    newCollection.AddRange(BuildItemTree(dpi, childItems));
                }
            }
            return newCollection;
        }

        private void FireMapPlugInManagerStartedEvent()
        {
            MapPluginManagerStartedEvent?.Invoke(this, new EventArgs());
        }

        private void FireMapPlugInManagerStoppedEvent()
        {
            MapPluginManagerStoppedEvent?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Scans handlers in dictionary enumeration order; the first whose TypeIDs contain the type
        /// wins, and null is returned when none does. It takes the reader lock itself, so callers
        /// that already hold it acquire it a second time.
        /// </summary>
        public IMapPlugInTypeEventHandler FindCorrectTypeEventHandler(Guid mapPluginType)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                // Find the plugin by always checking the newest state.
                foreach (IMapPlugInEventHandlerInternal eventHandler in _mapPlugInEventHandlers.Values)
                {
                    List<Guid> existingMapPluginIds = new List<Guid>(eventHandler.TypeIDs);
                    if (existingMapPluginIds.Contains(mapPluginType))
                    {
                        return eventHandler.GetTypeEventHandler(mapPluginType);
                    }
                }

                return null;
            }
            finally
            {
                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Same search as FindCorrectTypeEventHandler, but returns the owning handler rather than
        /// the handler for the type.
        /// </summary>
        public IMapPlugInEventHandler FindCorrectEventHandler(Guid mapPluginType)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                // Find the plugin by always checking the newest state.
                return _mapPlugInEventHandlers.Values.FirstOrDefault(x => x.TypeIDs.Contains(mapPluginType));
            }
            finally
            {
                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Stop the MapPluginManager
        /// </summary>
        public void Close()
        {
            // Errors from environment teardown or closing the communication service are logged.
            // Handler shutdown below runs regardless. Without a prior InitializePlugins, only the
            // communication service is closed.
            try
            {
                if (_esEnvironmentManager != null)
                {
                    _esEnvironmentManager.Close();
                    _drarivelStatusEventReceiver.DrarivelStartedEvent -= ESEnvironmentManager_DrarivelStartedEvent;
                    _drarivelStatusEventReceiver.DrarivelStoppedEvent -= ESEnvironmentManager_DrarivelStoppedEvent;
                }

                CommunicationServiceManager.Close();
            }
            catch (Exception ex)
            {
                Log.Error("MapPlugInManager", string.Format(CultureInfo.InvariantCulture, "Error stopping DRARIVEL: {0}",
                    ex.Message), ex);
            }

            // The writer lock waits until every query holding the reader lock has released it, so
            // no query sees handlers being shut down or the registries cleared.
            _eventHandlerLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                foreach (IMapPlugInEventHandlerInternal eventHandler in _mapPlugInEventHandlers.Values)
                {
                    // If a Shutdown throws, the remaining handlers are not shut down and neither
                    // registry is cleared. The finally still releases the writer lock, and the
                    // exception propagates to the caller.
                    eventHandler.Shutdown();
                    eventHandler.ItemDeletedEvent -= MapPlugInEventHandlerItemDeletedEvent;
                    eventHandler.ItemAddedEvent -= MapPlugInEventHandlerItemAddedEvent;
                }
                _mapPlugInEventHandlers.Clear();
                _mapPlugInItems.Clear();
            }
            finally
            {
                _eventHandlerLock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Concatenates every registered handler's type ids into a new array on each call. The
        /// array is empty when no handler is registered.
        /// </summary>
        public Guid[] TypeIDs
        {
            get
            {
                _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
                try
                {
                    var ids = new List<Guid>();
                    foreach (IMapPlugInEventHandler eventHandler in _mapPlugInEventHandlers.Values)
                    {
                        ids.AddRange(eventHandler.TypeIDs);
                    }
                    return ids.ToArray();
                }
                finally
                {
                    _eventHandlerLock.ReleaseReaderLock();
                }
            }
        }

        /// <summary>
        /// Passing null users skips the access-control permission check in GetAllowedKinds, and a
        /// null language falls back to the fallback culture.
        /// </summary>
        public MapPlugIn[] GetPlugins(Guid[] kinds)
        {
            return GetPlugins(null, kinds, null);
        }

        public MapPlugIn[] GetPlugins(Guid[] kinds, string language)
        {
            return GetPlugins(null, kinds, language);
        }

        public MapPlugIn[] GetPlugins(IUser[] userIds, Guid[] kinds, string language)
        {
            return GetPlugins(userIds, kinds, language, false);
        }

        /// <summary>
        /// Returns one MapPlugIn per handler whose kind is allowed and that has at least one
        /// eligible type. A type is eligible when it is visible and has a map icon, and, when
        /// onlyGisMapEnabled is set, when it is also GIS-map enabled.
        /// </summary>
        public MapPlugIn[] GetPlugins(IUser[] userIds, Guid[] kinds, string language, bool onlyGisMapEnabled)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                language = VerifyLanguage(language);
                // The language has already been verified above, so construction uses either the
                // requested culture or the fallback.
                var culture = new CultureInfo(language);

                HashSet<Guid> filteredKinds = GetAllowedKinds(userIds, kinds);

                var pluginBag = new List<MapPlugIn>();
                foreach (IMapPlugInEventHandlerInternal eventHandler in _mapPlugInEventHandlers.Values)
                {
                    if (filteredKinds.Contains(eventHandler.PluginKind))
                    {
                        var typeIDs = eventHandler.TypeIDs;
                        if (typeIDs.Length == 0)
                        {
                            continue;
                        }
                        var typeBag = new List<MapPlugInType>();
                        foreach (var typeID in typeIDs)
                        {
                            var type = eventHandler.GetTypeEventHandler(typeID);
                            if (type == null || type.Visible == false || type.MapPluginType.MapIconAvailable == false)
                            {
                                continue;
                            }

                            if (onlyGisMapEnabled && type.GisMapEnabled == false)
                            {
                                continue;
                            }

                            // Only the type name is localized with the culture; the description is
                            // passed through as the type provides it.
                            var mapPluginType = new MapPlugInType(type.TypeId, type.GetLocalizedTypeName(culture), type.TypeDescription, type.DefaultIcon, type.ParentId);
                            typeBag.Add(mapPluginType);
                        }
                        // A handler whose types are all filtered out contributes no plug-in at
                        // all. The synthetic Others type is appended only to an access-control
                        // plug-in that already has at least one real type.
                        if (typeBag.Count > 0)
                        {
                            if (eventHandler.PluginKind == MapPluginKinds.AccessControlPluginKind)
                            {
                                // GetIcon recognizes the type and icon ids of this synthetic entry
                                // and serves its icon from an embedded resource.
                                MapPlugInOthersItem aci = new MapPlugInOthersItem(culture);
                                MapPlugInType mapPluginType = new MapPlugInType(aci.Type, aci.Name, aci.Name, aci.SelectedIcon);
                                typeBag.Add(mapPluginType);
                            }
                            var mapPlugin = new MapPlugIn(eventHandler.Id, eventHandler.Name, eventHandler.Icon, eventHandler.PluginKind, typeBag.ToArray());
                            pluginBag.Add(mapPlugin);
                        }
                    }
                }
                return pluginBag.ToArray();
            }
            finally
            {
                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Collects items from every visible type of every allowed handler, grouped by plug-in
        /// kind. The returned timestamp is the latest of all item timestamps and of each type's own
        /// Item1 value. It starts at DateTime.MinValue and stays there when nothing is found, and
        /// the same value is passed for both timestamp arguments.
        /// </summary>
        public MapPlugInItems GetPluginItems(IUser[] userIds, Guid[] kinds, string language)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                HashSet<Guid> filteredKinds = GetAllowedKinds(userIds, kinds);
                Dictionary<Guid, List<IMapPlugInInternalItem>> retrievedItems = new Dictionary<Guid, List<IMapPlugInInternalItem>>();
                DateTime mapPluginCollectionChanges = DateTime.MinValue;
                foreach (IMapPlugInEventHandlerInternal eventHandler in _mapPlugInEventHandlers.Values)
                {
                    if (filteredKinds.Contains(eventHandler.PluginKind))
                    {
                        // The kind's list is created before the type-id check, so an allowed kind
                        // appears as a key even when its handler has no types.
                        if (!retrievedItems.TryGetValue(eventHandler.PluginKind, out List<IMapPlugInInternalItem> items))
                        {
                            items = new List<IMapPlugInInternalItem>();
                            retrievedItems.Add(eventHandler.PluginKind, items);
                        }

                        var ids = eventHandler.TypeIDs;
                        if (ids.Length == 0)
                        {
                            continue;
                        }
                        else
                        {
                            foreach (var id in ids)
                            {
                                var type = eventHandler.GetTypeEventHandler(id);
                                if (type == null || type.Visible == false)
                                {
                                    continue;
                                }
                                var result = type.Items(userIds);
                                if (result.Item2.Count > 0)
                                {
                                    // Example: items stamped 10:00 and 10:05 with an Item1 of
                                    // 10:03 give 10:05 overall.
                                    var maxTime = result.Item2.Max(x => x.Timestamp);
                                    if (maxTime.CompareTo(mapPluginCollectionChanges) > 0)
                                    {
                                        mapPluginCollectionChanges = maxTime;
                                    }
                                }

                                if (result.Item1.CompareTo(mapPluginCollectionChanges) > 0)
                                {
                                    mapPluginCollectionChanges = result.Item1;
                                }
                                items.AddRange(result.Item2);
                            }
                        }
                    }
                }

                // Access-control items are filtered and reordered for the VMS user found among the
                // given users. Other kinds keep the order their handlers returned.
                if (retrievedItems.TryGetValue(MapPluginKinds.AccessControlPluginKind, out List<IMapPlugInInternalItem> accessControlMapPluginItems))
                {
                    IUser user = UserIdUtilities.FindVMSUserId(userIds);
                    retrievedItems[MapPluginKinds.AccessControlPluginKind] = FilterAndReorderAccessControlItems(user, accessControlMapPluginItems);
                }

                return new MapPlugInItems(
                    new List<IMapPlugInInternalItem>(retrievedItems.Values.SelectMany(x => x)).ConvertAll<MapPlugInItem>(x => x.ToServiceItem(userIds)).ToArray(),
                    mapPluginCollectionChanges, mapPluginCollectionChanges);
            }
            finally
            {

                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        public MapPlugInItems GetPluginItemChanges(IUser[] userIds, DateTime timestamp, Guid[] kinds, string language)
        {
            // The wrapper created here is not returned, so the caller never sees any ids recorded
            // into it.
            return GetPluginItemChanges(userIds, timestamp, kinds, language, new ItemIdsWrapper());
        }

        /// <summary>
        /// The first call with no recorded ids fetches items per user and records every fetched
        /// item id in the wrapper. Later calls with the same wrapper fetch by those ids instead.
        /// The result holds only items whose timestamp is strictly after the given timestamp and
        /// strictly before now, or null when no item qualifies.
        /// </summary>
        public MapPlugInItems GetPluginItemChanges(IUser[] userIds, DateTime timestamp, Guid[] kinds, string language, ItemIdsWrapper itemIdsWrapper)
        {
            if (itemIdsWrapper == null)
            {
                throw new ArgumentNullException(nameof(itemIdsWrapper));
            }

            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                // Captured once so every item is tested against the same upper bound. Items
                // stamped at or after this moment are not reported by this call.
                DateTime now = DateTime.Now;
                HashSet<Guid> filteredKinds = GetAllowedKinds(userIds, kinds);

                Dictionary<Guid, List<IMapPlugInInternalItem>> changedItems = new Dictionary<Guid, List<IMapPlugInInternalItem>>();
                DateTime mapPluginCollectionChanges = DateTime.MinValue;
                foreach (IMapPlugInEventHandlerInternal eventHandler in _mapPlugInEventHandlers.Values)
                {
                    if (filteredKinds.Contains(eventHandler.PluginKind))
                    {
                        if (!changedItems.TryGetValue(eventHandler.PluginKind, out List<IMapPlugInInternalItem> items))
                        {
                            items = new List<IMapPlugInInternalItem>();
                            changedItems.Add(eventHandler.PluginKind, items);
                        }

                        var ids = eventHandler.TypeIDs;
                        if (ids.Length == 0)
                        {
                            continue;
                        }
                        else
                        {
                            foreach (var id in ids)
                            {
                                var type = eventHandler.GetTypeEventHandler(id);
                                if (type == null || type.Visible == false)
                                {
                                    continue;
                                }

                                // When ids are recorded, Items receives those ids instead of the
                                // users.
                                var result = itemIdsWrapper.ItemIds == null ? type.Items(userIds) : type.Items(itemIdsWrapper.ItemIds);
                                if (result.Item1.CompareTo(mapPluginCollectionChanges) > 0)
                                {
                                    mapPluginCollectionChanges = result.Item1;
                                }
                                items.AddRange(result.Item2);
                            }
                        }
                    }
                }

                if (changedItems.TryGetValue(MapPluginKinds.AccessControlPluginKind, out List<IMapPlugInInternalItem> accessControlMapPluginItems))
                {
                    // The access-control list is filtered and reordered only when at least one
                    // item of any kind counts as a change. When none does, the method returns
                    // null, but the ids recorded below come from the unfiltered list.
                    if (changedItems.Values.SelectMany(x => x).Any(x => IsChange(x.Timestamp, timestamp, now)))
                    {
                        IUser user = UserIdUtilities.FindVMSUserId(userIds);
                        changedItems[MapPluginKinds.AccessControlPluginKind] = FilterAndReorderAccessControlItems(user, accessControlMapPluginItems);
                    }
                }

                if (itemIdsWrapper.ItemIds == null)
                {
                    // When filtering ran, the recorded ids are those of the filtered and reordered
                    // items.
                    itemIdsWrapper.ItemIds = changedItems.Values.SelectMany(x => x).Select(item => item.ItemId).ToArray();
                }
                // Change selection runs over every kind after filtering, so access-control items
                // hidden from the user are not reported.
                var changes = new List<IMapPlugInInternalItem>(changedItems.Values.SelectMany(x => x).Where(x => IsChange(x.Timestamp, timestamp, now)));
                if (changes.Count != 0)
                {
                    // The returned timestamp is the later of the newest change and the types'
                    // Item1 values. Because every change is before now, that newest change is also
                    // before now.
                    DateTime max = changes.Max(x => x.Timestamp);
                    if (max > mapPluginCollectionChanges)
                    {
                        mapPluginCollectionChanges = max;
                    }
                    return new MapPlugInItems(
                        changes.ConvertAll<MapPlugInItem>(x => x.ToServiceItem(userIds)).ToArray(),
                        mapPluginCollectionChanges, mapPluginCollectionChanges);
                }
                //we did not have any changes from lastChanges
                return null;
            }
            finally
            {

                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Both bounds are strict. Example: with from 10:00 and now 10:10, an item at 10:00 is
        /// excluded, 10:05 is included, and 10:10 is excluded.
        /// </summary>
        private static bool IsChange(DateTime input, DateTime from, DateTime now)
        {
            return input.CompareTo(from) > 0 && now.CompareTo(input) > 0;
        }

        /// <summary>
        /// Copies the requested kinds; a null kinds array makes the HashSet constructor throw
        /// ArgumentNullException. The access-control kind is removed only when users are given and
        /// they lack access-control read access. With null users, every requested kind is kept.
        /// </summary>
        private HashSet<Guid> GetAllowedKinds(IUser[] userIds, Guid[] kinds)
        {
            var filteredKinds = new HashSet<Guid>(kinds);
            if (userIds != null)
            {
                if (filteredKinds.Contains(MapPluginKinds.AccessControlPluginKind))
                {
                    if (!_accessControlSecurityHandler.HasAccessControlReadAccess(userIds))
                    {
                        filteredKinds.Remove(MapPluginKinds.AccessControlPluginKind);
                    }
                }
            }

            return filteredKinds;
        }

        /// <summary>
        /// Falls back to the fallback culture when the language is null or empty, or when the
        /// server resources have no resource set for exactly that culture, since parent cultures
        /// are not tried.
        /// </summary>
        private static string VerifyLanguage(string language)
        {
            if (string.IsNullOrEmpty(language) || VideoOS.Event.Server.Resources.Strings.EventServerResources.ResourceManager.GetResourceSet(new CultureInfo(language), true, false) == null)
            {
                language = FallbackCultureString;
            }

            return language;
        }

        /// <summary>
        /// The synthetic Others icon is read from an embedded resource named after the executing
        /// assembly. Any other type is delegated to its type handler, and null is returned for an
        /// unknown type.
        /// </summary>
        public byte[] GetIcon(Guid mapPluginType, Guid iconId)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                // Built only to read the Others type id and icon id, which are then compared with
                // the request.
                MapPlugInOthersItem aci = new MapPlugInOthersItem(new CultureInfo(FallbackCultureString));
                if (mapPluginType == aci.Type && iconId == aci.SelectedIcon)
                {
                    using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format(CultureInfo.InvariantCulture, "{0}.Resources.AccessControlMapOthersIcon.ico", Assembly.GetExecutingAssembly().GetName().Name)))
                    {
                        using (MemoryStream copy = new MemoryStream())
                        {
                            stream.CopyTo(copy);
                            copy.Seek(0, SeekOrigin.Begin);
                            return copy.ToArray();
                        }
                    }
                }

                var eventHandler = FindCorrectTypeEventHandler(mapPluginType);
                if (eventHandler != null)
                {
                    return eventHandler.GetIcon(iconId);
                }
                return null;
            }
            finally
            {
                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Unlike the other lookups, an unknown type id is reported to the caller as a
        /// MapServiceFaultException with MapFaultType.InvalidID rather than returned as null.
        /// </summary>
        public void ActivateAction(Guid mapPluginType, string itemId, string actionId, IUser[] userIds)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                var eventHandler = FindCorrectTypeEventHandler(mapPluginType);
                if (eventHandler == null)
                {
                    throw new MapServiceFaultException("Unknown map plug-in typeID", MapFaultType.InvalidID);
                }
                eventHandler.ActivateContextMenuAction(itemId, actionId, userIds);
            }
            finally
            {
                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// An unknown type id yields MapPluginOperationalState.Unknown instead of an error.
        /// </summary>
        public MapPluginOperationalState GetItemOperationalState(Guid mapPluginType, string itemId)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                var eventHandler = FindCorrectTypeEventHandler(mapPluginType);
                if (eventHandler != null)
                {
                    return eventHandler.GetItemOperationalState(itemId);
                }
                return MapPluginOperationalState.Unknown;
            }
            finally
            {
                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// The language is passed to the type handler as given; it is not checked by VerifyLanguage
        /// here.
        /// </summary>
        public string GetItemStatusDetails(Guid mapPluginType, string itemId, string language)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                var eventHandler = FindCorrectTypeEventHandler(mapPluginType);
                if (eventHandler != null)
                {
                    return eventHandler.GetItemStatusDetails(itemId, language);
                }
                return null;
            }
            finally
            {
                _eventHandlerLock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Returns null for an unknown type id; otherwise the type handler decides what to return
        /// for the item id.
        /// </summary>
        public IMapPluginItem GetItem(Guid mapPluginType, string itemId)
        {
            _eventHandlerLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                var eventHandler = FindCorrectTypeEventHandler(mapPluginType);
                if (eventHandler != null)
                {
                    return eventHandler.GetItem(itemId);
                }
                return null;
            }
            finally
            {
                _eventHandlerLock.ReleaseReaderLock();
            }
        }
    }
}
