/*
 * Tracks which doors of the registered access control system managers hold a license item, and
 * answers per-item license and expiration queries. All mutable state sits behind one reader/writer
 * lock: the loaded license, the per-instance item cache, the cached instances and doors, the
 * registered managers and the dirty flag. Each mutator takes the write lock, then reloads or
 * adjusts the license and rebuilds the caches. It raises LicenseUpdated only after releasing the
 * lock, and only when UpdateLicenseCache reported a change. In ServerSetup mode the license is
 * merged from the platform license and the reserved store, door items are added or removed
 * automatically, and dirty changes are written back; in other modes only the reserved license is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem
{
    /// <summary>
    /// Handle licensing.  Instance is handled by AccessControlSystemManager (client and sever side)
    /// Server will also update itself on license events.  Client will update on configuration cache Init.
    /// </summary>
    public class AccessControlLicenseManager
    {
        #region Fields
        /// <summary>
        /// The plugin id and license type pair used for every GetLicense and GetLicenseInformation
        /// call, and stamped on every license built locally.
        /// </summary>
        private static Guid _accessControlLicenseId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");
        private const string _accessControlLicenseType = "XPAC";
        /// <summary>
        /// Used only when no license exists and IsCorporateSku is false: AutoLicenseConfiguration
        /// then creates a trial of 3 doors that expires 30 days from now, and LicenseCount reports
        /// 3.
        /// </summary>
        private const int _xpeTrialLength = 30;
        private const int _xpeTrialLicenseCount = 3;
        /// <summary>
        /// Null until LoadLicense finds a license or AutoLicenseConfiguration creates a trial; no
        /// code path sets it back to null. All access happens under _licenseLock.
        /// </summary>
        private License.LicenseInformation _licenseInfo = null;
        /// <summary>
        /// Set when the in-memory license differs from the reserved store. Cleared by
        /// SaveLicenseInternal after a write, and by LoadLicense when it is not preserving changes.
        /// </summary>
        private bool _dirty = false;
        /// <summary>
        /// A default ReaderWriterLockSlim does not allow recursion, so private helpers called while
        /// the lock is held must not take it again.
        /// </summary>
        private ReaderWriterLockSlim _licenseLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Used with Distinct before every ToDictionary on item ids, so duplicate ids collapse to
        /// the first item instead of making ToDictionary throw on a duplicate key.
        /// </summary>
        private LicenseItemIdComparer _licenseItemIdComparer = new LicenseItemIdComparer();
        // SystemManagerId, SystemManager
        private Dictionary<Guid, AccessControlSystemManager> _systemManagers = new Dictionary<Guid, AccessControlSystemManager>();
        // Id, LicenseItem
        private Dictionary<Guid, License.LicenseItem> _licenseItemCache = new Dictionary<Guid, License.LicenseItem>();
        // cached out configuration of instances, doors.
        private AccessControlOperationableInstance[] _configInstances = new AccessControlOperationableInstance[0];
        /// <summary>
        /// The subset of _configInstances whose unit type shares a category with the door
        /// categories; UpdateConfigurationCache rebuilds both arrays together.
        /// </summary>
        private AccessControlUnit[] _configDoors = new AccessControlUnit[0];
        /// <summary>
        /// Compares license items by Id alone, so Distinct keeps the first of several items that
        /// share an id even when their trial data differ.
        /// </summary>
        private class LicenseItemIdComparer : IEqualityComparer<License.LicenseItem>
        {
            public bool Equals(License.LicenseItem x, License.LicenseItem y)
            {
                // Two nulls are equal; a null never equals a non-null item.
                return (x == null && y == null) || (x != null && y != null && x.Id == y.Id);
            }

            public int GetHashCode(License.LicenseItem obj)
            {
                // A null item hashes to 0, which matches the null handling in Equals.
                return obj?.Id.GetHashCode() ?? 0;
            }
        }
        #endregion
        #region Event

        /// <summary>
        /// Raised only after the write lock has been released, so handlers can read LicenseInfo or
        /// the other locked properties without hitting the no-recursion rule.
        /// </summary>
        public event EventHandler LicenseUpdated;

        #endregion
        #region private

        private bool IsCorporateSku
        {
            get
            {
                // Compares the master site's server type with "XPCO"; this decides trial creation,
                // item trial ends and whether disabled doors lose their items.
                return EnvironmentManager.Instance.MasterSite.ServerId.ServerType == "XPCO";
            }
        }

        /// <returns>The license counter if a license exists, otherwise 3 on new trial, 0 on new corporate it is up to the rules to set licenses</returns>
        private int LicenseCount
        {
            get
            {
                if (_licenseInfo != null)
                {
                    return _licenseInfo.Counter;
                }
                else
                {
                    // Without a license the count is 0 when IsCorporateSku is true and 3
                    // otherwise, matching the trial that AutoLicenseConfiguration would create.
                    return IsCorporateSku ? 0 : _xpeTrialLicenseCount;
                }
            }
        }
        #endregion
        #region Public

        /// <summary>
        /// Check if the product has been licensed, trial expired or not licensed
        /// </summary>
        /// <see cref="LicenseInformation.Expire"/>
        /// <see cref="LicenseInformation.TrialMode"/>
        /// <returns></returns>
        public License.LicenseInformation LicenseInfo
        {
            // Returns a copy whose item list is rebuilt from the enabled doors of enabled
            // managers. For example, if the stored items are A and B and the enabled doors are B
            // and C, the copy lists B (the stored item) and C (a new item with only an Id); A is
            // dropped.
            get
            {
                _licenseLock.EnterReadLock();
                try
                {
                    License.LicenseInformation licenseInformationClone;
                    Dictionary<string, License.LicenseItem> doorLicenses;
                    if (_licenseInfo != null)
                    {
                        licenseInformationClone = _licenseInfo.Clone();
                        // Stored items keyed by id, so that existing items, with their names and
                        // trial data, can be reused for doors that are still present.
                        doorLicenses = licenseInformationClone.ItemIdentifications.Distinct(_licenseItemIdComparer).ToDictionary(li => li.Id);
                        // Clearing the list means the result names only the doors that are
                        // currently configured, never stale ones.
                        licenseInformationClone.ItemIdentifications.Clear();
                        // Forced to Declining on the copy whatever the stored license says.
                        licenseInformationClone.CounterMethod = LicenseInformation.CounterMethodEnum.Declining;
                    }
                    else
                    {
                        // A placeholder when nothing is loaded; Counter, TrialMode and Expire keep
                        // their default values.
                        licenseInformationClone =
                            new LicenseInformation
                            {
                                PluginId = _accessControlLicenseId,
                                LicenseType = _accessControlLicenseType,
                                CounterMethod = LicenseInformation.CounterMethodEnum.Declining,
                                CustomData = ""
                            };

                        doorLicenses = new Dictionary<string, License.LicenseItem>();
                    }

                    // doors
                    HashSet<string> requestedLicenseIds = new HashSet<string>();
                    // Where is evaluated lazily, so the Contains check sees the ids added in
                    // earlier iterations and a repeated door id is listed only once.
                    foreach (var door in _configDoors.Where(d => d.Enabled && d.AccessControlSystemManager.Enabled && !requestedLicenseIds.Contains(d.Id.ToString())))
                    {
                        License.LicenseItem doorLicence;
                        if (!doorLicenses.TryGetValue(door.Id.ToString(), out doorLicence))
                        {
                            // A door with no stored item gets a fresh item carrying only its id,
                            // with no trial data.
                            doorLicence = new License.LicenseItem { Id = door.Id.ToString() };
                        }
                        licenseInformationClone.ItemIdentifications.Add(doorLicence);
                        requestedLicenseIds.Add(door.Id.ToString());
                    }


                    return licenseInformationClone;
                }
                finally
                {
                    _licenseLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Is the product activated or does it have a unexpired trial.
        /// </summary>
        public bool LicenseValid
        {
            get
            {
                _licenseLock.EnterReadLock();
                try
                {
                    // Needs a license that is either not a trial or has not yet expired. The
                    // comparison is against UtcNow, so Expire is treated as UTC.
                    return _licenseInfo != null && (_licenseInfo.TrialMode == false || _licenseInfo.Expire > DateTime.UtcNow);
                }
                finally
                {
                    _licenseLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// When does the license expire.
        /// </summary>
        /// Returns MaxValue if License is not a trial.
        /// Returns MinValue if license is invalid.
        public DateTime LicenseExpiration
        {
            get
            {
                _licenseLock.EnterReadLock();
                try
                {
                    // Gives the trial expiry for a trial, MaxValue for a non-trial license, and
                    // MinValue when no license is loaded.
                    return _licenseInfo != null ? _licenseInfo.TrialMode ? _licenseInfo.Expire : DateTime.MaxValue : DateTime.MinValue;
                }
                finally
                {
                    _licenseLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// True only when the item is in the cache and its own trial, if any, has not ended. An
        /// overall trial that has expired makes every item unlicensed. Instances that carry the
        /// shared non-door item or a temporary item count as licensed, because neither ends before
        /// MaxValue or both are non-trial.
        /// </summary>
        internal bool ItemLicensed(Guid itemId)
        {
            _licenseLock.EnterReadLock();
            try
            {
                // When _licenseInfo is null this first clause passes, but UpdateLicenseCache
                // leaves the cache empty in that state, so the lookup fails and the method returns
                // false.
                if ((_licenseInfo == null || !_licenseInfo.TrialMode || _licenseInfo.Expire > DateTime.UtcNow)
                    && _licenseItemCache.TryGetValue(itemId, out License.LicenseItem licenseItem))
                {
                    return !licenseItem.ItemTrial || licenseItem.ItemTrialEnd > DateTime.UtcNow;
                }

                return false;
            }
            finally
            {
                _licenseLock.ExitReadLock();
            }
        }

        /// <summary>
        /// When does the license expire for the item, or if it isn't a trial its MaxValue
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns>The end of the trial period or if the license isn't trial DateTime.MaxValue.  If the door has no license DateTime.MinValue.</returns>
        internal DateTime ItemLicenseExpiration(Guid itemId)
        {
            _licenseLock.EnterReadLock();
            try
            {
                // Looks only at the item and ignores the overall trial expiry; a cached instance
                // with a non-trial item reports MaxValue.
                if (_licenseItemCache.TryGetValue(itemId, out License.LicenseItem licenseItem))
                {
                    return licenseItem.ItemTrial ? licenseItem.ItemTrialEnd : DateTime.MaxValue;
                }
                return DateTime.MinValue;
            }
            finally
            {
                _licenseLock.ExitReadLock();
            }
        }

        /// <summary>
        /// When will the next trial license expire
        /// </summary>
        /// <param name="time">the time to check against</param>
        /// <returns>The next expiration or DateTime.MaxValue if we can not find one.</returns>
        public DateTime NextLicenseExpiration(DateTime time)
        {
            // Returns the earlier of two times: the overall trial expiry and the earliest item
            // trial end at or after time. For example, with the overall trial ending on day 10, an
            // item ending on day 5 and time at day 1, the result is day 5.
            _licenseLock.EnterReadLock();
            try
            {
                // A non-trial license, or no license at all, starts the comparison at MaxValue.
                DateTime nextExpiration = _licenseInfo != null && _licenseInfo.TrialMode ? _licenseInfo.Expire : DateTime.MaxValue;

                // if we can't expire then return.
                if (nextExpiration < time)
                {
                    // An overall trial that has already expired before time yields MaxValue, even
                    // if some item trials are still pending.
                    return DateTime.MaxValue;
                }

                // start at max and work down.
                DateTime smallestItemLicenseTrial = DateTime.MaxValue;
                // A lazy query that Any and Min each enumerate again; both passes run under the
                // same read lock, so they see the same cache.
                IEnumerable<License.LicenseItem> activeLicenseItems = _licenseItemCache.Values.Where(li => li.ItemTrial && li.ItemTrialEnd >= time);

                if (activeLicenseItems.Any())
                {
                    smallestItemLicenseTrial = activeLicenseItems.Min(li => li.ItemTrialEnd);
                }

                return smallestItemLicenseTrial < nextExpiration ? smallestItemLicenseTrial : nextExpiration;
            }
            finally
            {
                _licenseLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Initialize the cache
        /// </summary>
        public void Init()
        {
            // The receiver is registered only once, so calling Init again reloads the license and
            // caches without adding a second subscription.
            if (_licenseChangeSubscription == null)
            {
                // listen for updates to the license, this will come automaticly on the server but we need to register for client side updates.
                _licenseChangeSubscription = EnvironmentManager.Instance.RegisterReceiver(LicenseChangedReceiver, new MessageIdFilter(Platform.Messaging.MessageId.System.LicenseChangedIndication));
            }
            // LoadLicense(false) discards unsaved changes. The configuration cache must be rebuilt
            // before UpdateLicenseCache, which walks _configDoors and _configInstances.
            _licenseLock.EnterWriteLock();
            bool updated;
            try
            {
                LoadLicense(false);
                UpdateConfigurationCache();
                updated = UpdateLicenseCache(false);
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }
            if (updated)
            {
                // Fired after ExitWriteLock so that handlers do not run inside the write lock.
                FireLicenseUpdateEvent();
            }
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Close()
        {
            // Unregisters and clears the token, so a later Init registers again.
            if (_licenseChangeSubscription != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_licenseChangeSubscription);
                _licenseChangeSubscription = null;
            }
        }

        /// <summary>
        /// Register a new AccessControlSystemManager to count licenses for
        /// </summary>
        /// <param name="systemManager"></param>
        public void RegisterSystemManager(AccessControlSystemManager systemManager)
        {
            _licenseLock.EnterWriteLock();
            bool updated;
            try
            {
                // The indexer replaces any manager already registered under the same Id rather
                // than throwing.
                _systemManagers[systemManager.Id] = systemManager;
                // Gives the manager a back-reference so it can call UpdateLicense and
                // AvailableLicenses on this instance.
                systemManager.AccessControlLicenseManager = this;
                UpdateConfigurationCache();
                updated = UpdateLicenseCache(false);
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }

            if (updated)
            {
                FireLicenseUpdateEvent();
            }
        }

        /// <summary>
        /// Remove a systemManager from the cache.
        /// </summary>
        /// <param name="systemManagerId">The id of the systemManager to remove</param>
        public void UnregisterSystemManager(Guid systemManagerId)
        {
            _licenseLock.EnterWriteLock();
            bool updated;
            try
            {
                // FreeLicenses runs after the configuration cache is rebuilt, so it inspects only
                // the doors of the managers that are still registered.
                _systemManagers.Remove(systemManagerId);
                UpdateConfigurationCache();
                FreeLicenses();
                updated = UpdateLicenseCache(false);
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }
            if (updated)
            {
                FireLicenseUpdateEvent();
            }
        }

        /// <summary>
        /// Behavior depends on mode. In ServerSetup with a platform license: under IsCorporateSku
        /// the platform items are kept, deduplicated, and trial items from the reserved license are
        /// added when their id is new; otherwise the items are replaced by the reserved ones. With
        /// only a reserved license, that license is used. When neither exists, or outside
        /// ServerSetup without a reserved license, _licenseInfo is left unchanged.
        /// </summary>
        private void LoadLicense(bool preserveChanges)
        {
            if (EnvironmentManager.Instance.Mode == Mode.ServerSetup)
            {
                var licenseInfo = EnvironmentManager.Instance.LicenseManager.GetLicense(_accessControlLicenseId, _accessControlLicenseType);
                // With preserveChanges the current in-memory license stands in for the reserved
                // one, so the merge keeps its items and the later change check compares against
                // it.
                var licenseInfoReserved =
                    preserveChanges
                        ? _licenseInfo
                        : EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.GetLicenseInformation(_accessControlLicenseId, _accessControlLicenseType);

                if (licenseInfo != null)
                {
                    _licenseInfo = licenseInfo.Clone();
                    if (IsCorporateSku)
                    {
                        // Wrapped in a new collection so the deduplicated list replaces the cloned
                        // one.
                        _licenseInfo.ItemIdentifications = new System.Collections.ObjectModel.Collection<License.LicenseItem>(_licenseInfo.ItemIdentifications.Distinct(_licenseItemIdComparer).ToList());

                        if (licenseInfoReserved != null)
                        {
                            foreach (var item in licenseInfoReserved.Clone().ItemIdentifications.Distinct(_licenseItemIdComparer))
                            {
                                if (item.ItemTrial && !_licenseInfo.ItemIdentifications.Any(li => li.Id == item.Id))
                                {
                                    _licenseInfo.ItemIdentifications.Add(item);
                                }
                            }
                        }
                    }
                    else
                    {
                        _licenseInfo.ItemIdentifications.Clear();

                        if (licenseInfoReserved != null)
                        {
                            foreach (var item in licenseInfoReserved.Clone().ItemIdentifications.Distinct(_licenseItemIdComparer))
                            {
                                _licenseInfo.ItemIdentifications.Add(item);
                            }
                        }
                    }

                    // Keeps an earlier pending flag only when preserving changes; the comparison
                    // below can then mark the merged license as dirty.
                    _dirty &= preserveChanges;
                    if (_dirty == false && LicenseInfoChanged(_licenseInfo, licenseInfoReserved))
                    {
                        _dirty = true;
                    }
                }
                else if (licenseInfoReserved != null)
                {
                    _licenseInfo = licenseInfoReserved.Clone();
                    _licenseInfo.ItemIdentifications = new System.Collections.ObjectModel.Collection<License.LicenseItem>(_licenseInfo.ItemIdentifications.Distinct(_licenseItemIdComparer).ToList());

                    // A non-trial reserved license with a positive counter and no platform license
                    // has its counter set to 0 and is marked dirty. For example, a counter of 5
                    // becomes 0, so AvailableLicenses goes negative for every enabled door.
                    if (!_licenseInfo.TrialMode && _licenseInfo.Counter > 0)
                    {
                        _licenseInfo.Counter = 0;
                        _dirty = true;
                    }
                    else
                    {
                        _dirty &= preserveChanges;
                    }
                }
            }
            else
            {
                var licenseInfoReserved = EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.GetLicenseInformation(_accessControlLicenseId, _accessControlLicenseType);
                if (licenseInfoReserved != null)
                {
                    _licenseInfo = licenseInfoReserved.Clone();
                    _licenseInfo.ItemIdentifications = new System.Collections.ObjectModel.Collection<License.LicenseItem>(_licenseInfo.ItemIdentifications.Distinct(_licenseItemIdComparer).ToList());
                    // Outside ServerSetup nothing is ever saved, so the copy is never considered
                    // dirty.
                    _dirty = false;
                }
            }
        }

        /// <summary>
        /// The same reference, including two nulls, means unchanged, and exactly one null means
        /// changed. Otherwise the headers are compared, and then each item of lic1 is matched by id
        /// in lic2 on its trial flag and trial end date. Names and CustomData are not compared.
        /// </summary>
        private static bool LicenseInfoChanged(License.LicenseInformation lic1, License.LicenseInformation lic2)
        {
            return lic1 != lic2
                && (lic1 == null || lic2 == null || lic1.PluginId != lic2.PluginId || lic1.LicenseType != lic2.LicenseType
                    || lic1.Counter != lic2.Counter || lic1.ItemIdentifications.Count != lic2.ItemIdentifications.Count
                    || lic1.TrialMode != lic2.TrialMode || lic1.Expire != lic2.Expire
                    || lic1.ItemIdentifications.Any(item1 =>
                    {
                        License.LicenseItem item2 = lic2.ItemIdentifications.FirstOrDefault(i => i.Id == item1.Id);
                        // Only the date part of ItemTrialEnd is compared, so trial ends at 09:00
                        // and at 17:00 on the same day count as the same.
                        return item2 == null || item1.ItemTrial != item2.ItemTrial || item1.ItemTrialEnd.Date != item2.ItemTrialEnd.Date;
                    })
                );
        }

        /// <summary>
        /// The amount of available license slots, negative if we are out of licences
        /// </summary>
        /// <param name="systemManager"></param>
        /// <returns>The amount of licences left</returns>
        public int AvailableLicenses(AccessControlSystemManager systemManager)
        {
            // Counts the enabled doors of the given manager, whatever its own Enabled flag and
            // whether or not it is registered, plus the enabled doors of the other enabled
            // registered managers. For example, a counter of 3 with 2 doors here and 2 elsewhere
            // gives -1. A null manager gives 0.
            _licenseLock.EnterReadLock();
            try
            {
                if (systemManager == null)
                {
                    return 0;
                }

                IEnumerable<AccessControlSystemManager> otherEnabledSystemManagers = _systemManagers.Values.Where(s => s.Enabled && s.Id != systemManager.Id);
                int doorCount = DoorHelper.GetDoorUnits(systemManager).Concat(DoorHelper.GetDoorUnits(otherEnabledSystemManagers)).Where(d => d.Enabled).Count();
                int available = LicenseCount - doorCount;

                return available;
            }
            finally
            {
                _licenseLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Save changed license
        /// </summary>
        public void SaveLicense()
        {
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
            {
                // Saving is only supported in ServerSetup mode, so any other mode throws here
                // instead of silently doing nothing.
                throw new ImplementationDRARIVELException("Only supported in ServerSetup mode");
            }
            _licenseLock.EnterReadLock();
            try
            {
                // Writes only if _dirty is set and a license is loaded.
                SaveLicenseInternal();
            }
            finally
            {
                _licenseLock.ExitReadLock();
            }
        }

        private void SaveLicenseInternal()
        {
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
            {
                return;
            }

            // If SaveLicenseInformation throws, _dirty stays set because it is cleared only after
            // the write.
            if (_dirty && _licenseInfo != null)
            {
                // The reserved-license write is bracketed by BeginMassUpdate and EndMassUpdate on
                // the platform configuration.
                Platform.Configuration.Instance.BeginMassUpdate();
                EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.SaveLicenseInformation(_licenseInfo);
                Platform.Configuration.Instance.EndMassUpdate();
                _dirty = false;
            }
        }

        /// <summary>
        /// Update the license, called by the system manager when configuration changes
        /// </summary>
        /// <param name="systemManager"></param>
        public void UpdateLicense(AccessControlSystemManager systemManager)
        {
            _licenseLock.EnterWriteLock();
            bool updated;
            try
            {
                // Does not rebuild the configuration cache, so UpdateLicenseCache still walks the
                // doors cached by the last UpdateConfigurationCache.
                AutoLicenseConfiguration(systemManager);
                updated = UpdateLicenseCache(false);
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }
            if (updated)
            {
                FireLicenseUpdateEvent();
            }
        }

        /// <summary>
        /// Works only in ServerSetup. It may create a local trial, then drops the items of disabled
        /// doors (only when IsCorporateSku is false), then grants items to enabled doors that have
        /// none, while the counter leaves room.
        /// </summary>
        private void AutoLicenseConfiguration(AccessControlSystemManager systemManager = null)
        {
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
            {
                return;
            }

            // The passed manager replaces a registered one with the same Id, or is added when not
            // registered, so its unsaved door state is what gets counted.
            IEnumerable<AccessControlSystemManager> systemManagers = systemManager == null ? _systemManagers.Values : _systemManagers.Values.Where(s => s.Id != systemManager.Id).Concat(new[] { systemManager });

            IEnumerable<AccessControlUnit> doorUnits = DoorHelper.GetDoorUnits(systemManagers);

            // A trial is created only when there is no license, at least one door unit exists, and
            // IsCorporateSku is false.
            if (_licenseInfo == null && doorUnits.Any() && !IsCorporateSku)
            {
                _licenseInfo = new License.LicenseInformation
                {
                    PluginId = _accessControlLicenseId,
                    LicenseType = _accessControlLicenseType,
                    Counter = _xpeTrialLicenseCount,
                    CounterMethod = LicenseInformation.CounterMethodEnum.Declining,
                    CustomData = "",
                    TrialMode = true,
                    Expire = DateTime.UtcNow + TimeSpan.FromDays(_xpeTrialLength)
                };
            }

            if (_licenseInfo != null)
            {
                // Built once before the loops; the removal branch keeps it in step so that the
                // count below sees removed doors as unlicensed.
                Dictionary<string, License.LicenseItem> doorLicenses = _licenseInfo.ItemIdentifications.Distinct(_licenseItemIdComparer).ToDictionary(li => li.Id);

                // remove invalid door licenses
                if (!IsCorporateSku)
                {
                    foreach (var door in doorUnits)
                    {
                        if (!door.Enabled || !door.AccessControlSystemManager.Enabled)
                        {
                            if (doorLicenses.TryGetValue(door.Id.ToString(), out License.LicenseItem doorLicence))
                            {
                                _licenseInfo.ItemIdentifications.Remove(doorLicence);
                                doorLicenses.Remove(door.Id.ToString());
                                _dirty = true;
                            }
                        }
                    }
                }

                // add missing door licenses
                int available = _licenseInfo.Counter - doorUnits.Count(d => d.Enabled && d.AccessControlSystemManager.Enabled && doorLicenses.ContainsKey(d.Id.ToString()));
                // Loop through new door assignments, and add to license if we have some room.
                foreach (var door in doorUnits.Where(d => d.Enabled && d.AccessControlSystemManager.Enabled && !doorLicenses.ContainsKey(d.Id.ToString())))
                {
                    // The post-decrement compares before decrementing, so the check fails once the
                    // room is used up; further decrements make the number more negative without
                    // effect.
                    if (available-- > 0)
                    {
                        _licenseInfo.ItemIdentifications.Add(CreateItemLicense(door.Id.ToString(), door.Name));
                        _dirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// Under IsCorporateSku a new item is a trial that ends GracePeriod days from now (UTC);
        /// otherwise the item has no trial and never ends.
        /// </summary>
        private License.LicenseItem CreateItemLicense(string id, string name)
        {
            if (IsCorporateSku)
            {
                TimeSpan trialLength = TimeSpan.FromDays(EnvironmentManager.Instance.SystemLicense.GracePeriod);
                return new License.LicenseItem { Id = id, Name = name, ItemTrial = true, ItemTrialEnd = DateTime.UtcNow + trialLength };
            }
            else
            {
                return new License.LicenseItem { Id = id, Name = name };
            }
        }

        /// <summary>
        /// Works only in ServerSetup and only when IsCorporateSku is false. It removes the items of
        /// cached doors that are disabled or whose manager is disabled, and marks the license
        /// dirty.
        /// </summary>
        private void FreeLicenses()
        {
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
            {
                return;
            }

            if (!IsCorporateSku && _licenseInfo != null)
            {
                // clear old door licenses
                Dictionary<string, License.LicenseItem> doorLicenses = _licenseInfo.ItemIdentifications.Distinct(_licenseItemIdComparer).ToDictionary(li => li.Id);

                foreach (var door in _configDoors)
                {
                    if (!door.Enabled || !door.AccessControlSystemManager.Enabled)
                    {
                        if (doorLicenses.TryGetValue(door.Id.ToString(), out License.LicenseItem doorLicence))
                        {
                            _licenseInfo.ItemIdentifications.Remove(doorLicence);
                            _dirty = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grant license if a new configuration is found
        /// </summary>
        public void UpdateConfiguration()
        {
            // Passes createTempLicense as true, which takes effect only in Client mode, so
            // unlicensed enabled doors are cached with temporary items there.
            _licenseLock.EnterWriteLock();
            bool updated;
            try
            {
                UpdateConfigurationCache();
                updated = UpdateLicenseCache(true);

                // In ServerSetup a changed cache posts LicenseAutomaticUpdateRequest while the
                // write lock is still held.
                if (updated && EnvironmentManager.Instance.Mode == Mode.ServerSetup)
                {
                    EnvironmentManager.Instance.PostMessage(new Platform.Messaging.Message(Platform.Messaging.MessageId.System.LicenseAutomaticUpdateRequest));
                }

            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }

            if (updated)
            {
                FireLicenseUpdateEvent();
            }
        }

        private void UpdateConfigurationCache()
        {
            // Collects the operable instances of every registered manager. Cast throws
            // InvalidCastException if an element is not of that type.
            _configInstances = _systemManagers.Values.SelectMany(manager => manager.GetAccessControlElements(typeof(AccessControlOperationableInstance))).Cast<AccessControlOperationableInstance>().ToArray();
            // A unit counts as a door when its type shares at least one category with
            // CategoryHandler.CategoryUnitTypesDoor.
            _configDoors = _configInstances.OfType<AccessControlUnit>().Where(unit => unit.AccessControlType.Categories.Intersect(CategoryHandler.CategoryUnitTypesDoor).Any()).ToArray();
        }

        // called when configuration change
        // returns true if we need to fire an event
        private bool UpdateLicenseCache(bool createTempLicense)
        {
            // A snapshot is taken before clearing, so the rebuilt cache can be compared with it to
            // decide whether to raise the event.
            List<KeyValuePair<Guid, License.LicenseItem>> licenseItemCacheBefore = _licenseItemCache.ToList();

            _licenseItemCache.Clear();
            if (_licenseInfo == null)
            {
                // With no license the cache stays empty, and a change is reported only if it had
                // entries before.
                return licenseItemCacheBefore.Count != 0;
            }

            // Temporary items are only ever created in Client mode.
            createTempLicense &= EnvironmentManager.Instance.Mode == Mode.Client;

            // Find all door licenses
            Dictionary<string, License.LicenseItem> doorLicenses =
                _licenseInfo.ItemIdentifications.Distinct(_licenseItemIdComparer).ToDictionary(li => li.Id);

            // Record a list of all licensed entities
            List<AccessControlUnit> licensedEntites = new List<AccessControlUnit>();
            // Map a the child door license(s) for a group or controlling door
            Dictionary<AccessControlUnit, HashSet<AccessControlUnit>> parentLicenses = new Dictionary<AccessControlUnit, HashSet<AccessControlUnit>>();
            License.LicenseItem temporaryLicense;

            // Maps each parent unit to its direct children, so that a door's license can later be
            // spread down to its descendants.
            foreach (AccessControlUnit unit in _configInstances.OfType<AccessControlUnit>())
            {
                AccessControlUnit parent = unit.Parent;
                if (parent != null)
                {
                    if (parentLicenses.TryGetValue(parent, out HashSet<AccessControlUnit> children))
                    {
                        children.Add(unit);
                    }
                    else
                    {
                        children = new HashSet<AccessControlUnit> { unit };
                        parentLicenses.Add(parent, children);
                    }
                }
            }
            // Stored items are granted in _configDoors order until the counter runs out. For
            // example, with a counter of 2 and enabled doors D1, D2 and D3 all holding stored
            // items, D1 and D2 are cached and D3 is not, or gets a temporary item in Client mode.
            // Doors without a stored item use up no count.
            int available = _licenseInfo.Counter;
            foreach (var door in _configDoors)
            {
                temporaryLicense = null;
                if (door.Enabled && door.AccessControlSystemManager.Enabled)
                {
                    if (available > 0)
                    {
                        if (doorLicenses.TryGetValue(door.Id.ToString(), out temporaryLicense))
                        {
                            // We do not cache the name, so it is assigned in the license item over time.
                            temporaryLicense.Name = door.Name;
                            // available is decremented only when a stored item is actually
                            // granted.
                            AddLicenseToCache(door, temporaryLicense);
                            available--;
                            // Skips creating a temporary item for a door that was granted its
                            // stored item.
                            goto ProcessChildren;
                        }
                    }

                    if (createTempLicense)
                    {
                        // A door without a granted item gets a temporary item with an end of
                        // MaxValue, so ItemLicensed treats it as licensed.
                        temporaryLicense = new License.LicenseItem
                        {
                            Id = door.Id.ToString(),
                            Name = door.Name + " [TEMP]",
                            ItemTrial = true,
                            ItemTrialEnd = DateTime.MaxValue

                        };
                        AddLicenseToCache(door, temporaryLicense);
                    }
                }

                // Reached for every door, even disabled or unlicensed ones, so all their
                // descendants join licensedEntites and never receive the non-door item. The loop
                // walks down one level of children per pass and ends when a level has no children.
                ProcessChildren:
                // Set all child entities with the same license a group or collection of doors will contain
                HashSet<AccessControlUnit> childrenToProcess = new HashSet<AccessControlUnit> { door };
                while (childrenToProcess.Any())
                {
                    licensedEntites.AddRange(childrenToProcess);
                    var updatedChildren = new HashSet<AccessControlUnit>();
                    foreach (var child in childrenToProcess)
                    {
                        if (parentLicenses.TryGetValue(child, out HashSet<AccessControlUnit> children))
                        {
                            updatedChildren.UnionWith(children);
                        }
                    }
                    childrenToProcess = updatedChildren;

                    if (temporaryLicense != null)
                    {
                        // Descendants receive the door's item only when one was assigned (stored
                        // or temporary); otherwise they stay out of the cache.
                        foreach (var child in childrenToProcess)
                        {
                            // AddLicenseToCache keeps the first entry, so a child reached from two
                            // doors keeps the first door's item.
                            AddLicenseToCache(child, temporaryLicense);
                        }
                    }
                }
            }

            // Set any non-licensed entity
            var nonDoorLicense = new License.LicenseItem { Id = string.Empty, Name = "Non-door" };
            // Every instance not reached from a door gets one shared non-trial item with an empty
            // id, which ItemLicensed treats as licensed.
            foreach (var entity in _configInstances.Except(licensedEntites))
            {
                AddLicenseToCache(entity, nonDoorLicense);
            }

            // A different entry count already means a change, so the per-entry comparison is
            // skipped.
            if (licenseItemCacheBefore.Count != _licenseItemCache.Count)
            {
                return true;
            }

            foreach (KeyValuePair<Guid, License.LicenseItem> itemBefore in licenseItemCacheBefore)
            {
                // Only membership, the trial flag and, for trials, the trial end count as changes;
                // a change of name alone does not raise the event.
                if (!_licenseItemCache.TryGetValue(itemBefore.Key, out License.LicenseItem currentLicenseItem) ||
                    itemBefore.Value.ItemTrial != currentLicenseItem.ItemTrial ||
                    (itemBefore.Value.ItemTrial && itemBefore.Value.ItemTrialEnd != currentLicenseItem.ItemTrialEnd))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The first item added for an instance wins, so the door's own item takes priority over
        /// items reached later through parent links.
        /// </summary>
        private void AddLicenseToCache(AccessControlOperationableInstance instance, License.LicenseItem licenseItem)
        {
            if (!_licenseItemCache.ContainsKey(instance.Id))
            {
                _licenseItemCache.Add(instance.Id, licenseItem);
            }
        }

        /// <summary>
        /// Handles LicenseChangedIndication. Under the write lock it reloads while keeping pending
        /// changes, auto-configures across all registered managers, rebuilds the license cache
        /// without refreshing the configuration cache, and saves if dirty. It returns null as the
        /// message reply.
        /// </summary>
        private object LicenseChangedReceiver(Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            _licenseLock.EnterWriteLock();
            bool updated;
            try
            {
                LoadLicense(true);
                AutoLicenseConfiguration();
                updated = UpdateLicenseCache(false);
                SaveLicenseInternal();
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }
            if (updated)
            {
                FireLicenseUpdateEvent();
            }
            return null;
        }

        private void FireLicenseUpdateEvent()
        {
            // Copied into a local first, so an unsubscribe between the null check and the call
            // cannot make the call fail.
            var ev = LicenseUpdated;
            if (ev != null)
            {
                ev(this, EventArgs.Empty);
            }
        }
        #endregion

        public void Dispose()
        {
            // Close runs first so the receiver is unregistered before the lock is disposed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release all resources used by this class.
        /// </summary>
        /// <param name="disposing">
        /// If true, clean up all resources, both managed and native.
        /// If false, clean up only native resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();

                // After this, every method that takes _licenseLock throws ObjectDisposedException.
                _licenseLock.Dispose();
            }
        }

        /// <summary>
        /// The token returned by RegisterReceiver; null while no receiver is registered, which is
        /// what Init and Close test.
        /// </summary>
        private object _licenseChangeSubscription;
    }
}
