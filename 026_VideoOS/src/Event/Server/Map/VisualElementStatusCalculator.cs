using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Map.Data;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.WebService.Status;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Map;
using VideoOS.EventServer.Shared.Map;
using VideoOS.EventServer.Disable;

namespace VideoOS.Event.Server.Map
{
	using Configuration = VideoOS.Event.Server.Config.Configuration;
	using VideoOS.EventServer.Common.Domain;
	using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
	/// <summary>
	/// This class is responsible for the calculations of map status.
	/// </summary>
	public class VisualElementStatusCalculator : IVisualElementStatusCalculator, IConfigurable, IDisposable
	{
		private IVisualElementStorageDatabase _visualElementStorageDatabase;
		private VisualElementStatusCacheManager _visualElementStatusCacheManager;
		private IVisualElementAccessManager _visualElementAccessManager;
		private VisualElementManagerUtils _visualElementManagerUtils;
		private IMapPlugInManager _mapPlugInManager;
		private ItemStatus _itemStatus;
		private ServerController _serverController;
		private Server _server;
        private Data.IVisualizationStateStorage _visualizationStateStorage;
        private readonly ReaderWriterLockSlim _readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        private readonly Data.IVisualizationStateStorageFactory _visualizationStateStorageFactory = new Data.VisualizationStateStorageFactory();
        private volatile bool _shouldSave;
        private PermissionManager _permissionManager;
        private DisableManager _disableManager;
        private bool _disposed;

		/// <summary>
		/// Inits the instance with references to needed service modules.
		/// </summary>
		public VisualElementStatusCalculator(IVisualElementStorageDatabase visualElementStorageDatabase, VisualElementStatusCacheManager visualElementStatusCacheManager,
			IVisualElementAccessManager visualElementAccessManager, ItemStatus itemStatus, ServerController serverController,
            IMapPlugInManager mapPlugInManager, Server server, PermissionManager permissionManager, DisableManager disableManager)
		{
			_visualElementStorageDatabase = visualElementStorageDatabase;
			_visualElementStatusCacheManager = visualElementStatusCacheManager;
			_visualElementAccessManager = visualElementAccessManager;
			_itemStatus = itemStatus;

			_serverController = serverController;
			_mapPlugInManager = mapPlugInManager;
			_server = server;
            _permissionManager = permissionManager;
            _disableManager = disableManager;

			_visualElementManagerUtils = new VisualElementManagerUtils(visualElementStorageDatabase);
		}
        public VisualElementStatusCalculator(IVisualElementStorageDatabase visualElementStorageDatabase, 
            VisualElementStatusCacheManager visualElementStatusCacheManager,
			IVisualElementAccessManager visualElementAccessManager, 
            ItemStatus itemStatus, 
            ServerController serverController,
            IMapPlugInManager mapPlugInManager, 
            Server server, 
            PermissionManager permissionManager, 
            DisableManager disableManager, 
            Data.IVisualizationStateStorageFactory visualizationStateStorageFactory) : this(visualElementStorageDatabase, 
                                                                                            visualElementStatusCacheManager, 
                                                                                            visualElementAccessManager, 
                                                                                            itemStatus, 
                                                                                            serverController, 
                                                                                            mapPlugInManager, 
                                                                                            server, 
                                                                                            permissionManager, 
                                                                                            disableManager)
        {
            _visualizationStateStorageFactory = visualizationStateStorageFactory;
        }
        /// <summary>
        /// Factory method for getting an IStatusElement to build the map status tree.
        /// </summary>
        /// <param name="userIds">Users Identities for the user doing status call</param>
        /// <param name="visualElementStorage">The base storage element where the new status element is initialized from.</param>
        /// <param name="allServerDevices">All the devices in the system. Needed to resolve servers to a status element.</param>
        /// <returns>Specific status element</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        protected IStatusElement CreateStatusElement(UserId[] userIds, Data.IVisualElementStorage visualElementStorage, Dictionary<ServerSessionInfo, List<string>> allServerDevices)
		{
			// Dispatches on the element's type GUID to pick the status element class. Built-in
			// types are tested before the map plug-in types, so a plug-in type that reused a
			// built-in GUID would never reach the plug-in branch. Anything unmatched falls back to
			// a plain StatusElement and is never null.
			Guid type = visualElementStorage.ID.Type;
			if (type.CompareTo(Data.VisualElementObjectTypes.Camera) == 0 || type.CompareTo(Data.VisualElementObjectTypes.PTZCamera) == 0)
			{
				return new Data.StatusElementCamera(visualElementStorage, _itemStatus);
			}
			if (type.CompareTo(Data.VisualElementObjectTypes.Microphone) == 0 || type.CompareTo(Data.VisualElementObjectTypes.Output) == 0 ||
				type.CompareTo(Data.VisualElementObjectTypes.Speaker) == 0 || type.CompareTo(Data.VisualElementObjectTypes.InterconnectedSystem) == 0)
			{
				return new Data.StatusElementDevice(visualElementStorage, _itemStatus);
			}
			if (type.CompareTo(Data.VisualElementObjectTypes.Map) == 0)
			{
				return new Data.StatusElementMap(visualElementStorage);
			}
			if (type.CompareTo(Data.VisualElementObjectTypes.Server) == 0)
			{
				// check to see if server is on list of existing servers, because it can have been deleted
				List<string> deviceList = allServerDevices.SingleOrDefault(keyPairValue => keyPairValue.Key.ServerGuid.ToString() == visualElementStorage.ID.Id).Value;
				if (deviceList == null)
				{
					deviceList = new List<string>();
				}
				return new Data.StatusElementServer(visualElementStorage, userIds, _itemStatus, _serverController, _server, deviceList, _permissionManager);
			}
			if (type.CompareTo(Data.VisualElementObjectTypes.Hotzone) == 0)
			{
				return new Data.StatusElementHotzone(visualElementStorage);
			}
			if (type.CompareTo(Data.VisualElementObjectTypes.Event) == 0)
			{
				return new Data.StatusElementEvent(visualElementStorage, _itemStatus);
			}
			// Map plug-in handling
			List<Guid> allMapTypes = new List<Guid>(_mapPlugInManager.TypeIDs);
			if (allMapTypes.Contains(type))
			{
				// This is a map pluging element.
				IMapPlugInEventHandler eventHandler = _mapPlugInManager.FindCorrectEventHandler(type);
				if (eventHandler != null)
				{
					if (eventHandler.PluginKind == MapPluginKinds.AccessControlPluginKind)
					{
                        return new Data.StatusElementAccessControl(visualElementStorage, userIds, _mapPlugInManager, _permissionManager, _itemStatus);
					}
					return new Data.StatusElementMapPlugIn(visualElementStorage, _mapPlugInManager);
				}
			}
			return new Data.StatusElement(visualElementStorage);
		}

