using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Plugin.Data;
using VideoOS.EventServer.AccessControl.Domain.Resources;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using static VideoOS.Platform.AccessControl.Internal.Message;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.TypeCategories;
using VideoOS.Platform.Background;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using OperationalState = VideoOS.Platform.Admin.OperationalState;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    /// <summary>
    /// This class handles the access control integration items and their state overview
    /// </summary>
    public class IntegrationItemHandler : IDisposable
    {
        private readonly ILogger _logger;
        private readonly IAccessControlManager _accessControlManager;
        private bool disposedValue;
        private readonly Thread _workerThread;
        private object _statesChangedReceiverObject;
        private object _statesInvalidatedReceiverObject;

        /// <summary>
        /// Gets or sets the permission manager.
        /// </summary>
        /// <value>
        /// The permission manager.
        /// </value>
        public IPermissionManager PermissionManager
        {
            get; set;
        }

        //This dictionary stores information about access control integration items
        private Dictionary<Guid, IntegrationItemInfo> _integrationItemInfoDictionary =
            new Dictionary<Guid, IntegrationItemInfo>();

        //This dictionary translates between cultures. The keys are the literal cultures from clients. The values are the inferred cultures
        private Dictionary<string, CultureInfo> _cultureInfos = new Dictionary<string, CultureInfo>();

        private object _integrationItemInfoLock = new object();

        /// <summary>
        /// Tasks which need to be done off the main thread
        /// </summary>
        private readonly BlockingCollection<Action> _taskQueue = new BlockingCollection<Action>();

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationItemHandler"/> class.
        /// </summary>
        public IntegrationItemHandler(IPermissionManager permissionManager, IAccessControlManager accessControlManager, ILogger logger)
        {
            _logger = logger;
            _accessControlManager = accessControlManager;
            PermissionManager = permissionManager;
            // The cache is filled before the change and state subscriptions below, so a
            // notification never reaches an empty dictionary built later; a rebuild on systems
            // change replaces the whole dictionary under the lock.
            BuildAllIntegrationItems();

            //We update the integration item list when access control systems change
            _accessControlManager.AccessControlSystemsChanged += Instance_AccessControlSystemsChanged;

            //Receiving states changed messages, which updates the operational state of the integration items
            _statesChangedReceiverObject = EnvironmentManager.Instance.RegisterReceiver(StatesChangedReceiver,
                new MessageIdFilter("AccessControl.StatesChangedIndication"));

            _statesInvalidatedReceiverObject = EnvironmentManager.Instance.RegisterReceiver(StatesInvalidatedIndicationReceiver,
                new MessageIdFilter("AccessControl.StatesInvalidatedIndication"));

            //Start worker thread for heavier methods that are requiring updating the state or producing images/icons
            _workerThread = new Thread(ProcessTaskQueue) { IsBackground = true};
            // The thread is a background thread, so it does not keep the process alive; Dispose
            // completes the queue and joins it for an orderly stop.
            _workerThread.Start();
        }

        /// <summary>
        /// Processes the task queue.
        /// </summary>
        private void ProcessTaskQueue()
        {
            //As long as the collection isn't completed, get consuming enumerator will block and wait for more data (or adding complete)
            foreach (var task in _taskQueue.GetConsumingEnumerable())
            {
                // A failing task is logged and swallowed so one bad update cannot end the loop and
                // leave later queued tasks unprocessed.
                try
                {
                    task.Invoke();
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "Error occurred while processing task in worker thread.");
                }
            }
        }

        /// <summary>
        /// Gets a list of integration items for a specific integration item type
        /// </summary>
        /// <param name="integrationItemKind">The kind of the integration item type</param>
        /// <returns>A list of integration items with the specified kind. Can be empty but never null</returns>
        public List<Item> GetIntegrationItems(Guid integrationItemKind)
        {
            List<Item> returnList = new List<Item>();
            lock (_integrationItemInfoLock)
            {
                foreach (KeyValuePair<Guid, IntegrationItemInfo> pair in _integrationItemInfoDictionary)
                {
                    if (pair.Value.IntegrationItem.FQID.Kind == integrationItemKind)
                    {
                        returnList.Add(pair.Value.IntegrationItem);
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Gets an integration item with the specified FQID. Uses cached information if available
        /// </summary>
        /// <param name="fqid">The FQID</param>
        /// <returns>The integration item with the specified FQID</returns>
        public Item GetIntegrationItem(FQID fqid)
        {
            lock (_integrationItemInfoLock)
            {
                // If the item is found in the internal dictionary, we just return that
                if (_integrationItemInfoDictionary.TryGetValue(fqid.ObjectId, out var itemFromCache))
                {
                    return itemFromCache.IntegrationItem;
                }              
            }

            //If the item wasn't in the internal dictionary, the FQID might be either a class type guid or a parent guid. If so, we need to find the actual item
            if (fqid.ObjectId == fqid.Kind || fqid.ObjectId == Guid.Empty)
            {
                foreach (var accessControlSystem in _accessControlManager.GetAccessControlSystems())
                {
                    if (accessControlSystem.GetAccessControlSystemManager().GetAccessControlServerElement().DrarivelItem.FQID.ServerId.Id == fqid.ServerId.Id)
                    {
                        //When we find the appropriate server that the guids refer to, we find the one child with the corresponding kind guid
                        foreach (var item in accessControlSystem.GetAccessControlSystemManager().GetAccessControlServerElement().DrarivelItem.GetChildren())
                        {
                            if (item.FQID.ObjectId == fqid.Kind)
                            {
                                return item;
                            }
                        }
                    }
                }
            }

            // Reached both for unknown ids and for category FQIDs with no matching server or
            // child; callers must handle null.
            _logger.LogError("Failed to get integrationItem with id: " + fqid.ToString());
            return null;
        }

        /// <summary>
        /// Gets the state string for a specific integration item - see state XML specification in access control plugin spec excel file for details
        /// </summary>
        /// <param name="integrationItem">The integration item.</param>
        /// <param name="language">The language.</param>
        /// <returns>
        /// The state string
        /// </returns>
        public string GetIntegrationItemStatusDetails(Item integrationItem, string language)
        {
            Item integrationItemForStatusChanged = null;
            IntegrationItemInfo integrationItemInfo = null;
            string statusDetailsText = string.Empty;
            lock (_integrationItemInfoLock)
            {
                // Cultures are cached per client language string so each is constructed once; an
                // unknown name makes the CultureInfo constructor throw while the lock is held.
                if (!_cultureInfos.TryGetValue(language, out CultureInfo cultureInfo))
                {
                    cultureInfo = new CultureInfo(language);
                    _cultureInfos.Add(language, cultureInfo);
                }

                if (_integrationItemInfoDictionary.TryGetValue(integrationItem.FQID.ObjectId, out integrationItemInfo))
                {
                    //We call the fast return if the status is valid, to avoid locking the table, but return to build the result string inside the lock here
                    if (integrationItemInfo.StatusValid)
                    {
                        statusDetailsText = integrationItemInfo.StatusDetailsText(cultureInfo);
                    }
                    else if (UpdateState(integrationItemInfo))
                    {
                        statusDetailsText = integrationItemInfo.StatusDetailsText(cultureInfo);
                        integrationItemForStatusChanged = integrationItemInfo.IntegrationItem;
                    }
                }
            }

            //Need to call this outside of the lock, as it can trigger receipt of HistoryQuery and it uses this lock for query of id
            if (integrationItemForStatusChanged != null)
            {
                EventServerControl.Instance.ItemStatusChanged(integrationItemForStatusChanged);
            }

            return statusDetailsText;
        }

        /// <summary>
        /// Gets the icon key for a specific integration item
        /// </summary>
        /// <param name="integrationItem">The integration item.</param>
        /// <returns>
        /// The icon key
        /// </returns>
        public Guid GetIntegrationItemIcon(Item integrationItem)
        {
            Item integrationItemToUpdateState = null;
            IntegrationItemInfo integrationItemInfo = null;
            Guid iconKey = Guid.Empty;
            lock (_integrationItemInfoLock)
            {
                if (_integrationItemInfoDictionary.TryGetValue(integrationItem.FQID.ObjectId, out integrationItemInfo))
                {
                    //we call the fast return if the status is valid
                    if (integrationItemInfo.StatusValid)
                    {
                        return integrationItemInfo.IconKey;
                    }

                    if (UpdateState(integrationItemInfo))
                    {
                        iconKey = integrationItemInfo.IconKey;
                        integrationItemToUpdateState = integrationItemInfo.IntegrationItem;
                    }
                    else
                    {
                        // Without a fresh state the instance's default icon is returned, but the
                        // item stays invalid so the next call queries again.
                        iconKey = integrationItemInfo.AccessControlOperationableInstance.IconKey;
                    }
                }
            }

            //Need to call this outside of the lock, as it can trigger receipt of HistoryQuery and it uses this lock for query of id
            if (integrationItemToUpdateState != null)
            {
                EventServerControl.Instance.ItemStatusChanged(integrationItemToUpdateState);
            }

            return iconKey;
        }

        /// <summary>
        /// Gets the context menu items for a specific integration item - note that the menu items are devoid of icons and sub menu hierarchies. This is not relevant to the map integration
        /// </summary>
        /// <param name="userIds">The list of user ids for the users in question</param>
        /// <param name="integrationItem">The integration item.</param>
        /// <returns>
        /// The context menu item
        /// </returns>
        public Collection<MapAlarmContextMenu> GetIntegrationItemContextMenu(IUser[] userIds, Item integrationItem)
        {
            Item integrationItemToUpdateState = null;
            IntegrationItemInfo integrationItemInfo = null;
            Collection<MapAlarmContextMenu> contextMenuItems = new Collection<MapAlarmContextMenu>();
            lock (_integrationItemInfoLock)
            {
                // Without a permission manager no commands are offered at all, since every entry
                // must pass a read check.
                if (_integrationItemInfoDictionary.TryGetValue(integrationItem.FQID.ObjectId, out integrationItemInfo) && PermissionManager != null )
                {
                    //we call the fast return if the status is valid
                    if (integrationItemInfo.StatusValid)
                    {
                        // Only commands for which the users hold both permissions are offered; an
                        // empty user array passes whatever the permission manager allows for it.
                        return new Collection<MapAlarmContextMenu>(integrationItemInfo.ContextMenu
                            .Where(x => PermissionManager.CheckReadPermission(userIds, x.TypeId, x.Id.ToString()) == AuthorizationType.Both).Cast<MapAlarmContextMenu>().ToList());
                    }

                    if (UpdateState(integrationItemInfo))
                    {
                        contextMenuItems = new Collection<MapAlarmContextMenu>(integrationItemInfo.ContextMenu
                            .Where(x => PermissionManager.CheckReadPermission(userIds, x.TypeId, x.Id.ToString()) == AuthorizationType.Both).Cast<MapAlarmContextMenu>().ToList());
                        integrationItemToUpdateState = integrationItemInfo.IntegrationItem;
                    }

                }
            }

            //Need to call this outside of the lock, as it can trigger receipt of HistoryQuery and it uses this lock for query of id
            if (integrationItemToUpdateState != null)
            {
                EventServerControl.Instance.ItemStatusChanged(integrationItemToUpdateState);
            }

            return contextMenuItems;
        }

        /// <summary>
        /// Gets the state/operational status of a specific integration item
        /// </summary>
        /// <param name="integrationItem">The integration item.</param>
        /// <returns>
        /// The operational status
        /// </returns>
        public OperationalState GetIntegrationItemOperationalState(Item integrationItem)
        {
            Item integrationItemToUpdateState = null;
            IntegrationItemInfo integrationItemInfo = null;
            lock (_integrationItemInfoLock)
            {
                if (_integrationItemInfoDictionary.TryGetValue(integrationItem.FQID.ObjectId, out integrationItemInfo))
                {
                    //we call the fast return if the status is valid
                    if (integrationItemInfo.StatusValid)
                    {
                        return integrationItemInfo.OperationalState;
                    }

                    if (UpdateState(integrationItemInfo))
                    {
                        integrationItemToUpdateState = integrationItemInfo.IntegrationItem;
                    }
                }
            }

            //Need to call this outside of the lock, as it can trigger receipt of HistoryQuery and it uses this lock for query of id
            if (integrationItemToUpdateState != null)
            {
                EventServerControl.Instance.ItemStatusChanged(integrationItemToUpdateState);
            }

            //When the internal dictionary has not been properly initialized yet, we might have null here
            return integrationItemInfo == null ? OperationalState.Ok : integrationItemInfo.OperationalState;
        }


        private void Instance_AccessControlSystemsChanged(object sender, EventArgs e)
        {
            BuildAllIntegrationItems();
        }

        private object StatesChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            var data = message.Data as StatesChangedData;
            // Empty or foreign messages are dropped on the receiving thread so no work is queued
            // for them.
            if (data?.StateChangedInfos == null || !data.StateChangedInfos.Any())
            {
                return null;
            }

            // The state query and status notifications run on the worker thread so the message
            // receiver returns at once.
            _taskQueue.Add(() =>
            {
                //We store items here to avoid deleted items or deleted access control systems, which might result in missing device ids
                var itemsToUpdate = new List<Item>();
                //We update the cache
                if (data.StateChangedInfos != null)
                    lock (_integrationItemInfoLock)
                    {
                        foreach (var stateChangedInfo in data.StateChangedInfos)
                        {
                            // Each item is refreshed immediately from the manager; ids not in the
                            // cache, or with no state available, are skipped without a
                            // notification.
                            if (_integrationItemInfoDictionary.TryGetValue(
                                stateChangedInfo.NewAccessControlState.AccessControlOperationableInstanceId,
                                out var integrationItemInfo) && UpdateState(integrationItemInfo))
                            {
                                itemsToUpdate.Add(integrationItemInfo.IntegrationItem);
                            }
                        }
                    }

                //We send updates afterwards, as they will result in cache queries
                foreach (var integrationItem in itemsToUpdate)
                {
                    EventServerControl.Instance.ItemStatusChanged(integrationItem);
                }
            });
            return null;
        }

        private object StatesInvalidatedIndicationReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            var stateInvalidatedData = message.Data as StatesInvalidatedData;
            if (stateInvalidatedData?.StatesInvalidatedInfos == null)
            {
                return null;
            }

            _taskQueue.Add(() =>
            {
                //We store items here to avoid deleted items or deleted access control systems, which might result in missing device ids
                var itemsToUpdate = new List<IntegrationItemInfo>();

                //We update the cache
                lock (_integrationItemInfoLock)
                {
                    foreach (var statesInvalidateInfo in stateInvalidatedData.StatesInvalidatedInfos)
                    {
                        // With explicit ids only those items are invalidated; without them every
                        // cached item of the named access control system is.
                        if (statesInvalidateInfo.AccessControlOperationableInstanceIds != null &&
                            statesInvalidateInfo.AccessControlOperationableInstanceIds.Any())
                        {
                            foreach (var acosId in statesInvalidateInfo.AccessControlOperationableInstanceIds)
                            {
                                if (_integrationItemInfoDictionary.TryGetValue(acosId,
                                out var integrationItemInfo))
                                {
                                    itemsToUpdate.Add(integrationItemInfo);
                                }
                            }
                        }
                        else
                        {
                            foreach (var integrationItemInfo in _integrationItemInfoDictionary.Values.Where(x =>
                                statesInvalidateInfo.AccessControlSystemId ==
                                x.AccessControlOperationableInstance.AccessControlSystemManager.Id))
                            {
                                itemsToUpdate.Add(integrationItemInfo);
                            }
                        }
                    }
                }

                //We send updates afterwards, as they will result in cache queries
                foreach (var integrationItemInfo in itemsToUpdate)
                {
                    // Here the state is only marked invalid, outside the lock; the next status,
                    // icon, menu or state request queries afresh.
                    integrationItemInfo.StatusValid = false;
                    EventServerControl.Instance.ItemStatusChanged(integrationItemInfo.IntegrationItem);
                }
            });

            return null;
        }
        private void BuildAllIntegrationItems()
        {
            lock (_integrationItemInfoLock)
            {
                // Clearing first drops items of removed systems; every entry starts invalid and is
                // filled lazily on first request.
                _integrationItemInfoDictionary.Clear();

                var acios = new List<AccessControlOperationableInstance>();

                foreach (var accessControlSystem in _accessControlManager.GetAccessControlSystems())
                {
                    foreach (var acos in accessControlSystem.GetAccessControlSystemManager()
                        .GetAccessControlElements(typeof(AccessControlServer)))
                    {
                        acios.Add((AccessControlOperationableInstance)acos);
                    }

                    foreach (var acu in accessControlSystem.GetAccessControlSystemManager()
                        .GetAccessControlElements(typeof(AccessControlUnit)))
                    {
                        acios.Add((AccessControlOperationableInstance)acu);
                    }
                }

                foreach (var item in acios)
                {
                    var integrationItemInfo = CreateIntegrationItemInfo(item);
                    // Add throws on a duplicate ObjectId, which would abort the rebuild and leave
                    // the dictionary partly filled.
                    _integrationItemInfoDictionary.Add(integrationItemInfo.IntegrationItem.FQID.ObjectId,
                        integrationItemInfo);
                }
            }
        }


        /// <summary>
        /// Updates the state of the integration item - only successful if state was able to be found.
        /// </summary>
        /// <param name="integrationItemInfo">The integration item information.</param>
        /// <returns>True if state is updated, false if not</returns>
        private bool UpdateState(IntegrationItemInfo integrationItemInfo)
        {
            var newestStates = _accessControlManager.GetStates(
                integrationItemInfo.AccessControlOperationableInstance.AccessControlSystemManager.Id,
                new[] { integrationItemInfo.AccessControlOperationableInstance.Id });

            // No state leaves the cached values and StatusValid unchanged, so callers fall back to
            // defaults.
            if (newestStates == null || !newestStates.Any())
            {
                return false;
            }

            var state = newestStates.First();
            OperationalState operationalState = OperationalState.Ok;

            var resolvedCategories = CategoryHandler.ResolveStateCategories(state,
                integrationItemInfo.AccessControlOperationableInstance.AccessControlSystemManager);

            // Error outranks Warning, which outranks Disabled; with none of these categories the
            // item is Ok.
            if (resolvedCategories.Contains(CategoryHandler.CategoryStateTypeError))
            {
                operationalState = OperationalState.Error;
            }
            else if (resolvedCategories.Contains(CategoryHandler.CategoryStateTypeWarning))
            {
                operationalState = OperationalState.Warning;
            }
            else if (resolvedCategories.Contains(CategoryHandler.CategoryStateTypeDisabled))
            {
                operationalState = OperationalState.Disabled;
            }

            integrationItemInfo.OperationalState = operationalState;

            // A state with the unspecified icon key falls back to the instance's own icon.
            integrationItemInfo.IconKey = state.IconKey != IconHandler.GetUnspecifiedIconKey() ? state.IconKey : integrationItemInfo.AccessControlOperationableInstance.IconKey;
            integrationItemInfo.StatusDetails.Clear();
            // The combined state names go first under the fixed StateKey, then the state's own
            // properties; a property using that same key would make Add throw.
            integrationItemInfo.StatusDetails.Add(IntegrationItemInfo.StateKey, BuildStateString(integrationItemInfo.AccessControlOperationableInstance, state));
            foreach (var property in state.Properties)
            {
                integrationItemInfo.StatusDetails.Add(property.Key, property.Value);
            }

            var contextMenu = integrationItemInfo.AccessControlOperationableInstance.SupportedAccessControlCommandTypes.Select(accessControlCommandType =>
            {
                // Note: icons and submenu hierarchies are not relevant for the map integration
                return new AccessControlMapContextMenu(accessControlCommandType.Name, accessControlCommandType.Id.ToString(),
                    null, accessControlCommandType.Id, accessControlCommandType.TypeId);
            }).ToList();

            integrationItemInfo.ContextMenu = new Collection<AccessControlMapContextMenu>(contextMenu);
            // Set last so a failure earlier in the method leaves the item invalid and retried on
            // the next request.
            integrationItemInfo.StatusValid = true;
            return true;
        }

        private static string BuildStateString(AccessControlOperationableInstance accessControlOperationableInstance, AccessControlState accessControlState)
        {
            var stateNames = new string[accessControlState.AccessControlStateTypeIds.Length];
            var accessControlSystemManager = accessControlOperationableInstance.AccessControlSystemManager;
            for (int i = 0; i < accessControlState.AccessControlStateTypeIds.Length; i++)
            {
                var stateTypeId = accessControlState.AccessControlStateTypeIds[i];
                // State type ids the manager cannot resolve show as "<unknown>", keeping one name
                // per id; for example two known types give "Open, Locked".
                stateNames[i] = (accessControlSystemManager.GetAccessControlElement(stateTypeId) is AccessControlStateType stateType) ? stateType.Name : "<unknown>";
            }

            return string.Join(", ", stateNames);
        }

        private IntegrationItemInfo CreateIntegrationItemInfo(AccessControlOperationableInstance accessControlOperationableInstance)
        {
            var integrationItemInfo = new IntegrationItemInfo(new LocalizationHelper(_logger))
            {
                IntegrationItem = accessControlOperationableInstance.DrarivelItem,
                AccessControlOperationableInstance = accessControlOperationableInstance,
                StatusValid = false
            };

            return integrationItemInfo;
        }

        /// <summary>
        /// Class containing the most recent integration item state information and the context menu
        /// </summary>
        private sealed class IntegrationItemInfo
        {
            private readonly LocalizationHelper _localizationHelper;
            /// <summary>
            /// Reserved key marking the built state-name entry in StatusDetails, so the text writer
            /// gives it a localized header instead of the raw key.
            /// </summary>
            public const string StateKey = "8526C0B0-51CA-454C-9B0B-AE9F55D756E1";

            public IntegrationItemInfo(LocalizationHelper localizationHelper)
            {
                _localizationHelper = localizationHelper;
            }

            /// <summary>
            /// Gets or sets the integration item.
            /// </summary>
            /// <value>
            /// The integration item.
            /// </value>
            public Item IntegrationItem
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the access control operationable item.
            /// </summary>
            /// <value>
            /// The access control operationable item.
            /// </value>
            public AccessControlOperationableInstance AccessControlOperationableInstance
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the operational status
            /// </summary>
            /// <value>
            /// The operational status.
            /// </value>
            public OperationalState OperationalState
            {
                get;
                set;
            }

            /// <summary>
            /// Gets the detailed state message
            /// </summary>
            /// <value>
            /// The detailed state message.
            /// </value>
            public Dictionary<string, string> StatusDetails
            {
                get
                {
                    return _statusDetails; 
                }
            }

            private Dictionary<string, string> _statusDetails = new Dictionary<string, string>();

            /// <summary>
            /// Gets or sets the icon key.
            /// </summary>
            /// <value>
            /// The icon key.
            /// </value>
            public Guid IconKey
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the context menu.
            /// </summary>
            /// <value>
            /// The context menu.
            /// </value>
            public Collection<AccessControlMapContextMenu> ContextMenu
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a value indicating whether [state valid].
            /// </summary>
            /// <value>
            /// <c>true</c> if [state valid]; otherwise, <c>false</c>.
            /// </value>
            public bool StatusValid
            {
                get;
                set;
            }

            /// <summary>
            /// Gets the string representing the state details
            /// </summary>
            /// <param name="cultureInfo">The culture information.</param>
            /// <returns></returns>
            public string StatusDetailsText(CultureInfo cultureInfo)
            {
                StringBuilder builder = new StringBuilder();
                // The writer uses the invariant culture; only the headers follow the requested
                // culture.
                using (StringWriter stringWriter = new StringWriter(builder, CultureInfo.InvariantCulture))
                {
                    using (XmlTextWriter writer = new XmlTextWriter(stringWriter))
                    {
                        writer.WriteStartElement("details");
                        foreach (KeyValuePair<string, string> statusPair in this.StatusDetails)
                        {
                            writer.WriteStartElement("detail");
                            string localizedStatusString;
                            // Only the state entry and the server connection message get localized
                            // headers; all other keys are written as they stand.
                            if (statusPair.Key == StateKey)
                            {
                                //Use DRARIVEL value
                                localizedStatusString = _localizationHelper.GetLocalizedString("StatusDetail_StateHeader", cultureInfo, AccessControlResources.StatusDetail_StateHeader);
                            }
                            else if (statusPair.Key == ACBuiltInStateProperties.ServerStatusConnectionMessage)
                            {
                                localizedStatusString = _localizationHelper.GetLocalizedString("StatusDetail_ConnectionStatusHeader", cultureInfo, AccessControlResources.StatusDetail_ConnectionStatusHeader);
                            }
                            else
                            {
                                //We use the statuses from the property dictionary, and they are either localized already (from ACMAC) or they are from source system - therefore we don't use the common name
                                localizedStatusString = statusPair.Key;
                            }
                            writer.WriteAttributeString("detailname", localizedStatusString);
                            writer.WriteElementString("detail_string", statusPair.Value);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.Flush();
                        return builder.ToString();
                    }
                }
            }
        }

        #region IDisposable implementation

        /// <summary>
        /// Releases the worker thread and the task queue
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    _accessControlManager.AccessControlSystemsChanged -= Instance_AccessControlSystemsChanged;
                    EnvironmentManager.Instance.UnRegisterReceiver(_statesChangedReceiverObject);
                    EnvironmentManager.Instance.UnRegisterReceiver(_statesInvalidatedReceiverObject);

                    // Completing the queue ends the worker's consuming loop once queued tasks are
                    // done, so Join returns and the queue can be disposed.
                    _taskQueue.CompleteAdding();

                    if (_workerThread.IsAlive)
                    {
                        _workerThread.Join();
                    }
                    _taskQueue.Dispose();
                }

                this.disposedValue = true;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
