/*
 * Builds live map status for stored visual elements and keeps one shared visualization state that
 * is persisted as configuration. For a status request it takes the element database's read lock
 * and recursively builds a tree of status nodes from the elements the user may see, choosing a
 * node kind from each element's type GUID. It also adds virtual server nodes, related local
 * elements and foreign references to that tree. After the lock is released it updates the roots'
 * state with alarm filters and flattens the tree into MapObjectState arrays or state tree nodes.
 * The visualization state sits under a separate reader-writer lock and is set by callers or loaded
 * from the "visualizationState" XML node, and ShouldSave reports whether it changed since the last
 * load or save.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Threading;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Status;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.StatusDto;
using VideoOS.EventServer.Maps.Infrastructure.Status;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.Maps.Domain.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using static VideoOS.EventServer.Common.Domain.ConfigHost;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.LocalizationResources;

namespace VideoOS.EventServer.Maps.Infrastructure.Repository
{
    /// <summary>
    /// Two locks are in play: the element database's own read lock guards every walk over stored
    /// elements, while _readerWriterLock guards only _visualizationStateStorage and the save flag.
    /// </summary>
    public class VisualElementStatusCalculator : IVisualElementStatusCalculator, IConfigurable, IDisposable
    {
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;
        private readonly VisualElementStatusCacheManager _visualElementStatusCacheManager;
        private readonly IVisualElementAccessManager _visualElementAccessManager;
        private readonly VisualElementManagerUtils _visualElementManagerUtils;
        private readonly IMapPlugInProvider _mapPlugInManager;
        private readonly IItemRepository _itemStatus;
        private readonly IServerController _serverController;
        /// <summary>
        /// Defaults to a new VisualizationStateStorageFactory and is replaced only by the longer
        /// constructor; it produces every storage object that Set and Load put into
        /// _visualizationStateStorage.
        /// </summary>
        private readonly IVisualizationStateStorageFactory _visualizationStateStorageFactory = new VisualizationStateStorageFactory();
        /// <summary>
        /// With NoRecursion, a thread that already holds this lock and tries to enter it again gets
        /// a LockRecursionException, so none of the locked sections below may call another locked
        /// member of this class.
        /// </summary>
        private readonly ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Stays null until SetVisualizationState or LoadConfiguration runs; while null,
        /// GetVisualizationState returns null and SaveConfiguration writes an empty configuration
        /// string.
        /// </summary>
        private IVisualizationStateStorage _visualizationStateStorage;
        /// <summary>
        /// Volatile so ShouldSave can read it without taking the lock; it is set by
        /// SetVisualizationState and cleared by LoadConfiguration and SaveConfiguration.
        /// </summary>
        private volatile bool _shouldSave;
        private readonly IPermissionManager _permissionManager;
        private readonly IClient _alarmClient;
        private readonly IAccessControlManager _accessControlManager;
        private readonly IModuleAuthorization _moduleAuthorization;
        private readonly ILocalizationResourceProvider _localizationResourceProvider;
        private readonly IConfigFilterManager _configFilterManager;

        /// <summary>
        /// Only accessControlManager, moduleAuthorization and localizationResourceProvider are
        /// checked and throw ArgumentNullException; the other dependencies are stored as given, and
        /// the utils object is built over the same element database.
        /// </summary>
        public VisualElementStatusCalculator(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElementStatusCacheManager visualElementStatusCacheManager, IVisualElementAccessManager visualElementAccessManager, IItemRepository itemStatus, IServerController serverController, IMapPlugInProvider mapPlugInManager, IPermissionManager permissionManager, IClient alarmClient, IAccessControlManager accessControlManager, IModuleAuthorization moduleAuthorization, ILocalizationResourceProvider localizationResourceProvider, IConfigFilterManager configFilterManager)
        {
            _visualElementStorageDatabase = visualElementStorageDatabase;
            _visualElementStatusCacheManager = visualElementStatusCacheManager;
            _visualElementAccessManager = visualElementAccessManager;
            _itemStatus = itemStatus;
            _serverController = serverController;
            _mapPlugInManager = mapPlugInManager;
            _permissionManager = permissionManager;
            _alarmClient = alarmClient;
            _visualElementManagerUtils = new VisualElementManagerUtils(visualElementStorageDatabase);

            _accessControlManager = accessControlManager ?? throw new ArgumentNullException(nameof(accessControlManager));
            _moduleAuthorization = moduleAuthorization ?? throw new ArgumentNullException(nameof(moduleAuthorization));
            _localizationResourceProvider = localizationResourceProvider ?? throw new ArgumentNullException(nameof(localizationResourceProvider));
            _configFilterManager = configFilterManager;
        }

        /// <summary>
        /// Runs the shorter constructor first, so all its null checks still apply, and then swaps
        /// the default visualization state factory for the one supplied.
        /// </summary>
        public VisualElementStatusCalculator(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElementStatusCacheManager visualElementStatusCacheManager, IVisualElementAccessManager visualElementAccessManager, IItemRepository itemStatus, IServerController serverController, IMapPlugInProvider mapPlugInManager, IPermissionManager permissionManager, IClient alarmClient, IAccessControlManager accessControlManager, IVisualizationStateStorageFactory visualizationStateStorageFactory, IModuleAuthorization moduleAuthorization, ILocalizationResourceProvider localizationResourceProvider, IConfigFilterManager configFilterManager) 
            : this(visualElementStorageDatabase, visualElementStatusCacheManager, visualElementAccessManager, itemStatus, serverController, mapPlugInManager, permissionManager, alarmClient, accessControlManager, moduleAuthorization, localizationResourceProvider, configFilterManager)
        {
            _visualizationStateStorageFactory = visualizationStateStorageFactory;
        }

        /// <summary>
        /// Chooses the status node kind by testing the element type in a fixed order: camera or
        /// PTZ, then device-like types, map, server, hotzone, event, and finally map plug-in types.
        /// A plug-in type whose handler is of the access control kind gets an access control node,
        /// and any other found handler gets a plug-in node. Unknown types, and plug-in types with
        /// no handler, fall back to a plain StatusElement.
        /// </summary>
        protected IStatusElement CreateStatusElement(IUser[] userIds, IVisualElementStorage visualElementStorage, Dictionary<ServerSessionInfo, List<string>> allServerDevices)
        {
            Guid Type = visualElementStorage.ID.Type;

            // Guid.CompareTo returning 0 means the two GUIDs are equal; the same test is used for
            // every type branch below.
            if (Type.CompareTo(VisualElementObjectTypes.Camera) == 0 || Type.CompareTo(VisualElementObjectTypes.PTZCamera) == 0)
                return new StatusElementCamera(visualElementStorage, _itemStatus, _localizationResourceProvider);

            if (Type.CompareTo(VisualElementObjectTypes.Microphone) == 0 || 
                Type.CompareTo(VisualElementObjectTypes.Output) == 0 ||
                Type.CompareTo(VisualElementObjectTypes.Speaker) == 0 ||
                Type.CompareTo(VisualElementObjectTypes.InterconnectedSystem) == 0)
                return new StatusElementDevice(visualElementStorage, _itemStatus);

            if (Type.CompareTo(VisualElementObjectTypes.Map) == 0)
                return new StatusElementMap(visualElementStorage);

            if (Type.CompareTo(VisualElementObjectTypes.Server) == 0)
            {
                // Matches the session whose ServerGuid.ToString(), which is lowercase hyphenated
                // text, equals the element id, so the stored id must be in that same form to
                // match. With no match the default pair's null Value becomes an empty list.
                // SingleOrDefault throws if two sessions share the same guid.
                List<string> serverDevices = allServerDevices.SingleOrDefault(keyPairValue => keyPairValue.Key.ServerGuid.ToString() == visualElementStorage.ID.Id).Value ?? new List<string>();
                return new StatusElementServer(visualElementStorage, userIds, _itemStatus, _serverController, serverDevices, _permissionManager, _localizationResourceProvider);
            }

            if (Type.CompareTo(VisualElementObjectTypes.Hotzone) == 0)
                return new StatusElementHotzone(visualElementStorage);

            if (Type.CompareTo(VisualElementObjectTypes.Event) == 0)
                return new StatusElementEvent(visualElementStorage, _itemStatus);

            // Plug-in type ids are copied into a list only to test membership; types outside it
            // skip the handler lookup entirely.
            List<Guid> pluginTypeList = new List<Guid>(_mapPlugInManager.TypeIDs);
            if (pluginTypeList.Contains(Type))
            {
                IMapPlugInEventHandler eventHandler = _mapPlugInManager.FindCorrectEventHandler(Type);
                if (eventHandler != null)
                {
                    if (eventHandler.PluginKind == VideoOS.EventServer.Shared.Map.MapPluginKinds.AccessControlPluginKind)
                    {
                        return new StatusElementAccessControl(visualElementStorage, userIds, _mapPlugInManager, _permissionManager, _itemStatus, _accessControlManager);
                    }
                    else
                    {
                        return new StatusElementMapPlugIn(visualElementStorage, _mapPlugInManager, _itemStatus);
                    }
                }
            }

            return new StatusElement(visualElementStorage);
        }

        /// <summary>
        /// Finds servers that own at least one of the element's child devices so they can be shown
        /// beside those devices. A server already present as a child is kept only when it is a
        /// mobile server. Example: child servers {A}, child devices {d1}, sessions A(mobile):[d1],
        /// B:[d1], C:[d2]. A is kept as mobile, B is kept because it is not a child and owns d1,
        /// and C is dropped because it shares no device. The result is nodes for A and B.
        /// </summary>
        protected IStatusElement[] FindVirtualServers(IUser[] userIds, HashSet<Guid> elementChildServerList, HashSet<string> elementChildDeviceList, Dictionary<ServerSessionInfo, List<string>> allServerDevices)
        {
            var virtualserverlist= allServerDevices.Where(keyValuePair =>
            {
                if (elementChildServerList.Contains(keyValuePair.Key.ServerGuid))
                {
                    return keyValuePair.Key.Type.Equals(ServerType.Mobile);
                }
                return true;
            }).Where(keyValuePair => keyValuePair.Value.Any(id => elementChildDeviceList.Contains(id))).ToList(); 

            var retval =new List <IStatusElement> ();
            foreach (var s in virtualserverlist)
            {
                // Each virtual server node is keyed by its guid text, has an empty name, and
                // receives both that server's full device list and the element's child device set.
                retval.Add(new StatusElementServer(s.Key.ServerGuid.ToString(), "", VisualElementObjectTypes.Server, userIds, _itemStatus, _serverController, s.Value, elementChildDeviceList, _permissionManager,_localizationResourceProvider));
            }

            return retval.ToArray();
        }

        /// <summary>
        /// Recursively builds the status node for one stored element and its children. treeList
        /// memoizes nodes by element id and then owner id, so an element reached again under the
        /// same owner returns the existing node. Because the node is stored before its children are
        /// built, a path that loops back returns that same node rather than recursing again. The
        /// method returns null when the element has no id or the user lacks access, which drops
        /// that element's whole subtree.
        /// </summary>
        protected IStatusElement BuildStatusTree(IUser[] userIds, IVisualElementStorage visualElementStorage, Dictionary<string, Dictionary<string, IStatusElement>> treeList, Dictionary<ServerSessionInfo, List<string>> allServerDevices)
        {
            _visualElementStorageDatabase.EnterReadLock();

            try
            {
                // Remains null when the id is missing or access is denied; callers treat null as
                // "skip this child".
                IStatusElement statusElement = null;
                if (visualElementStorage.ID != null && visualElementStorage.ID.Id != null)
                {
                    string elementIdStr = visualElementStorage.ID.Id;
                    // Elements without an owner are memoized under the empty owner key, so all
                    // unowned copies of one id share a single slot.
                    string ownerIdStr = "";
                    if (visualElementStorage.VisualOwnerID != null && !String.IsNullOrEmpty(visualElementStorage.VisualOwnerID.Id))
                        ownerIdStr = visualElementStorage.VisualOwnerID.Id;

                    Dictionary<string, IStatusElement> statusDic;
                    IStatusElement element;
                    // A memoized node is returned before the access check, because it already
                    // passed that check when it was created for this same request.
                    if (treeList.TryGetValue(elementIdStr, out statusDic) && statusDic.TryGetValue(ownerIdStr, out element))
                        return element;

                    if (_visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
                    {
                        statusElement = CreateStatusElement(userIds, visualElementStorage, allServerDevices);

                        // TryGetValue leaves statusDic null when the element id was absent, which
                        // is what decides between adding to the existing inner dictionary and
                        // creating a new one.
                        if (statusDic != null)
                            statusDic.Add(ownerIdStr, statusElement);
                        else
                        {
                            statusDic = new Dictionary<string, IStatusElement>();
                            statusDic.Add(ownerIdStr, statusElement);
                            treeList.Add(elementIdStr, statusDic);
                        }

                        Dictionary<string, IVisualElementStorage> element_dictionary;
                        // OwnerElements lists the elements owned by this element; elements that
                        // own nothing skip child building and the virtual server search.
                        if (_visualElementStorageDatabase.OwnerElements.TryGetValue(elementIdStr, out element_dictionary))
                        {
                            // Build list of childServers and childDevices - fre virtuell server (server uden tilknyttede kameraer, men alligevel skal vises)
                            HashSet<Guid> elementChildServerList = new HashSet<Guid>();
                            HashSet<String> elementChildDeviceList = new HashSet<string>();

                            foreach (var childEle in element_dictionary.Values)
                            {
                                // Children marked deleted are left out of the tree entirely, along
                                // with anything beneath them.
                                if (childEle.IsDeleted)
                                    continue;
                                // Recursion shares the same treeList and device map; a null result
                                // means the child was inaccessible or had no id and is not added.
                                var child = BuildStatusTree(userIds, childEle, treeList, allServerDevices);
                                if (child != null)
                                {
                                    statusElement.AddChild(childEle.ID.Id, child);
                                    // Server children are recorded by guid for FindVirtualServers;
                                    // a child id that does not parse as a Guid is caught and
                                    // simply not recorded.
                                    if (child.Type.CompareTo(VisualElementObjectTypes.Server) == 0)
                                    {
                                        try
                                        {
                                            elementChildServerList.Add(new Guid(child.Id));
                                        }
                                        catch (Exception) { }
                                    }
                                    else if (child.Type.CompareTo(VisualElementObjectTypes.Camera) == 0 ||
                                        child.Type.CompareTo(VisualElementObjectTypes.PTZCamera) == 0 ||
                                        child.Type.CompareTo(VisualElementObjectTypes.Microphone) == 0 ||
                                        child.Type.CompareTo(VisualElementObjectTypes.Event) == 0 ||
                                        child.Type.CompareTo(VisualElementObjectTypes.Output) == 0 ||
                                        child.Type.CompareTo(VisualElementObjectTypes.Speaker) == 0)
                                    {
                                        elementChildDeviceList.Add(child.Id);
                                    }
                                }
                            }

                            // Find Virtual server
                            if (elementChildDeviceList.Count > 0)
                            {
                                // Runs only when at least one device child exists; each virtual
                                // server is added under its guid text key.
                                foreach (var virtualChild in FindVirtualServers(userIds, elementChildServerList, elementChildDeviceList, allServerDevices))
                                {
                                    statusElement.AddChild(virtualChild.Id, virtualChild);
                                }
                            }
                        }

                        // A relation with an empty ServerId points at a local element whose copies
                        // become children. A relation with any other ServerId becomes a single
                        // foreign node resolved through the status cache manager.
                        if (visualElementStorage.RelationID != null && !String.IsNullOrEmpty(visualElementStorage.RelationID.Id))
                        {
                            if (visualElementStorage.RelationID.ServerId.Equals(Guid.Empty))
                            {
                                // Elements listed in CyclicElements do not expand their relation
                                // at all, so their related copies are never added as children.
                                if (!_visualElementStorageDatabase.CyclicElements.ContainsKey(elementIdStr))
                                {
                                    Dictionary<string, IVisualElementStorage> relation_dictionary;
                                    if (_visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.RelationID.Id, out relation_dictionary))
                                    {
                                        foreach (var relationEle in relation_dictionary.Values)
                                        {
                                            if (relationEle.IsDeleted)
                                                continue;
                                            string relationEleOwnerIgStr = "";
                                            if (relationEle.VisualOwnerID != null && relationEle.VisualOwnerID.Id != null)
                                                relationEleOwnerIgStr = relationEle.VisualOwnerID.Id;
                                            // Copies sharing this element's owner are skipped.
                                            // Example: element E owned by "M1" relates to R, which
                                            // has copies owned by "M1" and "M2". Only the "M2"
                                            // copy is built and added under E.
                                            if (relationEleOwnerIgStr != ownerIdStr)
                                            {
                                                var child = BuildStatusTree(userIds, relationEle, treeList, allServerDevices);
                                                if (child != null)
                                                {
                                                    statusElement.AddChild(relationEle.ID.Id, child);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The foreign node carries the remote ServerId plus this element's
                                // id and owner, and it is keyed by the related id with an empty
                                // name.
                                statusElement.AddChild(visualElementStorage.RelationID.Id, new StatusElementForeign(visualElementStorage.RelationID.Id, "", visualElementStorage.RelationID.Type, visualElementStorage.RelationID.ServerId, elementIdStr, ownerIdStr, userIds, _visualElementStatusCacheManager));
                            }
                        }
                    }
                }
                return statusElement;
            }
            finally
            {
                // Released in finally so an exception thrown while creating nodes or recursing
                // still releases the read lock taken at this level.
                _visualElementStorageDatabase.ExitReadLock();
            }
        }

        /// <summary>
        /// Flattens a status tree into nodes of `type` linked through intermediate nodes of
        /// `relationType`. A `type` node is emitted with ownerId, and its relationType children are
        /// visited with its own id as the new owner. A relationType node passes its `type` children
        /// the same ownerId and level count. Other kinds emit nothing. A negative maxLevels never
        /// changes and so means no limit. Example with map/hotzone and maxLevels 2: root map M is
        /// emitted with owner "", hotzone H passes its map N on with 1, N is emitted with owner M,
        /// and N's hotzones get 0, which returns empty.
        /// </summary>
        protected MapObjectStateTreeNode[] BuildStateTreeNodeList(IStatusElement statusElement, string ownerId, Guid type, Guid relationType, int maxLevels)
        {
            if (maxLevels == 0)
                return Array.Empty<MapObjectStateTreeNode>();

            List<MapObjectStateTreeNode> nodeList = new List<MapObjectStateTreeNode>();
            if (statusElement != null)
            {
                if (statusElement.Type.Equals(type))
                {
                    AlarmObjectState stateAlarm = new AlarmObjectState(statusElement.NewAlarms, statusElement.InProgressAlarms);
                    DisableObjectState stateDisable = new DisableObjectState();
                    SuppressStatusObjectState stateSuppressStatusObjectState = new SuppressStatusObjectState();
                    // Disable and suppress items come straight from the repository item here; if
                    // no item exists for the id, both states keep no items.
                    BaseItem itemStatus = _itemStatus.GetItem(statusElement.Id);
                    if (itemStatus != null)
                    {
                        stateDisable.Items = itemStatus.DisableAlarmsItems.ToArray();
                        stateSuppressStatusObjectState.Items = itemStatus.SuppressStatusItems.ToArray();
                    }
                    MapObjectState mapObjectState = new MapObjectState(statusElement.Id, statusElement.State, statusElement.Type, statusElement.ServerId, stateAlarm, stateDisable, stateSuppressStatusObjectState);
                    nodeList.Add(new MapObjectStateTreeNode(mapObjectState, ownerId));
                    foreach (var child in statusElement.Children)
                    {
                        if (child.Type.Equals(relationType))
                            nodeList.AddRange(BuildStateTreeNodeList(child, statusElement.Id, type, relationType, maxLevels < 0 ? maxLevels : maxLevels - 1));
                    }
                }
                else if (statusElement.Type.Equals(relationType))
                {
                    foreach (var child in statusElement.Children)
                    {
                        if (child.Type.Equals(type))
                            nodeList.AddRange(BuildStateTreeNodeList(child, ownerId, type, relationType, maxLevels));
                    }
                }
            }

            return nodeList.ToArray();
        }

        #region IDisposable
        /// <summary>
        /// Standard dispose pattern; finalization is suppressed even though the class declares no
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Makes repeated Dispose calls harmless; only the first call does any work.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Dispose of all disposable resources belonging to this instance.
        /// </summary>
        /// <param name="disposing">Indicates whether the method is being called from an explicity Dispose call or from the Garbage Collector.</param>
        /// <remarks>This method supports disposability, and should not be made public.</remarks>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The lock is the only resource released. After this, any member that enters
                // _readerWriterLock throws ObjectDisposedException.
                if (disposing)
                    _readerWriterLock.Dispose();

                _disposed = true;
            }
        }
        #endregion

        #region IStatusCalculator Members

        /// <summary>
        /// Returns the state of every stored copy of one element together with its direct local
        /// children. An unknown id throws NonExistingId, and a deleted copy throws
        /// RootElementMarkedForDeletion, which discards any copies already built. Grandchildren are
        /// not included, and neither are children whose ServerId is set, such as foreign nodes.
        /// </summary>
        public virtual MapObjectState[] GetStatus(IUser[] userIds, string id, string languageId)
        {
            id = VisualElementManagerUtils.ConvertGuidString(id);

            // An id that normalizes to the empty Guid's text returns an empty array at once
            // without taking any lock.
            if (id == Guid.Empty.ToString())
                return Array.Empty<MapObjectState>();

            List<IStatusElement> statusElements = new List<IStatusElement>();

            _visualElementStorageDatabase.EnterReadLock();

            try
            {
                Dictionary<string, IVisualElementStorage> element_dictionary;
                if (_visualElementStorageDatabase.Elements.TryGetValue(id, out element_dictionary))
                {
                    // The device map is built once per request from every server session, listing
                    // the item ids under each ServerGuid; it is then shared by all trees built for
                    // this call.
                    var allServerDevices = _serverController.AllServerSessionInfo.ToDictionary(o => o, o => _itemStatus.GetAllItemsForParent(o.ServerGuid).Cast<string>().ToList());
                    foreach (var element in element_dictionary.Values)
                    {
                        if (element.IsDeleted)
                        {
                            // Thrown inside the try, so the finally below still releases the read
                            // lock.
                            throw new StatusServiceFaultException("Root element is marked for deletion", StatusFaultType.RootElementMarkedForDeletion);
                        }
                        
                        // Each root copy gets its own memo, so copies of the same root never share
                        // child nodes.
                        Dictionary<string, Dictionary<string, IStatusElement>> currentElementList = new Dictionary<string, Dictionary<string, IStatusElement>>();

                        IStatusElement statusElement = BuildStatusTree(userIds, element, currentElementList, allServerDevices);
                        if (statusElement != null)
                        {
                            statusElements.Add(statusElement);
                        }
                    }
                }
                else
                {
                    throw new StatusServiceFaultException("Non-existing ID", StatusFaultType.NonExistingId);
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }

            // "AlarmReadRights" is placed in the filter set only when module authorization grants
            // read access; the set is then passed to every root's UpdateState.
            HashSet<string> filtersForAlarms = new HashSet<string>();
            if (_moduleAuthorization.CanRead(userIds))
            {
                filtersForAlarms.Add("AlarmReadRights");
            }

            List<MapObjectState> states = new List<MapObjectState>();
            foreach (var statusElement in statusElements)
            {
                // State is updated after the database lock has been released, so alarm and status
                // evaluation does not hold up writers to the element database.
                statusElement.UpdateState(filtersForAlarms);

                AlarmObjectState stateAlarm = new AlarmObjectState(statusElement.NewAlarms, statusElement.InProgressAlarms);
                DisableObjectState stateDisable = new DisableObjectState();
                SuppressStatusObjectState stateSuppressStatusObjectState = new SuppressStatusObjectState();

                MapObjectState stateActual;

                // Disable and suppress details are attached only when the repository knows the id
                // and the id parses as a Guid; otherwise both states stay without items.
                if (_itemStatus.GetItem(statusElement.Id) != null &&
                    Guid.TryParse(statusElement.Id, out Guid itemGuid))
                {
                    _itemStatus.GetItem(itemGuid);
                    var itemDisableAlarms = GetDisableAlarmItemsForSource(itemGuid, languageId);
                    var itemSuppressStatus = GetSuppressStatusItemsForSource(itemGuid);
                    stateDisable.Items = itemDisableAlarms.ToArray();
                    stateSuppressStatusObjectState.Items = itemSuppressStatus.ToArray();
                }

                stateActual = new MapObjectState(statusElement.Id, statusElement.State, statusElement.Type, statusElement.ServerId, stateAlarm, stateDisable, stateSuppressStatusObjectState);
                states.Add(stateActual);
                // Only direct children whose ServerId is Guid.Empty are reported, each followed by
                // its own disable and suppress details.
                foreach (var child in statusElement.Children)
                {
                    if (child.ServerId.Equals(Guid.Empty))
                    {
                        AlarmObjectState childStateAlarm = new AlarmObjectState(child.NewAlarms, child.InProgressAlarms);
                        DisableObjectState childStateDisable = new DisableObjectState();
                        SuppressStatusObjectState childStateSuppressStatusObjectState = new SuppressStatusObjectState();

                        MapObjectState childState;

                        if (_itemStatus.GetItem(child.Id) != null &&
                            Guid.TryParse(child.Id, out Guid childGuid))
                        {
                            _itemStatus.GetItem(childGuid);
                            var itemDisableAlarms = GetDisableAlarmItemsForSource(childGuid, languageId);
                            var itemSuppressStatus = GetSuppressStatusItemsForSource(childGuid);
                            childStateDisable.Items = itemDisableAlarms.ToArray();
                            childStateSuppressStatusObjectState.Items = itemSuppressStatus.ToArray();
                        }

                        childState = new MapObjectState(child.Id, child.State, child.Type, child.ServerId, childStateAlarm, childStateDisable, childStateSuppressStatusObjectState);
                        states.Add(childState);
                    }
                }
            }

            return states.ToArray();
        }
        

        /// <summary>
        /// Collects state tree nodes of one type across maps. An empty owner id builds a tree for
        /// every non-deleted root element and flattens each one starting at the root with owner "".
        /// A non-empty owner id builds trees for every stored copy of that owner and flattens from
        /// each child, so the owner itself is never emitted. An owner id that is not found yields
        /// an empty array instead of a fault.
        /// </summary>
        public virtual MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(IUser[] userIds, string visualOwnerId, Guid type, Guid relationType, int maxLevels)
        {
            visualOwnerId = VisualElementManagerUtils.ConvertGuidString(visualOwnerId);
            List<IStatusElement> statusElements = new List<IStatusElement>();

            // Build list of all relevant object types
            _visualElementStorageDatabase.EnterReadLock();

            try
            {
                var allServerDevices = _serverController.AllServerSessionInfo.ToDictionary(o => o, o => _itemStatus.GetAllItemsForParent(o.ServerGuid).Cast<string>().ToList());
                if (visualOwnerId.Length == 0)
                {
                    // Find all Root maps/nodes
                    foreach (var element in _visualElementStorageDatabase.RootElements.Values)
                    {
                        if (element.IsDeleted)
                            continue;
                        Dictionary<string, Dictionary<string, IStatusElement>> currentElementList = new Dictionary<string, Dictionary<string, IStatusElement>>();
                        IStatusElement statusElement = BuildStatusTree(userIds, element, currentElementList, allServerDevices);
                        if (statusElement != null)
                        {
                            statusElements.Add(statusElement);
                        }
                    }
                }
                else
                {
                    Dictionary<string, IVisualElementStorage> element_dictionary;
                    if (_visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out element_dictionary))
                    {
                        // Unlike GetStatus, deleted copies here are neither skipped nor turned
                        // into a fault.
                        foreach (var element in element_dictionary.Values)
                        {
                            Dictionary<string, Dictionary<string, IStatusElement>> currentElementList = new Dictionary<string, Dictionary<string, IStatusElement>>();
                            IStatusElement statusElement = BuildStatusTree(userIds, element, currentElementList, allServerDevices);
                            if (statusElement != null)
                            {
                                statusElements.Add(statusElement);
                            }
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitReadLock();
            }

            HashSet<string> filtersForAlarms = new HashSet<string>();
            if (_moduleAuthorization.CanRead(userIds))
            {
                filtersForAlarms.Add("AlarmReadRights");
            }

            List<MapObjectStateTreeNode> states = new List<MapObjectStateTreeNode>();
            foreach (var statusElement in statusElements)
            {
                statusElement.UpdateState(filtersForAlarms);

                if (visualOwnerId.Length == 0)
                {
                    // In root mode the root itself is emitted only if it matches `type`; a root of
                    // relationType contributes just its matching children.
                    states.AddRange(BuildStateTreeNodeList(statusElement, visualOwnerId, type, relationType, maxLevels));
                }
                else
                {
                    foreach (var child in statusElement.Children)
                    {
                        // The owner id is passed as ownerId, so top-level type nodes found under
                        // the owner report it as their owner.
                        states.AddRange(BuildStateTreeNodeList(child, visualOwnerId, type, relationType, maxLevels));
                    }
                }
            }

            return states.ToArray();
        }

        /// <summary>
        /// Builds a transient storage for the given id and type with an empty ServerId, without
        /// looking the element up in the database or taking its lock. It returns the node's details
        /// for the language, or null when access is denied. The device map passed in is empty, so a
        /// server element gets no device list here.
        /// </summary>
        public virtual string GetStatusDetails(IUser[] userIds, string id, Guid type, string language)
        {
            String state = null;
            VisualElementStorage visualElementStorage = new VisualElementStorage(_visualElementStorageDatabase);

            visualElementStorage.ID = new TypeIdStorage(id, type, Guid.Empty);

            Dictionary<ServerSessionInfo, List<string>> allServerDevices = new Dictionary<ServerSessionInfo, List<string>>();

            if (_visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
            {
                IStatusElement statusElement = CreateStatusElement(userIds, visualElementStorage, allServerDevices);
                state = statusElement.GetStatusDetails(language);
            }

            return state;
        }

        /// <summary>
        /// Stores a factory copy of the given state, stamps it with local DateTime.Now, marks it
        /// for saving and returns that timestamp. A null argument throws RootElementNull from
        /// inside the try, so the write lock is still released.
        /// </summary>
        public virtual DateTime SetVisualizationState(VisualizationState visualizationState)
        {
            _readerWriterLock.EnterWriteLock();

            try
            {
                if (visualizationState == null)
                {
                    throw new StatusServiceFaultException("VisualizationState can not be null", StatusFaultType.RootElementNull);
                }

                _visualizationStateStorage = _visualizationStateStorageFactory.CopyObject(visualizationState);
                _visualizationStateStorage.Timestamp = DateTime.Now;

                _shouldSave = true;

                return _visualizationStateStorage.Timestamp;
            }
            finally
            {
                _readerWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Converts the stored state back on each call under the read lock, so concurrent readers
        /// do not block each other but do wait for a Set, Load or Save.
        /// </summary>
        public virtual VisualizationState GetVisualizationState()
        {
            _readerWriterLock.EnterReadLock();

            try
            {
                return _visualizationStateStorage?.ToVisualizationState();
            }
            finally
            {
                _readerWriterLock.ExitReadLock();
            }
        }

        #endregion

        #region IConfigurable Members

        /// <summary>
        /// The same name is the only node name LoadConfiguration accepts and the element name that
        /// SaveConfiguration asks the storage to write.
        /// </summary>
        public String ConfigurationName
        {
            get { return "visualizationState"; }
        }

        /// <summary>
        /// A null node returns without taking the lock, and a node with any other name leaves the
        /// current state untouched. On a match the state is replaced by a fresh storage loaded from
        /// the XML and the save flag is cleared, since memory now matches the stored configuration.
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            if (configurationNode == null)
                return;

            _readerWriterLock.EnterWriteLock();

            try
            {
                if (configurationNode.Name == "visualizationState")
                {
                    _visualizationStateStorage = _visualizationStateStorageFactory.NewObject();
                    _visualizationStateStorage.LoadXML(configurationNode);
                    _shouldSave = false;
                }
            }
            finally
            {
                _readerWriterLock.ExitWriteLock();
            }
        }

        public void CreateDefaultConfiguration()
        {

        }

        /// <summary>
        /// The write lock keeps a concurrent Set from running between reading the storage and
        /// clearing the flag. The flag is cleared even when there is no state, which yields an
        /// empty configuration string. The result is read from the builder only after the using
        /// block has disposed the writer, which flushes the written XML into it.
        /// </summary>
        public VideoOS.EventServer.Common.Domain.Configuration.Configuration SaveConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                _readerWriterLock.EnterWriteLock();

                try
                {
                    if (_visualizationStateStorage != null)
                    {
                        writer.WriteRaw(_visualizationStateStorage.GetXML("visualizationState"));
                    }

                    _shouldSave = false;
                }
                finally
                {
                    _readerWriterLock.ExitWriteLock();
                }
            }

            return new VideoOS.EventServer.Common.Domain.Configuration.Configuration(sb.ToString());
        }

        public void ConfigurationSaved()
        {

        }

        public void SetConfigurationDataCache(VideoOS.EventServer.Common.Domain.Config.Data.ConfigurationDataCache configurationDataCache)
        {
            
        }

        /// <summary>
        /// Read without the lock; the volatile field ensures the latest value written by Set, Load
        /// or Save is seen.
        /// </summary>
        public bool ShouldSave
        {
            get
            {
                return _shouldSave;
            }
        }

        #endregion


        /// <summary>
        /// Gathers the alarm suppressions whose filter matches the source guid by calling the alarm
        /// client synchronously page after page, 2000 per request, until a response has no Next
        /// link. Each entry becomes an item carrying the source's guid and name and only the date
        /// part of its expiration time.
        /// </summary>
        private List<SuppressStatusItem> GetSuppressStatusItemsForSource(Guid sourceId)
        {
            List<SuppressStatusItem> retVal = new List<SuppressStatusItem>();
            var source = _itemStatus.GetItem(sourceId);
            var offset = 0;
            var limit = 2000;
            var last = false;
            while (!last)
            {
                var res = _alarmClient.AlarmSuppression_GetAsync($"equals:'{sourceId}'", offset, limit, CancellationToken.None).Result;
                retVal.AddRange(res.Array.Select(x => new SuppressStatusItem(x.Id, source.Guid, source.Name, x.ExpirationTime.Date)).ToList());
                offset++;
                last = res._links.Next == null;
            }
            return retVal;
        }

        private static List<DisableAlarmItem> GetDisableAlarmItemsForSource(Guid sourceId, string languageId)
        {
            List<DisableAlarmItem> AlarmData = new List<DisableAlarmItem>();

            return AlarmData;
        }

    }
}
