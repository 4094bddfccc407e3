/*
 * Runs a license plate report in two steps. GetEstimatedReportSize gets an event count that later
 * serves as the progress denominator. QueryLprResults then pages through all sites until each is
 * exhausted or has failed. Each page is requested from every unfinished site at once, and the
 * replies are handled in completion order by AddLicensePlateEvents. The completedSites list is
 * shared by both loops and is also sent with every page request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.DrarivelComponents.Report;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.Report
{
    /// <summary>
    /// This class executes a query to filter events from the LPR database, given a SearchModel.
    /// It handles:
    /// \t- Concurrently calling GetLicensePlateEvents() to handle multiple sites
    /// \t- Keeping track of successful and faulted cameras
    /// \t- Populating LPREventLineViewModels and FaultedLPRCameras
    /// </summary>
    internal class LPRReportQueryHandler
    {
        /// <summary>
        /// Serves both as the count above which a size warning is shown and as the page size. For
        /// example, 2500 events at one site arrive as pages of 1000, 1000 and 500.
        /// </summary>
        private const int EventCountWarningLimit = 1000;

        /// <summary>
        /// This is 0 when the count is unknown or the request failed.
        /// </summary>
        private int _estimatedEventCount;

        private readonly ServerCommunication _serverCommunication;
        private readonly EventServer.Communication.AlarmClient.SearchGroup _searchGroup;
        private readonly SearchOrders _searchOrders;
        private readonly List<Guid> _searchLPRCameras;

        internal LPRReportQueryHandler(ServerCommunication serverCommunication,
            EventServer.Communication.AlarmClient.SearchGroup searchGroup,
            SearchOrders searchOrders,
            List<Guid> searchLPRCameras)
        {
            _serverCommunication = serverCommunication;
            _searchGroup = searchGroup;
            _searchOrders = searchOrders;
            _searchLPRCameras = searchLPRCameras;
        }

        internal List<Guid> FaultedLPRCameras { get; private set; }
        internal List<LPREventLineViewModel> LprEventLineViewModels { get; private set; }

        /// <summary>
        /// Blocks on the async count. An AggregateException from that call is logged and leaves the
        /// default failed result, while other exceptions propagate. The server signals an unknown
        /// count with -1.
        /// </summary>
        internal GetEstimatedReportSizeResult GetEstimatedReportSize(CancellationToken cancellationToken)
        {
            var getEstimatedReportSizeResult = GetEstimatedReportSizeResult.FailedReportSizeResult;

            try
            {
                var estimatedReportSize = _serverCommunication.GetLicensePlateEventCountAsync(_searchGroup, cancellationToken).Result;
                if (estimatedReportSize == -1)
                {
                    _estimatedEventCount = 0;
                    getEstimatedReportSizeResult = GetEstimatedReportSizeResult.UnknownReportSizeResult;
                }
                else
                {
                    _estimatedEventCount = estimatedReportSize;
                    getEstimatedReportSizeResult = new GetEstimatedReportSizeResult
                    {
                        ReportSize = estimatedReportSize,
                        ShowReportSizeWarning = estimatedReportSize > EventCountWarningLimit
                    };
                }
            }
            catch (AggregateException ex)
            {
                _estimatedEventCount = 0;
                EnvironmentManager.Instance.Log(true,
                    "VideoOS.LPR.Plugin.Client.LPRWorkspace.Report.LPRReportManager",
                    string.Format(CultureInfo.InvariantCulture, "Failed to get estimated report size. Exception: {0}", ex));
            }

            return getEstimatedReportSizeResult;
        }

        /// <summary>
        /// Both result lists are rebuilt on each call. The outer loop ends on cancellation or once
        /// every server's site has been marked complete.
        /// </summary>
        internal void QueryLprResults(ReportTaskProgress reportTaskProgress, CancellationToken cancellationToken)
        {
            LprEventLineViewModels = new List<LPREventLineViewModel>();
            FaultedLPRCameras = new List<Guid>();

            reportTaskProgress.Update(0,
                string.Format(CultureInfo.CurrentCulture, ClientStrings.LPRReportManager_RetrievingEventsProgressText, 0, _estimatedEventCount));

            var page = 0;
            var plateStyleAliasProvider = new PlateStyleAliasProvider(ConfigurationSettingsCache.Instance.LicensePlateStyles
                .SelectMany(x => x.LicensePlateStyles).ToList());

            var completedSites = new List<Guid>();

            while (!cancellationToken.IsCancellationRequested && completedSites.Count < _serverCommunication.ServerCount)
            {
                // Each page gets a fresh SearchId, but the filter and sort order stay the same
                // across pages.
                var searchInfo = new SearchInfo
                {
                    SearchId = Guid.NewGuid(),
                    SearchGroup = _searchGroup,
                    SearchOrders = _searchOrders,
                    Page = page,
                    PageSize = EventCountWarningLimit
                };

                // The read-only wrapper is a view over the live completedSites list, so sites
                // finished during this page show up in it.
                var getLicensePlateEventTasks = _serverCommunication.GetLicensePlateEvents(searchInfo, new System.Collections.ObjectModel.ReadOnlyCollection<Guid>(completedSites)).ToList();
                try
                {
                    while (getLicensePlateEventTasks.Any())
                    {
                        // Waits for whichever site replies first, so fast sites are shown before
                        // slow ones. The wait ends with a cancellation exception when the token
                        // fires.
                        var numberOfRecords = TaskEx.WhenAny(getLicensePlateEventTasks, cancellationToken).Result;
                        AddLicensePlateEvents(EventCountWarningLimit, plateStyleAliasProvider, completedSites, numberOfRecords);
                        // Progress is the fraction of estimated events loaded so far. For example,
                        // 1500 loaded out of 3000 estimated gives 0.5.
                        reportTaskProgress.Update(LprEventLineViewModels.Count / (double)_estimatedEventCount,
                            string.Format(CultureInfo.CurrentCulture, ClientStrings.LPRReportManager_RetrievingEventsProgressText, LprEventLineViewModels.Count, _estimatedEventCount));
                        // Removing the handled task makes the next wait consider only the sites
                        // that are still pending.
                        getLicensePlateEventTasks.Remove(numberOfRecords);
                    }
                    // The page advances only after every site has answered; a cancellation
                    // mid-page skips this step and the outer loop then exits.
                    page++;
                }
                catch (OperationCanceledException)
                {
                    // this is fine, we are cancelling anyway so just let it pass
                }
                catch (AggregateException ex)
                {
                    // a cancellation surfaced through Result is handled the same way
                    if (!ex.Flatten().InnerExceptions.All(e => e is OperationCanceledException))
                    {
                        // Any non-cancellation failure, such as a site task that faulted, ends the
                        // whole query.
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Handles one site's reply. A reported error marks as faulted every requested camera of
        /// that site and completes the site, so it is not asked again.
        /// </summary>
        private void AddLicensePlateEvents(int pageSize,
            PlateStyleAliasProvider plateStyleAliasProvider,
            List<Guid> completedSites,
            Task<GetLicensePlateEventsResult> getLicensePlateEventsTask)
        {
            if (getLicensePlateEventsTask.Result.ErrorOccurred)
            {
                FaultedLPRCameras.AddRange(ConfigurationSettingsCache.Instance.VideoSources
                    .Where(x => x.SiteId == getLicensePlateEventsTask.Result.SiteId && _searchLPRCameras.Contains(x.Id))
                    .Select(x => x.Id).ToList());

                completedSites.Add(getLicensePlateEventsTask.Result.SiteId);
                return;
            }

            LprEventLineViewModels.AddRange(getLicensePlateEventsTask.Result.LicensePlateEvents.Select(
                x => new LPREventLineViewModel(x.EventLine, x.AnalyticsEvent, x.LicensePlateInfo, getLicensePlateEventsTask.Result.SiteId, _serverCommunication, plateStyleAliasProvider)));

            // if we got less than the page size returned the site is now complete
            if (getLicensePlateEventsTask.Result.LicensePlateEvents.Count < pageSize)
            {
                completedSites.Add(getLicensePlateEventsTask.Result.SiteId);
            }
        }

        /// <summary>
        /// This is true while at least one requested camera has not faulted. For example, with 3
        /// requested and 2 faulted it is true, and with 3 faulted it is false. It needs
        /// QueryLprResults to have run first, because that is where FaultedLPRCameras is created.
        /// </summary>
        internal bool IsLessFaultedCamerasLessThanTotal => FaultedLPRCameras.Count < _searchLPRCameras.Count;
    }
}