		/// <summary>
		/// Find unassigned (reassigned) Proxy server.
		/// </summary>
		/// <remarks>
		/// This method is written to execute during ReadLock or WriteLock.
		/// </remarks>
		/// <returns>IStatusElement[] list containing 0 - 1 elements</returns>
		/// <param name="userIds">Users Identities for the user doing status call.</param>
		/// <param name="elementChildServerList">This is a hashset containing all server ids in server tree.</param>
		/// <param name="elementChildDeviceList">This is a hashset containing all devices assigned as childs to the map.</param>
		/// <param name="allServerDevices">All the devices in the system. Needed to resolve servers to a status element.</param>
		protected IStatusElement[] FindVirtualServers(UserId[] userIds, HashSet<Guid> elementChildServerList, HashSet<string> elementChildDeviceList, Dictionary<ServerSessionInfo, List<string>> allServerDevices)
		{
			List<IStatusElement> newlyDetectedServers = new List<IStatusElement>();

			// create a list to check towards
			IEnumerable<KeyValuePair<ServerSessionInfo, List<string>>> result = from keyValuePair in allServerDevices
																				where !elementChildServerList.Contains(keyValuePair.Key.ServerGuid) || keyValuePair.Key.Type.Equals(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPRecorder)
																				select keyValuePair;
			// and iterate
			result = from keyValuePair in result
						 where keyValuePair.Value.Any(id => elementChildDeviceList.Contains(id))
						 select keyValuePair;

			// now add them to new server list
			foreach (KeyValuePair<ServerSessionInfo, List<string>> keyValuePair in result)
			{
				// The id and type are built from the session and not from storage, because these
				// servers have no storage element of their own.
				newlyDetectedServers.Add(new Data.StatusElementServer(keyValuePair.Key.ServerGuid.ToString(), "", Data.VisualElementObjectTypes.Server, userIds, _itemStatus, _serverController, _server, keyValuePair.Value, elementChildDeviceList, _permissionManager));
			}

			return newlyDetectedServers.ToArray();
		}

