/*
 * Talks to one LPR server site. A plugin command client handles match lists, video sources,
 * country codes and plate styles, and an alarm client handles event searches. Successful actions
 * are written to the audit logger. GetSearchLists starts four one-shot 5-second timers, each
 * fetching one kind of lookup data and raising SearchListsResultEvent with the finished task; on a
 * fault that timer is restarted, so each fetch retries every 5 seconds until it succeeds.
 * _timerLock orders timer starts against Dispose, which nulls each timer so later starts skip it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.Common.Communication.Info;
using VideoOS.LPR.Common.Communication.VideoSources;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.Loggers;
using VideoOS.LPR.Common.Utils;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using msEventLine = VideoOS.Platform.Proxy.Alarm.EventLine;
using GetVideoSourcesParams = VideoOS.LPR.Common.WCF.DataContracts.GetVideoSourcesParams;
using SearchGroup = VideoOS.EventServer.Communication.AlarmClient.SearchGroup;

namespace VideoOS.LPR.Common.Communication
{
    /// <summary>
    /// Owns its two clients and four timers; call Close to shut the clients and timers down,
    /// because Dispose alone only tears down the timers.
    /// </summary>
    public class ServerController : IDisposable
    {
        #region Private Fields

        private readonly ServerId _serverId;
        private readonly PluginCommandClientWrapper _pluginCommandClient;
        private readonly AlarmClient _alarmClient;
        private readonly AuditLogger _auditLogger;
        /// <summary>
        /// Each timer is 5000 ms, and the constructor makes it one-shot, so it fires once for each
        /// Start.
        /// </summary>
        private Timer _countryModuleTimer = new Timer(5000);
        private Timer _videoSourceTimer = new Timer(5000);
        private Timer _listsTimer = new Timer(5000);
        private Timer _licensePlateStylesTimer = new Timer(5000);
        /// <summary>
        /// Held by Start, GetSearchLists and Dispose, so a timer is never started while Dispose is
        /// detaching, closing and nulling timers inside the same lock.
        /// </summary>
        private readonly object _timerLock = new object();

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Raised once per fetch attempt from a timer continuation, for faulted attempts as well.
        /// Handlers get the completed task and the site id in SearchListsResultEventArgs&lt;T&gt;,
        /// and must check the task state themselves.
        /// </summary>
        public event EventHandler SearchListsResultEvent;

        #endregion Public Events

        #region Public Constructors

        public ServerController(ServerId serverId, Uri serverAddress)
        {
            _serverId = serverId;
            _pluginCommandClient = new PluginCommandClientWrapper(serverId, serverAddress);

            // The alarm client is used only for event counts and event line searches.
            _alarmClient = new AlarmCommandClientManager().GetAlarmCommandClient(serverId);
            _auditLogger = new AuditLogger(serverId);

            // With AutoReset false a timer stops after one Elapsed; only the fault paths in the
            // handlers start it again.
            _countryModuleTimer.AutoReset = false;
            _countryModuleTimer.Elapsed += _countryModuleTimer_Elapsed;
            _videoSourceTimer.AutoReset = false;
            _videoSourceTimer.Elapsed += _videoSourceTimer_Elapsed;
            _listsTimer.AutoReset = false;
            _listsTimer.Elapsed += _listsTimer_Elapsed;
            _licensePlateStylesTimer.AutoReset = false;
            _licensePlateStylesTimer.Elapsed += LicensePlateStylesTimerElapsed;

            // Audit logger initialization runs on the thread pool and is not awaited, so the
            // constructor returns before it finishes.
            Task.Run(() => _auditLogger.Initialize());
        }

        #endregion Public Constructors

        #region Public Properties

        public Guid SiteId => _serverId.Id;

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Null-conditional start, because Dispose may already have set the field to null when a
        /// fault continuation reaches this point.
        /// </summary>
        private void Start(Timer timer)
        {
            lock (_timerLock)
            {
                timer?.Start();
            }
        }

        /// <summary>
        /// Fetches the country modules and their license plate styles through the retrying plugin
        /// call, then reports the outcome.
        /// </summary>
        private void LicensePlateStylesTimerElapsed(object sender, ElapsedEventArgs e)
        {
            _pluginCommandClient.CallWithRetryAsync(
                    (client, token) => client.GetCountryModulesWithLicensePlateStylesAsync(token,
                        new GetCountryModulesWithLicensePlateStylesParams()), "LicensePlateStylesTimerElapsed")
                .ContinueWith(t =>
                {
                    // The event is raised before the fault is handled, so listeners see the
                    // faulted task with its exception.
                    SearchListsResultEvent?.Invoke(this, new SearchListsResultEventArgs<GetCountryModulesWithLicensePlateStylesResp>(t, _serverId.Id));

                    if (t.IsFaulted)
                    {
                        // Returning true for every inner exception marks the aggregate as
                        // observed, so it is not rethrown later as an unobserved task exception.
                        t.Exception.Handle(x => true);
                        // Schedules another attempt 5 seconds later; a successful fetch leaves the
                        // timer stopped.
                        Start(_licensePlateStylesTimer);
                    }
                }, TaskScheduler.Current);
        }

        /// <summary>
        /// Same report-then-retry pattern as the plate styles timer, for the match lists returned
        /// by GetListsAsync.
        /// </summary>
        private void _listsTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            GetListsAsync()
                .ContinueWith(t =>
                {
                    SearchListsResultEvent?.Invoke(this, new SearchListsResultEventArgs<GetLicensePlateListsResp>(t, _serverId.Id));

                    if (t.IsFaulted)
                    {
                        t.Exception.Handle(x => true);
                        Start(_listsTimer);
                    }
                }, TaskScheduler.Current);
        }

        /// <summary>
        /// GetVideoSourcesUnsafe is synchronous, so it is started as a task to get a
        /// Task&lt;GetVideoSourcesResponse&gt; for the shared report-and-retry continuation.
        /// </summary>
        private void _videoSourceTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Task
                .Factory.StartNew(() => GetVideoSourcesUnsafe())
                .ContinueWith(t =>
                {
                    SearchListsResultEvent?.Invoke(this, new SearchListsResultEventArgs<GetVideoSourcesResponse>(t, _serverId.Id));

                    if (t.IsFaulted)
                    {
                        t.Exception.Handle(x => true);
                        Start(_videoSourceTimer);
                    }
                }, TaskScheduler.Current);
        }

        /// <summary>
        /// Same report-then-retry pattern, for the list of all country codes.
        /// </summary>
        private void _countryModuleTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _pluginCommandClient.CallWithRetryAsync(
                    (client, token) => client.GetAllCountryCodesAsync(token, new GetAllCountryCodesParams()), "_countryModuleTimer_Elapsed")
                .ContinueWith(t =>
                {
                    SearchListsResultEvent?.Invoke(this, new SearchListsResultEventArgs<GetAllCountryCodesResp>(t, _serverId.Id));

                    if (t.IsFaulted)
                    {
                        t.Exception.Handle(x => true);
                        Start(_countryModuleTimer);
                    }
                }, TaskScheduler.Current);
        }

        /// <summary>
        /// Closes the alarm and plugin clients first, then disposes the timers; Dispose does not
        /// close the clients.
        /// </summary>
        public void Close()
        {
            _alarmClient.Close();
            _pluginCommandClient.Close();

            Dispose(true);
        }

        /// <summary>
        /// The synchronous CallWithRetry is given Task&lt;GetLicensePlateListsResp&gt; as its
        /// result type, so it hands back the task produced by GetMatchListsAsync.
        /// </summary>
        private Task<GetLicensePlateListsResp> GetListsAsync()
        {
            return _pluginCommandClient.CallWithRetry<Task<GetLicensePlateListsResp>>(
                (wcfClient, token) => wcfClient.GetMatchListsAsync(token, new GetLicensePlateListsParams()), "GetListsAsync");
        }

        /// <summary>
        /// Fetches one page of a list: count items starting at startIndex, filtered by
        /// searchFilter. Returns null when the server sends neither plate form, and writes an audit
        /// entry only when data came back.
        /// </summary>
        public Task<LicensePlateInfo[]> SearchListAsync(Guid listId, string listName, string searchFilter, int startIndex, int count)
        {
            return Task.Run(async () =>
            {
                try
                {
               
                    GetLicensePlatesParams parameters = new GetLicensePlatesParams { ListId = listId, SearchFilter = searchFilter, StartIndex = startIndex, Count = count };
                    var resp = await _pluginCommandClient.CallWithRetryAsync((wcfClient, token) => wcfClient.GetMatchListItemsAsync(token, parameters), "SearchListAsync").ConfigureAwait(false);

                    // Either array being non-null counts as a result, so an empty array still
                    // produces an audit entry and an empty page.
                    if (resp != null && (resp.LicensePlateInfos != null || resp.LicensePlates != null))
                    {
                        _auditLogger.LogSearchLicensePlateList(listId, listName, searchFilter);

                        // Full LicensePlateInfos win; otherwise each bare plate is wrapped with
                        // only its registration number and no properties. For example, plates
                        // "AB123" and "CD456" become two infos with empty Properties arrays.
                        return resp.LicensePlateInfos ?? resp.LicensePlates.Select(x => new LicensePlateInfo { LicensePlate = new LicensePlate { RegistrationNumber = x.RegistrationNumber }, Properties = Array.Empty<LicensePlateProperty>() }).ToArray();
                    }

                    return null;
                }
                catch (ServiceFaultException ex)
                {
                    // Only ServiceFaultException is logged here; it and any other exception
                    // propagate through the returned task.
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController", string.Format(CultureInfo.InvariantCulture, "Failed search list {0} on site {1}. Exception: {2}", listName, _serverId.Id, ex.Message));
                    throw;
                }
            });
        }

        /// <summary>
        /// Adds plates to a list and returns the count the server reports, with one audit entry per
        /// plate sent.
        /// </summary>
        public Task<int> AddLicensePlatesAsync(Guid listId, string listName, IEnumerable<LicensePlateInfo> licensePlateInfos)
        {

            return Task.Run(async () =>
            {
                try
                {
                    // Materializing once means the caller's sequence is enumerated a single time,
                    // and the request and the audit loop see the same plates.
                    var materializedLicensePlateInfos = licensePlateInfos.ToArray();
                    // The request carries both the full infos and their bare plates, projected
                    // from the same array.
                    var parameters = new AddLicensePlatesParams
                    {
                        ListId = listId,
                        LicensePlateInfos = materializedLicensePlateInfos,
                        LicensePlates = materializedLicensePlateInfos.Select(x => x.LicensePlate).ToArray()
                    };

                    var response = await _pluginCommandClient.CallWithRetryAsync((wcfClient, token) => wcfClient.AddMatchListItemsAsync(token, parameters), "AddLicensePlatesAsync").ConfigureAwait(false);

                    // Auditing happens only after the server call returned; a thrown exception
                    // skips it entirely.
                    foreach (var p in materializedLicensePlateInfos)
                    {
                        _auditLogger.LogAddLicensePlate(listId, listName, p.LicensePlate.RegistrationNumber);
                    }

                    // This is the server's count, which can differ from the number of plates sent.
                    return response.Count;
                }
                catch (ServiceFaultException ex)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController", string.Format(CultureInfo.InvariantCulture, "Failed to add plates from list {0} on site {1}. Exception: {2}"
                        , listName, _serverId.Id, ex.Message));
                    throw;
                }
            });
        }

        /// <summary>
        /// Deletes the given plates from a list, writes one audit entry per plate after the call
        /// succeeds, and returns the server's count.
        /// </summary>
        public Task<int> DeleteLicensePlatesAsync(Guid listId, string listName, IEnumerable<LicensePlate> plates)
        {
            return Task.Run(async () =>
            {
                try
                {
                    var platesToDelete = plates.ToArray();
                    var parameters = new DeleteLicensePlatesParams
                    {
                        ListId = listId,
                        LicensePlates = platesToDelete
                    };

                    var response = await _pluginCommandClient.CallWithRetryAsync((wcfClient, token) => wcfClient.DeleteMatchListItemsAsync(token, parameters), "DeleteLicensePlatesAsync").ConfigureAwait(false);

                    foreach (var plate in platesToDelete)
                    {
                        _auditLogger.LogDeleteLicensePlate(listId, listName, plate.RegistrationNumber);
                    }

                    return response.Count;
                }
                catch (ServiceFaultException ex)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController", string.Format(CultureInfo.InvariantCulture, "Failed to delete plates from list {0} on site {1}. Exception: {2}"
                        , listName, _serverId.Id, ex.Message));
                    throw;
                }
            });
        }

        /// <summary>
        /// Removes every plate from a list. It never yields false: on failure the task faults after
        /// logging, and on success the server response is ignored.
        /// </summary>
        public Task<bool> ClearLicensePlatesAsync(Guid listId, string listName)
        {
            return Task.Run(async () =>
            {
                try
                {
                    var parameters = new ClearLicensePlatesParams { ListId = listId, };

                    var response = await _pluginCommandClient.CallWithRetryAsync((wcfClient, token) => wcfClient.ClearMatchListItemsAsync(token, parameters), "ClearLicensePlatesAsync").ConfigureAwait(false);

                    _auditLogger.LogClearLicensePlates(listId, listName);

                    return true;
                }
                catch (ServiceFaultException ex)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController", string.Format(CultureInfo.InvariantCulture, "Failed to clear all plates from list {0} on site {1}. Exception: {2}"
                        , listName, _serverId.Id, ex.Message));
                    throw;
                }
            });
        }

        /// <summary>
        /// Counts the items in a list that match searchFilter, using the same filter semantics as
        /// SearchListAsync; no audit entry is written.
        /// </summary>
        public Task<int> GetLicensePlateCountAsync(Guid listId, string listName, string searchFilter)
        {
            return Task.Run(async () =>
            {
                try
                {
                    var parameters = new GetLicensePlateCountParams { ListId = listId, SearchFilter = searchFilter };

                    var resp = await _pluginCommandClient.CallWithRetryAsync((wcfClient, token) => wcfClient.GetMatchListItemsCountAsync(token, parameters), "GetLicensePlateCountAsync").ConfigureAwait(false);

                    return resp.Count;
                }
                catch (ServiceFaultException ex)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.ServerController", string.Format(CultureInfo.InvariantCulture, "Failed to clear all plates from list {0} on site {1}. Exception: {2}"
                        , listName, _serverId.Id, ex.Message));
                    throw;
                }
            });
        }

        /// <summary>
        /// Synchronous wrapper: a ServiceFaultException is logged and gives an empty video source
        /// list, while other exceptions propagate.
        /// </summary>
        public GetVideoSourcesResponse GetVideoSources()
        {
            try
            {
                return GetVideoSourcesUnsafe();
            }
            catch (ServiceFaultException ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.ServerController", string.Format(CultureInfo.InvariantCulture,
                    "Failed to get video sources from {0}. Exception: {1}", _serverId.Id, ex.Message));
            }

            return new GetVideoSourcesResponse { VideoSourceInfos = new List<VideoSourceInfo>() };
        }

        /// <summary>
        /// Fetches the video source configurations as serialized items. Each item is turned into a
        /// VideoSourceInfo holding the source's object id, its name, this site's id and the object
        /// id of its configured camera. A null response or null array gives an empty list.
        /// </summary>
        private GetVideoSourcesResponse GetVideoSourcesUnsafe()
        {
            var videoSources = new List<VideoSourceInfo>();

            GetVideoSourcesResp resp = null;

            try
            {
                resp = _pluginCommandClient.CallWithRetry(
                        (wcfClient, token) => wcfClient.GetVideoSources(token, new GetVideoSourcesParams()), "GetVideoSourcesUnsafe");
            }
            catch (Exception)
            {
                throw;
            }

            if (resp != null && resp.VideoSources != null)
            {
                foreach (var xml in resp.VideoSources)
                {
                    // Each entry is serialized item text that VideoSourceItem.DeserializeItem
                    // turns back into an item with FQID, Name and Config.
                    var config = VideoSourceItem.DeserializeItem(xml);
                    videoSources.Add(new VideoSourceInfo
                    {
                        Id = config.FQID.ObjectId,
                        Name = config.Name,
                        SiteId = _serverId.Id,
                        SourceCameraId = config.Config.CameraFQID.ObjectId
                    });
                }
            }

            return new GetVideoSourcesResponse { VideoSourceInfos = videoSources };
        }

        /// <summary>
        /// Kicks off all four lookup fetches; each fires 5 seconds after this call and reports
        /// through SearchListsResultEvent. Timers already nulled by Dispose are skipped.
        /// </summary>
        public void GetSearchLists()
        {
            lock (_timerLock)
            {
                if (_countryModuleTimer != null)
                {
                    _countryModuleTimer.Start();
                }

                if (_listsTimer != null)
                {
                    _listsTimer.Start();
                }

                if (_videoSourceTimer != null)
                {
                    _videoSourceTimer.Start();
                }

                if (_licensePlateStylesTimer != null)
                {
                    _licensePlateStylesTimer.Start();
                }
            }
        }

        /// <summary>
        /// The number of this site's events that match the search group.
        /// </summary>
        public async Task<int> GetLicensePlateEventCountAsync(SearchGroup searchGroup)
        {
            // FromAsync adapts the alarm client's Begin/End pair into a task; a failed call faults
            // the returned task.
            GetEventCountResp resp = await Task<GetEventCountResp>.Factory.FromAsync(_alarmClient.BeginGetEventCount, _alarmClient.EndGetEventCount,
                new GetEventCountParams { SearchGroup = searchGroup }, null).ConfigureAwait(false);
            return resp.Count;
        }

        /// <summary>
        /// One page of this site's events for the search, as license plate events of this site; a
        /// failed search gives a result flagged ErrorOccurred.
        /// </summary>
        public async Task<GetLicensePlateEventsResult> GetLicensePlateEventsAsync(SearchInfo searchInfo)
        {
            // SearchLPREvents signals an alarm client failure through IsFaulted rather than a
            // faulted task.
            SearchResult searchResult = await SearchLPREvents(searchInfo).ConfigureAwait(false);
            if (searchResult.IsFaulted)
                return new GetLicensePlateEventsResult(SiteId, null, true);
            // Each event line becomes a LicensePlateEvent with only the line set; a null Result
            // gives a null sequence that is not flagged as an error.
            return new GetLicensePlateEventsResult(SiteId, searchResult.Result?.Select(line => new LicensePlateEvent(line, null, null, null)), false);
        }

#pragma warning disable VSSP_11 // VSSP_11: Make this method async (or start task within it) and use await
        /// <summary>
        /// Bridges the alarm search into a task that is completed through a TaskCompletionSource
        /// rather than faulted. A failed search gives a null result with IsFaulted true. A
        /// synchronous throw while starting the search ends in the outer continuation, giving an
        /// empty array with IsFaulted left false.
        /// </summary>
        public Task<SearchResult> SearchLPREvents(SearchInfo searchInfo)
        {
            var taskCompletionSource = new TaskCompletionSource<SearchResult>();
            Task.Run(() =>
            {
                var searchResult = _alarmClient
                    .GetEventLines2Async(_serverId.Id, searchInfo.GetSearchEventLines())
                    .ContinueWith(t =>
                    {
                        // On success the timestamps are shifted first, then the result is
                        // published, and only then is the search audited.
                        if (t.IsFaulted == false)
                        {
                            // Shifts the returned lines in place, so the SearchResult holds the
                            // adjusted timestamps.
                            CompensateForDbTimestampResolution(t.Result.Result);

                            taskCompletionSource.SetResult(new SearchResult(t.Result.Result, t.Result.SearchId, _serverId.Id));
                            _auditLogger.LogSearchLicensePlateEvents(searchInfo.GenerateAuditLogString());
                        }
                        else
                        {
                            LogException(t.Exception);

                            t.Exception.Handle(x => true);
                            // A faulted search reports the caller's SearchId, since there is no
                            // server search id to use.
                            taskCompletionSource.SetResult(new SearchResult(null, searchInfo.SearchId, _serverId.Id)
                            {
                                IsFaulted = true
                            });
                        }
                    });
            }).ContinueWith(t =>
            {
                // This continuation runs only when the outer task faulted, and then the inner
                // continuation was never attached, so the completion source is set only once.
                if (t.Exception != null)
                {
                    LogException(t.Exception);
                }

                t.Exception.Handle(x => true);
                // Unlike the inner fault path, this completes with an empty array and leaves
                // IsFaulted unset.
                taskCompletionSource.SetResult(new SearchResult(Array.Empty<msEventLine>(), searchInfo.SearchId, _serverId.Id));
            }, TaskContinuationOptions.OnlyOnFaulted);
            return taskCompletionSource.Task;
        }
#pragma warning restore VSSP_11 // VSSP_11: Make this method async (or start task within it) and use await

        /// <summary>
        /// Looks up one plate in one list and returns property name/value pairs for display. Any
        /// failure, or no matching group, is logged or ignored and yields an empty list.
        /// </summary>
        public async Task<List<KeyValuePair<string, string>>> LookupLicensePlatesAsync(string registrationNumber, MatchListItemType matchListItemType, Guid listId)
        {
            var properties = new List<KeyValuePair<string, string>>();

            var lookupPlateParams = new LookupLicensePlateInfosParams
            {
                LicensePlateLookups = new[]
                {
                    new LicensePlateLookupGroup
                    {
                        // The request holds one group for listId, containing the single plate with
                        // its registration number and item type.
                        ListId = listId,
                        LicensePlates = new[]
                        {
                            new LicensePlate
                            {
                                RegistrationNumber = registrationNumber,
                                MatchListItemType = matchListItemType
                            }
                        }
                    }
                }
            };

            try
            {
                LicensePlateLookupResultGroup licensePlateLookupResultGroup = null;
                try
                {
                    var plateInfoResult = await _pluginCommandClient.CallWithRetryAsync(
                        (wcfClient, token) => wcfClient.LookupMatchListItemInfosAsync(token, lookupPlateParams), "LookupLicensePlatesAsync").ConfigureAwait(false);
                    // Of the returned groups, only the one whose list id equals listId is used.
                    licensePlateLookupResultGroup = plateInfoResult.LicensePlateLookupResultGroups
                        .FirstOrDefault(g => g.LicensePlateList.Id == listId);
                }
                catch (ServiceFaultException ex)
                {
                    // ignore lack of support for new method
                    if (!(ex.InnerException is System.ServiceModel.ActionNotSupportedException))
                    {
                        // Only a server that lacks this operation (ActionNotSupportedException
                        // inside) is tolerated; the group then stays null and the result stays
                        // empty.
                        throw;
                    }
                }

                if (licensePlateLookupResultGroup != null)
                {
                    IEnumerable<LicensePlateProperty> plateProperties = null;
                    // Only the first matching info's properties are passed on; with no infos, null
                    // properties go to the helper along with the list's definitions.
                    if (licensePlateLookupResultGroup.LicensePlateInfos.Length != 0)
                    {
                        plateProperties = licensePlateLookupResultGroup.LicensePlateInfos.First().Properties;
                    }

                    // Pairs are built from the list's property definitions and the plate's
                    // properties.
                    properties = ListPropertiesHelper.BuildPropertyKeyValuePairsForUI(licensePlateLookupResultGroup.LicensePlateList.PropertyDefinitions, plateProperties);
                }
            }
            catch (Exception ex)
            {
                // All other exceptions, including rethrown service faults, end here: the message
                // chain is logged and the empty list is returned.
                LogException(ex);
            }
            return properties;
        }

        /// <summary>
        /// Adds 3 ms to every event line's timestamp in place; a line at 12:00:00.000 becomes
        /// 12:00:00.003. A null sequence is left alone.
        /// </summary>
        private static void CompensateForDbTimestampResolution(IEnumerable<msEventLine> eventLines)
        {
            // Temporary fix to avoid small timestamp differences
            if (eventLines == null)
            {
                return;
            }

            foreach (var eventLine in eventLines)
            {
                eventLine.Timestamp = eventLine.Timestamp.AddMilliseconds(3);
            }
        }

        /// <summary>
        /// Concatenates the message of the exception and each inner exception; for example, an
        /// outer "A" with inner "B" gives "Message = A Message = B ".
        /// </summary>
        private static void LogException(Exception ex)
        {
            var exceptionText = string.Empty;

            var loopEx = ex;
            while (true)
            {
                exceptionText += "Message = " + loopEx.Message + " ";

                if (loopEx.InnerException == null)
                {
                    break;
                }

                loopEx = loopEx.InnerException;
            }

            EnvironmentManager.Instance.Log(true, "LPR.ServerController", string.Format(CultureInfo.InvariantCulture,
                "Failed to search LPR events, Exception: {0}", exceptionText));
        }

        /// <summary>
        /// Suppresses finalization after the managed cleanup has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work. Each timer's Elapsed handler is detached before it is
        /// closed, and the field is then nulled, so a second call, such as Dispose after Close,
        /// skips every timer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            lock (_timerLock)
            {
                if (_countryModuleTimer != null)
                {
                    // ReSharper disable once DelegateSubtraction
                    _countryModuleTimer.Elapsed -= _countryModuleTimer_Elapsed;

                    _countryModuleTimer.Close();
                    _countryModuleTimer.Dispose();
                    _countryModuleTimer = null;
                }

                if (_videoSourceTimer != null)
                {
                    // ReSharper disable once DelegateSubtraction
                    _videoSourceTimer.Elapsed -= _videoSourceTimer_Elapsed;

                    _videoSourceTimer.Close();
                    _videoSourceTimer.Dispose();
                    _videoSourceTimer = null;
                }

                if (_listsTimer != null)
                {
                    // ReSharper disable once DelegateSubtraction
                    _listsTimer.Elapsed -= _listsTimer_Elapsed;

                    _listsTimer.Close();
                    _listsTimer.Dispose();
                    _listsTimer = null;
                }

                if (_licensePlateStylesTimer != null)
                {
                    // ReSharper disable once DelegateSubtraction
                    _licensePlateStylesTimer.Elapsed -= LicensePlateStylesTimerElapsed;

                    _licensePlateStylesTimer.Close();
                    _licensePlateStylesTimer.Dispose();
                    _licensePlateStylesTimer = null;
                }
            }
        }

        #endregion Private Methods
    }
}
