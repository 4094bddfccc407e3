/*
 * Coordinates synchronization between this server's home site and its master and slave sites. A
 * timer fires five minutes after construction and then hourly, calling SynchronizeAllSites. That
 * method queues home, master and (when licensed) slave sites on a full-sync pool, then asks the
 * master site to fetch changes through a separate notify pool. RunNow and RunNowSync sync one
 * site, start synchronization on the master and notify it. Each per-site sync runs under a lock
 * object kept per site id, so workers from different pools never sync the same site at the same
 * time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Common.Integration.Threading;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Holds three thread pools and a timer. Stop or Dispose cancels the queued work and releases
    /// them.
    /// </summary>
    internal sealed class SiteManager : IDisposable
    {
        /// <summary>
        /// Stays null when module tests are running. Stop resets it to null, so a second Stop or
        /// Dispose does nothing.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Guards only the syncLocker dictionary and is held just long enough to look up or add an
        /// entry.
        /// </summary>
        private readonly object factorySyncLock;
        /// <summary>
        /// Is 0 when no full sync is running and 1 while one is. Interlocked.Exchange lets only the
        /// caller that finds 0 proceed.
        /// </summary>
        private int _syncAllCounter;
        /// <summary>
        /// Works the same way for NotifyMaster, but is held only while the work item is queued, not
        /// while it runs.
        /// </summary>
        private int _notifyMasterCounter;
        /// <summary>
        /// Maps each site id to one lock object. Entries are created on first request and never
        /// removed, so every sync of a given site locks the same object.
        /// </summary>
        private Dictionary<Guid, object> syncLocker;
        private SmartThreadPool _singleSiteSyncThreadPool;
        private SmartThreadPool _notifyMasterThreadPool;
        private SmartThreadPool _fullSyncThreadPool;

        /// <summary>
        /// Guid.Empty means the id has not been loaded yet. RunNowSync also overwrites it with the
        /// home site it looks up.
        /// </summary>
        private Guid _homeSiteId;
        private Object _homeSiteLock;
        /// <summary>
        /// Loads lazily with double-checked locking. The outer check skips the lock once the id is
        /// set. The inner check stops a second thread that waited on the lock from querying again
        /// after the first thread has filled the field.
        /// </summary>
        public Guid HomeSiteId
        {
            get
            {
                if (_homeSiteId == Guid.Empty)
                {
                    lock (_homeSiteLock)
                    {
                        if (_homeSiteId == Guid.Empty)
                        {
                            using (var requestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                            {
                                using (var component = requestContext.CreateComponent<SiteComponent>())
                                {
                                    var homeSite = component.QueryHomeSite();
                                    _homeSiteId = new Guid(homeSite.Id);
                                }
                            }
                        }
                    }
                }
                return _homeSiteId;
            }
        }

        /// <summary>
        /// Releases the dictionary lock before the caller locks the returned object. A long sync of
        /// one site therefore never blocks lock lookups for other sites.
        /// </summary>
        private object GetSyncLock(Guid siteId)
        {
            object lockObject;
            lock (factorySyncLock)
            {
                if (!syncLocker.TryGetValue(siteId, out lockObject))
                {
                    lockObject = new object();
                    syncLocker.Add(siteId, lockObject);
                }
            }
            return lockObject;
        }

        //This class reperesents the syncronisation info from a site
        private class SyncInfo
        {
            /// <summary>
            /// Worker threads use the context captured when the item was queued, not one of their
            /// own.
            /// </summary>
            public IGeminiRequestContext RequestContext { get; set; }
            public Site Site { get; private set; }
            public Site HomeSite { get; private set; }

            public SyncInfo(IGeminiRequestContext requestContext, Site siteToSync, Site homeSite)
            {
                RequestContext = requestContext;
                Site = siteToSync;
                HomeSite = homeSite;
            }
        }

        //This class reperesents the syncronisation info for a specific site
        private class SyncInfoSpecificSite : SyncInfo
        {
            /// <summary>
            /// Used only after the site sync, to notify the master.
            /// </summary>
            public Site MasterSite { get; private set; }

            public SyncInfoSpecificSite(IGeminiRequestContext requestContext, Site siteToSync, Site homeSite, Site masterSite)
                : base(requestContext, siteToSync, homeSite)
            {
                MasterSite = masterSite;
            }
        }

        public SiteManager()
        {
            factorySyncLock = new object();
            syncLocker = new Dictionary<Guid, object>();

            // Per the SmartThreadPool constructor, the arguments are a 60000 ms idle timeout, a
            // maximum worker count and a minimum worker count. The full-sync pool below keeps at
            // least 4 workers.
            _singleSiteSyncThreadPool = new SmartThreadPool(60000, 30, 1)
            {
                Name = "SiteManager single site sync thread pool"
            };

            _notifyMasterThreadPool = new SmartThreadPool(60000, 10, 1)
            {
                Name = "SiteManager notify master thread pool"
            };

            _fullSyncThreadPool = new SmartThreadPool(60000, 30, 4)
            {
                Name = "SiteManager full sync thread pool"
            };

            _homeSiteId = Guid.Empty;
            _homeSiteLock = new Object();

            if (GeminiApplicationCore.IsExecutingModuleTest) //Do not run syncronisation during tests of Management Server
                return;

            // The first run comes five minutes after startup, then one run every hour on a timer
            // thread.
            var delayTime = TimeSpan.FromMinutes(5);
            var recurringTime = TimeSpan.FromHours(1);

            _timer = new Timer(OnTimer, null, delayTime, recurringTime);
        }

        /// <summary>
        /// Creates its own system context and passes waitForComplete true. The using block then
        /// disposes the context only after every queued full-sync item has finished with it.
        /// Exceptions are logged here so none escape the timer thread.
        /// </summary>
        private void OnTimer(object state)
        {
            try
            {
                using (var requestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                {
                    SynchronizeAllSites(requestContext, true);
                }
            }
            catch (Exception ex)
            {
                GeminiTrace.Error(TraceType.Security, "Timer synchronization in SiteManager failed: {0}", ex.ToString());
            }
        }

        public void Stop()
        {
            if (_timer != null)
            {
                // Cancels the pools before disposing the timer. Pending and running work is
                // aborted as the pools shut down.
                _fullSyncThreadPool.Cancel(true);
                _fullSyncThreadPool.Dispose();
                _singleSiteSyncThreadPool.Cancel(true);
                _singleSiteSyncThreadPool.Dispose();
                _notifyMasterThreadPool.Cancel(true);
                _notifyMasterThreadPool.Dispose();
                _timer.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// Looks up the home and master sites in the caller's context, then returns at once. The
        /// sync itself runs later on the single-site pool.
        /// </summary>
        public void RunNow(IGeminiRequestContext requestContext, Site site)
        {
            if (GeminiApplicationCore.IsExecutingModuleTest) //Do not run syncronisation during tests of Management Server
                return;

            using (var component = requestContext.CreateSiteComponent())
            {
                var homeSite = Site.FindHomeSite(requestContext, component);
                var masterSite = Site.FindMasterSite(requestContext, component);

                _singleSiteSyncThreadPool.QueueWorkItem(SynchronizeSpecifySite, new SyncInfoSpecificSite(requestContext, site, homeSite, masterSite));
            }
        }

        public void RunNowSync(IGeminiRequestContext requestContext, Site site)
        {
            if (GeminiApplicationCore.IsExecutingModuleTest) //Do not run syncronisation during tests of Management Server
                return;

            // This is for the catalog handler to call synchronously instead of queueing work and returning before work is done.
            try
            {
                // A null site does nothing. Any exception from the lookups or the sync is
                // discarded by the empty catch, so the caller never sees a failure.
                if (site == null)
                    return;
                Site homeSite, masterSite;
                using (var component = requestContext.CreateSiteComponent())
                {
                    homeSite = Site.FindHomeSite(requestContext, component);
                    // Refreshes the cached home site id that the HomeSiteId property reads.
                    _homeSiteId = new Guid(homeSite.Id);
                    masterSite = Site.FindMasterSite(requestContext, component);
                }

                var syncInfoSpecificSite = new SyncInfoSpecificSite(requestContext, site, homeSite, masterSite);
                SynchronizeSpecifySite(syncInfoSpecificSite);
            }
            catch
            {
            }
        }


        public void NotifyMaster(IGeminiRequestContext requestContext, Site masterSite, Site homeSite)
        {
            if (GeminiApplicationCore.IsExecutingModuleTest) //Do not run syncronization during tests of Management Server
                return;

            // Exchange returns the previous value. If two callers race, the one that reads 1
            // returns without queueing anything.
            if (Interlocked.Exchange(ref _notifyMasterCounter, 1) == 0)
            {
                try
                {
                    // Nothing is queued unless both the master site and the home site are known.
                    if (masterSite != null && homeSite != null)
                    {
                        GeminiTrace.Info(TraceType.Security, "Triggering notify master: masterSite='{0}', homeSite='{1}'", masterSite.Name, homeSite.Name);
                        _notifyMasterThreadPool.QueueWorkItem(StartSyncronizationOnMasterSite, new SyncInfo(requestContext, masterSite, homeSite));
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref _notifyMasterCounter, 0);
                }
            }
        }

        public void SynchronizeAllSites(IGeminiRequestContext requestContext, bool waitForComplete)
        {
            if (GeminiApplicationCore.IsExecutingModuleTest) //Do not run syncronisation during tests of Management Server
                return;

            // Returns without logging while items from an earlier full sync are still pending in
            // the pool.
            if (!_fullSyncThreadPool.IsIdle)
                return;

            if (Interlocked.Exchange(ref _syncAllCounter, 1) == 0)
            {
                try
                {
                    GeminiTrace.Info(TraceType.Security, "Synchronization of all sites started");

                    using (var siteComponent = requestContext.CreateSiteComponent())
                    {
                        var homeSite = Site.FindHomeSite(requestContext, siteComponent);
                        var masterSite = Site.FindMasterSite(requestContext, siteComponent);

                        if (homeSite != null)
                        {
                            GeminiTrace.Info(TraceType.Security, "  Synchronize home site '{0}'", homeSite.Name);
                            // The home site is queued with itself as the home site argument.
                            _fullSyncThreadPool.QueueWorkItem(SynchronizeSite, new SyncInfo(requestContext, homeSite, homeSite));
                        }

                        if (masterSite != null)
                        {
                            GeminiTrace.Info(TraceType.Security, "  Synchronize master site '{0}'", masterSite.Name);
                            _fullSyncThreadPool.QueueWorkItem(SynchronizeSite, new SyncInfo(requestContext, masterSite, homeSite));
                        }

                        // Runs inside the using block, so the site component is still open for the
                        // slave query. Queued items may run in parallel on the pool's workers.
                        SynchronizeSlaveSites(requestContext, siteComponent, homeSite);


                        // The notification goes to the separate notify pool, so WaitForIdle below
                        // does not wait for it.
                        NotifyMaster(requestContext, masterSite, homeSite);
                    }

                    GeminiTrace.Info(TraceType.Security, "  WaitForComplete: {0}", waitForComplete);

                    // Blocks until every item queued on the full-sync pool has finished, including
                    // the slave items.
                    if (waitForComplete)
                        _fullSyncThreadPool.WaitForIdle();
                }
                catch (DatabaseException ex)
                {
                    GeminiTrace.Error(TraceType.Security, "An SQL error occurred synchronizing all sites. Exception={0}", ex.ToString());
                }
                catch (Exception ex)
                {
                    GeminiTrace.Error(TraceType.Security, "Unknown exception in SiteManager: {0}", ex.ToString());
                    throw;
                }
                finally
                {
                    Interlocked.Exchange(ref _syncAllCounter, 0);
                    GeminiTrace.Info(TraceType.Security, "Synchronization of all sites stopped");
                }
            }
            else
            {
                GeminiTrace.Warning(TraceType.Security, "Synchronization of all sites denied - already running");
            }
        }

        private void SynchronizeSlaveSites(IGeminiRequestContext requestContext, ISiteComponent siteComponent, Site homeSite)
        {
            try
            {
                // Only FeatureNotLicensedException is caught here. Any other exception propagates
                // to SynchronizeAllSites.
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "FederatedSites");
            }
            catch (FeatureNotLicensedException)
            {
                GeminiTrace.Info(TraceType.Security, "Not synchronizing slave sites. MFA feature is not licensed.");
                return;
            }


            // Queries the slaves of the home site's id and queues one full-sync item per slave.
            var slaveSites = siteComponent.QuerySlaveSites(homeSite.Id);
            foreach (var slaveSite in slaveSites)
            {
                GeminiTrace.Info(TraceType.Security, "  Synchronize slave site '{0}'", slaveSite.Name);
                _fullSyncThreadPool.QueueWorkItem(SynchronizeSite, new SyncInfo(requestContext, slaveSite, homeSite));
            }
        }

        //This method starts the syncronisation on the site and continues the syncronisation on the master site (fetch changes)
        private object SynchronizeSpecifySite(object syncInformation)
        {
            try
            {
                // SynchronizeSite catches its own exceptions, so the master steps below still run
                // after a failed site sync.
                SynchronizeSite(syncInformation);

                SyncInfoSpecificSite syncInformationSpecificSite = syncInformation as SyncInfoSpecificSite;
                SiteSynchronizationManager.StartSynchronizeOnMasterSite(syncInformationSpecificSite.Site, syncInformationSpecificSite.HomeSite);

                NotifyMaster(syncInformationSpecificSite.RequestContext, syncInformationSpecificSite.MasterSite, syncInformationSpecificSite.HomeSite);
            }
            catch (Exception ex)
            {
                // Failures here are traced at Info level, not Warning or Error.
                GeminiTrace.Info(TraceType.Security, "Unknown exception in SiteManager: {0}", ex.ToString());
            }
            return null;
        }

        //This method starts the syncronisation on the specified site
        private object SynchronizeSite(object syncInformation)
        {
            SyncInfo syncInfo = null;
            try
            {
                // as yields null for any object that is not a SyncInfo.
                syncInfo = syncInformation as SyncInfo;

                if (syncInfo.Site == null)
                    return null;

                // check if syncronisation is allready running on that site
                lock (GetSyncLock(new Guid(syncInfo.Site.Id)))
                {
                    // A site matches at most one of the three type checks. A site of any other
                    // type is skipped but still takes the lock.
                    if (syncInfo.Site.SiteType == SiteType.Home)
                        SiteSynchronizationManager.SynchronizeHomeSite(syncInfo.RequestContext, syncInfo.Site);

                    if (syncInfo.Site.SiteType == SiteType.Master)
                        SiteSynchronizationManager.SynchronizeMasterSite(syncInfo.RequestContext, syncInfo.Site, syncInfo.HomeSite);

                    if (syncInfo.Site.SiteType == SiteType.Slave)
                        SiteSynchronizationManager.SynchronizeSlaveSite(syncInfo.RequestContext, syncInfo.Site, syncInfo.HomeSite);
                }
            }
            catch (Exception ex)
            {
                // The names default to empty strings so the warning still formats when syncInfo or
                // its sites are null.
                string homeSiteName = string.Empty;
                string siteName = string.Empty;
                if (syncInfo != null)
                {
                    homeSiteName = syncInfo.HomeSite?.Name ?? string.Empty;
                    siteName = syncInfo.Site?.Name ?? string.Empty;
                }

                GeminiTrace.Warning(TraceType.Security, "SynchronizeSite {0} from {1}, Exception = {2}", siteName, homeSiteName, ex.ToString());
            }
            return null;
        }

        //This method tells master site that changes exist
        private object StartSyncronizationOnMasterSite(object syncInformation)
        {
            try
            {
                var syncInfo = syncInformation as SyncInfo;

                if (syncInfo.Site == null)
                    return null;

                // Sites that are not masters are ignored without logging.
                if (syncInfo.Site.SiteType == SiteType.Master)
                    SiteSynchronizationManager.StartSynchronizeOnMasterSite(syncInfo.Site, syncInfo.HomeSite);
            }
            catch (Exception ex)
            {
                GeminiTrace.Info(TraceType.Security, "Unknown exception in SiteManager: {0}", ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// Dispose does exactly what Stop does, so calling both is harmless.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }
    }
}