		/// <summary>
		/// Inits the element tree for one visualOwner.
		/// This is actuly a build status tree method
		/// </summary>
		/// <remarks>
		/// This method is written to execute during ReadLock or WriteLock.
		/// </remarks>
		/// <param name="userIds">Users Identity for the user doing status call</param>
		/// <param name="visualElementStorage">The base storage element where the new status element is initialized from.</param>
		/// <param name="treeList">The list to keep track of elementIds and visualOwnerIds, to avoid duplicates in the tree.</param>
		/// <param name="allServerDevices">All the devices in the system. Needed to resolve servers to a status element.</param>
		/// <returns>The complete tree</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		protected IStatusElement BuildStatusTree(UserId[] userIds, Data.IVisualElementStorage visualElementStorage, Dictionary<string, Dictionary<string, IStatusElement>> treeList, Dictionary<ServerSessionInfo, List<string>> allServerDevices)
		{
			// Re-entered on each recursive call while the callers already hold the read lock, so
			// the database lock must allow read recursion or this deadlocks.
			_visualElementStorageDatabase.EnterReadLock();
			try
			{
				IStatusElement retVal = null;

				// Elements without an id return null and are skipped by the caller, which leaves
				// no trace in the tree.
				if (visualElementStorage.ID != null && visualElementStorage.ID.Id != null)
				{
					string elementId = visualElementStorage.ID.Id;
					// The empty string stands for "no visual owner", so root elements share one
					// cache key per element id.
					string visualOwnerId = "";
					if (visualElementStorage.VisualOwnerID != null && !string.IsNullOrEmpty(visualElementStorage.VisualOwnerID.Id))
					{
						visualOwnerId = visualElementStorage.VisualOwnerID.Id;
					}
					// check for existing
					Dictionary<string, IStatusElement> visualOwners;
					IStatusElement element;
					// The cache is keyed on the pair of element id and owner id. This stops the
					// same placement from being built twice and cuts recursion through repeated
					// element and owner pairs. A second visit returns the same instance, so one
					// element object can sit under several parents.
					if (treeList.TryGetValue(elementId, out visualOwners))
					{
						if (visualOwners.TryGetValue(visualOwnerId, out element))
						{
							return element;
						}
					}
					// Elements the user cannot access return null, and their whole subtree is
					// skipped with them, including sub-maps and relations.
					if (_visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
					{
						retVal = CreateStatusElement(userIds, visualElementStorage, allServerDevices);
						// Registered in the cache before children are built, so a child pointing
						// back to this element gets this partly built node instead of recursing
						// again.
						if (visualOwners != null)
						{
							visualOwners.Add(visualOwnerId, retVal);
						}
						else
						{
							visualOwners = new Dictionary<string, IStatusElement>();
							visualOwners.Add(visualOwnerId, retVal);
							treeList.Add(elementId, visualOwners);
						}
						Dictionary<string, Data.IVisualElementStorage> children;
						if (_visualElementStorageDatabase.OwnerElements.TryGetValue(elementId, out children))
						{
							// we need to store which elements that are servers, and cameras and mics, since we need to find virtual proxy servers (servers which eg has deleted cameras)
							HashSet<Guid> elementChildServerList = new HashSet<Guid>();
							HashSet<string> elementChildDeviceList = new HashSet<string>();

							foreach (Data.IVisualElementStorage vs in children.Values)
							{
								if (!vs.IsDeleted)
								{
									IStatusElement sr = BuildStatusTree(userIds, vs, treeList, allServerDevices);
									if (sr != null)
									{
										// Children are keyed by their storage id. AddChild's
										// handling of duplicate keys decides what happens when a
										// child and a virtual server share an id.
										retVal.AddChild(vs.ID.Id, sr);
										// we need to store which elements that are servers, and cameras and mics, since we need to find virtual proxy servers (servers which eg has deleted cameras)
										if (sr.Type.CompareTo(Data.VisualElementObjectTypes.Server) == 0)
										{
											// need this id as guid also as server type recorder id is never added to hashset
											try
											{
												// Server ids that are not GUIDs throw here and are
												// ignored. Such a server then does not count as
												// present and may be added again as a virtual
												// server.
												elementChildServerList.Add(new Guid(sr.Id));
											}
											catch (Exception) { }
										}
										else if ((sr.Type.CompareTo(Data.VisualElementObjectTypes.Camera) == 0) || (sr.Type.CompareTo(Data.VisualElementObjectTypes.PTZCamera) == 0) || (sr.Type.CompareTo(Data.VisualElementObjectTypes.Microphone) == 0) || (sr.Type.CompareTo(Data.VisualElementObjectTypes.Event) == 0)
											|| (sr.Type.CompareTo(Data.VisualElementObjectTypes.Output) == 0) || (sr.Type.CompareTo(Data.VisualElementObjectTypes.Speaker) == 0))
										{
											// we need Id - server id is included in these object types Id
											elementChildDeviceList.Add(sr.Id);
										}
									}
								}
							}

							// find all orphans (or virtual servers) to add to tree
							if (elementChildDeviceList.Count > 0)
							{
								IStatusElement[] virtualServer = FindVirtualServers(userIds, elementChildServerList, elementChildDeviceList, allServerDevices);
								foreach (IStatusElement virtualServerElement in virtualServer)
								{
									retVal.AddChild(virtualServerElement.Id, virtualServerElement);
								}
							}
						}
						if (visualElementStorage.RelationID != null && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id))
						{
							// An empty ServerId marks a relation inside this server, which is
							// expanded into local friend elements. A non-empty ServerId marks a
							// foreign object that is resolved through the status cache.
							if (visualElementStorage.RelationID.ServerId.Equals(Guid.Empty))
							{
								Dictionary<string, Data.IVisualElementStorage> friends;
								// Elements flagged as cyclic are not expanded through their
								// relation, to prevent endless recursion between related elements.
								if (!_visualElementStorageDatabase.CyclicElements.ContainsKey(elementId))
								{
									if (_visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.RelationID.Id, out friends))
									{
										// add a status element for each friend element
										IStatusElement sr;
										string vsid;
										foreach (Data.IVisualElementStorage f in friends.Values)
										{
											if (!f.IsDeleted)
											{
												vsid = ""; // nothing as default
												if (f.VisualOwnerID != null && f.VisualOwnerID.Id != null)
												{
													vsid = f.VisualOwnerID.Id;
												}
												// The friend placed under this same owner is
												// skipped, since that is this element's own
												// placement.
												if (vsid != visualOwnerId)
												{
													sr = BuildStatusTree(userIds, f, treeList, allServerDevices);
													if (sr != null)
													{
														retVal.AddChild(f.ID.Id, sr);
													}
												}
											}
										}
									}
								}
							}
							else
							{
								// add a foreign object
								retVal.AddChild(visualElementStorage.RelationID.Id, new Data.StatusElementForeign(visualElementStorage.RelationID.Id, "", visualElementStorage.RelationID.Type, visualElementStorage.RelationID.ServerId, elementId, visualOwnerId, userIds, _visualElementStatusCacheManager));
							}
						}
					}
				}

				return retVal;
			}
			finally
			{
				_visualElementStorageDatabase.ExitReadLock();
			}
		}

