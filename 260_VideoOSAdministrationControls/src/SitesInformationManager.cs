using System;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Integration.Vmo;
using VideoOS.Management.VmoClient;
using IVmoClientFactory = VideoOS.Common.Integration.Vmo.IVmoClientFactory;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Define event arguments related to sites information update
    /// </summary>
    public class SitesInfoEventArgs : EventArgs
    {
        /// <summary>
        /// The manager is held rather than its dictionaries copied, so handlers read the live
        /// shared dictionaries at the moment they run, not a snapshot taken when the event was
        /// raised.
        /// </summary>
        private readonly SitesInformationManager _siteInfoManager;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="siteInfoManager">information being argumented for transport with event</param>
        public SitesInfoEventArgs(SitesInformationManager siteInfoManager)
        {
            _siteInfoManager = siteInfoManager;
        }

        /// <summary>
        /// This dictionary contains the mouse hover tool tip for any site being handled by 
        /// its <see cref="SitesInformationManager"/>.
        /// </summary>
        /// <value>id -> tooltip</value>
        public ConcurrentDictionary<string, string> TooltipData => _siteInfoManager.ToolTipData;

        /// <summary>
        /// This dictionary contains new state information for sites bundled along side the 
        /// event.
        /// </summary>
        /// <value>siteIdAsString -> <see cref="SiteInfo"/></value>
        public ConcurrentDictionary<string, SiteInfo> UpdatedSiteInfo => _siteInfoManager.UpdatedSiteInfo;
    }

    /// <summary>
    /// This UI control component is responsible for site status and management for a site group.
    /// When "Start" is called, a collection of threads are started that will collect state from
    /// slave sites and fire events to advise the client application of new site state changes that
    /// can be rendered on the UI. 
    /// </summary>
    public class SitesInformationManager
    {
        /// <summary>
        /// Poll period for both worker threads; multiplied by 1000 in Start, so 30 gives a 30000 ms
        /// sleep between rounds.
        /// </summary>
        private const int SITES_STATUS_SECONDS = 30;

        /// <summary>
        /// Event to trigger any <see cref="SitesTree"/> UI control to update information on a
        /// regular basis. Event is fired fromm the UI control ("worker") thread to allow
        /// implementers of the control to perform UI thread operations.
        /// </summary>
        public event EventHandler<SitesInfoEventArgs> OnUpdateInformation;

        /// <summary>
        /// Event to trigger that the hierarchy of a <see cref="SitesTree"/> has changed and
        /// should be updated UI side. This must be deferred to the owning thread for the UI
        /// control.
        /// </summary>
        public event EventHandler<EventArgs> OnUpdateHierarchy;

        /// <summary>
        /// Provides acccess to the internal tool tip dictation scoped to any <see cref="SiteInfo.Id"/>
        /// represented by the "TreeNode.key" on any UI. Generally only the implementer of an
        /// <see cref="SitesTree"/> should care about any dealings with this member.
        /// </summary>
        /// <value>id -> tooltip</value>
        public ConcurrentDictionary<string, string> ToolTipData => _tooltipData;
        /// <summary>
        /// A dictionary containing <see cref="SiteInfo"/> objects that represent the current,
        /// latest state knowledge base for slave sites. This is not intended to be referenced
        /// on the UI side but rather up through <see cref="OnUpdateInformation"/>
        /// </summary>
        /// <value>siteIdAsString -> siteInfo</value>
        public ConcurrentDictionary<string, SiteInfo> UpdatedSiteInfo => _updatedSiteInfo;

        // Current roundtrip of information has this stored for later round trips to
        // determine if the site hierarchy has drasticaly changed.
        private string _siteHierarchy;

        // Interval in milliseconds to wait for a worker thread to terminate
        private const int TIMEOUT_CHECK_INTERVAL = 500;

        //Tooltip representing SiteInfo
        private ConcurrentDictionary<string, string> _tooltipData = new ConcurrentDictionary<string, string>();
        //Updated SiteInfo from atomic thread
        private ConcurrentDictionary<string, SiteInfo> _updatedSiteInfo = new ConcurrentDictionary<string, SiteInfo>();

        // Track whether site hierarchy has recently changed, will denote extra event 
        // action in the UI control.
        private volatile bool _siteHierarchyChanged;

        // Thread action to update state of slave sites
        private int _slaveSiteInformationUpdateSleepMs;
        /// <summary>
        /// Background thread that connects to the home site, walks the child site tree and
        /// refreshes tooltips and site info each round.
        /// </summary>
        private Thread _latestSlaveSiteInformation;

        // Thread action to update state of UI tooltips with latest information
        private int _slaveSiteUIUpdateSleepMs;
        /// <summary>
        /// Background thread that only posts UI events; it never talks to a site itself.
        /// </summary>
        private Thread _updateSlaveSiteUIThread;

        // Mechanism to marshall work on the UI control
        private SynchronizationContext _syncContext;

        //Track whether component has been initialized
        private bool _isInitialized;
        //Track whether component is being disposed
        private volatile bool _isDisposing;

        /// <summary>
        /// Starts the <see cref="SitesInformationManager"/> component. This component will spawn
        /// the necessary worked threads to collect state and store them, and then fire events
        /// as necessary in order for a UI control to have image-able state.
        /// </summary>
        public void Start()
        {
            _isInitialized = true;
            // Captured on the calling thread, so Start must be called from the UI thread. With no
            // context installed this is null and both workers fail on their first Post or Send.
            _syncContext = SynchronizationContext.Current;
            _slaveSiteInformationUpdateSleepMs = SITES_STATUS_SECONDS * 1000;
            _slaveSiteUIUpdateSleepMs = SITES_STATUS_SECONDS * 1000;
            //Start up thread to fetch slave site details
            _latestSlaveSiteInformation = new Thread(ThreadGetLatestSlaveSiteInformation)
            {
                Name = "Latest SlaveSite Information Thread",
                Priority = ThreadPriority.BelowNormal,
                IsBackground = true
            };
            // Both threads are background threads, so they do not keep the process alive if
            // TerminateThreads is never called.
            _latestSlaveSiteInformation.Start();
            //Start up thread to update tooltips in UI based on atomic thread
            _updateSlaveSiteUIThread = new Thread(ThreadUpdateSlaveSiteUIInformation)
            {
                Name = "Update SlaveSite UI Thread",
                Priority = ThreadPriority.BelowNormal,
                IsBackground = true
            };
            _updateSlaveSiteUIThread.Start();
        }

        /// <summary>
        /// Terminates the background worker threads of a <see cref="SitesInformationManager"/>
        /// </summary>
        /// <remarks>
        /// This should be used whenever the component is no longer in use i.e when the UI
        /// control is no longer in use. Failing to do so will leave ethereal connections open.
        /// </remarks>
        public void TerminateThreads()
        {
            // Each stop sets _isDisposing and then clears it again before returning. A thread that
            // is still running after the join window can keep looping, because Interrupt alone
            // only ends it if it is blocked or later blocks.
            StopThreadLatestSlaveSiteInformation();
            StopThreadUpdateSlaveSiteUI();
        }

        private void StopThreadLatestSlaveSiteInformation()
        {
            _isDisposing = true;
            if (_latestSlaveSiteInformation != null)
            {
                // Interrupt wakes the thread out of Thread.Sleep with ThreadInterruptedException,
                // which the worker loop catches to exit. Joins are capped at 5 × 500 ms = 2.5 s in
                // total, after which the reference is dropped whether or not the thread ended.
                _latestSlaveSiteInformation.Interrupt();
                for (int i = 0; i < 5; i++)
                {
                    if (_latestSlaveSiteInformation.Join(TIMEOUT_CHECK_INTERVAL))
                        break;
                }
            }
            _latestSlaveSiteInformation = null;
            _isDisposing = false;
        }
        private void StopThreadUpdateSlaveSiteUI()
        {
            _isDisposing = true;
            if (_updateSlaveSiteUIThread != null)
            {
                _updateSlaveSiteUIThread.Interrupt();
                for (int i = 0; i < 5; i++)
                {
                    if (_updateSlaveSiteUIThread.Join(TIMEOUT_CHECK_INTERVAL))
                        break;
                }
            }
            _updateSlaveSiteUIThread = null;
            _isDisposing = false;
        }
        private void ThreadGetLatestSlaveSiteInformation()
        {
            // Any exception other than VmoException or ThreadInterruptedException escapes this
            // loop and ends the thread.
            while (!_isDisposing && _isInitialized)
            {
                try
                {
                    // Get the home site connection information
                    var homeSiteConnection =StaticApp.App.HomeSiteConnectionInfo;
                    using (var masterSite = VideoOS.Common.Integration.ServiceContainer.Instance.GetService<IVmoClientFactory>()
                        .CreateClient(homeSiteConnection))
                    {
                        // Connect
                        try
                        {
                            // A failed connect sleeps a full period and retries; the continue
                            // leaves the using block, so the client is still disposed.
                            masterSite.ServerConnection.Connect();
                        }
                        catch (VmoException)
                        {
                            Thread.Sleep(_slaveSiteInformationUpdateSleepMs);
                            continue;
                        }
                        // Collect a mapping of servers and their slave sites as needed
                        string siteHierarchy = String.Empty;
                        // The bag is filled by a depth-first walk that adds every site it reaches.
                        // The walk does not check for duplicates, so a cycle among child sites
                        // recurses without end.
                        ConcurrentBag<ChildSite> sites = new ConcurrentBag<ChildSite>();
                        foreach (var childSite in masterSite.ManagementServer.ChildSites)
                        {
                            // The hierarchy text is a run of "child,parent;" pairs in walk order.
                            // For example, a child A under master M that has its own child B gives
                            // "A,M;B,A;". Any reorder, addition or removal changes the string.
                            siteHierarchy = String.Format(CultureInfo.InvariantCulture, "{0}{1},{2};", siteHierarchy,
                                                          childSite.Id, masterSite.ManagementServer.Id);
                            siteHierarchy = GetChildSitesRecursive(childSite, sites, siteHierarchy);
                        }
                        // Build and cache the updated site info for every slave site we possibly can
                        foreach (var site in sites)
                            GetSlaveSiteInformation(site, _updatedSiteInfo, _tooltipData);
                        // Compare current site hierarchy with previous fetch, note if there's a 
                        // difference
                        if (_siteHierarchy != null &&
                            !_siteHierarchy.Equals(siteHierarchy, StringComparison.OrdinalIgnoreCase))
                            _siteHierarchyChanged = true;
                        _siteHierarchy = siteHierarchy;
                    }
                    Thread.Sleep(_slaveSiteInformationUpdateSleepMs);
                }
                catch (VmoException vmoException)
                {
                    // After a VmoException the loop sleeps a full period before the next attempt.
                    App.Logger.LogError(string.Format(CultureInfo.InvariantCulture, "ThreadGetLatestSlaveSiteInformation Error: {0}", vmoException));
                    try
                    {
                        Thread.Sleep(_slaveSiteInformationUpdateSleepMs);
                    }
                    catch (ThreadInterruptedException)
                    {
                        // Application is shutting down, exit thread
                        break;
                    }
                }
                catch (ThreadInterruptedException)
                {
                    // Application is shutting down, exit thread
                    break;
                }
            }
        }


        private void ThreadUpdateSlaveSiteUIInformation()
        {
            while (!_isDisposing && _isInitialized)
            {
                try
                {
                    // Ask UI to update it's information
                    _syncContext.Post(update =>
                    {
                        if (OnUpdateInformation != null)
                            OnUpdateInformation(this, new SitesInfoEventArgs(this));
                    }, null);

                    // Did we have a hierarchy change, update the UI
                    if (_siteHierarchyChanged)
                    {
                        // Ask UI to update it's information
                        _syncContext.Post(update =>
                        {
                            if (OnUpdateHierarchy != null)
                                OnUpdateHierarchy(this, new EventArgs());
                        }, null);

                        // The flag is cleared right after posting. A change detected by the other
                        // thread between the read and this line is lost until the hierarchy
                        // changes again.
                        _siteHierarchyChanged = false;
                    }
                    Thread.Sleep(_slaveSiteUIUpdateSleepMs);
                }
                catch (ThreadInterruptedException)
                {
                    // Application is shutting down, exit thread
                    break;
                }
            }
        }

        /// <summary>
        /// Turns data from <see cref="BasicOwnerInfoCollection"/> properties from 
        /// source site tooltip/description stored information to a formatted string 
        /// to be used in tree nodes and update it every SITES_STATUS_SECONDS=30 seconds
        /// </summary>
        /// <param name="basicOwnerInfoCollection">source site tooltip/description information</param>
        /// <param name="refresh">if true basicOwnerInfoCollection have to be refresh before processing data</param>
        public static string GenerateSiteInfoText(BasicOwnerInfoCollection basicOwnerInfoCollection,
                                                  bool refresh)
        {
            if (basicOwnerInfoCollection == null)
                throw new ArgumentNullException("basicOwnerInfoCollection");

            if (refresh)
                basicOwnerInfoCollection.Refresh(false);

            BasicSiteInformationFormatHelper basicSiteInfoFormatHelper = new BasicSiteInformationFormatHelper();

            foreach (BasicOwnerInfo basicOwnerInfo in basicOwnerInfoCollection)
            {
                // Only names with a dot take part, and the prefix before the first dot picks the
                // group. Unknown prefixes are skipped. Order must convert to an int, or Convert
                // throws.
                if (basicOwnerInfo.Name != null && basicOwnerInfo.Name.Contains("."))
                    switch (basicOwnerInfo.Name.Split('.')[0])
                    {
                        case "address":
                            basicSiteInfoFormatHelper.AddAddress(basicOwnerInfo.Property,
                                Convert.ToInt32(basicOwnerInfo.Order, CultureInfo.CurrentCulture));
                            break;
                        case "admin":
                            basicSiteInfoFormatHelper.AddAdmin(basicOwnerInfo.Property,
                                Convert.ToInt32(basicOwnerInfo.Order, CultureInfo.CurrentCulture));
                            break;
                        case "additional":
                            basicSiteInfoFormatHelper.AddAdditional(basicOwnerInfo.Property,
                                Convert.ToInt32(basicOwnerInfo.Order, CultureInfo.CurrentCulture));
                            break;
                    }
            }

            return basicSiteInfoFormatHelper.BasicSiteInformation;
        }

        /// <summary>
        /// Turns data from <see cref="BasicOwnerInfoCollection"/> properties from 
        /// source site tooltip/description stored information to a formatted string 
        /// to be used in tree nodes and update it every SITES_STATUS_SECONDS=30 seconds
        /// </summary>
        /// <param name="site"><see cref="ChildSite"/> for which we want to generate tooltip</param>
        /// <param name="latestToolTip">Tooltip dictionary for all slave sites controlled by a <see cref="SitesTree"/></param>
        /// <returns><see cref="ManagementServiceStatus"/> for given site</returns>
        public static ManagementServiceStatus GetAndUpdateSlaveSiteTooltips(
            ChildSite site, ConcurrentDictionary<string, string> latestToolTip)
        {
            if (site == null)
                throw new ArgumentNullException("site");

            if (latestToolTip == null)
                throw new ArgumentNullException("latestToolTip");

            // Upper-cased id string, the same key form that SiteInfo.Id and the tree use.
            string keyId = site.Id.ToString().ToUpperInvariant();
            string siteInfoTooltip = string.Empty;
            ManagementServiceStatus managementServerStatus = ManagementServiceStatus.Unknown;

            bool notConnected = true;
            bool notSupported = false;

            // Connect
            ISiteConnector siteConnector = VideoOS.Common.Integration.ServiceContainer.Instance.GetRequiredService<ISiteConnectorFactory>()
                .Create();
            // When the option is unset (null), insecure connections are treated as not allowed.
            bool insecure = ServiceContainer.Instance.GetRequiredService<ILocalUserOptions>().AllowInsecureConnections ?? false;
            var siteConnection = siteConnector.GetSiteConnection(
                new SiteConnectionInfo(site, insecure, StaticApp.App.HomeSiteConnectionInfo.Credentials));

            if (siteConnection.IsSuccess)
            {
                IVmoClient vmoClient = siteConnection.VmoClient;

                ManagementServer managementServer = vmoClient.ManagementServer;

                try
                {
                    // This is set before the calls, so an exception caught by the general handler
                    // still counts as connected, with the status left as Unknown.
                    notConnected = false;
                    siteInfoTooltip = SlaveSiteInfoText(managementServer.BasicOwnerInformation, true);
                    managementServerStatus = managementServer.GetServiceStatus();
                }
                catch (NotSupportedException)
                {
                    notSupported = true;
                    managementServerStatus = ManagementServiceStatus.NotSupported;
                }
                catch (VmoException)
                {
                    notConnected = true;
                    managementServerStatus = ManagementServiceStatus.NoConnection;
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown so that the general catch below does not
                    // swallow it.
                    throw;
                }
                catch (Exception ex)
                {
                    App.Logger.LogError(ex.ToString());
                }
                finally
                {
                    // The client is disposed on every path once the connection succeeded.
                    siteConnection.VmoClient.Dispose();
                }
            }

            // A failed connection gives NoConnection with an empty owner text.
            if (siteConnection.IsFail)
            {
                notConnected = true;
                managementServerStatus = ManagementServiceStatus.NoConnection;
            }

            string tooltip = CreateTooltip(siteInfoTooltip, managementServerStatus, notSupported, notConnected);

            // Last writer wins; the existing value is simply replaced.
            latestToolTip.AddOrUpdate(keyId, tooltip, (key, oldValue) =>
            {
                return tooltip;
            });

            return managementServerStatus;
        }

        /// <summary>
        /// Turns <see cref="BasicOwnerInfoCollection"/> properties from 
        /// source site tooltip/description stored information to a formatted string 
        /// to be used in tree nodes and update it every SITES_STATUS_SECONDS=30 seconds
        /// </summary>
        /// <param name="basicOwnerInfoCollection"> source site tooltip/description information</param>
        /// <param name="refresh">if true basicOwnerInfoCollection have to be refresh before processing data</param>
        private static string SlaveSiteInfoText(BasicOwnerInfoCollection basicOwnerInfoCollection,
                                                bool refresh)
        {
            if (refresh)
                basicOwnerInfoCollection.Refresh(false);

            BasicSiteInformationFormatHelper basicSiteInfoFormatHelper = new BasicSiteInformationFormatHelper();

            foreach (BasicOwnerInfo basicOwnerInfo in basicOwnerInfoCollection)
            {
                if (basicOwnerInfo.Name != null && basicOwnerInfo.Name.Contains("."))
                    switch (basicOwnerInfo.Name.Split('.')[0])
                    {
                        case "address":
                            basicSiteInfoFormatHelper.AddAddress(basicOwnerInfo.Property,
                                Convert.ToInt32(basicOwnerInfo.Order, CultureInfo.CurrentCulture));
                            break;
                        case "admin":
                            basicSiteInfoFormatHelper.AddAdmin(basicOwnerInfo.Property,
                                Convert.ToInt32(basicOwnerInfo.Order, CultureInfo.CurrentCulture));
                            break;
                        case "additional":
                            basicSiteInfoFormatHelper.AddAdditional(basicOwnerInfo.Property,
                                Convert.ToInt32(basicOwnerInfo.Order, CultureInfo.CurrentCulture));
                            break;
                    }
            }

            return basicSiteInfoFormatHelper.BasicSiteInformation;
        }

        /// <summary>
        /// Every result starts with two newlines. When there is no owner text, the management label
        /// comes before the status description. When not connected, only the status is shown. The
        /// notSupported and connected branches build the same strings.
        /// </summary>
        private static string CreateTooltip(string siteInfoTooltip, ManagementServiceStatus managementServerStatus,
                                           bool notSupported, bool notConnected)
        {
            string managementServiceStatusDescription = SitesTree.GetManagementServiceStatusDescription(
                managementServerStatus);

            if (notSupported)
            {
                // siteInfoTooltip must not be null here, or this throws.
                if (siteInfoTooltip.Length == 0)
                {
                    siteInfoTooltip = String.Format(CultureInfo.CurrentCulture, "{0}{1}{2}{3}",
                                                Environment.NewLine, Environment.NewLine,
                                                Controls.Properties.Forms.SiteInfo_Management, managementServiceStatusDescription);
                }
                else
                {
                    siteInfoTooltip = String.Format(CultureInfo.CurrentCulture, "{0}{1}{2}{3}", Environment.NewLine,
                                                Environment.NewLine, siteInfoTooltip, managementServiceStatusDescription);
                }
            }
            else
            {
                if (notConnected)
                {
                    siteInfoTooltip = String.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", Environment.NewLine,
                                                Environment.NewLine, managementServiceStatusDescription);
                }
                else
                {                    
                    if (siteInfoTooltip.Length == 0)
                    {
                        siteInfoTooltip = String.Format(CultureInfo.CurrentCulture, "{0}{1}{2}{3}",
                                            Environment.NewLine, Environment.NewLine,
                                            Controls.Properties.Forms.SiteInfo_Management, managementServiceStatusDescription);
                    }
                    else
                    {
                        siteInfoTooltip = String.Format(CultureInfo.CurrentCulture, "{0}{1}{2}{3}", Environment.NewLine,
                                                Environment.NewLine, siteInfoTooltip, managementServiceStatusDescription);
                    }
                }
            }

            return siteInfoTooltip;
        }

        private string GetChildSitesRecursive(ChildSite childSite, ConcurrentBag<ChildSite> sites, string siteHierarchy)
        {
            sites.Add(childSite);
            string currentSiteHierarchy = siteHierarchy;
            // Support, recursion this will go forever if a child site can somehow reference itself..
            if (childSite.ChildSites.Count > 0)
            {
                foreach (var child in childSite.ChildSites)
                {
                    //store information about site hierarchy to compare with future updates
                    currentSiteHierarchy = String.Format(CultureInfo.InvariantCulture, "{0}{1},{2};",
                                                  currentSiteHierarchy, child.Id, childSite.Id);
                    currentSiteHierarchy = GetChildSitesRecursive(child, sites, currentSiteHierarchy);
                }
            }
            return currentSiteHierarchy;
        }

        private void GetSlaveSiteInformation(ChildSite site, ConcurrentDictionary<string, SiteInfo> latestSiteInformation, ConcurrentDictionary<string, string> tooltipData)
        {
            if (site == null)
                throw new ArgumentNullException("site");

            ManagementServiceStatus status = GetAndUpdateSlaveSiteTooltips(site, tooltipData);

            // Send blocks this worker until the UI thread builds the SiteInfo, so SiteInfo is
            // always constructed on the UI thread. The dictionary update then runs on the thread
            // pool without waiting.
            _syncContext.Send(update =>
                              {
                                  SiteInfo siteInfo = new SiteInfo(site);
                                  // A constructor never returns null, so this branch never runs.
                                  if (siteInfo == null)
                                      return;
                                  // Update hashtable in the thread pool, but don't wait for result
                                  ThreadPool.QueueUserWorkItem(updateslaveSiteinformationModel =>
                                                               {
                                                                   UpdateSlaveSiteInformation(latestSiteInformation, site,
                                                                                              siteInfo, status);
                                                               }, null);
                              }, null);
        }


        /// <summary>
        /// Collect information about all child sites, including child sites to child sites generically,
        /// if they apply.
        /// </summary>
        /// <param name="managementServer">The root site to collect information about</param>
        /// <param name="managementServerChildIdList">A full "id lists" of all managment servers collected</param>
        /// <param name="managementServerChildSiteList">A full mapping dictionary for parent to child sites.</param>
        public void GetServerSlaveSitesInfo(
            ManagementServer managementServer,
            Dictionary<string, ChildSite> managementServerChildIdList,
            Dictionary<ChildSite, string> managementServerChildSiteList)
        {
            if (managementServer == null)
                throw new ArgumentNullException("managementServer");

            if (managementServerChildIdList == null)
                throw new ArgumentNullException("managementServerChildIdList");

            if (managementServerChildSiteList == null)
                throw new ArgumentNullException("managementServerChildSiteList");

            // Both walks skip ids already recorded, so each child site is added once and cycles
            // end. The walk needs dictionaries that start out holding no descendants of this
            // server.
            managementServer.ChildSites.Refresh(false);
            foreach (ChildSite childSite in managementServer.ChildSites)
            {
                childSite.Refresh();

                // Keys and values use the upper-cased id string, so lookups must use the same
                // form.
                string siteId = managementServer.Id.ToString().ToUpperInvariant();
                string childSiteId = childSite.Id.ToString().ToUpperInvariant();

                // Prevent this thread getting into an eternal loop(bad configuration or API)
                if (managementServerChildIdList.ContainsKey(childSiteId))
                    continue;

                // Keep it in the list, store relations - first call any child, then site
                managementServerChildIdList.Add(childSiteId, childSite);
                // Keyed by the ChildSite object; a second object for the same site is caught only
                // by the id check above.
                managementServerChildSiteList.Add(childSite, siteId);

                GeVMOSlaveSitesInfoRecursive(childSite, managementServerChildIdList,
                                             managementServerChildSiteList);
            }
        }

        /// <summary>
        /// Collects information for any other child sites recursively
        /// </summary>
        /// <param name="parentSite">The root site to collect information about</param>
        /// <param name="managementServerChildIdList">A full "id lists" of all managment servers collected</param>
        /// <param name="managementServerChildSiteList">A full mapping dictionary for parent to child sites.</param>
        private void GeVMOSlaveSitesInfoRecursive(
            ChildSite parentSite, Dictionary<string, ChildSite> managementServerChildIdList,
            Dictionary<ChildSite, string> managementServerChildSiteList)
        {
            if (parentSite == null)
                throw new ArgumentNullException("parentSite");

            if (managementServerChildIdList == null)
                throw new ArgumentNullException("managementServerChildIdList");

            if (managementServerChildSiteList == null)
                throw new ArgumentNullException("managementServerChildSiteList");

            parentSite.ChildSites.Refresh(false);

            foreach (ChildSite childSite in parentSite.ChildSites)
            {
                childSite.Refresh();

                string siteId = parentSite.Id.ToString().ToUpperInvariant();
                string childSiteId = childSite.Id.ToString().ToUpperInvariant();

                // Prevent this thread getting into an eternal loop(bad configuration or API)
                if (managementServerChildIdList.ContainsKey(childSiteId))
                    continue;

                // Keep it in the list, store relations - first call any child, then site
                managementServerChildIdList.Add(childSiteId, childSite);
                managementServerChildSiteList.Add(childSite, siteId);

                GeVMOSlaveSitesInfoRecursive(childSite, managementServerChildIdList,
                                             managementServerChildSiteList);
            }
        }

        /// <summary>
        /// Return state of a slave based on last known state of the SiteTreeState on the node. This 
        /// information is not updated unless the UI control does background object tree refreshes on 
        /// the client site(most often as a result of refresh button click).
        /// </summary>
        /// <param name="masterSite">A connection to a masster site.</param>
        /// <param name="slaveSiteId">A slave site id to attain the SiteTreeState for</param>
        /// <returns>A SiteTreeState</returns>
        public static SiteTreeState GetSlaveSiteStatus(VmoClient masterSite, Guid slaveSiteId)
        {
            if (masterSite == null)
                throw new ArgumentNullException("masterSite");

            // No matching ChildSite on the master site is reported as PseudoAdded.
            ChildSite childSite = masterSite.Repositories.GetObjectById<ChildSite>(slaveSiteId);
            if (childSite == null)
                return SiteTreeState.PseudoAdded;
            
            return (SiteTreeState)childSite.ConnectionState;
        }


        /// <summary>
        /// Grab the latest available information for a site and update it with the latest
        /// state known. This is not thread safe.
        /// </summary>
        /// <param name="childSite">The site to grab <see cref="SiteInfo"/> state information for.</param>
        /// <param name="siteInfo">Site info to update</param>
        /// <param name="status">The last known management service status for the site.</param>
        public static SiteInfo GetSiteInfoFromChildSite(ChildSite childSite, SiteInfo siteInfo,
                                                     ManagementServiceStatus status)
        {
            // Returns null instead of throwing when either argument is null; callers must handle
            // that.
            if (childSite == null || siteInfo == null)
                return null;

            siteInfo.Id = childSite.Id.ToString().ToUpperInvariant();
            siteInfo.Name = childSite.Name;
            siteInfo.Description = childSite.Description;
            siteInfo.LastModified = childSite.LastModified;
            siteInfo.LastConfirmedHandshake = childSite.LastConfirmedHandshake;
            siteInfo.ServerVersion = new ServerVersion(childSite.Version);
            siteInfo.ServiceAccount = childSite.ServiceAccount;
            siteInfo.ServerAddresses.Clear();
            foreach (ReadOnlyAddress readOnlyAddress in childSite.Addresses.ToList())
                siteInfo.ServerAddresses.Add(new Address(readOnlyAddress.ServerUrl, readOnlyAddress.AddressType));            
            // A site the UI marks as PseudoAttaching keeps that state while the server still
            // reports it as PossiblyUnavailable, so a site in the middle of attaching is not shown
            // as lost.
            if (!(childSite.ConnectionState == ConnectionState.PossiblyUnavailable && siteInfo.State == SiteTreeState.PseudoAttaching))
                siteInfo.State = (SiteTreeState)childSite.ConnectionState;
            siteInfo.ManagementServerStatus = status;
            siteInfo.SynchronizationStatus = childSite.SynchronizationStatus;
            siteInfo.IsTopNode = false;

            return siteInfo;
        }

        /// <summary>
        /// Fire a call for an update of the UI tree state for sites. This is only necessary
        /// if the slave sites states are desired to be rendered through a <see cref="SitesTree"/>.
        /// </summary>
        public void FireUpdate()
        {
            if (OnUpdateInformation != null)
                OnUpdateInformation(this, new SitesInfoEventArgs(this));
        }

        /// <summary>
        /// Updates SiteInfo instance
        /// </summary>
        /// <param name="currentSiteInfo">currentSiteInfo</param>
        /// <param name="latestSiteInfo">latestSiteInfo</param>
        /// <returns>Updated SiteInfo instance</returns>
        public static SiteInfo UpdateSiteInfo(SiteInfo currentSiteInfo, SiteInfo latestSiteInfo)
        {
            // BasicSiteInformation and the other listed fields are copied onto currentSiteInfo.
            // Id, ServerAddresses and IsTopNode are left as they were.
            if (currentSiteInfo == null)
                throw new ArgumentNullException("currentSiteInfo");

            if (latestSiteInfo == null)
                throw new ArgumentNullException("latestSiteInfo");

            currentSiteInfo.BasicSiteInformation = latestSiteInfo.BasicSiteInformation;
            currentSiteInfo.Description = latestSiteInfo.Description;
            currentSiteInfo.LastConfirmedHandshake = latestSiteInfo.LastConfirmedHandshake;
            currentSiteInfo.LastModified = latestSiteInfo.LastModified;
            currentSiteInfo.ManagementServerStatus = latestSiteInfo.ManagementServerStatus;
            currentSiteInfo.Name = latestSiteInfo.Name;
            currentSiteInfo.ServerVersion = latestSiteInfo.ServerVersion;
            currentSiteInfo.ServiceAccount = latestSiteInfo.ServiceAccount;
            currentSiteInfo.State = latestSiteInfo.State;
            currentSiteInfo.SynchronizationStatus = latestSiteInfo.SynchronizationStatus;

            return currentSiteInfo;
        }

        /// <summary>
        /// Updates state for a slave site. This is thread safe in the sense that it transfers
        /// information to the UI from a <see cref="SitesInfoEventArgs"/> model that is user provided.
        /// </summary>
        /// <param name="updatedSiteInfo">A list of updated site information objects relevant to a site</param>
        /// <param name="childSite">The relevant slave site to update information for</param>
        /// <param name="siteInfo">The latest site info to update</param>
        /// <param name="status">The latest update service status state for the site</param>
        public void UpdateSlaveSiteInformation(ConcurrentDictionary<string, SiteInfo> updatedSiteInfo, ChildSite childSite, SiteInfo siteInfo, ManagementServiceStatus status)
        {
            // Validate and avoid populating into SiteInfo if we lost track of the OIs somehow
            if (childSite == null || updatedSiteInfo == null || siteInfo == null)
                return;

            // The same siteInfo instance is filled in place and then stored, so earlier readers
            // see the new values as they are written.
            siteInfo = GetSiteInfoFromChildSite(childSite, siteInfo, status);

            string siteId = siteInfo.Id;
            if (siteInfo != null)
            {
                // Insert when the key is absent, otherwise overwrite. Either way the dictionary
                // ends up holding this instance under the id.
                if (!updatedSiteInfo.Keys.Contains(siteId))
                {
                    updatedSiteInfo.TryAdd(siteId, siteInfo);
                }
                else
                {
                    updatedSiteInfo[siteId] = siteInfo;
                }
            }
        }

    }
}
