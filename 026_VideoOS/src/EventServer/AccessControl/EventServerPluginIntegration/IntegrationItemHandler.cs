/*
 * Keeps a lock-guarded cache of event-server integration items, one for each access control server
 * and unit of every configured access control system. Each cached item holds its last known
 * operational state, icon, localized status details and command menu. Entries start invalid, and
 * every getter returns cached data while the entry is valid and otherwise fetches the current
 * state on demand through UpdateState. State-change messages refresh matching entries at once,
 * while invalidation messages only mark them stale. Any refresh or invalidation queues an
 * item-status-changed notification, and a change to the set of systems rebuilds the whole cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.EventServer.AccessControl.Data;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.ConsumerProducer;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;
using static VideoOS.Platform.AccessControl.Internal.Message;
using VideoOS.Platform.AccessControl.Internal.Util;
using static VideoOS.Platform.AccessControl.Message;
using AccessControlSystem = VideoOS.EventServer.AccessControl.Domain.AccessControlSystem;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;


namespace VideoOS.EventServer.AccessControl.EventServerPluginIntegration
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;
    public class IntegrationItemHandler
    {
        /// <summary>
        /// Used to queue ItemStatusChanged notifications, so they are not called directly from
        /// inside the locked update code.
        /// </summary>
        private readonly IQueueProducer _queueProducer;

        /// <summary>
        /// Per-item cache entry. StatusValid tells the getters whether OperationalState, IconKey,
        /// StatusDetails and ContextMenu can be returned as they are or must first be refreshed.
        /// </summary>
        private class IntegrationItemInfo
        {
            /// <summary>
            /// Marker key for the state summary entry in StatusDetails, so that StatusDetailsText
            /// can swap it for a localized header instead of showing the raw key.
            /// </summary>
            public const string StateKey = "8526C0B0-51CA-454C-9B0B-AE9F55D756E1";
            public Item IntegrationItem { get; set; }
            public AccessControlOperationableInstance AccessControlOperationableInstance { get; set; }
            public OperationalState OperationalState { get; set; }
            public Dictionary<string, string> StatusDetails
            {
                get { return _statusDetails; }
            }
            public Guid IconKey { get; set; }
            /// <summary>
            /// Set by UpdateState and replaced on each refresh. It is read only after StatusValid
            /// is true or a refresh has succeeded.
            /// </summary>
            public Collection<AccessControlMapContextMenu> ContextMenu { get; set; }
            public bool StatusValid { get; set; }

            /// <summary>
            /// UpdateState clears and refills this on every refresh, adding the state summary under
            /// StateKey first and then every raw state property.
            /// </summary>
            private Dictionary<string, string> _statusDetails = new Dictionary<string, string>();

            [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
            public string StatusDetailsText(System.Globalization.CultureInfo cultureInfo)
            {
                // Writes a details root with one detail element per status entry; the entry name
                // goes in a detailname attribute and its value in a detail_string child element.
                StringBuilder stringBuilder = new StringBuilder();
                // NEVER TOUCH ! Need to specify the culture in case the user has an unsupported culture
                // like Arabic.
                using (StringWriter stringWriter = new StringWriter(stringBuilder, System.Globalization.CultureInfo.InvariantCulture))
                {
                    using (XmlWriter xml = new XmlTextWriter(stringWriter))
                    {
                        xml.WriteStartElement("details");
                        foreach (KeyValuePair<string, string> detail in StatusDetails)
                        {
                            xml.WriteStartElement("detail");
                            string key;
                            // Only the state summary key and the connection-message key get
                            // headers translated into the requested culture; every other key is
                            // written unchanged.
                            if (detail.Key == StateKey)
                                key = LocalizationHelper.GetLocalizedString("StatusDetail_StateHeader", cultureInfo, VideoOS.Event.Server.Resources.Strings.EventServerResources.StatusDetail_StateHeader);
                            else if (detail.Key == VideoOS.Platform.AccessControl.TypeCategories.ACBuiltInStateProperties.ServerStatusConnectionMessage)
                                key = LocalizationHelper.GetLocalizedString("StatusDetail_ConnectionStatusHeader", cultureInfo, VideoOS.Event.Server.Resources.Strings.EventServerResources.StatusDetail_ConnectionStatusHeader);
                            else
                                key = detail.Key;
                            xml.WriteAttributeString("detailname", key);
                            xml.WriteElementString("detail_string", detail.Value);
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                        // Flushes the writer so that all XML written so far reaches stringBuilder
                        // before its text is read and returned.
                        xml.Flush();
                        return stringBuilder.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// May be null, in which case GetIntegrationItemContextMenu returns an empty menu for every
        /// item.
        /// </summary>
        public VideoOS.EventServer.Common.Domain.IPermissionManager PermissionManager { get; set; }

        /// <summary>
        /// Keyed by each integration item's FQID.ObjectId. BuildAllIntegrationItems replaces its
        /// whole contents.
        /// </summary>
        private Dictionary<Guid, IntegrationItemInfo> _integrationItemInfoDictionary = new Dictionary<Guid, IntegrationItemInfo>();
        /// <summary>
        /// Caches one CultureInfo per language name so repeated status requests reuse it. It is
        /// guarded by the same lock as the item cache.
        /// </summary>
        private Dictionary<string, System.Globalization.CultureInfo> _cultureInfos = new Dictionary<string, System.Globalization.CultureInfo>();
        /// <summary>
        /// Guards both dictionaries. UpdateState and InvalidState take no lock themselves and rely
        /// on every caller already holding this one.
        /// </summary>
        private object _integrationItemInfoLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public IntegrationItemHandler(VideoOS.EventServer.Common.Domain.IPermissionManager permissionManager, IQueueProducer queueProducer)
        {
            // The cache is built before the handler subscribes to system changes and registers its
            // message receivers, so messages handled after registration find a filled dictionary.
            _queueProducer = queueProducer;
            PermissionManager = permissionManager;

            // We are interested in Integration Items - Access control units and servers
            BuildAllIntegrationItems();

            // When the AccessControlSystems have been configured/changed, then we have to
            // rebuild the access control items
            AccessControlManager.Instance.AccessControlSystemsChanged += Instance_AccessControlSystemsChanged;

            // Message comming from Access Control Handler when the states of the instances
            // are changed
            EnvironmentManager.Instance.RegisterReceiver(StatesChangedReceiver, new MessageIdFilter("AccessControl.StatesChangedIndication"));
            // Message from the Access Control Handler when the states (of its servers) might be stale.
            // Example: In case of disconnection between the ACS and the Access Control Handler
            //      The ACS will not be available from the admin, since the libraries will lose there
            //      communication with the ACS. But the Background plugins still have communication
            //      with the Event Server, but they will be unable to retrieve new states and commands.
            //      When the connection is up again, we have to update the clients, the states might
            //      have been changed during the time without states, so we send this message
            //      and in turn re-request and resend the states again.
            EnvironmentManager.Instance.RegisterReceiver(StatesInvalidatedIndicationReceiver, new MessageIdFilter("AccessControl.StatesInvalidatedIndication"));
        }


        /// <summary>
        /// Scans every cached entry and keeps those whose FQID kind matches. The result is a new
        /// list built under the lock, so callers can walk it without holding the lock.
        /// </summary>
        internal List<Item> GetIntegrationItems(Guid integrationItemKind)
        {
            List<Item> list = new List<Item>();
            lock (_integrationItemInfoLock)
            {
                foreach (var kvp in _integrationItemInfoDictionary)
                {
                    if (kvp.Value.IntegrationItem.FQID.Kind == integrationItemKind)
                    {
                        // Only add the ones of interest
                        list.Add(kvp.Value.IntegrationItem);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Looks the item up in the cache by ObjectId first. If that fails and the ObjectId is
        /// empty or equals the kind, it searches the access control systems instead. If nothing
        /// matches, it logs an error and returns null.
        /// </summary>
        internal Item GetIntegrationItem(FQID fqid)
        {
            lock (_integrationItemInfoLock)
            {
                if (_integrationItemInfoDictionary.ContainsKey(fqid.ObjectId))
                {
                    return _integrationItemInfoDictionary[fqid.ObjectId].IntegrationItem;
                }
            }
            // For client compatibility. In some cases only the kind is transferred to clients.
            if (fqid.ObjectId == fqid.Kind || fqid.ObjectId == Guid.Empty)
            {
                // This fallback runs outside the lock because it reads the access control manager
                // rather than the cache.
                foreach (AccessControlSystem accessControlSystem in AccessControlManager.Instance.GetAccessControlSystems())
                {
                    ServerId serverId = accessControlSystem.GetAccessControlSystemManager().GetAccessControlServerElement().DrarivelItem.FQID.ServerId;
                    // The server item's ServerId.Id picks the system. Example: an FQID with
                    // ObjectId equal to Kind K on server S returns the child of S's server item
                    // whose ObjectId is K.
                    if (serverId.Id == fqid.ServerId.Id)
                    {
                        foreach (Item item in accessControlSystem.GetAccessControlSystemManager().GetAccessControlServerElement().DrarivelItem.GetChildren())
                        {
                            if (item.FQID.ObjectId == fqid.Kind)
                            {
                                return item;
                            }
                        }
                    }
                }
            }
            Loggers.Log.Error(this, "Failed to get integrationItem with id: " + fqid.ToString());
            return null;
        }

        /// <summary>
        /// Getting the status details field when the Event Server wants to show the status of a specific Integration Item.
        /// The Event Server already has a Xml defined interface to show status details.
        /// As data we write:
        /// 1. To get the StatusDetails first time and after AccessControlSystem hasn't been updated
        ///    We already use status details to show the server online state, pick it up from there.
        /// </summary>
        internal string GetIntegrationItemStatusDetails(Item integrationItem, string language)
        {
            // Returns the status details XML localized for the given culture name. It returns an
            // empty string when the item is not cached or no state can be fetched.
            lock (_integrationItemInfoLock)
            {
                System.Globalization.CultureInfo cultureInfo;
                if (!_cultureInfos.TryGetValue(language, out cultureInfo))
                {
                    // Creating the culture throws if the language is not a culture name .NET
                    // recognizes. Only names that succeed are cached.
                    cultureInfo = new System.Globalization.CultureInfo(language);
                    _cultureInfos.Add(language, cultureInfo);
                }
                IntegrationItemInfo integrationItemInfo;
                if (_integrationItemInfoDictionary.TryGetValue(integrationItem.FQID.ObjectId, out integrationItemInfo))
                {
                    if (integrationItemInfo.StatusValid)
                    {
                        return integrationItemInfo.StatusDetailsText(cultureInfo);
                    }
                    // For a stale entry, this tries one fresh fetch. If no state comes back, the
                    // method falls through to the empty string rather than returning outdated
                    // details.
                    if (UpdateState(integrationItemInfo))
                    {
                        return integrationItemInfo.StatusDetailsText(cultureInfo);
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Get the icon for the specified integration item
        /// </summary>
        internal Guid GetIntegrationItemIcon(Item integrationItem)
        {
            lock (_integrationItemInfoLock)
            {
                IntegrationItemInfo integrationItemInfo;
                if (_integrationItemInfoDictionary.TryGetValue(integrationItem.FQID.ObjectId, out integrationItemInfo))
                {
                    if (integrationItemInfo.StatusValid)
                    {
                        return integrationItemInfo.IconKey;
                    }
                    if (UpdateState(integrationItemInfo))
                    {
                        return integrationItemInfo.IconKey;
                    }
                    // When no state can be fetched, the instance's own default icon is returned
                    // instead of the stale cached IconKey.
                    return integrationItemInfo.AccessControlOperationableInstance.IconKey;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Returns the item's commands that all the given user ids may read. An unknown item, a
        /// missing PermissionManager or an unavailable state gives an empty menu.
        /// </summary>
        internal Collection<MapAlarmContextMenu> GetIntegrationItemContextMenu(UserId[] userIds, Item integrationItem)
        {
            lock (_integrationItemInfoLock)
            {
                IntegrationItemInfo integrationItemInfo;
                if (_integrationItemInfoDictionary.TryGetValue(integrationItem.FQID.ObjectId, out integrationItemInfo))
                {
                    if (PermissionManager != null)
                    {
                        if (integrationItemInfo.StatusValid)
                        {
                            // Keeps entries whose TypeId and Id pass CheckReadPermission with
                            // AuthorizationType.Ok, then casts them to the base menu type the
                            // caller expects.
                            return new Collection<MapAlarmContextMenu>(integrationItemInfo.ContextMenu.Where(x => PermissionManager.CheckReadPermission(userIds, x.TypeId, x.Id.ToString()) == AuthorizationType.Ok).Cast<MapAlarmContextMenu>().ToList());
                        }
                        if (UpdateState(integrationItemInfo))
                        {
                            return new Collection<MapAlarmContextMenu>(integrationItemInfo.ContextMenu.Where(x => PermissionManager.CheckReadPermission(userIds, x.TypeId, x.Id.ToString()) == AuthorizationType.Ok).Cast<MapAlarmContextMenu>().ToList());
                        }
                    }
                }
            }
            return new Collection<MapAlarmContextMenu>();
        }

        /// <summary>
        /// Returns the cached or freshly fetched state severity for the item.
        /// </summary>
        internal OperationalState GetIntegrationItemOperationalState(Item integrationItem)
        {
            lock (_integrationItemInfoLock)
            {
                IntegrationItemInfo integrationItemInfo;
                if (_integrationItemInfoDictionary.TryGetValue(integrationItem.FQID.ObjectId, out integrationItemInfo))
                {
                    if (integrationItemInfo.StatusValid)
                    {
                        return integrationItemInfo.OperationalState;
                    }
                    if (UpdateState(integrationItemInfo))
                    {
                        return integrationItemInfo.OperationalState;
                    }
                }
            }
            // Unknown items and items whose state cannot be fetched report Ok, not an error state.
            return OperationalState.Ok;
        }

        /// <summary>
        /// A configuration change discards every cached state and rebuilds all entries from the
        /// current systems.
        /// </summary>
        private void Instance_AccessControlSystemsChanged(object sender, EventArgs e)
        {
            BuildAllIntegrationItems();
        }

        /// <summary>
        /// Takes only the instance ids from the message and refetches each known instance's state
        /// through UpdateState, rather than using the state carried in the message. Unknown ids and
        /// messages with other data types are ignored.
        /// </summary>
        private object StatesChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            StatesChangedData message1 = message.Data as StatesChangedData;
            if (message1 != null && message1.StateChangedInfos != null)
            {
                lock (_integrationItemInfoLock)
                {
                    foreach (StateChangedInfo stateChangedInfo in message1.StateChangedInfos)
                    {
                        if (_integrationItemInfoDictionary.ContainsKey(stateChangedInfo.NewAccessControlState.AccessControlOperationableInstanceId))
                        {
                            UpdateState(_integrationItemInfoDictionary[stateChangedInfo.NewAccessControlState.AccessControlOperationableInstanceId]);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Marks entries stale without fetching anything. The next getter call, or the next
        /// state-change message, refetches the state.
        /// </summary>
        private object StatesInvalidatedIndicationReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            StatesInvalidatedData message1 = message.Data as StatesInvalidatedData;
            if (message1 != null && message1.StatesInvalidatedInfos != null)
            {
                lock (_integrationItemInfoLock)
                {
                    foreach (StatesInvalidatedInfo statesInvalidateInfo in message1.StatesInvalidatedInfos)
                    {
                        // A non-empty id list invalidates only those servers and units. An absent
                        // or empty list invalidates every entry whose system manager id equals
                        // AccessControlSystemId.
                        if (statesInvalidateInfo.AccessControlOperationableInstanceIds != null && statesInvalidateInfo.AccessControlOperationableInstanceIds.Any())
                        {
                            // Invalidate specific servers and/or units
                            foreach (Guid accessControlOperationableInstanceId in statesInvalidateInfo.AccessControlOperationableInstanceIds)
                            {
                                IntegrationItemInfo integrationItemInfo;
                                if (_integrationItemInfoDictionary.TryGetValue(accessControlOperationableInstanceId, out integrationItemInfo))
                                {
                                    InvalidState(integrationItemInfo);
                                }
                            }
                        }
                        else
                        {
                            // Invalidate all for a system
                            IEnumerable<IntegrationItemInfo> integrationItemInfos = _integrationItemInfoDictionary.Values.Where(x => statesInvalidateInfo.AccessControlSystemId == x.AccessControlOperationableInstance.AccessControlSystemManager.Id);
                            foreach (IntegrationItemInfo integrationItemInfo in integrationItemInfos)
                            {
                                InvalidState(integrationItemInfo);
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the cache and rebuilds it. For each system it collects the servers first and then
        /// the units. Every new entry starts with StatusValid false, so its state is fetched only
        /// on first use.
        /// </summary>
        private void BuildAllIntegrationItems()
        {
            lock (_integrationItemInfoLock)
            {
                // Clearing discards the cached states and menus of every item, including items
                // that still exist after the rebuild.
                _integrationItemInfoDictionary.Clear();
                List<AccessControlOperationableInstance> accessControlOperationableInstances = new List<AccessControlOperationableInstance>();
                foreach (AccessControlSystem accessControlSystem in AccessControlManager.Instance.GetAccessControlSystems())
                {
                    foreach (AccessControlServer accessControlServer in accessControlSystem.GetAccessControlSystemManager().GetAccessControlElements(typeof(AccessControlServer)))
                    {
                        accessControlOperationableInstances.Add(accessControlServer);
                    }
                    foreach (AccessControlUnit accessControlUnit in accessControlSystem.GetAccessControlSystemManager().GetAccessControlElements(typeof(AccessControlUnit)))
                    {
                        accessControlOperationableInstances.Add(accessControlUnit);
                    }
                }
                foreach (AccessControlOperationableInstance accessControlOperationableInstance in accessControlOperationableInstances)
                {
                    IntegrationItemInfo integrationItemInfo = CreateIntegrationItemInfo(accessControlOperationableInstance);
                    // Keyed by the item's ObjectId. Dictionary.Add throws if two instances share
                    // the same item ObjectId.
                    _integrationItemInfoDictionary.Add(integrationItemInfo.IntegrationItem.FQID.ObjectId, integrationItemInfo);
                }
            }
        }

        /// <summary>
        /// Refreshes one entry from the access control manager and returns true. When no state
        /// comes back, it returns false and leaves the entry untouched.
        /// </summary>
        private bool UpdateState(IntegrationItemInfo integrationItemInfo)
        {

            // Get the new state
            IEnumerable<AccessControlState> states = AccessControlManager.Instance.GetStates(
                integrationItemInfo.AccessControlOperationableInstance.AccessControlSystemManager.Id,
                new Guid[] { integrationItemInfo.AccessControlOperationableInstance.Id });
            if (states != null && states.Any())
            {
                // Only the first returned state is used, because just one instance id was
                // requested.
                AccessControlState accessControlState = states.First();
                // Severity order is Error, then Warning, then Disabled, else Ok. Example: resolved
                // categories holding both Warning and Disabled give Warning.
                OperationalState operationalState = OperationalState.Ok;
                List<VideoOS.Platform.AccessControl.Internal.Category> targetCategories = CategoryHandler.ResolveStateCategories(accessControlState, integrationItemInfo.AccessControlOperationableInstance.AccessControlSystemManager);
                if (targetCategories.Contains(CategoryHandler.CategoryStateTypeError))
                {
                    operationalState = OperationalState.Error;
                }
                else if (targetCategories.Contains(CategoryHandler.CategoryStateTypeWarning))
                {
                    operationalState = OperationalState.Warning;
                }
                else if (targetCategories.Contains(CategoryHandler.CategoryStateTypeDisabled))
                {
                    operationalState = OperationalState.Disabled;
                }
                integrationItemInfo.OperationalState = operationalState;
                // A state whose icon is the unspecified key falls back to the instance's own
                // default icon.
                integrationItemInfo.IconKey = accessControlState.IconKey != IconHandler.GetUnspecifiedIconKey() ? accessControlState.IconKey : integrationItemInfo.AccessControlOperationableInstance.IconKey;
                integrationItemInfo.StatusDetails.Clear();
                integrationItemInfo.StatusDetails.Add(IntegrationItemInfo.StateKey, BuildStateString(integrationItemInfo.AccessControlOperationableInstance, accessControlState));
                // Property keys must be distinct and must differ from StateKey, because
                // Dictionary.Add throws on a duplicate key.
                foreach (Property property in accessControlState.Properties)
                {
                    integrationItemInfo.StatusDetails.Add(property.Key, property.Value);
                }
                // Creates one menu entry per supported command type with no icon. The command id
                // string is the entry's command, and Id and TypeId carry the ids used for the
                // permission check.
                List<AccessControlMapContextMenu> contextMenu = integrationItemInfo.AccessControlOperationableInstance.SupportedAccessControlCommandTypes.Select(accessControlCommandType => 
                    new AccessControlMapContextMenu(accessControlCommandType.Name, accessControlCommandType.Id.ToString(), null, accessControlCommandType.Id, accessControlCommandType.TypeId)).ToList();
                integrationItemInfo.ContextMenu = new Collection<AccessControlMapContextMenu>(contextMenu);
                // While this flag is set, the getters return cached data until an invalidation
                // message clears it.
                integrationItemInfo.StatusValid = true;
                // The notification is queued rather than called here, because the caller still
                // holds the cache lock.
                _queueProducer.AddToQueue(() => EventServerControl.Instance.ItemStatusChanged(integrationItemInfo.IntegrationItem));
                return true;
            }
            return false;
        }

        private void InvalidState(IntegrationItemInfo integrationItemInfo)
        {
            // Keeps the old data but forces the next getter call to refetch. The queued
            // notification tells the event server that this item's status changed.
            integrationItemInfo.StatusValid = false;
            _queueProducer.AddToQueue(() => EventServerControl.Instance.ItemStatusChanged(integrationItemInfo.IntegrationItem));
        }

        /// <summary>
        /// Joins the names of the state's type ids with ", ", and any id that does not resolve to a
        /// state type shows as "&lt;unknown&gt;". Example: two ids, one resolving to "Locked" and
        /// one not, give "Locked, &lt;unknown&gt;".
        /// </summary>
        private static string BuildStateString(AccessControlOperationableInstance accessControlOperationableInstance, AccessControlState accessControlState)
        {
            string[] stateTypeIds = new string[accessControlState.AccessControlStateTypeIds.Length];
            VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlSystemManager accessControlSystemManager = accessControlOperationableInstance.AccessControlSystemManager;
            for (int i = 0; i < accessControlState.AccessControlStateTypeIds.Length; i++)
            {
                Guid stateTypeId = accessControlState.AccessControlStateTypeIds[i];

                AccessControlStateType accessControlStateType = accessControlSystemManager.GetAccessControlElement(stateTypeId) as AccessControlStateType;
                stateTypeIds[i] = accessControlStateType != null ? accessControlStateType.Name : "<unknown>";
            }
            return string.Join(", ", stateTypeIds);
        }

        /// <summary>
        /// Wraps the instance's DrarivelItem. StatusValid false defers fetching the state until the
        /// item is first queried or a state message arrives.
        /// </summary>
        private static IntegrationItemInfo CreateIntegrationItemInfo(AccessControlOperationableInstance accessControlOperationableInstance)
        {
            IntegrationItemInfo integrationItemInfo = new IntegrationItemInfo { IntegrationItem = accessControlOperationableInstance.DrarivelItem, AccessControlOperationableInstance = accessControlOperationableInstance, StatusValid = false};
            return integrationItemInfo;
        }
    }
}
