/*
 * Connects the client plugin to one LPR server site. It wraps that site's command service for
 * match list edits, video source and country code queries, and license plate event searches, and
 * writes an audit entry after each successful user action. Search-list data is loaded by three
 * 5-second timers that GetSearchLists starts. Each handler stops its own timer, fetches, raises
 * SearchListsResultEvent on success and restarts the timer on failure or empty data, so loading
 * repeats until the server answers. Event searches choose a path from the event server version and
 * report failures as flagged SearchResult values instead of exceptions. Close releases the service
 * clients, the logger and the timers, while Dispose releases only the timers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Timers;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.LPRPlugin.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using ServiceFaultException = VideoOS.LPR.Common.WCF.Client.ServiceFaultException;
using ListPropertiesHelper = VideoOS.LPR.Plugin.Utils.ListPropertiesHelper;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// One instance serves one site, the one named by the ServerId passed to the constructor;
    /// SiteId, the log lines and every result carry its Id.
    /// </summary>
    public class ServerController : IDisposable
    {
        private readonly ServerId _serverId;

        /// <summary>
        /// Command service wrapper behind every list, video source, country code and event-search
        /// call; its CallWithRetry methods take a delegate that receives the client and a token.
        /// </summary>
        private readonly PluginCommandClientWrapper _pluginCommandClient;
        /// <summary>
        /// Hands out the alarm client on each call in GetLicensePlateEventCountAsync.
        /// </summary>
        private readonly AlarmCommandClientManager _alarmCommandClientManager = new AlarmCommandClientManager();

        /// <summary>
        /// Obtained once at construction and used here only by Close.
        /// </summary>
        private readonly AlarmClient _alarmClient;

        /// <summary>
        /// Audit logger for this site; it is written after successful searches and list edits and
        /// is closed in Close.
        /// </summary>
        private readonly Logger _auditLogger;

        /// <summary>
        /// Raised from thread-pool continuations of the three timer handlers, once per kind of data
        /// loaded. The args carry the list, country-code or video-source response with the site id,
        /// so handlers must not assume the UI thread.
        /// </summary>
        public event EventHandler SearchListsResultEvent;

        /// <summary>
        /// While started, each of the three timers fires every 5000 ms. A handler stops its own
        /// timer before fetching, so a failed fetch is retried 5 s after it completes.
        /// </summary>
        private readonly Timer _countryMoudleTimer = new Timer(5000);

        private readonly Timer _videoSourceMoudleTimer = new Timer(5000);

        private readonly Timer _listsMoudleTimer = new Timer(5000);

        /// <summary>
        /// Serialises starting and stopping timers in GetSearchLists and the success paths against
        /// Close and Dispose tearing them down.
        /// </summary>
        private readonly object _timerLock = new object();

        /// <summary>
        /// Sets up the clients and wires the timer handlers but starts no timer; GetSearchLists
        /// does that. Logger initialisation runs on the thread pool, so the constructor does not
        /// wait for it.
        /// </summary>
        public ServerController(ServerId serverId, Uri serverAddress)
        {
            _serverId = serverId;
            _pluginCommandClient = new PluginCommandClientWrapper(serverId, serverAddress);
            _alarmClient = new AlarmCommandClientManager().GetAlarmCommandClient(serverId);
            _auditLogger = new Logger(serverId);

            _countryMoudleTimer.Elapsed += _countryMoudleTimer_Elapsed;
            _videoSourceMoudleTimer.Elapsed += _videoSourceMoudleTimer_Elapsed;
            _listsMoudleTimer.Elapsed += _listsMoudleTimer_Elapsed;

            Task.Run(() => { _auditLogger.Initialize(); });
        }

        public Guid SiteId => _serverId.Id;

        /// <summary>
        /// Loads the match lists. Any non-faulted result is published, even a null or empty one;
        /// only a fault restarts the timer.
        /// </summary>
        private void _listsMoudleTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _listsMoudleTimer.Stop();
            var getListTask = Task.Run(() => { return GetLists(); });
            getListTask.ContinueWith(t =>
            {
                if (!t.IsFaulted)
                {
                    OnSearchListsResultEvent(new SearchListsResultEventArgs(t.Result, _serverId.Id));
                    lock (_timerLock)
                        _listsMoudleTimer?.Stop();
                }
                else
                {
                    // Marks every inner exception handled so the faulted task is not reported as
                    // unobserved; the error itself is dropped without logging.
                    t.Exception?.Handle(x => { return true; });
                    _listsMoudleTimer.Start();
                }
            });
        }

        private void _videoSourceMoudleTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _videoSourceMoudleTimer.Stop();
            // Uses the unsafe variant so a ServiceFaultException faults the task and causes a
            // retry, instead of being turned into an empty response as GetVideoSources does.
            var getSourceTask = Task.Factory.StartNew(() => { return GetVideoSourcesUnsafe(); });
            getSourceTask.ContinueWith(t => {
                if (!t.IsFaulted)
                {
                    // A response with no video sources counts as not ready: the timer restarts and
                    // asks again 5 s later.
                    if (t.Result != null && t.Result.VideoSourceInfos != null
                        && t.Result.VideoSourceInfos.Any())
                    {
                        OnSearchListsResultEvent(new SearchListsResultEventArgs(t.Result, _serverId.Id));
                        lock (_timerLock)
                            _videoSourceMoudleTimer?.Stop();
                    }
                    else
                    {
                        _videoSourceMoudleTimer.Start();
                    }
                }
                else
                {
                    t.Exception?.Handle(x => { return true; });
                    _videoSourceMoudleTimer.Start();
                }
            });
        }

        /// <summary>
        /// The country call is already asynchronous, so it runs without Task.Run. The catch covers
        /// a ServiceFaultException thrown synchronously while the call starts, and that case also
        /// restarts the timer.
        /// </summary>
        private void _countryMoudleTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _countryMoudleTimer.Stop();
            try
            {
                var task = _pluginCommandClient.CallWithRetryAsync<GetAllCountryCodesResp>((client, token) => client.GetAllCountryCodesAsync(token,
                    new GetAllCountryCodesParams()));
                task.ContinueWith(t =>
                {
                    if (!t.IsFaulted)
                    {
                        // As with video sources, an empty country list is not published and
                        // triggers another attempt.
                        if ((t.Result != null) && (t.Result.CountryCodes != null)
                            && t.Result.CountryCodes.Any())
                        {
                            OnSearchListsResultEvent(new SearchListsResultEventArgs(t.Result, _serverId.Id));
                            lock (_timerLock)
                                _countryMoudleTimer?.Stop();
                        }
                        else
                        {
                            _countryMoudleTimer.Start();
                        }
                    }
                    else
                    {
                        t.Exception?.Handle(x => { return true; });
                        _countryMoudleTimer.Start();
                    }
                });
            }
            catch (ServiceFaultException)
            {
                _countryMoudleTimer.Start();
            }
        }

        /// <summary>
        /// Shuts the logger and both service clients first. Then, under the lock, it detaches each
        /// handler before closing its timer, so later Elapsed events no longer reach the handlers.
        /// </summary>
        public void Close()
        {
            _auditLogger.Close();
            _alarmClient.Close();
            _pluginCommandClient.Close();

            lock (_timerLock)
            {
                if (_countryMoudleTimer != null)
                {
                    _countryMoudleTimer.Elapsed -= _countryMoudleTimer_Elapsed;
                    _countryMoudleTimer.Close();
                    _countryMoudleTimer.Dispose();
                }

                if (_videoSourceMoudleTimer != null)
                {
                    _videoSourceMoudleTimer.Elapsed -= _videoSourceMoudleTimer_Elapsed;
                    _videoSourceMoudleTimer.Close();
                    _videoSourceMoudleTimer.Dispose();
                }

                if (_listsMoudleTimer != null)
                {
                    _listsMoudleTimer.Elapsed -= _listsMoudleTimer_Elapsed;
                    _listsMoudleTimer.Close();
                    _listsMoudleTimer.Dispose();
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public GetLicensePlateListsResp GetLists()
        {
            // Blocking call with retry, used directly by the lists timer; faults propagate to the
            // caller.
            return _pluginCommandClient.CallWithRetry((wcfClient, token) =>
                wcfClient.GetLicensePlateLists(token, new GetLicensePlateListsParams()));
        }

        /// <summary>
        /// Runs the paged query on the thread pool; startIndex and count go to the server
        /// unchanged.
        /// </summary>
        public async Task<LicensePlateInfo[]> SearchListAsync(Guid listId, string listName, string searchFilter,
            int startIndex, int count)
        {
            return await Task.Run(async () =>
            {
                var parameters = new GetLicensePlatesParams
                {
                    ListId = listId,
                    SearchFilter = searchFilter,
                    StartIndex = startIndex,
                    Count = count
                };

                try
                {
                    var resp =
                        await
                            _pluginCommandClient.CallWithRetryAsync((client, token) => client.GetMatchListItemsAsync(token, parameters));

                    // A server may answer with full infos or with bare plates, and either one
                    // counts as a result and writes the audit entry. A null response, or one with
                    // both arrays null, returns null and writes no audit.
                    if (resp != null && (resp.LicensePlateInfos != null || resp.LicensePlates != null))
                    {
                        _auditLogger.LogSearchLicensePlateList(listName, searchFilter);

                        // Infos win when present. Otherwise each bare plate becomes an info with
                        // only its registration number and an empty property array, so plate
                        // "AB123" yields one info with zero properties.
                        return resp.LicensePlateInfos ??
                               resp.LicensePlates.Select(x => new LicensePlateInfo
                               {
                                   LicensePlate = new LicensePlate {RegistrationNumber = x.RegistrationNumber},
                                   Properties = new LicensePlateProperty[] { }
                               }).ToArray();
                    }

                    return null;
                }
                catch (ServiceFaultException e)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController",
                        String.Format(CultureInfo.InvariantCulture, "Failed search list {0} on site {1}. Exception: {2}",
                            listName, _serverId.Id, e.Message));
                    // Rethrown after logging so the caller sees the fault; other exception types
                    // propagate without this log line.
                    throw;
                }
            });
        }

        public async Task<int> AddLicensePlatesAsync(Guid listId, string listName,
            IEnumerable<LicensePlateInfo> licensePlateInfos)
        {
            return await Task.Run(async () =>
            {
                // Materialised once so the same plates feed both parameter arrays and the audit
                // loop.
                var infos = licensePlateInfos.ToArray();
                // Both the info array and the plain plate array are sent, built from the same
                // input in the same order.
                var parameters = new AddLicensePlatesParams
                {
                    ListId = listId,
                    LicensePlateInfos = infos,
                    LicensePlates = infos.Select(x => x.LicensePlate).ToArray()
                };

                try
                {
                    var resp =
                        await _pluginCommandClient.CallWithRetryAsync((client, token) => client.AddMatchListItemsAsync(token, parameters));

                    // One audit entry per submitted plate, written only after the call returns
                    // without a fault.
                    foreach (var info in infos)
                    {
                        _auditLogger.LogAddLicensePlate(listName, info.LicensePlate.RegistrationNumber);
                    }

                    return resp.Count;
                }
                catch (ServiceFaultException e)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController",
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed to add plates from list {0} on site {1}. Exception: {2}", listName, _serverId.Id,
                            e.Message));
                    throw;
                }
            });
        }

        public async Task<int> DeleteLicensePlatesAsync(Guid listId, string listName, IEnumerable<string> plates)
        {
            return await Task.Run(async () =>
            {
                // Each string becomes a plate with only its registration number set; duplicates
                // are sent as given.
                var licensePlates = plates.Select(plate => new LicensePlate {RegistrationNumber = plate}).ToArray();

                var parameters = new DeleteLicensePlatesParams {ListId = listId, LicensePlates = licensePlates};

                try
                {
                    var resp =
                        await _pluginCommandClient.CallWithRetryAsync((client, token) => client.DeleteMatchListItemsAsync(token, parameters));

                    // One audit entry per plate sent, written only after a successful call.
                    foreach (var plate in licensePlates)
                    {
                        _auditLogger.LogDeleteLicensePlate(listName, plate.RegistrationNumber);
                    }

                    return resp.Count;
                }
                catch (ServiceFaultException e)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController",
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed to delete plates from list {0} on site {1}. Exception: {2}", listName, _serverId.Id,
                            e.Message));
                    throw;
                }
            });
        }

        /// <summary>
        /// Yields true on success. A failure surfaces as the rethrown ServiceFaultException, so the
        /// task never yields false.
        /// </summary>
        public async Task<bool> ClearLicensePlatesAsync(Guid listId, string listName)
        {
            return await Task.Run(async () =>
            {
                var parameters = new ClearLicensePlatesParams {ListId = listId};

                try
                {
                    await _pluginCommandClient.CallWithRetryAsync((client, token) => client.ClearMatchListItemsAsync(token, parameters));

                    _auditLogger.LogClearLicensePlates(listName);

                    return true;
                }
                catch (ServiceFaultException e)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController",
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed to clear all plates from list {0} on site {1}. Exception: {2}", listName,
                            _serverId.Id, e.Message));
                    throw;
                }
            });
        }

        /// <summary>
        /// Asks the server how many items of the list match searchFilter; listName appears only in
        /// the failure log.
        /// </summary>
        public async Task<int> GetLicensePlateCountAsync(Guid listId, string listName, string searchFilter)
        {
            return await Task.Run(async () =>
            {
                var parameters = new GetLicensePlateCountParams {ListId = listId, SearchFilter = searchFilter};

                try
                {
                    var resp = await
                        _pluginCommandClient.CallWithRetryAsync((client, token) => client.GetMatchListItemsCountAsync(token, parameters));

                    return resp.Count;
                }
                catch (ServiceFaultException e)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController",
                        String.Format(CultureInfo.InvariantCulture,
                            "Failed to clear all plates from list {0} on site {1}. Exception: {2}", listName,
                            _serverId.Id, e.Message));
                    throw;
                }
            });
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public GetVideoSourcesResponse GetVideoSources()
        {
            // A ServiceFaultException is logged and replaced by an empty, non-null
            // VideoSourceInfos list; other exception types propagate.
            try
            {
                return GetVideoSourcesUnsafe();
            }
            catch (ServiceFaultException e)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ServerController",
                    String.Format(CultureInfo.InvariantCulture, "Failed to get video sources from {0}. Exception: {1}",
                        _serverId.Id, e.Message));
            }

            return new GetVideoSourcesResponse {VideoSourceInfos = new List<VideoSourceInfo>()};
        }

        /// <summary>
        /// Each returned entry is deserialized as a video source item and reduced to its id, its
        /// name, this site's id and the id of its camera. A null response or source list yields an
        /// empty, non-null list.
        /// </summary>
        private GetVideoSourcesResponse GetVideoSourcesUnsafe()
        {
            List<VideoSourceInfo> infos = new List<VideoSourceInfo>();
            var resp =
                _pluginCommandClient.CallWithRetry((wcfClient, token) =>
                    wcfClient.GetVideoSources(token, new VideoOS.LPR.Common.WCF.DataContracts.GetVideoSourcesParams()));
            if (resp != null && resp.VideoSources != null)
            {
                foreach (var item in resp.VideoSources)
                {
                    var vsi = Common.Config.VideoSourceItem.DeserializeItem(item);
                    infos.Add(new VideoSourceInfo()
                    {
                        Id = vsi.FQID.ObjectId,
                        Name = vsi.Name,
                        SiteId = _serverId.Id,
                        SourceCameraId = vsi.Config.CameraFQID.ObjectId,
                    });
                }
            }

            return new GetVideoSourcesResponse {VideoSourceInfos = infos};
        }

        /// <summary>
        /// Starts all three loaders together, and each one stops itself after publishing. Calling
        /// this again later fetches and publishes the data again.
        /// </summary>
        public void GetSearchLists()
        {
            lock (_timerLock)
            {
                _countryMoudleTimer?.Start();
                _listsMoudleTimer?.Start();
                _videoSourceMoudleTimer?.Start();
            }
        }

        /// <summary>
        /// Retrieves LPR events matching the supplied search criteria.
        /// Selects the search path based on the Event Server version:
        ///   • Event Server ≥ 3.1  →  DoSearchLPREvents
        ///   • Event Server &lt; 3.1  →  DoSearchLPREventsLegacy
        /// </summary>
        public Task<SearchResult> SearchLPREvents(SearchInfo searchInfo)
        {
            // A null version is treated as older than 3.1 and selects the legacy path.
            var version = VideoOS.LPR.Common.Utils.VersionHelper.GetEventServerVersion2(_serverId);

            return version != null && version >= new Version(3, 1, 0, 0)
                ? DoSearchLPREvents(searchInfo)
                : DoSearchLPREventsLegacy(searchInfo);
        }

        /// <summary>
        /// Asynchronously looks up <paramref name="registrationNumber"/> in the list identified by
        /// <paramref name="listId"/> and returns the properties stored for it.
        /// Failures are logged and yield an empty list.
        /// </summary>
        /// <param name="registrationNumber">The license plate number text to search for.</param>
        /// <param name="listId">The unique ID of the list to query.</param>
        /// <returns>
        /// A task containing a <see cref="List{T}"/> of key-value pair string properties for display; empty if nothing was found.
        /// </returns>
        public async Task<List<KeyValuePair<string, string>>> LookupLicensePlatesAsync(string registrationNumber,
            Guid listId)
        {
            var propertiesForUi = new List<KeyValuePair<string, string>>();

            var pararms = new LookupLicensePlateInfosParams
            {
                LicensePlateLookups = new[]
                {
                    new LicensePlateLookupGroup
                    {
                        ListId = listId,
                        LicensePlates = new[] {new LicensePlate {RegistrationNumber = registrationNumber}}
                    }
                }
            };

            try
            {
                LookupLicensePlateInfosResp resp = null;
                try
                {
                    resp = await _pluginCommandClient.CallWithRetryAsync(
                        (client, token) => client.LookupMatchListItemInfosAsync(token, pararms));
                }
                catch (ServiceFaultException fault)
                {
                    // A fault whose inner exception is ActionNotSupportedException is swallowed,
                    // leaving resp null, so the method returns an empty list. Any other fault
                    // reaches the outer catch, is logged, and also ends in an empty list.
                    if (!(fault.InnerException is ActionNotSupportedException))
                        throw;
                }

                // Only the group for the requested list is used; a null response skips straight to
                // the empty return.
                var group = resp?.LicensePlateLookupResultGroups.FirstOrDefault(x => x.LicensePlateList.Id == listId);
                if (group != null)
                {
                    IEnumerable<LicensePlateProperty> properties = null;
                    // Properties come from the first plate info only. With no infos, null
                    // properties are passed to the helper along with the list's property
                    // definitions.
                    if (group.LicensePlateInfos.Any())
                    {
                        properties = group.LicensePlateInfos.First().Properties;
                    }

                    propertiesForUi = ListPropertiesHelper.BuildPropertyKeyValuePairsForUI(
                        group.LicensePlateList.PropertyDefinitions, properties);
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }

            return propertiesForUi;
        }

        /// <summary>
        /// Counts this site's events that match the search group, through the event server's alarm
        /// service.
        /// </summary>
        public async Task<int> GetLicensePlateEventCountAsync(VideoOS.EventServer.Communication.AlarmClient.SearchGroup searchGroup)
        {
            // Fetched from the manager on each call rather than taken from _alarmClient.
            AlarmClient alarmClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverId);
            // Awaited, so that a fault (such as a server without the count action) reaches the
            // caller as itself.
            GetEventCountResp resp = await Task<GetEventCountResp>.Factory.FromAsync(alarmClient.BeginGetEventCount, alarmClient.EndGetEventCount,
                new GetEventCountParams { SearchGroup = searchGroup }, null).ConfigureAwait(false);
            return resp.Count;
        }

        /// <summary>
        /// Gets one page of this site's events for the search, as license plate events of this site;
        /// a failed or timed out search gives a result flagged ErrorOccurred.
        /// </summary>
        public async Task<GetLicensePlateEventsResult> GetLicensePlateEventsAsync(SearchInfo searchInfo)
        {
            // Completes with whichever search path SearchLPREvents chose.
            SearchResult searchResult = await SearchLPREvents(searchInfo).ConfigureAwait(false);
            // An error, a timeout or a missing result all give a flagged result for this site with
            // no events, rather than an exception.
            if (searchResult.Error || searchResult.TimeoutError || searchResult.Result == null)
                return new GetLicensePlateEventsResult(SiteId, null, true);
            // Each line is wrapped as an event of this site, with the other three constructor
            // arguments left null.
            return new GetLicensePlateEventsResult(SiteId, searchResult.Result.Select(line => new LicensePlateEvent(line, null, null, null)), false);
        }

        /// <summary>
        /// Retrieves license plate events from an Event Server of version 3.1 or later.
        /// </summary>
        private Task<SearchResult> DoSearchLPREvents(SearchInfo searchInfo)
        {
            // Callers receive this source's task. The work below completes it with the events or
            // with a flagged error result.
            var taskCompletionSource = new TaskCompletionSource<SearchResult>();

            var task = Task.Run(async () =>
            {
                try
                {
                    // The synchronous search is wrapped in Task.Run to fit the async retry helper.
                    // The criteria are converted to the legacy shape on this path as well.
                    var resp = await _pluginCommandClient.CallWithRetryAsync((client, token) =>
                        Task.Run(() => client.SearchLicensePlateEvents(token, new SearchLicensePlateEventsParams
                        {
                            SearchId = searchInfo.SearchId,
                            SearchGroup = LegacySearchConverter.ConvertToLegacy(searchInfo.SearchGroup),
                            SearchOrders = LegacySearchConverter.ConvertToLegacy(searchInfo.SearchOrders),
                            Page = searchInfo.Page,
                            PageSize = searchInfo.PageSize
                        })));

                    if (resp?.Result != null)
                    {
                        List<EventLine> licensePlateInfoEvents = new List<EventLine>();

                        foreach (var licensePlateInfoEvent in resp.Result)
                        {
                            // Moves each timestamp 3 ms later, in place on the response's
                            // EventLine objects, the same shift the legacy path makes;
                            // 10:15:30.120 becomes 10:15:30.123.
                            licensePlateInfoEvent.Timestamp =
                                licensePlateInfoEvent.Timestamp.AddMilliseconds(3);

                            licensePlateInfoEvents.Add(licensePlateInfoEvent);
                        }

                        taskCompletionSource.SetResult(new SearchResult(licensePlateInfoEvents.ToArray(), resp.SearchId,
                            _serverId.Id));
                        // The audit entry follows a successful result only.
                        _auditLogger.LogSearchLicensePlateEvents(searchInfo.GenerateAuditLogString());
                    }
                }
                catch (Exception ex)
                {
                    LogException(ex);

                    // A timeout carried as the inner exception sets both Error and TimeoutError;
                    // any other failure sets only Error.
                    if (ex.InnerException is TimeoutException)
                        taskCompletionSource.SetResult(new SearchResult(null, searchInfo.SearchId, _serverId.Id)
                            {Error = true, TimeoutError = true});
                    else
                    {
                        taskCompletionSource.SetResult(new SearchResult(null, searchInfo.SearchId, _serverId.Id)
                            {Error = true});
                    }
                }
            }).ContinueWith(t =>
            {
                // Reached only when the outer task faults despite the catch. It logs, marks the
                // exception handled, and completes with an empty, unflagged result.
                if (t.Exception != null)
                {
                    LogException(t.Exception);
                }

                t.Exception?.Handle(x => { return true; });
                taskCompletionSource.SetResult(new SearchResult(new EventLine[0],
                    searchInfo.SearchId, _serverId.Id));
            }, TaskContinuationOptions.OnlyOnFaulted);

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Retrieves LPR events from an Event Server older than 3.1, converting the search
        /// criteria to the legacy format and compensating for database timestamp resolution.
        /// </summary>
        private Task<SearchResult> DoSearchLPREventsLegacy(SearchInfo searchInfo)
        {
            // The criteria are converted before any task starts, so a conversion error throws from
            // this method instead of faulting the returned task.
            var taskCompletionSource = new TaskCompletionSource<SearchResult>();
            var legacySearchGroup = LegacySearchConverter.ConvertToLegacy(searchInfo.SearchGroup);
            var legacySearchOrders = LegacySearchConverter.ConvertToLegacy(searchInfo.SearchOrders);

            var task = Task.Run(() =>
            {
                var parameters = new SearchLicensePlateEventsParams
                {
                    SearchId = searchInfo.SearchId,
                    SearchGroup = legacySearchGroup,
                    SearchOrders = legacySearchOrders,
                    Page = searchInfo.Page,
                    PageSize = searchInfo.PageSize
                };
                // The outer task only starts the search and attaches a continuation. The source is
                // completed from that continuation, not when the outer task ends.
                var searchTask = _pluginCommandClient.CallWithRetryAsync((client, token) =>
                    Task.Run(() => client.SearchLicensePlateEvents(token, parameters)));
                searchTask.ContinueWith(t =>
                {
                    if (!t.IsFaulted)
                    {
                        if ((t.Result != null) && (t.Result.Result != null))
                        {
                            // Shifts each line's timestamp 3 ms later, in place, before
                            // publishing.
                            CompensateForDbTimestampResolution(t.Result.Result);

                            taskCompletionSource.SetResult(new SearchResult(t.Result.Result, t.Result.SearchId,
                                _serverId.Id));
                            _auditLogger.LogSearchLicensePlateEvents(searchInfo.GenerateAuditLogString());
                        }
                    }
                    else
                    {
                        if (t.Exception != null)
                        {
                            LogException(t.Exception);
                        }

                        t.Exception?.Handle(x => { return true; });

                        // A timeout sets only TimeoutError here, not Error. Any other fault gives
                        // a result with neither flag and no lines, which
                        // GetLicensePlateEventsAsync still treats as failed because Result is
                        // null.
                        if (t.Exception.InnerException is TimeoutException)
                            taskCompletionSource.SetResult(new SearchResult(null, searchInfo.SearchId, _serverId.Id) {TimeoutError = true});
                        else
                        {
                            taskCompletionSource.SetResult(new SearchResult(null, searchInfo.SearchId, _serverId.Id));
                        }
                    }
                });
            }).ContinueWith(t =>
            {
                // Same fallback as on the 3.1 path: log, mark handled, and complete with an empty
                // event array.
                if (t.Exception != null)
                {
                    LogException(t.Exception);
                }

                t.Exception?.Handle(x => { return true; });
                taskCompletionSource.SetResult(new SearchResult(new EventLine[0],
                    searchInfo.SearchId, _serverId.Id));
            }, TaskContinuationOptions.OnlyOnFaulted);

            return taskCompletionSource.Task;
        }

        private static void CompensateForDbTimestampResolution(IEnumerable<EventLine> eventLines)
        {
            foreach (var licensePlateInfoEvent in eventLines)
            {
                licensePlateInfoEvent.Timestamp = licensePlateInfoEvent.Timestamp.AddMilliseconds(3);
            }
        }

        /// <summary>
        /// Walks the inner-exception chain and appends each message, so an exception "A" wrapping
        /// "B" logs "Message = A Message = B ". Every message goes under the event-search failure
        /// text, whichever caller passes it.
        /// </summary>
        private static void LogException(Exception ex)
        {
            var exceptionStr = string.Empty;
            var exception = ex;
            while (true)
            {
                exceptionStr += "Message = " + exception.Message + " ";
                if (exception.InnerException == null)
                {
                    break;
                }

                exception = exception.InnerException;
            }

            EnvironmentManager.Instance.Log(true, "LPR.ServerController",
                String.Format(CultureInfo.InvariantCulture, "Failed to search LPR events, Exception: {0}",
                    exceptionStr));
        }

        private void OnSearchListsResultEvent(SearchListsResultEventArgs args)
        {
            // The delegate is read once, so a subscriber removed at the same moment does not cause
            // a null call.
            SearchListsResultEvent?.Invoke(this, args);
        }

        /// <summary>
        /// Releases only the timers; the service clients and the logger are released by Close.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // When disposing is false nothing is released, since the timers are managed objects.
            if (disposing == false)
                return;

            lock (_timerLock)
            {
                _videoSourceMoudleTimer?.Dispose();
                _listsMoudleTimer?.Dispose();
                _countryMoudleTimer?.Dispose();
            }
        }
    }
}
