/*
 * Connects the client to every site that has an LPR server and a non-blank event server address,
 * keeping one ServerController per site id. Init creates the controllers, marks each site's list,
 * country code and video source loads as Pending, subscribes to each controller's result event and
 * then starts loading. The handler records Success or Faulted for each load and forwards the data
 * to ConfigurationSettingsCache, and the completion and fault properties are derived from those
 * state maps. Per-site plate and list operations route to the matching controller, or log and
 * return a sentinel when none exists. Event searches fan out to every controller, while the static
 * site queries read ServerReceiver directly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.Common.Communication.Info;
using VideoOS.LPR.Common.Communication.Sites;
using VideoOS.LPR.Common.Communication.VideoSources;
using VideoOS.LPR.Common.Utils;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using GetVideoSourcesParams = VideoOS.LPR.Common.Communication.VideoSources.GetVideoSourcesParams;
using SearchGroup = VideoOS.EventServer.Communication.AlarmClient.SearchGroup;

namespace VideoOS.LPR.Common.Communication
{
    public class ServerCommunication
    {
        /// <summary>
        /// Per-site progress of one background load: Pending until the controller's result arrives,
        /// then Success or Faulted.
        /// </summary>
        private enum LoadingState
        {
            Success,
            Pending,
            Faulted
        }

        /// <summary>
        /// Keyed by site (server) id. Init fills it and Close empties it, and every per-site
        /// operation uses it to find the right server.
        /// </summary>
        private readonly Dictionary<Guid, ServerController> _serverControllers = new Dictionary<Guid, ServerController>();
        /// <summary>
        /// These state maps are concurrent dictionaries because the result handler writes them
        /// while the completion properties read them. Init adds list, country code and video source
        /// entries as Pending; country module entries appear only when their result arrives.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, LoadingState> _listStates = new ConcurrentDictionary<Guid, LoadingState>();
        private readonly ConcurrentDictionary<Guid, LoadingState> _countryCodeStates = new ConcurrentDictionary<Guid, LoadingState>();
        private readonly ConcurrentDictionary<Guid, LoadingState> _videoSourceStates = new ConcurrentDictionary<Guid, LoadingState>();
        private readonly ConcurrentDictionary<Guid, LoadingState> _countryModuleStates = new ConcurrentDictionary<Guid, LoadingState>();
        /// <summary>
        /// Display names by site id, filled in Init and left in place by Close.
        /// </summary>
        private readonly Dictionary<Guid, string> _serverNames = new Dictionary<Guid, string>();

        public int ServerCount { get { return _serverControllers.Count; } }
        /// <summary>
        /// All() is true on an empty map, so with no servers the lists count as complete. A Faulted
        /// site also counts as complete, since only Pending holds this back.
        /// </summary>
        public bool IsLicensePlateListsComplete { get { return _listStates.Values.All(v => v != LoadingState.Pending); } }
        /// <summary>
        /// Country module loading is not part of this check, so it can be true while those results
        /// are still outstanding.
        /// </summary>
        public bool IsAllCompleted
        {
            get
            {
                return _listStates.Values.All(v => v != LoadingState.Pending) &&
                    _countryCodeStates.Values.All(v => v != LoadingState.Pending) &&
                    _videoSourceStates.Values.All(v => v != LoadingState.Pending);
            }
        }

        /// <summary>
        /// A site faulted in several categories is listed once because of Distinct. ToList takes a
        /// snapshot, so later state changes do not alter the returned sequence.
        /// </summary>
        public IEnumerable<Guid> FaultedServerIds { get
            {
                return _listStates.Where(l => l.Value == LoadingState.Faulted)
                    .Concat(_countryCodeStates.Where(cc => cc.Value == LoadingState.Faulted))
                    .Concat(_videoSourceStates.Where(vs => vs.Value == LoadingState.Faulted))
                    .Select(i => i.Key).Distinct().ToList();
            } }

        /// <summary>
        /// An unknown site id returns true, the same as a finished load.
        /// </summary>
        public bool IsVideoSourcesSiteComplete(Guid siteId)
        {
            if (_videoSourceStates.TryGetValue(siteId, out LoadingState loadingState))
            {
                return loadingState != LoadingState.Pending;
            }
            return true;
        }

        /// <summary>
        /// Returns an empty string rather than null for a site that Init did not register.
        /// </summary>
        public string GetServerName(Guid serverId)
        {
            if (!_serverNames.TryGetValue(serverId, out string value))
            {
                return string.Empty;
            }
            return value;
        }

        /// <summary>
        /// Sites without an event server address are skipped and never enter the state maps, so
        /// they never hold up completion.
        /// </summary>
        public void Init()
        {
            var lprlServers = ServerReceiver.ServersWithLPRServer();
            foreach (Item item in lprlServers)
            {
                var eventServerAddress = ServerReceiver.EventServerAddress(item.FQID.ServerId.Id);
                if (string.IsNullOrWhiteSpace(eventServerAddress))
                    continue;
                // Dictionary.Add throws on a duplicate id, so Init is expected to run once per
                // instance. Close does not clear the names, so calling Init again after Close
                // throws for a known site.
                _serverNames.Add(item.FQID.ServerId.Id, item.Name);
                // States are Pending before loading starts, so the completion properties cannot
                // report a site as done before its results come back.
                _listStates.TryAdd(item.FQID.ServerId.Id, LoadingState.Pending);
                _countryCodeStates.TryAdd(item.FQID.ServerId.Id, LoadingState.Pending);
                _videoSourceStates.TryAdd(item.FQID.ServerId.Id, LoadingState.Pending);
                var controller = new ServerController(item.FQID.ServerId, new Uri(eventServerAddress));
                // The handler is attached before loading starts, so no result raised by
                // GetSearchLists is missed.
                controller.SearchListsResultEvent += controller_SearchListsResultEvent;
                _serverControllers.Add(item.FQID.ServerId.Id, controller);
            }
            // Loading starts only after every controller is registered, so all sites' states exist
            // before any result arrives.
            GetSearchLists();
        }

        /// <summary>
        /// Detaches the handler before closing each controller, so a late result cannot update the
        /// states or the cache. The state maps and names are kept.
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
            foreach (var controller in _serverControllers.Values)
            {
                controller.GetSearchLists();
            }
        }

        /// <summary>
        /// Static and independent of Init. It lists the child servers of the given site and skips
        /// entries with a null item, FQID or server id; Item2 becomes IsLPRSite. Null parameters
        /// give an empty list, not null.
        /// </summary>
        public static GetSitesResponse GetSites(GetSitesParams siteParameters)
        {
            var siteInfos = new List<SiteInfo>();
            
            if (siteParameters != null)
            {
                IEnumerable<Tuple<Item, bool>> items = ServerReceiver.ChildServersWithLPRServer(siteParameters.SiteId);
                foreach (Tuple<Item, bool> item in items)
                {
                    if(item?.Item1?.FQID?.ServerId != null)
                    {
                        siteInfos.Add(new SiteInfo
                        {
                            Id = item.Item1.FQID.ServerId.Id,
                            Name = item.Item1.Name,
                            IsLPRSite = item.Item2
                        });
                    }
                }
            }
            var resp = new GetSitesResponse() { SiteInfos = siteInfos };
            return resp;
        }

        /// <summary>
        /// Marks every server reported with an LPR server as an LPR site. Unlike Init, it does not
        /// require an event server address, so it may list sites that have no controller.
        /// </summary>
        public static GetAllSitesResponse GetAllSites()
        {
            var lprlServers = ServerReceiver.ServersWithLPRServer();
            var siteInfos = new List<SiteInfo>();
            foreach (Item item in lprlServers)
            {
                if(item != null && item.FQID != null && item.FQID.ServerId != null)
                {
                    siteInfos.Add(new SiteInfo
                    {
                        Id = item.FQID.ServerId.Id,
                        Name = item.Name,
                        IsLPRSite = true
                    }); ;
                }
            }
            var resp = new GetAllSitesResponse() { SiteInfos = siteInfos };
            return resp;
        }

        /// <summary>
        /// Returns at most one entry, the parent of the given site. Null parameters or no parent
        /// found give an empty list.
        /// </summary>
        public static  GetSitesResponse GetParentSite(GetSitesParams siteParameters)
        {
            var siteInfos = new List<SiteInfo>();
            if (siteParameters != null)
            {
                var item = ServerReceiver.GetSiteParent(siteParameters.SiteId);
                if(item?.Item1?.FQID?.ServerId!= null)
                {
                    siteInfos.Add(new SiteInfo
                    {
                        Id = item.Item1.FQID.ServerId.Id,
                        Name = item.Item1.Name,
                        IsLPRSite = item.Item2
                    });
                }              
            }
            return new GetSitesResponse { SiteInfos = siteInfos };
        }

        /// <summary>
        /// This and the per-site methods below share one pattern: look up the site's controller and
        /// await it without capturing the context, or log and return a sentinel. Here the sentinel
        /// is 0 plates added.
        /// </summary>
        public async Task<int> AddLicensePlatesAsync(Guid siteId, Guid listId, string listName, IEnumerable<LicensePlateInfo> licensePlateInfos)
        {
            if (_serverControllers.TryGetValue(siteId, out var serverController))
            {
                return await serverController.AddLicensePlatesAsync(listId, listName, licensePlateInfos).ConfigureAwait(false);
            }
            EnvironmentManager.Instance.Log(true, "VideoOS.LPR.PluginClient.Communication.Server.Communication", string.Format(CultureInfo.InvariantCulture, "Failed to add plate from LPR list: {0} on site {1}. No serverController found ", listName, siteId));

            return 0;
        }

        public async Task<int> DeleteLicensePlatesAsync(Guid siteId, Guid listId, string listName, IEnumerable<LicensePlate> plates)
        {
            if (_serverControllers.TryGetValue(siteId, out var serverController))
            {
                return await serverController.DeleteLicensePlatesAsync(listId, listName, plates).ConfigureAwait(false);
            }
            EnvironmentManager.Instance.Log(true, "VideoOS.LPR.PluginClient.Communication.Server.Communication", string.Format(CultureInfo.InvariantCulture, "Failed to remove plate from LPR list: {0} on site {1}. No serverController found ", listName, siteId));

            return 0;
        }

        /// <summary>
        /// Returns false when no controller exists for the site.
        /// </summary>
        public async Task<bool> ClearLicensePlatesAsync(Guid siteId, Guid listId, string listName)
        {
            if (_serverControllers.TryGetValue(siteId, out var serverController))
            {
                return await serverController.ClearLicensePlatesAsync(listId, listName).ConfigureAwait(false);
            }
            EnvironmentManager.Instance.Log(true, "VideoOS.LPR.PluginClient.Communication.Server.Communication", string.Format(CultureInfo.InvariantCulture, "Failed to clear plates from LPR list: {0} on site {1}. No serverController found ", listName, siteId));

            return false;
        }

        /// <summary>
        /// Returns -1 rather than 0 when the site has no controller, so a missing server can be
        /// told apart from an empty list.
        /// </summary>
        public async Task<int> GetLicensePlateCountAsync(Guid siteId, Guid listId, string listName, string searchFilter)
        {
            if (_serverControllers.TryGetValue(siteId, out var serverController))
            {
                return await serverController.GetLicensePlateCountAsync(listId, listName, searchFilter).ConfigureAwait(false);
            }
            EnvironmentManager.Instance.Log(true, "VideoOS.LPR.PluginClient.Communication.Server.Communication", string.Format(CultureInfo.InvariantCulture, "Failed to get license plate count for LPR list: {0} on site {1}. No serverController found ", listName, siteId));

            return -1;
        }

        /// <summary>
        /// Null, not an empty array, signals that the site has no controller.
        /// </summary>
        public async Task<LicensePlateInfo[]> SearchListAsync(Guid siteId, Guid listId, string listName, string searchFilter, int startIndex, int count)
        {
            if (_serverControllers.TryGetValue(siteId, out var serverController))
            {
                return await serverController.SearchListAsync(listId, listName, searchFilter, startIndex, count).ConfigureAwait(false);
            }
            EnvironmentManager.Instance.Log(true, "VideoOS.LPR.PluginClient.Communication.Server.Communication", string.Format(CultureInfo.InvariantCulture, "Failed to search LPR list: {0} on site {1}. No serverController found ", listName, siteId));

            return null;
        }

        /// <summary>
        /// Synchronous. Null parameters return null without logging; an unknown site is logged and
        /// then returns null.
        /// </summary>
        public GetVideoSourcesResponse GetVideoSources(GetVideoSourcesParams videoSourceParameters)
        {
            if (videoSourceParameters != null)
            {
                if (_serverControllers.TryGetValue(videoSourceParameters.SiteId, out var serverController))
                {
                    return serverController.GetVideoSources();
                }
                EnvironmentManager.Instance.Log(true, "VideoOS.LPR.PluginClient.Communication.Server.Communication", string.Format(CultureInfo.InvariantCulture, "Failed get LPR camera on site {0}. No serverController found ", videoSourceParameters.SiteId));
            }
            return null;
        }

        /// <summary>
        /// Asks every controller for its count and sums the answers. For example, three sites
        /// answering 5, 0 and 7 give 12.
        /// </summary>
        public async Task<int> GetLicensePlateEventCountAsync(SearchGroup searchGroup, CancellationToken cancellationToken)
        {
            var tasks = new List<Task<int>>();
            foreach (var controller in _serverControllers.Values)
            {
                tasks.Add(controller.GetLicensePlateEventCountAsync(searchGroup));
            }

            // With no controllers the total is 0, not -1.
            if (tasks.Count == 0)
                return 0;
            try
            {
                await TaskExtended.WhenAll(tasks, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation yields -1 rather than a partial sum.
                return -1;
            }
            catch
            {
                // Rethrows the AggregateException of the first faulted task whose inner exception
                // is not ActionNotSupportedException. If every failure is of that kind, -1 is
                // returned and the counts from successful servers are discarded.
                foreach (var task in tasks)
                {
                    // Ignore ActionNotSupportedException
                    if (task.IsFaulted && task.Exception.InnerException is System.ServiceModel.ActionNotSupportedException == false)
                        throw task.Exception;
                }

                return -1;
            }

            // Reached only when the wait returned without throwing.
            return tasks.Sum(x => x.Result);
        }

        /// <summary>
        /// Returns null when the site has no controller, after logging the registration number and
        /// list id.
        /// </summary>
        public async Task<List<KeyValuePair<string, string>>> LookupLicensePlatesAsync(Guid siteId, string registrationNumber, MatchListItemType matchListItemType, Guid listId)
        {
            if (_serverControllers.TryGetValue(siteId, out var serverController))
                return await serverController.LookupLicensePlatesAsync(registrationNumber, matchListItemType, listId).ConfigureAwait(false);
            EnvironmentManager.Instance.Log(true,
                    "VideoOS.LPR.PluginClient.Communication.Server.Communication",
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Failed to get license list properties from: {0}:{1} on site {2}. No serverController found",
                        registrationNumber, listId, siteId)
                );

            return null;
        }

        /// <summary>
        /// Calls each controller once, skipping sites in ignoreSiteIds (null skips none), and
        /// returns the tasks unawaited, so the caller collects results and exceptions. An empty
        /// list means no site was queried.
        /// </summary>
        public IList<Task<GetLicensePlateEventsResult>> GetLicensePlateEvents(SearchInfo searchInfo, ReadOnlyCollection<Guid> ignoreSiteIds)
        {
            var tasks = new List<Task<GetLicensePlateEventsResult>>();
            foreach (var controller in _serverControllers.Values)
            {
                if(ignoreSiteIds != null && ignoreSiteIds.Contains(controller.SiteId))
                {
                    continue;
                }
                tasks.Add(controller.GetLicensePlateEventsAsync(searchInfo));
            }
            return tasks;
        }

        /// <summary>
        /// Same fan-out as GetLicensePlateEvents, but through SearchLPREvents. The task list is
        /// returned directly and is not awaited here.
        /// </summary>
        public IEnumerable<Task<SearchResult>> SearchLPREventsAsync(SearchInfo searchInfo, ReadOnlyCollection<Guid> ignoreSiteIds)
        {
            var tasks = new List<Task<SearchResult>>();
            foreach (var controller in _serverControllers.Values)
            {
                if (ignoreSiteIds != null && ignoreSiteIds.Contains(controller.SiteId))
                {
                    continue;
                }
                tasks.Add(controller.SearchLPREvents(searchInfo));
            }
            return tasks;
        }

        /// <summary>
        /// Chooses a branch by the generic type of the event args and ignores any other args type.
        /// Each branch overwrites the site's state with Success or Faulted and passes the data to
        /// ConfigurationSettingsCache; on a fault Result is null, so null is passed on.
        /// </summary>
        private void controller_SearchListsResultEvent(object sender, EventArgs args)
        {
            if (args is SearchListsResultEventArgs<GetLicensePlateListsResp> result)
            {
                // Only license plate lists go to the cache together with their site id; the other
                // branches pass data without a site.
                _listStates[result.SiteId] = result.IsFaulted ? LoadingState.Faulted : LoadingState.Success;
                ConfigurationSettingsCache.Instance.UpdateLicensePlateLists(
                    result.Result?.LicensePlateLists,
                    result.SiteId
                    );
            }
            else if (args is SearchListsResultEventArgs<GetAllCountryCodesResp> countryCodeResult)
            {
                _countryCodeStates[countryCodeResult.SiteId] = countryCodeResult.IsFaulted ? LoadingState.Faulted : LoadingState.Success;
                ConfigurationSettingsCache.Instance.UpdateCountryCodes(
                    countryCodeResult.Result?.CountryCodes
                    );
            }
            else if (args is SearchListsResultEventArgs<GetVideoSourcesResponse> videoSourceResult)
            {
                _videoSourceStates[videoSourceResult.SiteId] = videoSourceResult.IsFaulted ? LoadingState.Faulted : LoadingState.Success;
                ConfigurationSettingsCache.Instance.UpdateVideoSources(
                    videoSourceResult.Result?.VideoSourceInfos
                    );
            }
            else if (args is SearchListsResultEventArgs<GetCountryModulesWithLicensePlateStylesResp> contryModuleResult)
            {
                _countryModuleStates[contryModuleResult.SiteId] = contryModuleResult.IsFaulted ? LoadingState.Faulted : LoadingState.Success;
                // The null-conditional on Result skips the rest of the chain, so a faulted load
                // passes null instead of calling ToList.
                ConfigurationSettingsCache.Instance.UpdateLicensePlateStyles(contryModuleResult.Result?.CountryModuleWithLicensePlateStyles.ToList());
            }
        }
    }
}