		/// <summary>
		/// Converts from status tree to MapObjectStateTreeNode.
		/// </summary>
		/// <remarks>
		/// Building the list is done from the top of tree and downwards.
		/// </remarks>
		protected MapObjectStateTreeNode[] BuildStateTreeNodeList(IStatusElement statusElement, string ownerId, Guid type, Guid relationType, int maxLevels)
		{
			// A value of 0 ends the descent. Negative values are never decremented, so -1 means
			// unlimited depth. With maxLevels 2, a root and one level of matching children are
			// returned.
			if (maxLevels == 0)
			{
				return new MapObjectStateTreeNode[] { };
			}
			List<MapObjectStateTreeNode> treeNodes = new List<MapObjectStateTreeNode>();
			if (statusElement != null)
			{
				// Only nodes of the requested type are emitted, and they become the owner of their
				// descendants. A relation-type node is passed through: its children keep the
				// incoming owner and the same level budget, so relation hops do not use up levels.
				if (statusElement.Type.Equals(type))
				{
					AlarmObjectState alarmObjectState = new AlarmObjectState(statusElement.NewAlarms, statusElement.InProgressAlarms);
                    DisableObjectState disableObjectState = new DisableObjectState();
                    SuppressStatusObjectState suppressStatusObjectState = new SuppressStatusObjectState();
                    // Uses the raw disable and suppress items on the item, without user or
                    // language filtering, unlike GetStatus which goes through the disable manager.
                    BaseItem item = ItemStatus.getInstance().Item(statusElement.Id);
                    if (item != null)
                    {
                        disableObjectState.Items = item.DisableAlarmsItems.ToArray();
                        suppressStatusObjectState.Items = item.SuppressStatusItems.ToArray();
                    }
					MapObjectState mapObjectState = new MapObjectState(statusElement.Id, statusElement.State, statusElement.Type, statusElement.ServerId, alarmObjectState, disableObjectState, suppressStatusObjectState);
					treeNodes.Add(new MapObjectStateTreeNode(mapObjectState, ownerId));
					foreach (IStatusElement childElement in statusElement.Children)
					{
						if (childElement.Type.Equals(relationType))
						{
							treeNodes.AddRange(BuildStateTreeNodeList(childElement, statusElement.Id, type, relationType, (maxLevels < 0 ? maxLevels : maxLevels - 1)));
						}
					}
				}
				else
					if (statusElement.Type.Equals(relationType))
					{
						foreach (IStatusElement childElement in statusElement.Children)
						{
							if (childElement.Type.Equals(type))
							{
								treeNodes.AddRange(BuildStateTreeNodeList(childElement, ownerId, type, relationType, maxLevels));
							}
						}
					}
			}
			return treeNodes.ToArray();
		}

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only the visualization-state lock is disposed. Calls after Dispose that
                    // enter this lock will throw ObjectDisposedException.
                    _readerWriterLock.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Get status for a specific element
        /// </summary>
		/// <param name="userIds">User Identities for the user doing status call.</param>
		/// <param name="languageId">The language ID used by clients and proxy servers needed to retrieve the correct
		/// string resource for the map state. The five first chars are e.g. en-US and the next 11 chars are Guid for the specific language resource file for map state</param>
		public virtual MapObjectState[] GetStatus(UserId[] userIds, string id, string languageId)
		{
			// The id is normalized the same way storage keys are, so that lookups in Elements
			// match.
			id = _visualElementManagerUtils.ConvertGuidString(id);
			List<IStatusElement> treeList = new List<IStatusElement>();
			_visualElementStorageDatabase.EnterReadLock();
			try
			{
				Dictionary<string, Data.IVisualElementStorage> rootElements;
				if (_visualElementStorageDatabase.Elements.TryGetValue(id, out rootElements))
				{
					// All server id's from the models
					Dictionary<ServerSessionInfo, List<string>> allServerDevices = _serverController.AllServerSessionInfo.ToDictionary(o => o, o => _itemStatus.GetAllItemsForParent(o.ServerGuid).Cast<string>().ToList());
					foreach (Data.IVisualElementStorage rootElement in rootElements.Values)
					{
						// A deleted placement fails the whole request, even when other placements
						// of the same id are valid.
						if (rootElement.IsDeleted)
						{
							throw new StatusServiceFaultException("Root element is marked for deletion", StatusFaultType.MarkedForDeletion);
						}

						// Each root gets a fresh cache, so elements are shared inside one tree but
						// not across roots.
						Dictionary<string, Dictionary<string, IStatusElement>> tempList = new Dictionary<string, Dictionary<string, IStatusElement>>();
						IStatusElement status = BuildStatusTree(userIds, rootElement, tempList, allServerDevices);
						if (status != null)
						{
							treeList.Add(status);
						}
					}
				}
				else
				{
					throw new StatusServiceFaultException("Non-existing ID", StatusFaultType.InvalidID);
				}
			}
			finally
			{
				// The tree is built under the storage read lock. UpdateState and the disable
				// lookups run after it is released, so they must not depend on storage staying
				// unchanged.
				_visualElementStorageDatabase.ExitReadLock();
			}
			// Rights to alarm system
			HashSet<string> permissions = new HashSet<string>();
			// The permission name is a string contract with UpdateState. Without it, status
			// elements are updated as though the user has no alarm read rights.
			if (AlarmSecurityHandler.CheckReadAccess2(userIds))
			{
				permissions.Add("AlarmReadRights");
			}
			// Now take the status and return a list
			List<MapObjectState> mapObjectStates = new List<MapObjectState>();
			foreach (IStatusElement status in treeList)
			{
				status.UpdateState(permissions);
				AlarmObjectState alarmObjectState = new AlarmObjectState(status.NewAlarms, status.InProgressAlarms);
                DisableObjectState disableObjectState = new DisableObjectState();
                SuppressStatusObjectState suppressStatusObjectState = new SuppressStatusObjectState();
                BaseItem item = ItemStatus.getInstance().Item(status.Id);
                // Disable and suppress details are only fetched for ids that are known items and
                // that parse as GUIDs. Otherwise, empty state objects are sent.
                if (item != null && Guid.TryParse(status.Id, out Guid sourceIdGuid))
                {
                    disableObjectState.Items = _disableManager.GetDisableAlarmItemsForSource(sourceIdGuid, userIds, languageId).ToArray();
                    suppressStatusObjectState.Items = _disableManager.GetSuppressStatusItemsForSource(sourceIdGuid, userIds).ToArray();
                }
                MapObjectState mapObjectState = new MapObjectState(status.Id, status.State, status.Type, status.ServerId, alarmObjectState, disableObjectState, suppressStatusObjectState);
				mapObjectStates.Add(mapObjectState);
				foreach (IStatusElement child in status.Children)
				{
					// Only foreign objects should be flattened in to the root of the list
					if (child.ServerId.Equals(Guid.Empty))
					{
						AlarmObjectState alarmObjectStateChild = new AlarmObjectState(child.NewAlarms, child.InProgressAlarms);
                        DisableObjectState disableObjectStateChild = new DisableObjectState();
                        SuppressStatusObjectState suppressStatusObjectStateChild = new SuppressStatusObjectState();
                        BaseItem item1 = ItemStatus.getInstance().Item(child.Id);
                        if (item1 != null && Guid.TryParse(child.Id, out Guid sourceIdGuidChild))
                        {
                            disableObjectStateChild.Items = _disableManager.GetDisableAlarmItemsForSource(sourceIdGuidChild, userIds, languageId).ToArray();
                            suppressStatusObjectStateChild.Items = _disableManager.GetSuppressStatusItemsForSource(sourceIdGuidChild, userIds).ToArray();
                        }
                        MapObjectState mapObjectStateChild = new MapObjectState(child.Id, child.State, child.Type, child.ServerId, alarmObjectStateChild, disableObjectStateChild, suppressStatusObjectStateChild);
						mapObjectStates.Add(mapObjectStateChild);
					}
				}
			}
			return mapObjectStates.ToArray();
		}

