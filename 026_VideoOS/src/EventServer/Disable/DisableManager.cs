/*
 * Keeps alarm-disable items and status-suppress items for sources such as devices. The items live
 * on the BaseItem objects held by ItemStatus. This class keeps the list of source ids that have at
 * least one such item and posts a platform message when a source enters or leaves that list. A
 * background thread runs once a second and asks each listed BaseItem to drop its finished items,
 * and it removes sources that have none left. Items are saved as XML under "SnoozeItems". Items
 * loaded for sources that ItemStatus does not yet know are held back until BaseItemAddedEvent
 * reports those sources. Start must run before the thread prunes anything, and Close must run
 * before Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Event.Server;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Alarm.Data;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.EventServer.Security.Authorization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Messaging;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Disable
{
    using Configuration = VideoOS.Event.Server.Config.Configuration;
    using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;
    public class DisableManager : IConfigurable, IDisposable
    {
        /// <summary>
        /// Runs CleanupThread. It is set in Start and cleared in Close once the thread has ended.
        /// </summary>
        Thread _cleanupThread;
        /// <summary>
        /// Volatile so the cleanup thread sees the stop request that Close sets from another thread
        /// without a lock.
        /// </summary>
        volatile bool _isClosing;
        /// <summary>
        /// Ids of sources whose BaseItem has a disable or suppress item. It decides which sources
        /// are pruned, listed and saved. It is only changed through UpdateSourcesWithActiveItem
        /// while the write lock is held.
        /// </summary>
        List<Guid> _sourcesWithActiveItem = new List<Guid>();
        /// <summary>
        /// Recursion is needed because the BaseItemAddedEvent handler and LoadConfiguration hold
        /// the write lock while calling the private add methods, which take the write lock again.
        /// </summary>
        ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Disable items loaded for a source id that ItemStatus could not resolve yet. They are
        /// moved onto the BaseItem when BaseItemAddedEvent reports that id.
        /// </summary>
        List<DisableAlarmItem> _disableAlarmItemsForUnknownBaseItems = new List<DisableAlarmItem>();
        /// <summary>
        /// Suppress items held back for unknown sources, in the same way as the disable list.
        /// </summary>
        List<SuppressStatusItem> _suppressStatusItemsForUnknownBaseItems = new List<SuppressStatusItem>();
        ConfigAlarmManager _configAlarmManager;
        PermissionManager _permissionManager;
        bool _disposed;

        public DisableManager(ConfigAlarmManager configAlarmManager,
                       PermissionManager permissionManager)
        {
            // Nothing has changed yet. Only add, modify, delete and cleanup set this to true.
            ShouldSave = false;

            _configAlarmManager = configAlarmManager;
            _permissionManager = permissionManager;
        }

        /// <summary>
        /// Only the lock holds unmanaged resources here. Running this twice does nothing, because
        /// of the _disposed flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The cleanup thread enters this lock every second, so disposing it while that
                    // thread is alive would make the thread's next EnterWriteLock throw. Call
                    // Close first.
                    _lock.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Subscribes before starting the thread, so items parked by LoadConfiguration can be
        /// attached as soon as their sources appear.
        /// </summary>
        public void Start()
        {
            ItemStatus.getInstance().BaseItemAddedEvent += DisableManager_BaseItemAddedEvent;
            // The thread is a background thread, so it does not keep the process alive if Close is
            // never called.
            _cleanupThread = new Thread(CleanupThread, ThreadConstants.DefaultThreadStackSize);
            _cleanupThread.Name = "SnoozeManager cleanup thread";
            _cleanupThread.IsBackground = true;
            _cleanupThread.Start();
        }

        /// <summary>
        /// Unsubscribes first, so no parked items are attached while the thread is being stopped.
        /// </summary>
        public void Close()
        {
            ItemStatus.getInstance().BaseItemAddedEvent -= DisableManager_BaseItemAddedEvent;
            // The flag is only raised when a live thread exists. If the thread has already ended,
            // this does nothing.
            if (_cleanupThread != null && _cleanupThread.IsAlive)
            {
                _isClosing = true;
                // Join can wait up to about one second, the length of the sleep, plus one last
                // cleanup pass.
                _cleanupThread.Join();
                _cleanupThread = null;
            }
        }

        /// <summary>
        /// Loops until Close sets _isClosing. Each pass holds the write lock for its whole length,
        /// so adds, deletes, reads and saves all wait for the pass to finish.
        /// </summary>
        public void CleanupThread()
        {
            while (_isClosing == false)
            {
                // Sleeps before working. The first pass runs one second after Start, and a stop
                // request raised during the sleep still gets one more pass before the loop test
                // ends the thread.
                Thread.Sleep(1000);
                _lock.EnterWriteLock();
                try
                {
                    // Ids to drop are collected here and removed after the loop. Removing from
                    // _sourcesWithActiveItem while enumerating it would throw
                    // InvalidOperationException.
                    List<Guid> sourcesToRemove = new List<Guid>();
                    foreach (Guid sourceId in _sourcesWithActiveItem)
                    {
                        BaseItem baseItem = ItemStatus.getInstance().Item(sourceId.ToString());
                        if (baseItem != null)
                        {
                            // A true result means BaseItem removed something, so the saved
                            // configuration is out of date and ShouldSave is raised.
                            if (baseItem.CleanupSuppressStatusItems())
                                ShouldSave = true;
                            if (baseItem.CleanupDisableAlarmItems())
                                ShouldSave = true;
                            // A source leaves the list only when both of its collections are
                            // empty. A source with one suppress item and no disable items stays
                            // listed.
                            if (baseItem.SuppressStatusItems.Count == 0 && baseItem.DisableAlarmsItems.Count == 0)
                                sourcesToRemove.Add(sourceId);
                        }
                    }

                    // Each removal posts the enabled-indication message for that source.
                    foreach (Guid s in sourcesToRemove)
                        UpdateSourcesWithActiveItem(false, s);
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Callers hold the write lock. Adding an id already in the list does nothing and posts no
        /// message.
        /// </summary>
        void UpdateSourcesWithActiveItem(bool addingItem, Guid sourceId)
        {
            if (addingItem)
            {
                if (!_sourcesWithActiveItem.Contains(sourceId))
                {
                    _sourcesWithActiveItem.Add(sourceId);
                    // Posted only when the source first enters the list. Later items for the same
                    // source post nothing.
                    VideoOS.Platform.EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message("Server.AlarmNotificationsDisabledIndication", sourceId));
                }
            }
            else
            {
                // List.Remove does nothing for an absent id, but the enabled message below is
                // posted on every call either way.
                _sourcesWithActiveItem.Remove(sourceId);
                VideoOS.Platform.EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message("Server.AlarmNotificationsEnabledIndication", sourceId));
            }
        }

        /// <summary>
        /// Fires when ItemStatus adds a BaseItem. Item ids that are not GUIDs are ignored, because
        /// all parked items are keyed by a GUID source id.
        /// </summary>
        void DisableManager_BaseItemAddedEvent(object sender, BaseItemAddedEventArgs e)
        {
            Guid sourceId;
            // Add any disable/suppress items we got here 
            if (Guid.TryParse(e.ItemId, out sourceId))
            {
                // The whole transfer runs under one write lock, so the cleanup thread and
                // LoadConfiguration cannot change the parked lists part way through.
                _lock.EnterWriteLock();
                try
                {
                    // Matches are collected first and removed afterwards, because the parked list
                    // cannot be changed while it is being enumerated.
                    List<DisableAlarmItem> disableAlarmsItems = new List<DisableAlarmItem>();
                    foreach (DisableAlarmItem unknownBaseItemDisableAlarm in _disableAlarmItemsForUnknownBaseItems)
                    {
                        if (unknownBaseItemDisableAlarm.SourceId.Equals(sourceId))
                        {
                            disableAlarmsItems.Add(unknownBaseItemDisableAlarm);
                        }
                    }
                    // Null user ids mean no audit entries are written for items restored from
                    // configuration. ShouldSave is also left unchanged.
                    AddDisableAlarmsItemsPrivate(disableAlarmsItems, null);
                    foreach (DisableAlarmItem disableAlarmItem in disableAlarmsItems)
                    {
                        _disableAlarmItemsForUnknownBaseItems.Remove(disableAlarmItem);
                    }


                    // Suppress items are transferred in the same way as the disable items above.
                    List<SuppressStatusItem> suppressStatusItems = new List<SuppressStatusItem>();
                    foreach (SuppressStatusItem unknownBaseItemsuppressStatus in _suppressStatusItemsForUnknownBaseItems)
                    {
                        if (unknownBaseItemsuppressStatus.SourceId.Equals(sourceId))
                        {
                            suppressStatusItems.Add(unknownBaseItemsuppressStatus);
                        }
                    }
                    AddSuppressStatusItemsPrivate(suppressStatusItems, null);
                    foreach (SuppressStatusItem suppressStatusItem in suppressStatusItems)
                    {
                        _suppressStatusItemsForUnknownBaseItems.Remove(suppressStatusItem);
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
        }

#pragma warning disable CA1031 // Do not catch general exception types
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public void AddDisableAlarmsItems(List<DisableAlarmItem> disableAlarmsItems, UserId[] userIds)
        {
            // Write access is checked once for the whole batch, before any item is applied.
            AlarmSecurityHandler.CheckDisableAlarmWriteAccess(userIds);

            // User ids are passed on so that each item gets an audit-log entry.
            AddDisableAlarmsItemsPrivate(disableAlarmsItems, userIds);

            // Raised even when every item was disregarded because its source is unknown.
            ShouldSave = true;
        }

        /// <summary>
        /// Shared by the public add, by configuration loading and by the BaseItemAddedEvent
        /// handler. Items whose source ItemStatus cannot resolve are skipped and are not parked.
        /// </summary>
        private void AddDisableAlarmsItemsPrivate(List<DisableAlarmItem> disableAlarmsItems, UserId[] userIds)
        {
            foreach (DisableAlarmItem disableAlarmsItem in disableAlarmsItems)
            {
                BaseItem baseItem = ItemStatus.getInstance().Item(disableAlarmsItem.SourceId.ToString());
                // Disregard if unknown base item...
                if (baseItem != null)
                {
                    // The item is attached to the BaseItem outside the lock. Only the source list
                    // update is done under the lock.
                    baseItem.AddDisableAlarmsItem(disableAlarmsItem);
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

                // The audit entry is written for each item when user ids are given, including
                // items skipped because their source is unknown.
                if (userIds != null)
                    Server.Instance.AuditLogger().LogAddDisableAlarm(userIds, disableAlarmsItem.DisableAlarmItemId, disableAlarmsItem.SourceName, disableAlarmsItem.ToString());
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public void AddSuppressStatusItems(List<SuppressStatusItem> suppressStatusItems, UserId[] userIds)
        {
            // Unlike AddDisableAlarmsItems, this method makes no access check of its own.
            AddSuppressStatusItemsPrivate(suppressStatusItems, userIds);

            ShouldSave = true;
        }

        /// <summary>
        /// Works like AddDisableAlarmsItemsPrivate, but for suppress items.
        /// </summary>
        private void AddSuppressStatusItemsPrivate(List<SuppressStatusItem> suppressStatusItems, UserId[] userIds)
        {
            foreach (SuppressStatusItem suppressStatusItem in suppressStatusItems)
            {
                BaseItem baseItem = ItemStatus.getInstance().Item(suppressStatusItem.SourceId.ToString());
                // Disregard if unknown base item...
                if (baseItem != null)
                {
                    baseItem.AddSuppressStatusItem(suppressStatusItem);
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
                    Server.Instance.AuditLogger().LogAddSuppressStatus(userIds, suppressStatusItem.SuppressStatusItemId, suppressStatusItem.SourceName, suppressStatusItem.ToString());
            }
        }

#pragma warning restore CA1031 // Do not catch general exception types
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem, UserId[] userIds)
        {
            AlarmSecurityHandler.CheckDisableAlarmWriteAccess(userIds);
            // A source unknown to ItemStatus makes the call do nothing, and ShouldSave stays
            // unchanged.
            BaseItem baseItem1 = ItemStatus.getInstance().Item(disableAlarmItem.SourceId.ToString());
            if (baseItem1 != null)
            {
                baseItem1.ModifyDisableAlarmItem(disableAlarmItem, userIds);
                _lock.EnterWriteLock();
                try
                {
                    // If the cleanup thread had already dropped this source, the modify adds it
                    // back and posts the disabled message again. Otherwise nothing happens.
                    UpdateSourcesWithActiveItem(true, disableAlarmItem.SourceId);
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
                // Set only when the source exists.
                ShouldSave = true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public void ModifySuppressStatusItem(SuppressStatusItem suppressStatusItem, UserId[] userIds)
        {
            BaseItem baseItem1 = ItemStatus.getInstance().Item(suppressStatusItem.SourceId.ToString());
            if (baseItem1 != null)
            {
                baseItem1.ModifySuppressStatusItem(suppressStatusItem, userIds);
                _lock.EnterWriteLock();
                try
                {
                    UpdateSourcesWithActiveItem(true, suppressStatusItem.SourceId);
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
                ShouldSave = true;
            }
        }

        /// <summary>
        /// Removes one disable item. The source leaves the active list only if it now has no
        /// disable and no suppress items.
        /// </summary>
        public void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId, UserId[] userIds)
        {
            AlarmSecurityHandler.CheckDisableAlarmWriteAccess(userIds);
            BaseItem baseItem1 = ItemStatus.getInstance().Item(sourceId.ToString());
            if (baseItem1 != null)
            {
                // The deletion happens before the counts are read below, so they reflect the
                // item's removal.
                baseItem1.DeleteDisableAlarmItem(disableAlarmItemId, userIds);
                _lock.EnterWriteLock();
                try
                {
                    if (baseItem1.DisableAlarmsItems.Count == 0 && baseItem1.SuppressStatusItems.Count == 0)
                    {
                        // The Contains check stops an enabled message from being posted for a
                        // source that was not listed.
                        if (_sourcesWithActiveItem.Contains(sourceId))
                            UpdateSourcesWithActiveItem(false, sourceId);
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
                ShouldSave = true;
            }
        }

        public void DeleteSuppressStatusItem(Guid sourceId, Guid suppressStatusItemId, UserId[] userIds)
        {
            // Works like DeleteDisableAlarmItem for suppress items, but skips the write-access
            // check.
            BaseItem baseItem1 = ItemStatus.getInstance().Item(sourceId.ToString());
            if (baseItem1 != null)
            {
                baseItem1.DeleteSuppressStatusItem(suppressStatusItemId, userIds);
                _lock.EnterWriteLock();
                try
                {
                    if (baseItem1.SuppressStatusItems.Count == 0 && baseItem1.DisableAlarmsItems.Count == 0)
                    {
                        if (_sourcesWithActiveItem.Contains(sourceId))
                            UpdateSourcesWithActiveItem(false, sourceId);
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
        /// Returns a list of eventtypes which is a subset of the available eventtypes where at least one of the alarmdefs has at least one of the eventtypes.
        /// Only alarmdefs used for the specific disable source is considered
        /// </summary>
        /// <param name="languageId"> can be null, in which case any language is fine, preferably english if it exists</param>
        public ReadOnlyCollection<EventType> GetEventTypesForUser(UserId[] userIds, Guid sourceId, string languageId)
        {
            var result = new List<EventType>();
            // A set of the access-control element kinds, so the kind test below is a single
            // lookup.
            HashSet<Guid> accessControlUnitTypes = new HashSet<Guid>(AccessControlElementTypeIds.AllAccessControlTypeIds);

            // Available event types in the requested language. They are fetched before the source
            // lookup, so the result is empty if the source is unknown.
            EventType[] availableEventTypes =
                ConfigFilterManager.Instance.GetEventTypes(languageId);

            BaseItem baseItem = ItemStatus.getInstance().Item(sourceId.ToString());
            if (baseItem != null)
            {
                // The kind GUID is used for the permission check, for the access-control test and
                // for matching alarm definitions.
                Guid kind = TypeConverter.GetKind(baseItem);
                AuthorizationType authorization = _permissionManager.CheckReadPermission(userIds, kind, sourceId.ToString());
                if (authorization == AuthorizationType.No || authorization == AuthorizationType.Unknown)
                {
                    AccessControlUnit unit = null;
                    AccessControlSystem acSys = null;
                    // For access-control kinds, the source is resolved to a door unit, so that
                    // alarm definitions written for the door also count.
                    if (accessControlUnitTypes.Contains(kind))
                    {
                        // The first system whose manager returns an AccessControlUnit for this id
                        // is used, and the search stops there.
                        foreach (AccessControlSystem acs in AccessControlManager.Instance.GetAccessControlSystems())
                        {
                            AccessControlUnit possibleAccessControlUnit =
                                acs.GetAccessControlSystemManager().
                                    GetAccessControlElement(sourceId) as AccessControlUnit;
                            if (possibleAccessControlUnit != null)
                            {
                                // An access point maps to its door ancestor and a door maps to
                                // itself. Any other unit leaves unit null while acSys is still
                                // set, which skips the door check below.
                                if (DoorHelper.IsAccessPointUnit(possibleAccessControlUnit))
                                    unit = DoorHelper.GetDoorAncestorUnit(possibleAccessControlUnit);
                                else if (DoorHelper.IsDoorUnit(possibleAccessControlUnit))
                                    unit = possibleAccessControlUnit;
                                acSys = acs;
                                break;
                            }
                        }
                    }

                    // Every alarm definition is tested. An event type is included when at least
                    // one matching definition uses it.
                    foreach (ConfigAlarmDetail configAlarmDetail in _configAlarmManager.GetAlarmAll())
                    {
                        bool checkResult = false;
                        // The door test runs first. If it fails, the definition is still checked
                        // against the source itself, using the source's parent and kind.
                        if (acSys != null && unit != null)
                        {
                            if (ConfigAlarmManager.CheckDoorAlarmDefinition(configAlarmDetail, unit.Id.ToString(), CategoryHandler.CategoryUnitTypeDoor.Id))
                                checkResult = true;
                        }

                        if (!checkResult)
                            checkResult = _configAlarmManager.CheckAlarmDefinition(configAlarmDetail, sourceId.ToString(), baseItem.ParentGuid, kind);
                        if (checkResult)
                        {
                            foreach (EventType eventType in availableEventTypes)
                            {
                                // Event types are compared by their looked-up message, not by id.
                                // If two definitions match the same event type, it is added only
                                // once because of the Contains check.
                                if (ConfigFilterManager.Instance.LookupMessage(configAlarmDetail.EventType).Equals(ConfigFilterManager.Instance.LookupMessage(eventType.ID.ToString())))
                                    if (!result.Contains(eventType))
                                        result.Add(eventType);
                            }
                        }
                    }
                }
            }

            // The list is empty when the source is unknown or nothing matched.
            return result.AsReadOnly();
        }


        /// <summary>
        /// Gets all the disable items available to the user.
        /// </summary>
        public ReadOnlyCollection<DisableAlarmItem> GetDisableAlarmItems(UserId[] userIds, string languageId)
        {
            // Only sources in _sourcesWithActiveItem are visited, so items on other BaseItems are
            // not returned.
            List<DisableAlarmItem> result = new List<DisableAlarmItem>();
            // The read lock keeps the cleanup thread and writers from changing
            // _sourcesWithActiveItem during the enumeration.
            _lock.EnterReadLock();
            try
            {
                foreach (Guid sourceId in _sourcesWithActiveItem)
                {
                    BaseItem baseItem1 = ItemStatus.getInstance().Item(sourceId.ToString());
                    if (baseItem1 != null)
                    {
                        AuthorizationType authorization = _permissionManager.CheckReadPermission(userIds, TypeConverter.GetKind(baseItem1), baseItem1.Id);
                        if (authorization == AuthorizationType.No || authorization == AuthorizationType.Unknown)
                            foreach (DisableAlarmItem disableAlarmItem1 in baseItem1.DisableAlarmsItems)
                            {
                                if (disableAlarmItem1 != null)
                                {
                                    // A copy per caller, so the stored item never holds one user's event types.
                                    DisableAlarmItem disableAlarmItem = new DisableAlarmItem(disableAlarmItem1.DisableAlarmItemId, disableAlarmItem1.SourceId, disableAlarmItem1.SourceName, disableAlarmItem1.Time, disableAlarmItem1.EventTypes) { Comment = disableAlarmItem1.Comment };
                                    // The event types are recomputed for every item, using the
                                    // item's source and the caller's language.
                                    disableAlarmItem.AvailableEventTypes = new List<EventType>(GetEventTypesForUser(userIds, sourceId, languageId));
                                    result.Add(disableAlarmItem);
                                }
                            }
                    }
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
            // The list holds fresh copies, so callers can change them without touching the stored
            // items.
            return result.AsReadOnly();
        }


        /// <summary>
        /// Gets disable items for a specific source available to the user.
        /// </summary>
        public virtual ReadOnlyCollection<DisableAlarmItem> GetDisableAlarmItemsForSource(Guid sourceId, UserId[] userIds, string languageId)
        {
            // Looks the source up directly instead of through _sourcesWithActiveItem, so it takes
            // no lock.
            List<DisableAlarmItem> result = new List<DisableAlarmItem>();
            BaseItem baseItem = ItemStatus.getInstance().Item(sourceId.ToString());
            if (baseItem != null)
            {
                AuthorizationType authorization = _permissionManager.CheckReadPermission(userIds, TypeConverter.GetKind(baseItem), baseItem.Id);
                if (authorization == AuthorizationType.No || authorization == AuthorizationType.Unknown)
                    foreach (DisableAlarmItem disableAlarmItem1 in baseItem.DisableAlarmsItems)
                    {
                        if (disableAlarmItem1 != null)
                        {
                            // A copy per caller, so the stored item never holds one user's event types.
                            DisableAlarmItem disableAlarmItem = new DisableAlarmItem(disableAlarmItem1.DisableAlarmItemId, disableAlarmItem1.SourceId, disableAlarmItem1.SourceName, disableAlarmItem1.Time, disableAlarmItem1.EventTypes) { Comment = disableAlarmItem1.Comment };
                            disableAlarmItem.AvailableEventTypes = new List<EventType>(GetEventTypesForUser(userIds, sourceId, languageId));
                            result.Add(disableAlarmItem);
                        }
                    }
            }
            return result.AsReadOnly();
        }


        /// <summary>
        /// Gets all the suppress status items available to the user.
        /// </summary>
        public ReadOnlyCollection<SuppressStatusItem> GetSuppressStatusItems(UserId[] userIds)
        {
            // Unlike the disable listing, this adds the stored SuppressStatusItem instances
            // themselves, not copies.
            List<SuppressStatusItem> result = new List<SuppressStatusItem>();
            _lock.EnterReadLock();
            try
            {
                // The read lock is held for the whole enumeration, for the same reason as in
                // GetDisableAlarmItems.
                foreach (Guid sourceId in _sourcesWithActiveItem)
                {
                    BaseItem baseItem1 = ItemStatus.getInstance().Item(sourceId.ToString());
                    if (baseItem1 != null)
                    {
                        AuthorizationType authorization = _permissionManager.CheckReadPermission(userIds, TypeConverter.GetKind(baseItem1), baseItem1.Id);
                        if (authorization == AuthorizationType.No || authorization == AuthorizationType.Unknown)
                            foreach (SuppressStatusItem suppressStatusItem1 in baseItem1.SuppressStatusItems)
                            {
                                // Null entries in a BaseItem's collection are skipped.
                                if (suppressStatusItem1 != null)
                                    result.Add(suppressStatusItem1);
                            }
                    }
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }
            return result.AsReadOnly();
        }


        /// <summary>
        /// Gets suppress items for a specific sources available to the user.
        /// </summary>
        public virtual ReadOnlyCollection<SuppressStatusItem> GetSuppressStatusItemsForSource(Guid sourceId, UserId[] userIds)
        {
            // Works like GetDisableAlarmItemsForSource without the lock, and returns the stored
            // instances.
            List<SuppressStatusItem> result = new List<SuppressStatusItem>();
            BaseItem baseItem = ItemStatus.getInstance().Item(sourceId.ToString());
            if (baseItem != null)
            {
                AuthorizationType authorization = _permissionManager.CheckReadPermission(userIds, TypeConverter.GetKind(baseItem), baseItem.Id);
                if (authorization == AuthorizationType.No || authorization == AuthorizationType.Unknown)
                    foreach (SuppressStatusItem suppressStatusItem1 in baseItem.SuppressStatusItems)
                    {
                        if (suppressStatusItem1 != null)
                            result.Add(suppressStatusItem1);
                    }
            }
            return result.AsReadOnly();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IConfigurable Members

        /// <summary>
        /// Also used as the root element name written by SaveConfiguration.
        /// </summary>
        public string ConfigurationName
        {
            get
            {
                return "SnoozeItems";
            }
        }

        /// <summary>
        /// Replaces the current state with the items in the XML. A null node leaves everything as
        /// it is.
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            if (configurationNode != null)
            {
                ItemStatus itemStatus = ItemStatus.getInstance();
                _lock.EnterWriteLock();
                try
                {
                    // The list is copied because UpdateSourcesWithActiveItem(false) removes from
                    // _sourcesWithActiveItem during this loop.
                    foreach (Guid sourceId in new List<Guid>(_sourcesWithActiveItem))
                    {
                        BaseItem baseItem = itemStatus.Item(sourceId.ToString());
                        // Disregard if unknown base item - will be cleaned up when last item ends...
                        if (baseItem != null)
                            baseItem.ClearSuppressStatusItems();
                        // Every listed source is removed and gets an enabled message, even when
                        // its BaseItem is gone.
                        UpdateSourcesWithActiveItem(false, sourceId);
                    }
                    // Suppress items are loaded before disable items, which is the same order
                    // SaveConfiguration writes them in.
                    XmlNodeList suppressStatusItems = configurationNode.SelectNodes("SuppressStatusItem");
                    foreach (XmlNode suppressStatusItemXml in suppressStatusItems)
                    {
                        SuppressStatusItem suppressStatusItem = new SuppressStatusItem();
                        suppressStatusItem.LoadXml(suppressStatusItemXml);
                        BaseItem baseItem = itemStatus.Item(suppressStatusItem.SourceId.ToString());
                        if (baseItem != null)
                        {
                            // A known source is handled like a normal add, but with no audit log
                            // entry.
                            AddSuppressStatusItemsPrivate(new List<SuppressStatusItem> { suppressStatusItem }, null);
                        }
                        else
                        {
                            // Unknown sources are parked until BaseItemAddedEvent reports them.
                            _suppressStatusItemsForUnknownBaseItems.Add(suppressStatusItem);
                        }
                    }

                    // Disable items are resolved or parked in the same way as the suppress items
                    // above.
                    XmlNodeList disableAlarmItems = configurationNode.SelectNodes("DisableAlarmItem");
                    foreach (XmlNode disableAlarmItemXml in disableAlarmItems)
                    {
                        DisableAlarmItem disableAlarmItem = new DisableAlarmItem();
                        disableAlarmItem.LoadXml(disableAlarmItemXml);
                        BaseItem baseItem = itemStatus.Item(disableAlarmItem.SourceId.ToString());
                        if (baseItem != null)
                        {
                            AddDisableAlarmsItemsPrivate(new List<DisableAlarmItem> { disableAlarmItem }, null);
                        }
                        else
                        {
                            _disableAlarmItemsForUnknownBaseItems.Add(disableAlarmItem);
                        }
                    }

                    // The loaded state matches the stored configuration. Holding the write lock
                    // means the cleanup thread cannot raise ShouldSave during the load.
                    ShouldSave = false;
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// There are no default items, so an empty configuration is left as it is.
        /// </summary>
        public void CreateDefaultConfiguration()
        {
            // No default...
        }

        /// <summary>
        /// Writes one root element holding the suppress items and then the disable items of every
        /// listed source that ItemStatus still resolves.
        /// </summary>
        public Configuration SaveConfiguration()
        {
            StringBuilder sb = new StringBuilder();
            // OmitXmlDeclaration makes the returned string start with the root element itself.
            using (XmlWriter xmlWriter = XmlWriter.Create(sb, new XmlWriterSettings() { OmitXmlDeclaration = true }))
            {
                xmlWriter.WriteStartElement(ConfigurationName);

                // A read lock is enough, because saving only reads the source list and item
                // collections.
                _lock.EnterReadLock();
                try
                {
                    foreach (Guid sourceId in _sourcesWithActiveItem)
                    {
                        BaseItem baseItem1 = ItemStatus.getInstance().Item(sourceId.ToString());
                        if (baseItem1 != null)
                        {
                            foreach (SuppressStatusItem suppressStatusItem1 in baseItem1.SuppressStatusItems)
                            {
                                suppressStatusItem1.WriteXml(xmlWriter);
                            }
                            foreach (DisableAlarmItem disableAlarmItem1 in baseItem1.DisableAlarmsItems)
                            {
                                disableAlarmItem1.WriteXml(xmlWriter);
                            }
                        }
                    }
                }
                finally
                {
                    _lock.ExitReadLock();
                }

                xmlWriter.WriteEndElement();
            }
            // Cleared after the lock is released. A cleanup pass that runs between these steps may
            // have its ShouldSave flag lost.
            ShouldSave = false;
            return new Configuration(sb.ToString());
        }

        public void ConfigurationSaved()
        {
            // Nothing is done...
        }

        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
            //Not used...
        }

        /// <summary>
        /// Set to true by add, modify, delete and by cleanup passes that remove items. Set to false
        /// by LoadConfiguration and SaveConfiguration.
        /// </summary>
        public bool ShouldSave { get; private set; }

        #endregion
    }
}
