/*
 * Drives SystemLogTabViewModel and the log panel against a fake reader and a fake site
 * configuration, then checks both the queries the tab sends and what the tab shows.
 * MemoryLogReader holds five lines and serves them two at a time. It records every query, fetch
 * offset and filter-value request, so each test can assert on the reader's records as well as on
 * the tab's state. Changes to the filter selection reach the reader only after a delay, so those
 * tests poll with WaitFor. The panel test replaces the global Configuration.Instance and always
 * restores it in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.LogViewer.Resources;
using VideoOS.LogViewer.UI.ViewModels;
using Xunit;

namespace VideoOS.Tests.LogViewer
{
    /// <summary>
    /// The log viewer's tabs (066) over a log reader: the first query and its pages, the filter
    /// selectors and the query they send, and the reader's errors as the tab shows them.
    /// </summary>
    public class LogViewerTests
    {
        /// <summary>
        /// A log reader over lines in memory that records what the tabs ask of it.
        /// </summary>
        private sealed class MemoryLogReader : ILogReader
        {
            /// <summary>
            /// The whole log; Selected narrows it for each query, so no line is ever removed.
            /// </summary>
            public List<SystemLogline> Lines = new List<SystemLogline>();
            public Dictionary<FilterType, FilterValue[]> FilterValues = new Dictionary<FilterType, FilterValue[]>();
            /// <summary>
            /// Every started session is kept here. Fetches filter against the last entry, so a
            /// test's latest query decides which lines pages return.
            /// </summary>
            public List<QueryFilters> Queries = new List<QueryFilters>();
            public List<int> Offsets = new List<int>();
            public List<FilterType[]> FilterValueRequests = new List<FilterType[]>();
            /// <summary>
            /// When set, StartQuerySessionAsync throws before recording anything, so a failed start
            /// leaves Queries, the session flag and the total untouched.
            /// </summary>
            public CommunicationServiceException StartError;
            private bool _started;

            /// <summary>
            /// With a batch of 2, five lines come as pages at offsets 0, 2 and 4, and the last page
            /// holds one line.
            /// </summary>
            public int BatchSize { get; set; } = 2;
            public int TotalLoglinesCount { get; private set; }
            public bool IsQuerySessionStarted => _started;

            public Task StartQuerySessionAsync(QueryFilters queryFilters, string language)
            {
                if (StartError != null) throw StartError;
                Queries.Add(queryFilters);
                _started = true;
                // The total uses the same selection as the fetches, so it always matches what the
                // pages can return: with only Error selected it is 3 of the 5 lines.
                TotalLoglinesCount = Selected(queryFilters).Count();
                return Task.CompletedTask;
            }

            public Task<IEnumerable<SystemLogline>> FetchSystemLoglinesAsync(int offset)
            {
                Offsets.Add(offset);
                // Skip and Take make a page from the latest query's selection. Offset 4 with a
                // batch of 2 returns only the fifth line, and an offset past the end returns an
                // empty page.
                return Task.FromResult<IEnumerable<SystemLogline>>(Selected(Queries.Last()).Skip(offset).Take(BatchSize).ToList());
            }

            public Task EndQuerySessionAsync()
            {
                _started = false;
                return Task.CompletedTask;
            }

            public Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesAsync(string language, LogType logType, IEnumerable<FilterType> filterTypes)
            {
                FilterValueRequests.Add(filterTypes.ToArray());
                // The whole dictionary is returned whatever types were asked for; the request
                // itself is stored so the test can check which types the tab asked for and in what
                // order.
                return Task.FromResult<IDictionary<FilterType, FilterValue[]>>(FilterValues);
            }

            private IEnumerable<SystemLogline> Selected(QueryFilters queryFilters)
            {
                // Only LogLevel filters narrow the lines and all other filter types are ignored. A
                // null Filters gives a null list, which matches every line, as an empty list does.
                var levels = queryFilters.Filters?.Where(f => f.FilterType == FilterType.LogLevel).Select(f => f.Value).ToList();
                // Levels are matched by the enum's name, so a filter's Value must be text such as
                // "Error".
                return Lines.Where(l => levels == null || levels.Count == 0 || levels.Contains(l.LogLevel.ToString()));
            }

            /// <summary>
            /// The token and audit/rule variants throw, so any call the system tab makes to them
            /// fails the test.
            /// </summary>
            public Task StartQuerySessionTokenAsync(string token, QueryFilters queryFilters, string language) => throw new NotSupportedException();
            public Task<IEnumerable<AuditLogline>> FetchAuditLoglinesAsync(int offset) => throw new NotSupportedException();
            public Task<IEnumerable<AuditLogline>> FetchAuditLoglinesTokenAsync(string token, int offset) => throw new NotSupportedException();
            public Task<IEnumerable<SystemLogline>> FetchSystemLoglinesTokenAsync(string token, int offset) => throw new NotSupportedException();
            public Task<IEnumerable<RuleLogline>> FetchRuleLoglinesAsync(int offset) => throw new NotSupportedException();
            public Task<IEnumerable<RuleLogline>> FetchRuleLoglinesTokenAsync(string token, int offset) => throw new NotSupportedException();
            public Task EndQuerySessionTokenAsync(string token) => throw new NotSupportedException();
            /// <summary>
            /// The time-bounded overload drops its times and forwards, so both overloads land in
            /// the same request record.
            /// </summary>
            public Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesAsync(string language, LogType logType, DateTime fromTime, DateTime toTime, IEnumerable<FilterType> filterTypes)
                => GetFilterValuesAsync(language, logType, filterTypes);
            public Task<IDictionary<FilterType, FilterValue[]>> GetFilterValuesTokenAsync(string token, string language, LogType logType, IEnumerable<FilterType> filterTypes) => throw new NotSupportedException();
        }

        /// <summary>
        /// Five lines: three Error, one Info and one Warning. Each MessageText carries its index,
        /// so the texts are unique and the tests can check order.
        /// </summary>
        private static MemoryLogReader ReaderWithLines()
        {
            var reader = new MemoryLogReader();
            foreach (var level in new[] { LogLevel.Error, LogLevel.Info, LogLevel.Error, LogLevel.Warning, LogLevel.Error })
            {
                reader.Lines.Add(new SystemLogline { LogLevel = level, MessageText = level + " line " + reader.Lines.Count });
            }
            // Offers the three levels present in Lines, with FilterId and DisplayValue both set to
            // the level name.
            reader.FilterValues[FilterType.LogLevel] = new[] { "Error", "Info", "Warning" }.Select(v => new FilterValue { FilterId = v, DisplayValue = v }).ToArray();
            foreach (var type in new[] { FilterType.SourceName, FilterType.SourceType, FilterType.Category, FilterType.EventType })
            {
                // Empty arrays rather than missing keys, so every selector the tab fills gets an
                // entry; the missing-key case is tested separately.
                reader.FilterValues[type] = new FilterValue[0];
            }
            return reader;
        }

        [Fact]
        public async Task SystemTabQueriesItsLogAndPagesThroughTheLines()
        {
            var reader = ReaderWithLines();
            var tab = new SystemLogTabViewModel(reader, "en-US");

            // Initialization loads the filter values, starts the first query and fetches the first
            // page.
            await tab.InitializeCommand.ExecuteAsync(null);

            var query = reader.Queries.Single();
            Assert.Equal(LogType.System, query.LogType);
            // With nothing selected, the query carries a null Filters rather than an empty list.
            Assert.Null(query.Filters);
            Assert.Equal(DateTimeKind.Utc, query.FromTime.Kind);
            Assert.Equal(5, tab.TotalLoglinesCount);
            // Only the first page of 2 lines is loaded after initialization, while the total
            // already counts all 5.
            Assert.Equal(2, tab.Loglines.Count);
            // All five selector types are asked for in one request, in this order.
            Assert.Equal(new[] { FilterType.LogLevel, FilterType.SourceName, FilterType.SourceType, FilterType.Category, FilterType.EventType },
                reader.FilterValueRequests.Single());
            Assert.Equal(new[] { "Error", "Info", "Warning" }, tab.LogLevelFilterViewModel.FilterItems.Select(i => i.DisplayValue));

            // Each page starts where the lines shown end; once all are shown nothing more is asked.
            await tab.FetchLoglinesAsync();
            await tab.FetchLoglinesAsync();
            // All five lines are shown by now, so this call asks for nothing: offset 0 came from
            // initialization, and 2 and 4 came from the two calls before this one.
            await tab.FetchLoglinesAsync();
            Assert.Equal(new[] { 0, 2, 4 }, reader.Offsets);
            // The texts arrive in the reader's order, with no line lost or repeated across pages.
            Assert.Equal(reader.Lines.Select(l => l.MessageText), tab.Loglines.Select(l => l.MessageText));
            Assert.Null(tab.ErrorMessage);
        }

        [Fact]
        public async Task SelectedFilterValuesNarrowTheQueryAndSelectingAllSendsNone()
        {
            var reader = ReaderWithLines();
            var tab = new SystemLogTabViewModel(reader, "en-US");
            await tab.InitializeCommand.ExecuteAsync(null);
            var levels = tab.LogLevelFilterViewModel;

            // Ticking a value applies the selection once the ticks have settled (half a second).
            levels.FilterItems.Single(i => i.Value == "Error").IsSelected = true;
            // Two queries means the initial one plus the one the new selection triggered; waiting
            // for IsLoading to clear also lets its first page arrive.
            await WaitFor(() => reader.Queries.Count == 2 && !tab.IsLoading);

            var filter = Assert.Single(reader.Queries.Last().Filters);
            Assert.Equal(FilterType.LogLevel, filter.FilterType);
            Assert.Equal("Error", filter.Value);
            // Three of the five lines are Error.
            Assert.Equal(3, tab.TotalLoglinesCount);
            Assert.All(tab.Loglines, l => Assert.Equal(LogLevel.Error, l.LogLevel));
            // Counts the selected values, here the one ticked value.
            Assert.Equal(1, levels.NumberOfAppliedFilters);

            // Selecting every value is the same as no narrowing, so the query carries no filter at
            // all, as the next assert checks.
            foreach (var item in levels.FilterItems) item.IsSelected = true;
            await WaitFor(() => reader.Queries.Count == 3 && !tab.IsLoading);
            Assert.Null(reader.Queries.Last().Filters);
            Assert.Equal(5, tab.TotalLoglinesCount);

            // Clearing one value while all are shown (no filter stored) keeps the others as filters.
            levels.ClearFilterCommand.Execute(levels.FilterItems.Single(i => i.Value == "Info"));
            // Checked before waiting, so the tab's Filters gain the other two values as soon as
            // the command runs, ahead of the query that follows.
            Assert.Equal(new[] { "Error", "Warning" }, tab.Filters.Select(f => f.Value).OrderBy(v => v));
            await WaitFor(() => reader.Queries.Count == 4 && !tab.IsLoading);
            // Four lines: three Error plus one Warning.
            Assert.Equal(4, tab.TotalLoglinesCount);
        }

        /// <summary>
        /// Polls every 50 ms and fails once the summed delays reach 20000 ms. The condition is
        /// tested before each delay, so a condition that is already true returns at once.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (var waited = 0; !condition(); waited += 50)
            {
                Assert.True(waited < 20000, "timed out");
                await Task.Delay(50);
            }
        }

        [Fact]
        public async Task ReaderErrorsShowAsTheTabsMessage()
        {
            var reader = ReaderWithLines();
            // The start fails, and no fetch follows it; the tab is never initialized in this test.
            reader.StartError = new CommunicationServiceException(CommunicationExceptionMessage.TimeoutError);
            var tab = new SystemLogTabViewModel(reader, "en-US");

            await tab.ApplyFiltersCommand.ExecuteAsync(null);

            // The exception's kind is turned into a resource string for display.
            Assert.Equal(Strings.CommunicationExceptionMessage_ConnectionTimeoutError, tab.ErrorMessage);
            Assert.NotNull(tab.ErrorMessage);
            Assert.False(tab.IsLoading);
            // The failed start leaves the tab with no lines and with loading cleared.
            Assert.Empty(tab.Loglines);

            // A second failure of another kind replaces the earlier message.
            reader.StartError = new CommunicationServiceException(CommunicationExceptionMessage.UnknownSessionError);
            await tab.ApplyFiltersCommand.ExecuteAsync(null);
            Assert.Equal(Strings.CommunicationExceptionMessage_SessionExpiredError, tab.ErrorMessage);
        }

        [Fact]
        public async Task FilterValuesMissingOrTooManyAreReported()
        {
            var reader = ReaderWithLines();
            // EventType is now missing from the reply, which is one problem the tab reports.
            reader.FilterValues.Remove(FilterType.EventType);
            // 1200 values, 200 more than the selector keeps. The first value's display text is
            // blank and should show as Strings.EmptyFilter.
            reader.FilterValues[FilterType.SourceName] = Enumerable.Range(0, 1200)
                .Select(i => new FilterValue { FilterId = "s" + i, DisplayValue = i == 0 ? " " : "source " + i }).ToArray();
            var tab = new SystemLogTabViewModel(reader, "en-US");

            await tab.InitializeCommand.ExecuteAsync(null);

            Assert.Empty(tab.EventTypeFilterViewModel.FilterItems);
            // The selector keeps 1000 of the 1200 values, and the blank first value is among them.
            Assert.Equal(1000, tab.SourceNameFilterViewModel.FilterItems.Count);
            Assert.Equal(Strings.EmptyFilter, tab.SourceNameFilterViewModel.FilterItems[0].DisplayValue);
            // The selectors are filled in order, so the last problem's message stands.
            Assert.Equal(Strings.ErrorVersionsOutOfSync, tab.ErrorMessage);
        }

        [Fact]
        public void TimeRangeKeepsToAfterFrom()
        {
            // No command is run here, so the reader is never called; only the time properties are
            // tested.
            var tab = new SystemLogTabViewModel(new MemoryLogReader(), "en-US");
            var from = new DateTime(2024, 3, 5, 10, 0, 0, DateTimeKind.Utc);

            tab.ToTime = from.AddHours(1);
            tab.FromTime = from.AddHours(2);
            // Setting From past To moves To to From plus 5 seconds: From at +2 h gives To at +2 h
            // 5 s.
            Assert.Equal(from.AddHours(2).AddSeconds(5), tab.ToTime);

            tab.ToTime = from;
            // Setting To at or before From moves From to To minus 5 seconds.
            Assert.Equal(from.AddSeconds(-5), tab.FromTime);
        }
    }
}

namespace VideoOS.Tests.LogViewer
{
    /// <summary>
    /// The log panel as the admin client (080) creates it, over the log server client (244) of a
    /// site where no log server is registered.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class LogViewerPanelTests
    {
        /// <summary>
        /// A site with no items and no registered services, so looking up the log server finds
        /// nothing.
        /// </summary>
        private sealed class SiteWithoutLogServer : VideoOS.Platform.Configuration
        {
            /// <summary>
            /// A new Guid on every run, so the site never matches real configuration.
            /// </summary>
            private static readonly VideoOS.Platform.ServerId Site = new VideoOS.Platform.ServerId("XPCO", "127.0.0.1", 1, Guid.NewGuid());
            public override VideoOS.Platform.FQID ServerFQID => new VideoOS.Platform.FQID(Site, VideoOS.Platform.FolderType.No, VideoOS.Platform.Kind.Server);
            public override string ServerName => "site";
            public override List<VideoOS.Platform.Item> GetItems() => new List<VideoOS.Platform.Item>();
            public override VideoOS.Platform.Item GetItem(VideoOS.Platform.FQID fqid) => null;
            public override VideoOS.Platform.Item GetItem(Guid objectId, Guid kind) => null;
            public override VideoOS.Platform.Item GetItem(VideoOS.Platform.ServerId serverId, Guid objectId, Guid kind) => null;
            public override List<VideoOS.Platform.Item> GetItemsByKind(Guid kind) => new List<VideoOS.Platform.Item>();
            /// <summary>
            /// An empty list makes the log server client find no registered address for any
            /// service.
            /// </summary>
            public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, VideoOS.Platform.ServerId serverId) => new List<ServiceURIInfo>();
        }

        /// <summary>
        /// Supplies the name and icon the panel needs; the icon is null.
        /// </summary>
        private sealed class Oem : VideoOS.LogViewer.Oem.IOemResourceHandler
        {
            public string ApplicationNameShort => "Management Client";
            public System.Drawing.Icon ApplicationIcon => null;
        }

        [Fact]
        public async Task PanelShowsTheVisibleLogsAndALogServerThatIsNotRegistered()
        {
            // Configuration.Instance is global; the Collection attribute keeps this class from
            // running alongside other tests that share it, and finally resets the instance.
            VideoOS.Platform.Configuration.Instance = new SiteWithoutLogServer();
            try
            {
                var log = VideoOS.Diagnostics.Logging.LogManager.GetLogger("LogViewer");
                // Only the tabs whose visibility flags are set are created.
                var panel = (LogViewerPanelViewModel)LogViewerPanelViewModelFactory.Create(log, new Oem(), "en-US",
                    new TabVisibility { IsSystemLogVisible = true, IsRuleLogVisible = true });
                // Tabs appear in this order, and the system tab is the selected one.
                Assert.Equal(new[] { "SystemLogTab", "RuleLogTab" }, panel.Tabs.Select(t => t.AutomationId));
                var tab = Assert.IsType<SystemLogTabViewModel>(panel.SelectedTab);

                // Applying filters fails because no log server is registered, and the tab shows
                // the matching message.
                await tab.ApplyFiltersCommand.ExecuteAsync(null);
                Assert.Equal(Strings.CommunicationExceptionMessage_LogServerNotRegistered, tab.ErrorMessage);

                // Export of the tab: the log server is asked for the lines and cannot be reached.
                var export = (VideoOS.LogViewer.Export.CSVExportHandler)new VideoOS.LogViewer.Export.ExportHandlerFactory(tab, log).CreateCSVExportHandler();
                // The export writes to a stream in memory, which is disposed once the export
                // returns.
                using (var writer = new System.IO.StreamWriter(new System.IO.MemoryStream()))
                    await export.StartExportAsync(writer);
                // The export counts as completed even though it failed, and the failure is kept as
                // its error message.
                Assert.True(export.IsExportCompleted);
                Assert.Equal(Strings.ExportWindow_LostConnectionToTheLogServerErrorMessage, export.ExportErrorMessage);

                panel.Dispose();
                // Disposing the panel removes all of its tabs.
                Assert.Empty(panel.Tabs);
            }
            finally
            {
                VideoOS.Platform.Configuration.Instance = null;
            }
        }
    }
}