		/// <summary>
		/// Get status for all elements of type given from all visualOwners.
		/// </summary>
		/// <param name="userIds">User Identities for the user doing status call.</param>
		/// <param name="visualOwnerId">The visual owner id. Will only fetch status of elements of given type, beeing children of this visualOwner. If visualOwnerId is empty or cropped to length 0, all elements of type are returned</param>
		/// <param name="type">The type (guid) of elements to fetch status on.</param>
		/// <param name="relationType">The relation element type (guid) relating visual element to child element of specific type.</param>
		/// <param name="maxLevels">0 = no elements, 1 = root elements, n = levels from root, -1 = all levels </param>
		public virtual MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(UserId[] userIds, string visualOwnerId, Guid type, Guid relationType, int maxLevels)
		{
			visualOwnerId = _visualElementManagerUtils.ConvertGuidString(visualOwnerId);
			List<IStatusElement> treeList = new List<IStatusElement>();
			_visualElementStorageDatabase.EnterReadLock();
			try
			{
                // All server id's from the models
                Dictionary<ServerSessionInfo, List<string>> allServerDevices = _serverController.AllServerSessionInfo.ToDictionary(o => o, o => _itemStatus.GetAllItemsForParent(o.ServerGuid).Cast<string>().ToList());
				// An empty owner id means every non-deleted root element. Placements of a named
				// owner are not filtered for deletion.
				if (visualOwnerId.Length == 0)
				{
					foreach (Data.IVisualElementStorage rootElement in _visualElementStorageDatabase.RootElements.Values)
					{
						if (!rootElement.IsDeleted)
						{
							Dictionary<string, Dictionary<string, IStatusElement>> tempList = new Dictionary<string, Dictionary<string, IStatusElement>>();
							IStatusElement status = BuildStatusTree(userIds, rootElement, tempList, allServerDevices);
							if (status != null)
							{
								treeList.Add(status);
							}
						}
					}
				}
				else
				{
					Dictionary<string, Data.IVisualElementStorage> visualOwners = null;
					if (_visualElementStorageDatabase.Elements.TryGetValue(visualOwnerId, out visualOwners))
					{
						foreach (Data.IVisualElementStorage visualOwner in visualOwners.Values)
						{
							Dictionary<string, Dictionary<string, IStatusElement>> tempList = new Dictionary<string, Dictionary<string, IStatusElement>>();
							IStatusElement status = BuildStatusTree(userIds, visualOwner, tempList, allServerDevices);
							if (status != null)
							{
								treeList.Add(status);
							}
						}
					}
				}
			}
			finally
			{
				_visualElementStorageDatabase.ExitReadLock();
			}
			// Rights to alarm system
			HashSet<string> permissions = new HashSet<string>();
			if (AlarmSecurityHandler.CheckReadAccess2(userIds))
			{
				permissions.Add("AlarmReadRights");
			}
			// Now take the status and return a list of MapObjectStateTreeNode
			List<MapObjectStateTreeNode> mapObjectStateTreeNodes = new List<MapObjectStateTreeNode>();
			foreach (IStatusElement status in treeList)
			{
				status.UpdateState(permissions);
				// For a named owner, the owner node itself is left out and its direct children
				// become the starting points.
				if (visualOwnerId.Length == 0)
				{
					mapObjectStateTreeNodes.AddRange(BuildStateTreeNodeList(status, visualOwnerId, type, relationType, maxLevels));
				}
				else
				{
					foreach (IStatusElement child in status.Children)
					{
						mapObjectStateTreeNodes.AddRange(BuildStateTreeNodeList(child, visualOwnerId, type, relationType, maxLevels));
					}
				}
			}

			return mapObjectStateTreeNodes.ToArray();
		}

