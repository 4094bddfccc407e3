/*
 * Connects the client to every site that hosts an LPR server and routes plate-list, video-source
 * and event-search requests to the right site. Init seeds per-site "not received" trackers,
 * creates one ServerController per site that has a non-blank event server address, subscribes to
 * its result event and asks each controller for its search lists. Per-site calls look up the
 * controller by site id and forward to it; when no controller exists they log and return a
 * fallback value (0, false, -1 or null). Event searches send the request to every controller not
 * ignored and hand back the tasks or a summed count. Results arriving through the controller event
 * remove the site from the matching tracker and update ConfigurationSettingsCache; Close
 * unsubscribes and shuts the controllers down.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.LPRPlugin.Communication;
using VideoOS.Platform;
using SearchGroup = VideoOS.EventServer.Communication.AlarmClient.SearchGroup;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    public class ServerCommunication
    {
        /// <summary>
        /// Keyed by site id and holding only sites whose event server address was non-blank, so it
        /// can be smaller than the trackers below. It is a plain Dictionary, unlike the concurrent
        /// trackers.
        /// </summary>
        private readonly Dictionary<Guid, ServerController> _serverControllers = new Dictionary<Guid, ServerController>();
        /// <summary>
        /// Used only by GetSites; the other lookups go through static ServerReceiver members.
        /// </summary>
        private readonly ServerReceiver _serverReceiver = new ServerReceiver();

        /// <summary>
        /// Sites whose plate lists have not arrived yet. Only the keys matter: every value stored
        /// here is 0. A site that got no controller is seeded but has no controller to report for
        /// it, so its key stays.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, int> _listNotReceived = new ConcurrentDictionary<Guid, int>();
        /// <summary>
        /// Sites whose country codes have not arrived yet, handled the same way as the list
        /// tracker.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, int> _countryCodeNotReceived = new ConcurrentDictionary<Guid, int>();
        /// <summary>
        /// Sites whose video sources have not arrived yet, handled the same way as the list
        /// tracker.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, int> _videoSourceNotReceived = new ConcurrentDictionary<Guid, int>();
        /// <summary>
        /// Per search id, the set of site ids the search was sent to, filled by
        /// SearchLPREventsAsync.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, int>> _searchNotReceived = new ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, int>>();

        /// <summary>
        /// Counts controllers, not every LPR server found, since sites without an address are left
        /// out.
        /// </summary>
        public int ServerCount
        {
            get { return _serverControllers.Count; }
        }

        /// <summary>
        /// True once every LPR site has delivered its plate lists.
        /// </summary>
        public bool IsLicensePlateListsComplete
        {
            // Also true before Init has run, because nothing has been seeded yet.
            get { return _listNotReceived.IsEmpty; }
        }

        /// <summary>
        /// Must run before the per-site methods, which otherwise find no controller. Dictionary.Add
        /// throws for a site id that is already present, so a second call without Close fails
        /// partway through.
        /// </summary>
        public void Init()
        {
            var servers = ServerReceiver.ServersWithLPRServer();

            foreach (var server in servers)
            {
                // Trackers are seeded for every LPR server, before the address check.
                _listNotReceived.TryAdd(server.FQID.ServerId.Id, 0);
                _countryCodeNotReceived.TryAdd(server.FQID.ServerId.Id, 0);
                _videoSourceNotReceived.TryAdd(server.FQID.ServerId.Id, 0);


                var serverAddress = ServerReceiver.EventServerAddress(server.FQID.ServerId.Id);
                if (!String.IsNullOrWhiteSpace(serverAddress))
                {
                    // new Uri throws if the address is not a well-formed absolute URI, which stops
                    // Init for the remaining servers.
                    var serverController = new ServerController(server.FQID.ServerId, new Uri(serverAddress));
                    serverController.SearchListsResultEvent += controller_SearchListsResultEvent;
                    _serverControllers.Add(server.FQID.ServerId.Id, serverController);
                }
            }
            // Called only after every controller is registered and subscribed, so each response
            // reaches the handler.
            GetSearchLists();
        }

        /// <summary>
        /// Unsubscribing before Close keeps late results out of the handler. The trackers are not
        /// reset.
        /// </summary>
        public void Close()
        {
            foreach (var controller in _serverControllers.Values)
            {
                controller.SearchListsResultEvent -= controller_SearchListsResultEvent;
                controller.Close();
            }
            _serverControllers.Clear();
        }

        private void GetSearchLists()
        {
            // Load LPR search lists from all LPR servers
            foreach (var controller in _serverControllers.Values)
            {
                controller.GetSearchLists();
            }
        }

        public GetSitesResponse GetSites(GetSitesParams siteParameters)
        {
            // Each entry pairs a server item (Item1) with a flag saying whether that site is an
            // LPR site (Item2).
            var sites = _serverReceiver.ChildServersWithLPRServer(siteParameters.SiteId);
            var siteInfos = new List<SiteInfo>();
            foreach (var site in sites)
            {
                // Entries with any null link in the chain down to ServerId are skipped rather than
                // added with an empty id.
                if (site != null && site.Item1 != null && site.Item1.FQID != null && site.Item1.FQID.ServerId != null)
                {
                    siteInfos.Add(new SiteInfo { Id = site.Item1.FQID.ServerId.Id, Name = site.Item1.Name, IsLPRSite = site.Item2 });
                }
            }
            var getSitesResponse = new GetSitesResponse { SiteInfos = siteInfos };
            return getSitesResponse;
        }

        /// <summary>
        /// IsLPRSite is always true here, because the source list holds only servers with an LPR
        /// server.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public static GetAllSitesResponse GetAllSites()
        {
            var sites = ServerReceiver.ServersWithLPRServer();
            var siteInfos = new List<SiteInfo>();
            foreach (var site in sites)
            {
                if (site != null && site.FQID != null && site.FQID.ServerId != null)
                {
                    siteInfos.Add(new SiteInfo { Id = site.FQID.ServerId.Id, Name = site.Name, IsLPRSite = true });
                }
            }
            var getSitesResponse = new GetAllSitesResponse { SiteInfos = siteInfos };
            return getSitesResponse;
        }

        /// <summary>
        /// The response holds at most one entry, and an empty list when no parent is found or its
        /// data is incomplete.
        /// </summary>
        public static GetSitesResponse GetParentSite(GetSitesParams siteParameters)
        {
            var site = ServerReceiver.GetSiteParent(siteParameters.SiteId);
            var siteInfos = new List<SiteInfo>();
            if (site != null && site.Item1 != null && site.Item1.FQID != null && site.Item1.FQID.ServerId != null)
            {
                siteInfos.Add(new SiteInfo { Id = site.Item1.FQID.ServerId.Id, Name = site.Item1.Name, IsLPRSite = site.Item2 });
            }
            var getSitesResponse = new GetSitesResponse { SiteInfos = siteInfos };
            return getSitesResponse;
        }

        /// <summary>
        /// Returns the controller's count, or 0 when the site has no controller, the same value as
        /// when nothing was added.
        /// </summary>
        public async Task<int> AddLicensePlatesAsync(Guid siteId, Guid listId, string listName, IEnumerable<LicensePlateInfo> licensePlateInfos)
        {
            ServerController serverController;

            if (_serverControllers.TryGetValue(siteId, out serverController))
            {
                return await serverController.AddLicensePlatesAsync(listId, listName, licensePlateInfos);
            }
            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.Communication.Server.Communication",
                String.Format(CultureInfo.InvariantCulture, "Failed to add plate from LPR list: {0} on site {1}. No serverController found ", listName, siteId));
            return 0;
        }

        public async Task<int> DeleteLicensePlatesAsync(Guid siteId, Guid listId, string listName, IEnumerable<string> plates)
        {
            ServerController serverController;

            if (_serverControllers.TryGetValue(siteId, out serverController))
            {
                return await serverController.DeleteLicensePlatesAsync(listId, listName, plates);
            }
            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.Communication.Server.Communication",
                String.Format(CultureInfo.InvariantCulture, "Failed to remove plate from LPR list: {0} on site {1}. No serverController found ", listName, siteId));
            return 0;
        }

        public async Task<bool> ClearLicensePlatesAsync(Guid siteId, Guid listId, string listName)
        {
            ServerController serverController;

            if (_serverControllers.TryGetValue(siteId, out serverController))
            {
                return await serverController.ClearLicensePlatesAsync(listId, listName);
            }
            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.Communication.Server.Communication",
                String.Format(CultureInfo.InvariantCulture, "Failed to clear plates from LPR list: {0} on site {1}. No serverController found ", listName, siteId));
            return false;
        }

        /// <summary>
        /// -1 marks a site without a controller, which sets it apart from a real count of 0.
        /// </summary>
        public async Task<int> GetLicensePlateCountAsync(Guid siteId, Guid listId, string listName, string searchFilter)
        {
            ServerController serverController;

            if (_serverControllers.TryGetValue(siteId, out serverController))
            {
                return await serverController.GetLicensePlateCountAsync(listId, listName, searchFilter);
            }
            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.Communication.Server.Communication",
                String.Format(CultureInfo.InvariantCulture, "Failed to get license plate count for LPR list: {0} on site {1}. No serverController found ", listName, siteId));
            return -1;
        }

        public async Task<LicensePlateInfo[]> SearchListAsync(Guid siteId, Guid listId, string listName, string searchFilter, int startIndex, int count)
        {
            ServerController serverController;

            if (_serverControllers.TryGetValue(siteId, out serverController))
            {
                return await serverController.SearchListAsync(listId, listName, searchFilter, startIndex, count);
            }
            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.Communication.Server.Communication",
                String.Format(CultureInfo.InvariantCulture, "Failed to search LPR list: {0} on site {1}. No serverController found ", listName, siteId));
            return null;
        }

        /// <summary>
        /// Synchronous, unlike the other per-site calls. Returns null for an unknown site.
        /// </summary>
        public GetVideoSourcesResponse GetVideoSources(GetVideoSourcesParams videoSourceParameters)
        {
            ServerController serverController;
            if (_serverControllers.TryGetValue(videoSourceParameters.SiteId, out serverController))
            {
                return serverController.GetVideoSources();
            }
            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.Communication.Server.Communication",
                String.Format(CultureInfo.InvariantCulture, "Failed get LPR camera on site {0}. No serverController found ", videoSourceParameters.SiteId));
            return null;
        }

        /// <summary>
        /// Sums per-site counts. For example, three sites answering 5, 0 and 7 give 12. With no
        /// controllers the result is 0. Cancellation returns -1.
        /// </summary>
        public async Task<int> GetLicensePlateEventCountAsync(SearchGroup searchGroup, CancellationToken cancellationToken)
        {
            var result = 0;
            var searchTasks = new List<Task<int>>();
            foreach (var controller in _serverControllers.Values)
            {
                searchTasks.Add(controller.GetLicensePlateEventCountAsync(searchGroup));
            }

            if (searchTasks.Any())
            {
                try
                {
                    // Waits for all site tasks, with the token allowing the wait to be abandoned
                    // early.
                    await TaskEx.WhenAll(searchTasks, cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Task was cancelled do nothing
                    return -1;
                }
                catch
                {
                    // Check for exceptions in tasks that are not ActionNotSupportedException
                    foreach (var controller in searchTasks)
                    {
                        if (controller.IsFaulted && !(controller.Exception.InnerException is ActionNotSupportedException))
                            throw controller.Exception;
                    }
                    return -1;
                }

                // Reached only when the wait finished without throwing, so reading Result does not
                // block here.
                result = searchTasks.Sum(x => x.Result);
            }
            return result;
        }

        /// <summary>
        /// Returns null both for an unknown site and for whatever the controller returns.
        /// </summary>
        public async Task<List<KeyValuePair<string, string>>> LookupLicensePlatesAsync(Guid siteId, string registrationNumber, Guid listId)
        {
            ServerController serverController;

            if (_serverControllers.TryGetValue(siteId, out serverController))
            {
                return await serverController.LookupLicensePlatesAsync(registrationNumber, listId);
            }
            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "VideoOS.LPR.Plugin.Client.Communication.Server.Communication",
                    String.Format(CultureInfo.InvariantCulture, "Failed to get license list properties from: {0}:{1} on site {2}. No serverController found", registrationNumber, listId, siteId));
            return null;
        }

        /// <summary>
        /// The tasks are started but not awaited; the caller gathers them. A null ignoreSiteIds
        /// means every site is queried.
        /// </summary>
        public IList <Task<GetLicensePlateEventsResult>> GetLicensePlateEvents(SearchInfo searchInfo, ReadOnlyCollection<Guid> ignoreSiteIds)
        {
            var searchTasks = new List<Task<GetLicensePlateEventsResult>>();
            foreach (var controller in _serverControllers.Values)
            {
                if (ignoreSiteIds == null || !ignoreSiteIds.Contains(controller.SiteId))
                {
                    searchTasks.Add(controller.GetLicensePlateEventsAsync(searchInfo));
                }
            }
            return searchTasks;
        }

        //returns a task for each site the search request is sent to
        public IEnumerable<Task<SearchResult>> SearchLPREventsAsync(SearchInfo searchInfo, ReadOnlyCollection<Guid> ignoreSiteIds)
        {
            var searchTasks = new List<Task<SearchResult>>();
            // TryAdd keeps any existing entry for a reused search id, and the sites contacted this
            // time are added to it.
            _searchNotReceived.TryAdd(searchInfo.SearchId, new ConcurrentDictionary<Guid, int>());
            foreach (var controller in _serverControllers.Values)
            {
                if (ignoreSiteIds == null || !ignoreSiteIds.Contains(controller.SiteId))
                {
                    _searchNotReceived[searchInfo.SearchId].TryAdd(controller.SiteId, 0);
                    searchTasks.Add(controller.SearchLPREvents(searchInfo));
                }
            }
            return searchTasks;
        }

        /// <summary>
        /// Dispatches on the runtime type of e.Result; result types that are not matched are
        /// ignored. The last argument to each cache update is true once the tracker is empty. For
        /// example, with sites A and B seeded, A's lists give false (one left) and B's give true. A
        /// repeated response from an already-removed site leaves the count unchanged.
        /// </summary>
        private void OnSearchListsResultEvent(EventArgs args)
        {
            var e = args as SearchListsResultEventArgs;

            var searchListsResp = e.Result as GetLicensePlateListsResp;
            if (searchListsResp != null)
            {
                {
                    int tempInt;
                    _listNotReceived.TryRemove(e.SiteId, out tempInt);
                    ConfigurationSettingsCache.Instance.UpdateLicensePlateLists(searchListsResp.LicensePlateLists,_listNotReceived.Count <= 0 ,e.SiteId);
                }
            }
            else
            {
                var countryCodesResp = e.Result as GetAllCountryCodesResp;
                if (countryCodesResp != null)
                {
                    int tempInt;
                    _countryCodeNotReceived.TryRemove(e.SiteId, out tempInt);
                    // Country codes are not passed with a site id, unlike lists and video sources.
                    ConfigurationSettingsCache.Instance.UpdateCountryCodes(countryCodesResp.CountryCodes, _countryCodeNotReceived.Count <= 0);
                }
                else
                {
                    var videoSourceResp = e.Result as GetVideoSourcesResponse;
                    if (videoSourceResp != null)
                    {
                        int tempInt;
                        _videoSourceNotReceived.TryRemove(e.SiteId, out tempInt);
                        ConfigurationSettingsCache.Instance.UpdateVideoSources(videoSourceResp.VideoSourceInfos, e.SiteId, _videoSourceNotReceived.Count <= 0);
                    }
                }
            }
        }

        /// <summary>
        /// The sender is ignored; the site comes from the event args.
        /// </summary>
        private void controller_SearchListsResultEvent(object sender, EventArgs e)
        {
            OnSearchListsResultEvent(e);
        }
    }
}
