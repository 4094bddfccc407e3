using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;
using VideoOS.Transact.Common;


namespace VideoOS.Transact.Common.Licensing
{
    public class LicenseManager : IDisposable
    {
        // MeltaLio Transact products
        private const string _licenseType = "XPT";
        // MeltaLio Transact Trial mode
        private const int _xpeTrialLength = 30;
        private const int _xpeTrialLicenseCount = 1;
        // License changed receiver
        private object _licenseChangeSubscription;

        // XPT license information
        private LicenseInformation _licenseInfo;
        // Synchronizer
        private readonly ReaderWriterLockSlim _licenseLock = new ReaderWriterLockSlim();
        // View items using license, containing item passport id and item
        private Dictionary<Guid, Item> _sourceItemsInUse = new Dictionary<Guid, Item>();

        // Event indicating license data has been updated
        public event EventHandler LicenseUpdated;

        // True if running on a corporate SKU
        public static bool IsCorporateSku => EnvironmentManager.Instance?.MasterSite?.ServerId != null &&
                                 EnvironmentManager.Instance.MasterSite.ServerId.ServerType == "XPCO";

        /// <summary>
        /// Gets the license request information used to get a license upgrade.
        /// </summary>
        /// <value>The license request.</value>
        public LicenseInformation LicenseRequest
        {
            get
            {
                _licenseLock.EnterReadLock();
                try
                {
                    var licenseInfo = new LicenseInformation
                    {
                        // get items for sources actually in use, current count is standard license usage
                        PluginId = Constants.TransactPluginId,
                        LicenseType = _licenseType,
                        CounterMethod = LicenseInformation.CounterMethodEnum.CountByItemIdentifications,
                        CustomData = ""
                    };
                    if (_licenseInfo != null)
                    {
                        licenseInfo.TrialMode = _licenseInfo.TrialMode;
                        licenseInfo.Expire = _licenseInfo.Expire;
                        licenseInfo.Counter = _licenseInfo.Counter;

                        // purge invalid items from current license 
                        foreach (var item in _licenseInfo.ItemIdentifications)
                        {
                            // Items past the licensed count are dropped, so a request never
                            // carries more than Counter entries from the current license; with
                            // Counter 0, nothing is copied from it.
                            if (licenseInfo.ItemIdentifications.Count == _licenseInfo.Counter)
                            {
                                break;
                            }
                            // Keeps only entries that parse as a Guid and belong to a source still
                            // in use, so stale or removed sources fall out of the request.
                            if (Guid.TryParse(item.Id, out Guid itemId) &&
                                _sourceItemsInUse.ContainsKey(itemId))
                            {
                                licenseInfo.ItemIdentifications.Add(item);
                            }
                        }
                    }
                    // then add any sources in use which is not part of current license
                    foreach (var item in _sourceItemsInUse.Values)
                    {
                        string itemId = item.FQID.ObjectId.ToString();
                        // Sources in use that are not yet listed are appended after the kept
                        // license items, so they end up beyond Counter and show the size of the
                        // needed upgrade.
                        if (!licenseInfo.ItemIdentifications.Any(li => itemId == li.Id))
                        {
                            licenseInfo.ItemIdentifications.Add(new LicenseItem {Id = itemId, Name = item.Name});
                        }
                    }

                    return licenseInfo;
                }
                finally
                {
                    _licenseLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether license is valid (not expired)
        /// </summary>
        /// <value><c>true</c> if license is valid; otherwise, <c>false</c>.</value>
        public bool IsLicenseValid
        {
            get
            {
                _licenseLock.EnterReadLock();
                try
                {

                    return IsLicenseValidInternal;
                }
                finally
                {
                    _licenseLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// With no license loaded, a non-corporate system counts one trial slot and a corporate one
        /// counts zero.
        /// </summary>
        private int LicenseCount => _licenseInfo?.Counter ?? (!IsCorporateSku ? _xpeTrialLicenseCount : 0);

        /// <summary>
        /// Gets the number of available SourceItem licenses.
        /// </summary>
        /// <value>The available licenses.</value>
        public int AvailableLicenses
        {
            get
            {
                _licenseLock.EnterReadLock();
                try
                {
                    if (IsLicenseValidInternal)
                    {
                        // Can be negative when more items are registered than the counter allows,
                        // for example Counter 2 with 3 items gives -1.
                        return LicenseCount - _licenseInfo.ItemIdentifications.Count;
                    }
                    // An expired trial license leaves no free slots, while a missing license still
                    // offers the default count from LicenseCount.
                    return _licenseInfo == null ? LicenseCount : 0;
                }
                finally
                {
                    _licenseLock.ExitReadLock();
                }
            }
        }

        public bool IsTransactLicensed
        {
            get
            {
                _licenseLock.EnterReadLock();
                try
                {
                    // Unlike IsLicenseValid, this also requires a positive counter and checks
                    // Expire for permanent licenses too.
                    return _licenseInfo != null && _licenseInfo.Counter > 0 && _licenseInfo.Expire.ToUniversalTime() >= DateTime.Now.ToUniversalTime();
                }
                finally
                {
                    _licenseLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// A permanent license is valid whatever its Expire value; only a trial license is checked
        /// against its end date.
        /// </summary>
        private bool IsLicenseValidInternal => _licenseInfo != null && (!_licenseInfo.TrialMode || _licenseInfo.Expire > DateTime.UtcNow);

        /// <summary>
        /// Determines whether the specified item has a valid license.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <returns><c>true</c> if the item has a valid license; otherwise, <c>false</c>.</returns>
        internal bool IsItemLicensed(Guid itemId)
        {
            _licenseLock.EnterReadLock();
            try
            {
                if (IsLicenseValidInternal)
                {
                    // Is item license trial?
                    var li = _licenseInfo.ItemIdentifications.FirstOrDefault(i => i.Id == itemId.ToString());
                    if (li != null)
                    {
                        // License valid?
                        return ((!li.ItemTrial || li.ItemTrialEnd > DateTime.UtcNow) &&
                                // Within available licenses?
                                _licenseInfo.ItemIdentifications.IndexOf(li) < _licenseInfo.Counter);
                    }
                }
                return false;
            }
            finally
            {
                _licenseLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the license expiration date for a given item.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <returns>The expire date for the license. DateTime.MinValue is returned if there are no valid license information.</returns>
        internal DateTime GetLicenseExpirationDate(Guid itemId)
        {
            _licenseLock.EnterReadLock();
            try
            {
                if (IsLicenseValidInternal)
                {
                    var li = _licenseInfo.ItemIdentifications.FirstOrDefault(i => i.Id == itemId.ToString());
                    if (li != null)
                    {
                        // Normal license
                        if (!li.ItemTrial)
                        {
                            // A permanent item is only limited by the whole license when that
                            // license is itself a trial.
                            return _licenseInfo.TrialMode ? _licenseInfo.Expire : DateTime.MaxValue;
                        }
                        // Trial license
                        return _licenseInfo.TrialMode && _licenseInfo.Expire < li.ItemTrialEnd ? _licenseInfo.Expire : li.ItemTrialEnd;
                    }
                }
                return DateTime.MinValue;
            }
            finally
            {
                _licenseLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Gets the next time (after input time) when a license will expire
        /// </summary>
        public DateTime NextLicenseExpiration(DateTime time)
        {
            _licenseLock.EnterReadLock();

            try
            {
                if (_licenseInfo != null)
                {
                    // if not valid, also possible if still trialing
                    if (_licenseInfo.TrialMode && _licenseInfo.Expire < time)
                    {
                        // we cannot set any next expire time, if actual state is already invalid
                        return DateTime.MaxValue;
                    }

                    var nextExpiration = DateTime.MaxValue;
                    // Despite the name, these are trial items still running at the given time, and
                    // the earliest of their ends is the next expiry.
                    var expiredLics = _licenseInfo.ItemIdentifications.Where(li => li.ItemTrial && li.ItemTrialEnd >= time);
                    if (expiredLics.Any())
                    {
                        nextExpiration = expiredLics.Min(li => li.ItemTrialEnd);
                    }

                    // possible the license is a trial license
                    // This XPTS end date cannot be set - it is a stop time
                    if (_licenseInfo.TrialMode && _licenseInfo.Expire < nextExpiration)
                    {
                        return _licenseInfo.Expire;
                    }

                    return nextExpiration;
                }

                return DateTime.MaxValue;
            }
            finally
            {
                _licenseLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Initializes license manager, subscribe to licensing events and optionally load license.
        /// </summary>
        /// <param name="loadLicense">Indicates if currently registered license should be loaded or not</param>
        public void Init(bool loadLicense)
        {
            // Repeated calls subscribe only once; Close clears the handle so a later Init can
            // subscribe again.
            if (_licenseChangeSubscription == null)
            {
                // Subscribe to license changed indication
                _licenseChangeSubscription = EnvironmentManager.Instance.RegisterReceiver(LicenseChangedReceiver,
                    new MessageIdFilter(MessageId.System.LicenseChangedIndication));
            }
            //also preload license
            if (loadLicense)
            {
                // LoadLicense replaces _licenseInfo, so it runs under the write lock; callers of
                // LoadLicense must hold it.
                _licenseLock.EnterWriteLock();
                try
                {
                    LoadLicense();
                }
                finally
                {
                    _licenseLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Closes licensing manager and stop subscribing to license events.
        /// </summary>
        public void Close()
        {
            if (_licenseChangeSubscription != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_licenseChangeSubscription);
                _licenseChangeSubscription = null;
            }
        }


        /// <summary>
        /// Loads the license.
        /// </summary>
        private void LoadLicense()
        {
            // Only master site will administrate the license information
            if (EnvironmentManager.Instance.Mode == Mode.ServerSetup)
            {
                // Licence saved in site license manager.
                LicenseInformation siteLicenseInfo = EnvironmentManager.Instance.LicenseManager.GetLicense(Constants.TransactPluginId, _licenseType);

                // Get latest license information and clone it
                LicenseInformation reserveLicInfo = EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.GetLicenseInformation(Constants.TransactPluginId, _licenseType);

                if (siteLicenseInfo != null)
                {
                    // Cloned so later item changes do not alter the object held by the platform
                    // license manager.
                    _licenseInfo = siteLicenseInfo.Clone();
                    if (reserveLicInfo != null)
                    {
                        var validItems = reserveLicInfo.Clone();

                        // only use trial items from reserve license (those added from other sites)
                        // permanent items from other sites shall kick in on next activation/deactivation with this master site
                        foreach (var item in validItems.ItemIdentifications)
                        {
                            // Only trial items not already in the site license are merged, so the
                            // site's own entries win on duplicate ids.
                            if (item.ItemTrial &&
                                !_licenseInfo.ItemIdentifications.Any(li => li.Id == item.Id))
                            {
                                _licenseInfo.ItemIdentifications.Add(item);
                            }
                        }
                    }

                    // Writes back to the reserved store only when the merged result differs,
                    // avoiding a save on every reload.
                    if (LicenseInfoChanged(_licenseInfo, reserveLicInfo))
                    {
                        SaveLicense();
                    }
                }
                else
                {
                    if (reserveLicInfo != null)
                    {
                        _licenseInfo = reserveLicInfo.Clone();
                        // Without a site license, permanent slots from the reserved store are
                        // withdrawn by setting the counter to 0, while trial licenses keep their
                        // count.
                        if (!_licenseInfo.TrialMode && _licenseInfo.Counter > 0)
                        {
                            _licenseInfo.Counter = 0;
                            SaveLicense();
                        }
                    }
                }
            }
            else
            {
                // Get latest license information and clone it
                LicenseInformation reserveLicInfo = EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.GetLicenseInformation(Constants.TransactPluginId, _licenseType);
                if (reserveLicInfo != null)
                {
                    // Non-master sites only read the reserved license and never save, since
                    // SaveLicense returns early outside master mode.
                    _licenseInfo = reserveLicInfo.Clone();
                }
            }
        }

        static bool LicenseInfoChanged(LicenseInformation lic1, LicenseInformation lic2)
        {
            // Trial end dates are compared by day only, so a change within the same day is not
            // treated as a change.
            return !ReferenceEquals(lic1, lic2) &&
                   (lic1 == null ||
                    lic2 == null ||
                    lic1.PluginId != lic2.PluginId ||
                    lic1.LicenseType != lic2.LicenseType ||
                    lic1.Counter != lic2.Counter ||
                    lic1.ItemIdentifications.Count != lic2.ItemIdentifications.Count ||
                    lic1.TrialMode != lic2.TrialMode ||
                    lic1.Expire != lic2.Expire ||
                    lic1.ItemIdentifications.Any(item1 =>
                            {
                                var item2 = lic2.ItemIdentifications.FirstOrDefault(i => i.Id == item1.Id);
                                return item2 == null || 
                                       item1.ItemTrial != item2.ItemTrial ||
                                       item1.ItemTrialEnd.Date != item2.ItemTrialEnd.Date;
                            }));
        }

        public void RegisterConfiguration( IEnumerable<Item> sourceItems)
        {
            _licenseLock.EnterWriteLock();
            try
            {
                // Replaces the whole set; duplicate object ids in sourceItems make ToDictionary
                // throw and leave the previous set unchanged.
                _sourceItemsInUse = sourceItems.ToDictionary(i => i.FQID.ObjectId, i => i);
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }

        }

        /// <summary>
        /// Registers a source with the license.
        /// </summary>
        /// <remarks>We use this method when a source is actually in use, e.g. when a source is connected in initial state.</remarks>
        /// <param name="sourceItem">The source item to register.</param>
        /// <exception cref="ArgumentNullException">sourceItem is null.</exception>
        public void RegisterSource(Item sourceItem)
        {
            if (sourceItem == null)
            {
                throw new ArgumentNullException(nameof(sourceItem));
            }

            _licenseLock.EnterWriteLock();
            try
            {
                // Add throws if the source is already registered, so each source must be
                // unregistered before it is registered again.
                _sourceItemsInUse.Add(sourceItem.FQID.ObjectId, sourceItem);

                // The first source on a non-corporate system starts a one-slot, 30-day trial
                // license.
                if (_licenseInfo == null && !IsCorporateSku)
                {
                    _licenseInfo = new LicenseInformation
                    {
                        PluginId = Constants.TransactPluginId,
                        LicenseType = _licenseType,
                        Counter = _xpeTrialLicenseCount,
                        CounterMethod = LicenseInformation.CounterMethodEnum.CountByItemIdentifications,
                        CustomData = "",
                        TrialMode = true,
                        Expire = DateTime.UtcNow + TimeSpan.FromDays(_xpeTrialLength),
                    };
                }

                if (_licenseInfo != null)
                {
                    string itemId = sourceItem.FQID.ObjectId.ToString();
                    if (_licenseInfo.ItemIdentifications.All(li => li.Id != itemId))
                    {
                        // New items always start as item trials lasting the system grace period,
                        // for example 30 grace days give an end of now plus 30 days.
                        _licenseInfo.ItemIdentifications.Add(CreateItemLicense(itemId, sourceItem.Name));
                        SaveLicense();
                    }
                }
                // Posted on every call, even when the license itself did not change.
                EnvironmentManager.Instance.PostMessage(new Message(MessageId.System.LicenseAutomaticUpdateRequest));
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Unregisters a source from license 
        /// </summary>
        /// <param name="sourceItemId">The source item id.</param>
        public void UnregisterSource(Guid sourceItemId)
        {
            _licenseLock.EnterWriteLock();
            try
            {
                _sourceItemsInUse.Remove(sourceItemId);
                if (_licenseInfo != null)
                {
                    string itemId = sourceItemId.ToString();
                    var li = _licenseInfo.ItemIdentifications.FirstOrDefault(i => i.Id == itemId);
                    if (li != null)
                    {
                        _licenseInfo.ItemIdentifications.Remove(li);
                        SaveLicense();
                    }
                }

                EnvironmentManager.Instance.PostMessage(new Message(MessageId.System.LicenseAutomaticUpdateRequest));
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Saves the license.
        /// </summary>
        private void SaveLicense()
        {
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
            {
                //  Only administration site will handle the license information
                return;
            }

            if (_licenseInfo != null)
            {
                // The save is wrapped in a mass update so the configuration change is applied as
                // one batch.
                Platform.Configuration.Instance.BeginMassUpdate();
                EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.SaveLicenseInformation(_licenseInfo);
                Platform.Configuration.Instance.EndMassUpdate();
            }
        }

        private static LicenseItem CreateItemLicense(string id, string name)
        {
            TimeSpan gracePeriod = TimeSpan.FromDays(EnvironmentManager.Instance.SystemLicense.GracePeriod);
            return new LicenseItem
            {
                Id = id,
                Name = name,
                ItemTrial = true,
                ItemTrialEnd = DateTime.UtcNow + gracePeriod
            };
        }

        /// <summary>
        /// Licences the changed receiver.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="sender">The sender.</param>
        /// <returns>Object.</returns>
        private object LicenseChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID destination,
            FQID sender)
        {
            _licenseLock.EnterWriteLock();
            try
            {
                LoadLicense();
            }
            finally
            {
                _licenseLock.ExitWriteLock();
            }
            // Raised after the write lock is released, so handlers can read license properties
            // without deadlocking.
            LicenseUpdated?.Invoke(this, EventArgs.Empty);
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                // Close runs first so no license change message can reach the receiver after the
                // lock is disposed.
                _licenseLock.Dispose();
            }
        }
    }
}