		/// <summary>
		/// Gets status details on a specific type. Used only for status controls so far.
		/// </summary>
		/// <param name="userIds">User Identities for the user doing the status call.</param>
		/// <param name="id">The id of the element to fetch details on.</param>
		/// <param name="type">The type (guid) of element to fetch details on.</param>
        /// <param name="language">The language ID used by clients and proxy servers needed to retrieve the correct
        /// string resource for the map state. The five first chars are e.g. en-US and the next 11 chars are Guid for the specific language resource file for map state</param>
		public virtual string GetStatusDetails(UserId[] userIds, string id, Guid type, string language)
		{
			string result = null;
			// A temporary storage element that is not in the database, so it has no owner,
			// children or relation.
			Data.IVisualElementStorage visualElementStorage = new Data.VisualElementStorage(_visualElementStorageDatabase);
			visualElementStorage.ID = new Data.TypeIdStorage(id, type, Guid.Empty);
			if (_visualElementAccessManager.CheckElementAccessControl(userIds, visualElementStorage))
			{
				// this should never be used
				Dictionary<ServerSessionInfo, List<string>> allServerDevices = new Dictionary<ServerSessionInfo, List<string>>();
				// Both a denied user and an unknown element give a null result, with no fault
				// thrown.
				IStatusElement statusElement = CreateStatusElement(userIds, visualElementStorage, allServerDevices);
				result = statusElement.GetStatusDetails(language);
			}
			return result;

		}
		/// <summary>
		/// Set visualisation state
		/// </summary>
		/// <param name="visualizationState">The VisualizationState to set</param>
		/// <returns>Timestamp of new VisualizationState</returns>
		public virtual DateTime SetVisualizationState(VisualizationState visualizationState)
		{
			_readerWriterLock.EnterWriteLock();
			try
			{
				if (visualizationState == null)
				{
					// Checked while holding the write lock. The finally block still releases the
					// lock when this throws.
					throw new StatusServiceFaultException("VisualizationState can not be null", StatusFaultType.InvalidVisualizationState);
				}

				// A copy is stored so that later changes by the caller do not affect the shared
				// state. The timestamp is set by the server, not taken from the input.
				_visualizationStateStorage = _visualizationStateStorageFactory.CopyObject(visualizationState);
				_visualizationStateStorage.Timestamp = DateTime.Now;
				// Marks the state dirty so the next configuration save writes it.
				_shouldSave = true;
				return _visualizationStateStorage.Timestamp;
			}
			finally
			{
				_readerWriterLock.ExitWriteLock();
			}
		}
		/// <summary>
		/// Get the stored visualisation state
		/// </summary>
		/// <returns>The stored VisualizationState or null if no state stored</returns>
		public virtual VisualizationState GetVisualizationState()
		{
			_readerWriterLock.EnterReadLock();
			try
			{
				if (_visualizationStateStorage != null)
				{
					// Converts to a new object on every call, so callers cannot change the stored
					// state.
					return _visualizationStateStorage.ToVisualizationState(); 
				}
				return null;
			}
			finally
			{
				_readerWriterLock.ExitReadLock();
			}
		}

