/*
 * Keeps per-source snooze state: disable-alarm items and suppress-status items stored on
 * repository base items, plus a list of the source ids that currently hold at least one item.
 * Public add, modify and delete calls check rights, change the base item, update that list under a
 * write lock and set ShouldSave. A background thread started by Start runs once a second and has
 * each active source drop its expired items; a source with none left leaves the list.
 * LoadConfiguration rebuilds the state from XML. Items whose source is not yet in the repository
 * are parked until the repository raises BaseItemAddedEvent. SaveConfiguration writes every active
 * source's items back out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;

using Microsoft.Extensions.Logging;

using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.AlarmDisables;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Alarms.Domain.Disable
{
    using Message = VideoOS.Platform.Messaging.Message;

    /// <summary>
    /// This class is managing snooze items. 
    /// It contains methods for adding, modifying and deleting snooze items.
    /// </summary>
    public class DisableManager : IConfigurable, IDisposable, IDisableAlarmManager, ISuppressAlarmManager
    {
        /// <summary>
        /// Created and started by Start and joined by Close; it is null before Start and after a
        /// Close that joined it.
        /// </summary>
        private Thread _cleanupThread;
        /// <summary>
        /// Volatile so the cleanup loop on its own thread sees the flag set by Close without taking
        /// a lock.
        /// </summary>
        private volatile bool _isClosing;
        /// <summary>
        /// Ids of sources that hold at least one disable or suppress item. Reads, saves and lookups
        /// walk only these sources, so an item on a source missing from this list is not returned
        /// or saved. Write it only while holding the write lock.
        /// </summary>
        private readonly List<Guid> _sourcesWithActiveItem = new List<Guid>();
        /// <summary>
        /// Recursion is allowed because the base-item-added handler and LoadConfiguration take the
        /// write lock and then call the private add methods, which take it again on the same
        /// thread.
        /// </summary>
        private ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private readonly IAlarmConfigurationManager _alarmConfigurationManager;
        private readonly IPermissionManager _permissionManager;

        /// <summary>
        /// Disable items read from configuration whose source was not in the repository at load
        /// time. DisableManager_BaseItemAddedEvent moves them onto their source once it appears.
        /// </summary>
        private readonly List<DisableAlarmItem> _disableAlarmItemsForUnknownBaseItems = new List<DisableAlarmItem>();
        /// <summary>
        /// Suppress items read from configuration whose source was not in the repository at load
        /// time. They are moved onto their source the same way as the pending disable items.
        /// </summary>
        private readonly List<SuppressStatusItem> _suppressStatusItemsForUnknownBaseItems = new List<SuppressStatusItem>();

        bool _disposed;
        private readonly IAuditLogger _auditLogger;
        private readonly IRestResourceConverter _restResourceConverter;
        private readonly IItemRepository _itemRepository;
        private readonly IConfigFilterManager _configFilterManager;
        private readonly IAccessControlRepository _accessControlRepository;
        private readonly IAlarmAuthorization _alarmSecurityHandler;
        private readonly ILogger _logger;

        public DisableManager(IAlarmConfigurationManager alarmConfigurationManager,
            IRestResourceConverter restResourceConverter,
            IPermissionManager permissionManager,
            IItemRepository itemRepository,
            IConfigFilterManager configFilterManager,
            IAccessControlRepository accessControlRepository,
            IAlarmAuthorization alarmSecurityHandler,
            IAuditLogger auditLogger,
            ILogger logger)
        {
            // A new manager has no changes to persist until an add, modify, delete or cleanup sets
            // this flag.
            ShouldSave = false;
            _alarmConfigurationManager = alarmConfigurationManager ?? throw new ArgumentNullException(nameof(alarmConfigurationManager));
            _permissionManager = permissionManager ?? throw new ArgumentNullException(nameof(permissionManager));
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _restResourceConverter = restResourceConverter ?? throw new ArgumentNullException(nameof(restResourceConverter));
            _itemRepository = itemRepository ?? throw new ArgumentNullException(nameof(itemRepository));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
            _alarmSecurityHandler = alarmSecurityHandler ?? throw new ArgumentNullException(nameof(alarmSecurityHandler));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _accessControlRepository = accessControlRepository ?? throw new ArgumentNullException(nameof(accessControlRepository));
        }

        /// <summary>
        /// Start the cleanup thread and subscribe to the BaseItemAdded event.
        /// </summary>
        public void Start()
        {
            // Subscribe for BaseItemAddedEvent
            _itemRepository.BaseItemAddedEvent += DisableManager_BaseItemAddedEvent;

            // Background thread, so it does not keep the process alive if Close is never called.
            _cleanupThread = new Thread(CleanupThread, Central.Util.ThreadConstants.DefaultThreadStackSize)
            {
                Name = "SnoozeManager cleanup thread",
                IsBackground = true
            };

            _cleanupThread.Start();
        }

        /// <summary>
        /// Close and Stop the DisableManager cleanup thread.
        /// </summary>
        public void Close()
        {
            // Unsubscribes first, so parked items are no longer attached while the thread is
            // stopping.
            _itemRepository.BaseItemAddedEvent -= DisableManager_BaseItemAddedEvent;

            // The closing flag is set only when the thread is running. Join can wait up to about
            // one second of sleep plus one cleanup pass.
            if (_cleanupThread?.IsAlive == true)
            {
                _isClosing = true;
                _cleanupThread.Join();
                _cleanupThread = null;
            }
        }

        /// <summary>
        /// A thread that removes disable- and/or suppress items when neccessary.
        /// </summary>
        public void CleanupThread()
        {
            // Polls once a second until Close sets the closing flag. Expiry is judged by the base
            // items' own cleanup methods, so removal can lag an item's end by up to about a
            // second.
            while (!_isClosing)
            {
                Thread.Sleep(1000);

                // Skips the pass when no source holds items, so an idle manager never takes the
                // write lock.
                if (_sourcesWithActiveItem.Count > 0 && !_lock.IsWriteLockHeld)
                {
                    _lock.EnterWriteLock();
                    try
                    {
                        // Removals are collected and applied after the loop because removing from
                        // _sourcesWithActiveItem while enumerating it would throw
                        // InvalidOperationException.
                        List<Guid> sourcesToRemoveFromActive = new List<Guid>();

                        foreach (Guid source in _sourcesWithActiveItem)
                        {
                            BaseItem item = _itemRepository.GetItem(source.ToString());
                            // A source that is no longer in the repository is left in the list as
                            // it is.
                            if (item != null)
                            {
                                // Each cleanup call reports whether it removed something. Either
                                // removal marks the configuration as changed so the next save
                                // drops the expired items.
                                if (item.CleanupSuppressStatusItems())
                                {
                                    ShouldSave = true;
                                }

                                if (item.CleanupDisableAlarmItems())
                                {
                                    ShouldSave = true;
                                }

                                // A source with no items of either kind left is removed. This also
                                // posts the enabled indication for it.
                                if (item.SuppressStatusItems.Count == 0 && item.DisableAlarmsItems.Count == 0)
                                {
                                    sourcesToRemoveFromActive.Add(source);
                                }
                            }
                        }

                        foreach (var source in sourcesToRemoveFromActive)
                        {
                            UpdateSourcesWithActiveItem(false, source);
                        }
                    }
                    finally
                    {
                        _lock.ExitWriteLock();
                    }
                }
            }
        }

        /// <summary>
        /// Callers must hold the write lock. Adding posts the disabled indication only on the first
        /// add of a source, so repeated adds for the same source post one message. Removing always
        /// posts the enabled indication, so callers that need a single message check Contains
        /// before calling.
        /// </summary>
        private void UpdateSourcesWithActiveItem(bool addingItem, Guid sourceId)
        {
            if (addingItem)
            {
                if (!_sourcesWithActiveItem.Contains(sourceId))
                {
                    _sourcesWithActiveItem.Add(sourceId);
                    EnvironmentManager.Instance.PostMessage(
                        new Message("Server.AlarmNotificationsDisabledIndication", sourceId));
                }
            }
            else
            {
                _sourcesWithActiveItem.Remove(sourceId);
                EnvironmentManager.Instance.PostMessage(
                    new Message("Server.AlarmNotificationsEnabledIndication", sourceId));
            }
        }

        private void DisableManager_BaseItemAddedEvent(object sender, BaseItemAddedEventArgs e)
        {
            // Items that were previously loaded from config, but whose source was not known yet
            Guid itemId;
            // Repository item ids that are not Guids cannot match a parked item's SourceId, so
            // they are ignored.
            if (!Guid.TryParse(e.ItemId, out itemId))
            {
                return;
            }

            _lock.EnterWriteLock();
            try
            {
                // lets check the alarms list
                var disableAlarmsToRemove = new List<DisableAlarmItem>();

                foreach (var disableAlarm in _disableAlarmItemsForUnknownBaseItems)
                {
                    Guid sourceId = disableAlarm.SourceId;

                    if (sourceId.Equals(itemId))
                    {
                        disableAlarmsToRemove.Add(disableAlarm);
                    }
                }
                // Null users means no rights check and no audit entry, as for items loaded from
                // configuration. Disable items with no event types are not attached here but are
                // still removed from the parked list below.
                AddDisableAlarmsItemsPrivate(disableAlarmsToRemove, null);
                foreach (var disableAlarmItem in disableAlarmsToRemove)
                {
                    _disableAlarmItemsForUnknownBaseItems.Remove(disableAlarmItem);
                }

                // and then the suppreses
                var suppressStatusesToRemove = new List<SuppressStatusItem>();
                foreach (var suppressStatusItem in _suppressStatusItemsForUnknownBaseItems)
                {
                    Guid sourceId = suppressStatusItem.SourceId;
                    if (sourceId.Equals(itemId))
                    {
                        suppressStatusesToRemove.Add(suppressStatusItem);
                    }
                }
                // Null users skips the permission check and the audit entry. The items are
                // attached because their source now exists.
                AddSuppressStatusItemsPrivate(suppressStatusesToRemove, null);
                foreach (var suppressItem in suppressStatusesToRemove)
                {
                    _suppressStatusItemsForUnknownBaseItems.Remove(suppressItem);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Add DisableAlarmItem objects for their sources.
        /// </summary>
        /// <param name="disableAlarmsItems">The DisableAlarmItems that you wish to add.</param>
        /// <param name="userIds">The users authenticationids.</param>
        public void AddDisableAlarmsItems(List<DisableAlarmItem> disableAlarmsItems, IUser[] userIds)
        {
            // Rights are checked once for the whole batch, before anything is added. A throw here
            // leaves every item unadded.
            _alarmSecurityHandler.ThrowIfCannotDisable(userIds);
            AddDisableAlarmsItemsPrivate(disableAlarmsItems, userIds);
            // Set even when no item was actually attached, for example when every source is
            // unknown.
            ShouldSave = true;
        }

        private void AddDisableAlarmsItemsPrivate(List<DisableAlarmItem> disableAlarmsItems, IUser[] userIds)
        {
            foreach (var disableAlarmsItem in disableAlarmsItems)
            {
                // Items with an empty event type list are skipped entirely: not attached, not
                // audited.
                if (disableAlarmsItem.EventTypes.Any())
                {
                    // Any category ids in the event type list are expanded to concrete event types
                    // before the item is stored on its source.
                    ReplaceEventCategoryWithEventTypes(disableAlarmsItem);
                    BaseItem sourceItem = _itemRepository.GetItem(disableAlarmsItem.SourceId.ToString());
                    // If the source is unknown, the item is dropped, yet it is still audited below
                    // when users are given.
                    if (sourceItem != null)
                    {
                        sourceItem.AddDisableAlarmsItem(disableAlarmsItem);

                        _lock.EnterWriteLock();
                        try
                        {
                            UpdateSourcesWithActiveItem(true, disableAlarmsItem.SourceId);
                        }
                        finally
                        {
                            _lock.ExitWriteLock();
                        }
                    }

                    if (userIds != null)
                    {
                        _auditLogger.LogAddDisableAlarm(userIds,
                            disableAlarmsItem.DisableAlarmItemId,
                            disableAlarmsItem.SourceName,
                            disableAlarmsItem.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Modify DisableAlarmItem object for the source if you have rights.
        /// </summary>
        /// <param name="disableAlarmItem">The DisableAlarmItem that you wish to modify.</param>
        /// <param name="userIds">The users authenticationids.</param>
        public void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem, IUser[] userIds, bool isAdmin = false)
        {
            // Admin callers bypass the disable-rights check. Other callers throw before anything
            // is changed.
            if (!isAdmin)
            {
                _alarmSecurityHandler.ThrowIfCannotDisable(userIds);
            }

            BaseItem sourceItem = _itemRepository.GetItem(disableAlarmItem.SourceId.ToString());
            // An unknown source makes the call do nothing, with no exception and ShouldSave left
            // as it was.
            if (sourceItem != null)
            {
                if (disableAlarmItem.EventTypes.Any()) ReplaceEventCategoryWithEventTypes(disableAlarmItem);

                sourceItem.ModifyDisableAlarmItem(disableAlarmItem, userIds);

                _lock.EnterWriteLock();
                try
                {
                    // Re-adds the source in case the cleanup thread removed it from the active
                    // list. When it is already present this posts nothing.
                    UpdateSourcesWithActiveItem(true, disableAlarmItem.SourceId);
                }
                finally
                {
                    _lock.ExitWriteLock();
                }

                ShouldSave = true;
            }
        }

        /// <summary>
        /// Delete a DisableItem on the item.
        /// </summary>
        /// <param name="sourceId">The source id of the item.</param>
        /// <param name="disableAlarmItemId">The id of the DisableAlarmItem to delete.</param>
        /// <param name="userIds">The users authenticationids.</param>
        public void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId, IUser[] userIds, bool isAdmin = false)
        {
            if (!isAdmin)
            {
                _alarmSecurityHandler.ThrowIfCannotDisable(userIds);
            }

            BaseItem sourceItem = _itemRepository.GetItem(sourceId.ToString());
            if (sourceItem != null)
            {
                sourceItem.DeleteDisableAlarmItem(disableAlarmItemId, userIds);

                _lock.EnterWriteLock();
                try
                {
                    // The source leaves the active list only when it has no items of either kind.
                    // The Contains check keeps the enabled indication from being posted for a
                    // source that was never active.
                    if (sourceItem.DisableAlarmsItems.Count == 0 && sourceItem.SuppressStatusItems.Count == 0)
                    {
                        if (_sourcesWithActiveItem.Contains(sourceId))
                        {
                            UpdateSourcesWithActiveItem(false, sourceId);
                        }
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }

                ShouldSave = true;
            }
        }

        /// <summary>
        /// Returns the event types a caller may choose for a source: those whose message matches
        /// the event type of any alarm definition that covers the source. An unknown source or
        /// denied read permission gives an empty list.
        /// </summary>
        public ReadOnlyCollection<EventType> GetEventTypesForUser(IUser[] userIds, Guid sourceId, string languageId, bool isAdmin = false)
        {
            List<EventType> ret = new List<EventType>();
            // Kinds that count as access control elements. Sources of these kinds are also matched
            // against door alarm definitions.
            HashSet<Guid> accessControlKinds = new HashSet<Guid>(AccessControlElementTypeIds.AllAccessControlTypeIds);
            var allEventTypes = _configFilterManager.GetEventTypes(languageId);
            BaseItem sourceItem = _itemRepository.GetItem(sourceId.ToString());
            if (sourceItem != null)
            {
                Guid kind = KindProvider.GetKind(sourceItem);

                // Partial read permission counts as enough to see the event types.
                AuthorizationType perm = CheckPermission(userIds, kind, sourceId.ToString(), isAdmin);

                if (perm == AuthorizationType.Allow || perm == AuthorizationType.PartiallyAllow)
                {
                    Guid accessControlId = Guid.Empty;
                    if (accessControlKinds.Contains(kind))
                    {
                        // Blocks the calling thread on the async repository call. Only access
                        // control kinds get a non-empty id.
                        accessControlId = _accessControlRepository
                            .GetAccessControlElementIdAsync(sourceId)
                            .ConfigureAwait(false).GetAwaiter().GetResult();
                    }

                    // Every configured alarm definition is tested. Door definitions are tried
                    // through the access control id, then the general source, parent and kind
                    // check is used.
                    foreach (ConfigAlarmDetail cad in _alarmConfigurationManager.GetAlarmAll())
                    {
                        bool matches = false;

                        // This is really only applicable to ACUs but it is the same as previous versions so 
                        // keeping the value here
                        if (accessControlId != Guid.Empty &&
                            _alarmConfigurationManager.CheckDoorAlarmDefinition(cad, accessControlId.ToString(), CategoryHandler.CategoryUnitTypeDoor.Id))
                        {
                            matches = true;
                        }

                        if (!matches)
                        {
                            matches = _alarmConfigurationManager.CheckAlarmDefinition(cad, sourceId.ToString(), sourceItem.ParentGuid, kind);
                        }

                        if (matches)
                        {
                            foreach (EventType et in allEventTypes)
                            {
                                // Event types are compared by their looked-up message, not by id.
                                // For example, if the alarm definition's event type and two event
                                // types in the language list resolve to the same message, both are
                                // added, and the Contains check keeps each one to a single entry
                                // across definitions.
                                if (_configFilterManager.LookupMessage(cad.EventType) ==
                                    _configFilterManager.LookupMessage(et.ID.ToString()) &&
                                    !ret.Contains(et))
                                {
                                    ret.Add(et);
                                }
                            }
                        }
                    }
                }
            }

            return ret.AsReadOnly();
        }

        /// <summary>
        /// Collects the disable items of every active source the caller may read. Each item gets
        /// its AvailableEventTypes set from GetEventTypesForUser before it is returned.
        /// </summary>
        public ReadOnlyCollection<DisableAlarmItem> GetDisableAlarmItems(IUser[] userIds, string languageId, bool isAdmin = false)
        {
            List<DisableAlarmItem> ret = new List<DisableAlarmItem>();

            // Holds the read lock across the whole walk so the active list cannot change under the
            // foreach. The recursive policy lets a nested read lock be taken on the same thread.
            _lock.EnterReadLock();
            try
            {
                foreach (Guid sourceId in _sourcesWithActiveItem)
                {
                    BaseItem item = _itemRepository.GetItem(sourceId.ToString());
                    if (item != null)
                    {
                        AuthorizationType perm = CheckPermission(userIds, KindProvider.GetKind(item), item.Id, isAdmin);

                        if (perm == AuthorizationType.Allow || perm == AuthorizationType.PartiallyAllow)
                        {
                            foreach (DisableAlarmItem t in item.DisableAlarmsItems)
                            {
                                if (t != null)
                                {
                                    DisableAlarmItem d = t;
                                    // The event types are computed again for each item, even when
                                    // several items share the same source.
                                    d.AvailableEventTypes =
                                        new List<EventType>(GetEventTypesForUser(userIds,
                                            sourceId, languageId, isAdmin));

                                    ret.Add(d);
                                }
                            }
                        }
                    }
                }
                return ret.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Same as GetDisableAlarmItems for one source. It takes no lock, and an unknown source or
        /// missing read permission returns an empty list instead of throwing.
        /// </summary>
        public virtual ReadOnlyCollection<DisableAlarmItem> GetDisableAlarmItemsForSource(Guid sourceId, IUser[] userIds,
            string languageId, bool isAdmin = false)
        {
            List<DisableAlarmItem> ret = new List<DisableAlarmItem>();
            BaseItem sourceItem = _itemRepository.GetItem(sourceId.ToString());
            if (sourceItem != null)
            {
                AuthorizationType perm = CheckPermission(userIds, KindProvider.GetKind(sourceItem), sourceItem.Id, isAdmin);

                if (perm == AuthorizationType.Allow || perm == AuthorizationType.PartiallyAllow)
                {
                    foreach (var disableAlarmItem in sourceItem.DisableAlarmsItems)
                    {
                        if (disableAlarmItem != null)
                        {
                            DisableAlarmItem d = disableAlarmItem;
                            d.AvailableEventTypes =
                                new List<EventType>(GetEventTypesForUser(userIds, sourceId, languageId,
                                    isAdmin));
                            ret.Add(d);
                        }
                    }
                }
            }
            return ret.AsReadOnly();
        }

        /// <summary>
        /// Maps category ids to the ids of access control event types that belong to any of those
        /// categories. For example, categories {A, B} and an event type E1 in categories {A, C}
        /// return [E1], and notFoundCategoryIds yields B.
        /// </summary>
        public IEnumerable<Guid> GetEventTypeIdsFromEventCategoryIds(IEnumerable<Guid> categoryIds, out IEnumerable<Guid> notFoundCategoryIds)
        {
            List<Guid> foundEventTypeIds = new List<Guid>();
            List<Guid> foundCategoryIds = new List<Guid>();
            try
            {
                var accessControlEventTypes =
                    _accessControlRepository.GetAccessControlEventTypesAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                foreach (var actElement in accessControlEventTypes)
                {
                    // Contains on the incoming sequence is re-evaluated for each category, so a
                    // deferred query passed as categoryIds is enumerated many times.
                    if (actElement.AccessControlEventTypeCategories.Any(acCat => categoryIds.Contains(acCat.Id)))
                    {
                        foundEventTypeIds.Add(actElement.Id);

                        foundCategoryIds.AddRange(actElement.AccessControlEventTypeCategories
                            .Where(x => categoryIds.Contains(x.Id))
                            .Select(c => c.Id));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Error running {0} with message: {1}",
                    nameof(GetEventTypeIdsFromEventCategoryIds),
                    ex.Message), ex);
            }

            // Deferred LINQ: categories are filtered against foundCategoryIds only when the caller
            // enumerates the result.
            notFoundCategoryIds = categoryIds.Where(cId => !foundCategoryIds.Contains(cId));

            // Distinct is needed because the same event type id can be added once per matching
            // element.
            return foundEventTypeIds.Distinct();
        }
        /// <summary>
        /// The item's current event type ids are treated as category ids. If at least one resolves
        /// to a known event type, the whole list is replaced by the resolved types. Otherwise the
        /// original list is kept unchanged.
        /// </summary>
        private void ReplaceEventCategoryWithEventTypes(DisableAlarmItem disableAlarmsItem)
        {
            // Replace Category events with EventType
            var categoryIds = disableAlarmsItem.EventTypes.Select(ev => ev.ID);
            var eventTypesTmp =
                GetEventTypeIdsFromEventCategoryIds(categoryIds, out _)
                    .Select(id => _configFilterManager.GetEventType(id))
                    .Where(et => et!=null)
                    .ToList();
            if (eventTypesTmp.Count > 0)
            {
                disableAlarmsItem.EventTypes = eventTypesTmp;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the lock is disposed, and the cleanup thread uses it, so Close has to run before
        /// Dispose. A second call does nothing because of the _disposed flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _lock.Dispose();
                }

                _disposed = true;
            }
        }

        public SuppressStatusItem TryGetExistingSuppressStatusItem(Guid suppressStatusItemId, IUser[] users, bool isAdmin = false)
        {
            // Throws ArgumentException when no active source holds the id, instead of returning
            // null, because the lookup helper throws. SingleOrDefault returns null only if the
            // source's list loses the item between the two lookups.
            return TryGetBaseItemBySuppressStatusItem(suppressStatusItemId, users, isAdmin).SuppressStatusItems.SingleOrDefault(x => x.SuppressStatusItemId == suppressStatusItemId);
        }

        /// <summary>
        /// Collects the non-null suppress items of every active source the caller may read, all
        /// under one read lock.
        /// </summary>
        public ReadOnlyCollection<SuppressStatusItem> GetSuppressStatusItems(IUser[] userIds, bool isAdmin = false)
        {
            List<SuppressStatusItem> ret = new List<SuppressStatusItem>();

            _lock.EnterReadLock();
            try
            {
                foreach (Guid sourceId in _sourcesWithActiveItem)
                {
                    BaseItem item = _itemRepository.GetItem(sourceId.ToString());
                    if (item != null)
                    {
                        AuthorizationType perm = CheckPermission(userIds, KindProvider.GetKind(item), item.Id, isAdmin);

                        if (perm == AuthorizationType.Allow || perm == AuthorizationType.PartiallyAllow)
                        {
                            ret.AddRange(item.SuppressStatusItems.Where(suppressStatusItem => suppressStatusItem != null));
                        }
                    }
                }
                return ret.AsReadOnly();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        /// <summary>
        /// Unlike the disable variant, this throws: a plain Exception for an unknown source and
        /// UnauthorizedAccessException when read permission is neither Allow nor PartiallyAllow.
        /// </summary>
        public virtual ReadOnlyCollection<SuppressStatusItem> GetSuppressStatusItemsForSource(Guid sourceId, IUser[] userIds, bool isAdmin = false)
        {
            BaseItem sourceItem = _itemRepository.GetItem(sourceId.ToString());
            if (sourceItem == null)
            {
                throw new Exception("NoSuchItemException");
            }

            AuthorizationType permissions = CheckPermission(userIds, KindProvider.GetKind(sourceItem), sourceItem.Id, isAdmin);
            if (permissions == AuthorizationType.Allow || permissions == AuthorizationType.PartiallyAllow)
            {
                return sourceItem.SuppressStatusItems.Where(suppressStatusItem => suppressStatusItem != null).ToList().AsReadOnly();
            }

            throw new UnauthorizedAccessException();

        }

        public void AddSuppressStatusItems(List<SuppressStatusItem> suppressStatusItems, IUser[] userIds, bool isAdmin = false)
        {
            // Rights are checked per item inside the private method, not once up front. An
            // exception part way through leaves earlier items added, and ShouldSave then stays
            // unset.
            AddSuppressStatusItemsPrivate(suppressStatusItems, userIds, isAdmin);
            ShouldSave = true;
        }

        /// <summary>
        /// Throws for an unknown source, unlike ModifyDisableAlarmItem, which ignores one. Read
        /// permission on the source is required unless the caller is an admin.
        /// </summary>
        public void ModifySuppressStatusItem(SuppressStatusItem suppressStatusItem, IUser[] userIds, bool isAdmin = false)
        {
            BaseItem sourceItem = _itemRepository.GetItem(suppressStatusItem.SourceId.ToString());
            if (sourceItem == null)
            {
                throw new ArgumentException("sourceItem");
            }

            ValidatePermissionOverSource(sourceItem.Id, userIds, isAdmin);

            sourceItem.ModifySuppressStatusItem(suppressStatusItem, userIds);

            _lock.EnterWriteLock();
            try
            {
                // Re-adds the source in case cleanup removed it. No message is posted if it is
                // already active.
                UpdateSourcesWithActiveItem(true, suppressStatusItem.SourceId);
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            ShouldSave = true;
        }

        public void DeleteSuppressStatusItem(Guid suppressStatusItemId, IUser[] userIds, bool isAdmin = false)
        {
            // Finds the owning source among active sources and checks rights. It throws
            // ArgumentException when the item is not found.
            BaseItem sourceItem = TryGetBaseItemBySuppressStatusItem(suppressStatusItemId, userIds, isAdmin);

            sourceItem.DeleteSuppressStatusItem(suppressStatusItemId, userIds);

            _lock.EnterWriteLock();
            try
            {
                if (sourceItem.SuppressStatusItems.Count == 0 && sourceItem.DisableAlarmsItems.Count == 0)
                {
                    // The source's Guid property is used here, while the lookup used its string
                    // Id.
                    if (_sourcesWithActiveItem.Contains(sourceItem.Guid))
                    {
                        UpdateSourcesWithActiveItem(false, sourceItem.Guid);
                    }
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }

            ShouldSave = true;
        }

        /// <summary>
        /// With null users, as for configuration loading and newly known sources, permission checks
        /// and auditing are both skipped.
        /// </summary>
        private void AddSuppressStatusItemsPrivate(List<SuppressStatusItem> suppressStatusItems, IUser[] userIds, bool isAdmin = false)
        {
            foreach (var suppressStatusItem in suppressStatusItems)
            {
                BaseItem sourceItem = _itemRepository.GetItem(suppressStatusItem.SourceId.ToString());
                // An item whose source is unknown is not attached, but it is still audited below
                // when users are given.
                if (sourceItem != null)
                {
                    if (userIds != null)
                    {
                        ValidatePermissionOverSource(sourceItem.Id, userIds, isAdmin);
                    }

                    sourceItem.AddSuppressStatusItem(suppressStatusItem);

                    _lock.EnterWriteLock();
                    try
                    {
                        UpdateSourcesWithActiveItem(true, suppressStatusItem.SourceId);
                    }
                    finally
                    {
                        _lock.ExitWriteLock();
                    }
                }

                if (userIds != null)
                {
                    _auditLogger.LogAddSuppressStatus(userIds,
                        suppressStatusItem.SuppressStatusItemId,
                        suppressStatusItem.SourceName,
                        suppressStatusItem.ToString());
                }
            }
        }

        /// <summary>
        /// Scans only active sources, so an item on a source missing from the active list is
        /// reported as not found. SingleOrDefault throws InvalidOperationException if two sources
        /// hold the same item id.
        /// </summary>
        private BaseItem TryGetBaseItemBySuppressStatusItem(Guid suppressStatusItemId, IUser[] users, bool isAdmin)
        {
            var baseItem = _sourcesWithActiveItem.Select(x => _itemRepository.GetItem(x.ToString()))
                .SingleOrDefault(b => b != null && b.SuppressStatusItems.Select(x => x.SuppressStatusItemId).Contains(suppressStatusItemId));

            if (baseItem == null)
            {
                throw new ArgumentException("Argument is null:", nameof(suppressStatusItemId));
            }

            ValidatePermissionOverSource(baseItem.Id, users, isAdmin);

            return baseItem;
        }

        #region IConfigurationProvider Members

        /// <summary>
        /// Name used to identify this configuration section. SaveConfiguration writes the same name
        /// as its root element.
        /// </summary>
        public string ConfigurationName => "SnoozeItems";

        #endregion

        #region IConfigurationLoader Members

        /// <summary>
        /// A null node leaves the current state untouched. Otherwise it replaces the loaded state
        /// and leaves ShouldSave false, since memory now matches the stored configuration.
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            if (configurationNode != null)
            {
                _lock.EnterWriteLock();
                try
                {
                    // ToList takes a copy because UpdateSourcesWithActiveItem removes entries from
                    // the list being walked. Each removed source posts the enabled indication.
                    foreach (Guid sourceWithActiveItem in _sourcesWithActiveItem.ToList())
                    {
                        BaseItem item = _itemRepository.GetItem(sourceWithActiveItem.ToString());
                        // Only suppress items are cleared from the base items here.
                        item?.ClearSuppressStatusItems();

                        UpdateSourcesWithActiveItem(false, sourceWithActiveItem);
                    }

                    // suppress items
                    foreach (XmlNode node in configurationNode.SelectNodes("SuppressStatusItem"))
                    {
                        SuppressStatusItem suppressStatusItem =
                            new SuppressStatusItem();

                        suppressStatusItem.LoadXml(node);

                        // The source is looked up here so items for unknown sources can be parked
                        // until BaseItemAddedEvent fires for them.
                        if (_itemRepository.GetItem(suppressStatusItem.SourceId.ToString()) != null)
                        {
                            AddSuppressStatusItemsPrivate(new List<SuppressStatusItem> { suppressStatusItem }, null);
                        }
                        else
                        {
                            _suppressStatusItemsForUnknownBaseItems.Add(suppressStatusItem);
                        }
                    }

                    // disable alarms items
                    foreach (XmlNode node in configurationNode.SelectNodes("DisableAlarmItem"))
                    {
                        DisableAlarmItem disableAlarmItem =
                            new DisableAlarmItem();

                        // Disable items need the config filter manager to read their event types
                        // from the XML.
                        disableAlarmItem.LoadXml(node, _configFilterManager);

                        if (_itemRepository.GetItem(disableAlarmItem.SourceId.ToString()) != null)
                        {
                            // Going through the private add means disable items with no event
                            // types are not attached. Their categories are expanded into event
                            // types as they are added.
                            AddDisableAlarmsItemsPrivate(new List<DisableAlarmItem> { disableAlarmItem }, null);
                        }
                        else
                        {
                            _disableAlarmItemsForUnknownBaseItems.Add(disableAlarmItem);
                        }
                    }

                    // Cleared after the adds because items from configuration need no save. The
                    // private add methods do not set this flag anyway.
                    ShouldSave = false;
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
        }

        #endregion

        #region IConfigurationCreator Members

        /// <summary>
        /// No default configuration is created: a missing section just means no snooze items.
        /// </summary>
        public void CreateDefaultConfiguration()
        {
        }

        #endregion

        #region IConfigurationSaver Members

        public VideoOS.EventServer.Common.Domain.Configuration.Configuration SaveConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            // No XML declaration is written, so the output is a bare SnoozeItems element.
            using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("SnoozeItems");
                {
                    // The read lock keeps the active list stable while each source's items are
                    // written. Suppress items go before disable items for each source.
                    _lock.EnterReadLock();
                    try
                    {
                        foreach (var sourceId in _sourcesWithActiveItem)
                        {
                            // A source missing from the repository is skipped, so its items are
                            // not saved.
                            BaseItem item = _itemRepository.GetItem(sourceId.ToString());
                            if (item != null)
                            {
                                foreach (var suppressStatusItem in item.SuppressStatusItems)
                                {
                                    suppressStatusItem.WriteXml(writer);
                                }

                                foreach (var disableAlarmItem in item.DisableAlarmsItems)
                                {
                                    disableAlarmItem.WriteXml(writer);
                                }
                            }
                        }
                    }
                    finally
                    {
                        _lock.ExitReadLock();
                    }
                }
                writer.WriteEndElement();
            }
            // Cleared once the XML is built. A change made after the lock is released but before
            // this line is not flagged for a later save.
            ShouldSave = false;
            return new VideoOS.EventServer.Common.Domain.Configuration.Configuration(sb.ToString());
        }

        public void ConfigurationSaved()
        {
        }

        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
        }

        #endregion

        /// <summary>
        /// Polled by the configuration framework. It is true after any accepted change or a cleanup
        /// removal, and cleared by load and save.
        /// </summary>
        public bool ShouldSave { get; private set; }

        /// <summary>
        /// Admins get Allow without consulting the permission manager. Other callers get read
        /// permission on the item, checked by kind and id.
        /// </summary>
        private AuthorizationType CheckPermission(IUser[] userIds, Guid itemKind, string itemId, bool isAdmin)
        {
            if (!isAdmin)
            {
                return _permissionManager.CheckReadPermission(userIds, itemKind, itemId);
            }
            else
            {
                return AuthorizationType.Allow;
            }
        }

        /// <summary>
        /// Resolves the source id to an FQID first. An unresolvable id throws ArgumentException
        /// even for admins.
        /// </summary>
        private void ValidatePermissionOverSource(string sourceId, IUser[] userIds, bool isAdmin)
        {
            var resource = _restResourceConverter.GetFQID(sourceId);

            if (resource == null)
            {
                throw new ArgumentException("fqid");
            }

            // Read permission is queried even for admins, but for them the result is ignored in
            // the check below.
            var permissions = _permissionManager.CheckReadPermission(userIds, resource);

            if (!isAdmin && permissions != AuthorizationType.Allow && permissions != AuthorizationType.PartiallyAllow)
            {
                throw new UnauthorizedAccessException();
            }
        }
    }
}