		#region IConfigurable methods

		/// <summary>
		/// The element name in the configuration to handle.
		/// </summary>
		public string ConfigurationName
		{
			get { return "visualizationState"; }
		}

		/// <summary>
		/// Load the part of the configuration file this module requires.
		/// </summary>
		/// <param name="configurationNode">The configuration node to load config from.</param>
		public void LoadConfiguration(XmlNode configurationNode)
		{
			if (configurationNode == null)
			{
				return;
			}
			_readerWriterLock.EnterWriteLock();
			try
			{
                // Nodes with any other name are ignored and the current state is kept.
                if (configurationNode.Name.Equals("visualizationState"))
                {
                    _visualizationStateStorage = _visualizationStateStorageFactory.NewObject();
                    _visualizationStateStorage.LoadXML(configurationNode);
                    // Freshly loaded state matches what is on disk, so nothing needs saving.
                    _shouldSave = false;
                }
			}
			finally
			{
				_readerWriterLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Create a default configuration for this configurable module.
		/// </summary>
		public void CreateDefaultConfiguration()
		{ }

		/// <summary>
		/// Ask the settings saver to write all configuration settings it has to the configuration file.
		/// </summary>
		/// <returns>Configuration object containing settings for settings saver to save.</returns>
		public Configuration SaveConfiguration()
		{
			StringBuilder configuration = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(configuration, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
                // Uses the write lock rather than the read lock because _shouldSave is reset in
                // the same step. A set that happens during a save therefore marks the state dirty
                // again after this point.
                _readerWriterLock.EnterWriteLock();
                try
                {
                    if (_visualizationStateStorage != null)
                    {
					    // With no state stored, an empty configuration string is returned.
					    writer.WriteRaw(_visualizationStateStorage.GetXML(ConfigurationName));
					}
					_shouldSave = false;
                }
                finally
                {
                    _readerWriterLock.ExitWriteLock();
                }
			}
			return new Configuration(configuration.ToString());
		}

		/// <summary>
		/// Configuration is saved - notification just in case the configurable may be 
		/// require to know that.
		/// </summary>
		public void ConfigurationSaved()
		{ }

		/// <summary>
		/// Each configurable will get a ConfigurationDataCache - initialy this
		/// cache is empty, but the settings saver will fill the cache, if content is
		/// available.
		/// The configurable should keep the reference to the cache, and use it
		/// to update itself.
		/// </summary>
		/// <param name="configurationDataCache">The cache for this configurable.</param>
		public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
		{ }

		/// <summary>
		/// Ask the configurable if updated settings should be saved.
		/// <returns>True if settings should be saved, false is not.</returns>
		/// </summary>
		public bool ShouldSave => _shouldSave;

		#endregion
	}
}
