/*
 * Shows system loglines as a tab by plugging the reader's system fetch call into the base class's
 * apply and paging logic. Its commands lead to the filtered query, a one-time initialization and a
 * reload of filter values bounded by the chosen time range. Five filter selection view models, for
 * log level, source name, source type, category and event type, share the base Filters collection
 * and the apply command. GetFilterItemsList fills each of them from the values the server returns
 * for FilterTypes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.LogViewer.Resources;
using VideoOS.LogViewer.UI.Models;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LogViewer.UI.ViewModels
{
    internal class SystemLogTabViewModel : LogTabViewModelBase<SystemLogline>, ITab, IFetchLoglines
    {
        /// <summary>
        /// Becomes true only after the first query and the first filter-value load both finish, so
        /// a throw in either leaves the next call free to retry.
        /// </summary>
        private bool _isInitialized;
        // The filter types whose values the log server lists for this tab's selectors.
        private static readonly FilterType[] FilterTypes = { FilterType.LogLevel, FilterType.SourceName, FilterType.SourceType, FilterType.Category, FilterType.EventType };

        public string Title => Strings.SystemLogs;
        public string AutomationId => "SystemLogTab";

        public FilterSelectionControlViewModel LogLevelFilterViewModel { get; }

        public FilterSelectionControlViewModel SourceNameFilterViewModel { get; }

        public FilterSelectionControlViewModel SourceTypeFilterViewModel { get; }

        public FilterSelectionControlViewModel CategoryFilterViewModel { get; }

        public FilterSelectionControlViewModel EventTypeFilterViewModel { get; }

        public SystemLogTabViewModel(ILogReader logReader, string language)
            : base(LogType.System, logReader, language)
        {
            // ApplyFiltersCommand must exist before the selectors below are built, since each of
            // them receives it.
            ApplyFiltersCommand = new AsyncDelegateCommand(async _ => await ApplyFiltersAsync());
            InitializeCommand = new AsyncDelegateCommand(async _ => await InitializeAsync());
            LoadFilterValuesCommand = new AsyncDelegateCommand(async _ => await LoadFilterValuesTimestamp());

            // The five selectors are given one shared Filters instance, the same collection the
            // base sends with each query.
            LogLevelFilterViewModel = new FilterSelectionControlViewModel(FilterType.LogLevel, ApplyFiltersCommand, Filters);
            SourceNameFilterViewModel = new FilterSelectionControlViewModel(FilterType.SourceName, ApplyFiltersCommand, Filters);
            SourceTypeFilterViewModel = new FilterSelectionControlViewModel(FilterType.SourceType, ApplyFiltersCommand, Filters);
            CategoryFilterViewModel = new FilterSelectionControlViewModel(FilterType.Category, ApplyFiltersCommand, Filters);
            EventTypeFilterViewModel = new FilterSelectionControlViewModel(FilterType.EventType, ApplyFiltersCommand, Filters);
        }

        public async Task FetchLoglinesAsync()
        {
            // The delegate reads Loglines.Count when the base runs it under its lock; with 300
            // lines already held, the reader gets 300.
            await FetchLoglinesAsync(async logReader => await logReader.FetchSystemLoglinesAsync(Loglines.Count));
        }

        private async Task ApplyFiltersAsync()
        {
            // The base empties Loglines just before calling this, so a fresh query always starts
            // from 0.
            await ApplyFiltersAsync(async logReader => await logReader.FetchSystemLoglinesAsync(Loglines.Count));
        }

        private async Task InitializeAsync()
        {
            if (_isInitialized)
            {
                return;
            }

            // The query runs before the filter values are loaded, so lines can appear before the
            // selectors are filled.
            await ApplyFiltersAsync();
            await LoadFilterValues(async (logReader, language) =>
            {
                // Asks for values without a time range and builds the lists without earlier
                // selections.
                var filters = await logReader.GetFilterValuesAsync(language, LogType, FilterTypes);
                LogLevelFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.LogLevel);
                SourceNameFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.SourceName);
                SourceTypeFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.SourceType);
                CategoryFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.Category);
                EventTypeFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.EventType);
            });

            _isInitialized = true;
        }

        private async Task LoadFilterValuesTimestamp()
        {
            await LoadFilterValues(async (logReader, language) =>
            {
                // Values are limited to the range in UTC, and each selector's current items are
                // passed so selections whose value is still present stay checked.
                var filters = await logReader.GetFilterValuesAsync(language, LogType, FromTime.ToUniversalTime(), ToTime.ToUniversalTime(), FilterTypes);
                LogLevelFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.LogLevel, LogLevelFilterViewModel.FilterItems);
                SourceNameFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.SourceName, SourceNameFilterViewModel.FilterItems);
                SourceTypeFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.SourceType, SourceTypeFilterViewModel.FilterItems);
                CategoryFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.Category, CategoryFilterViewModel.FilterItems);
                EventTypeFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.EventType, EventTypeFilterViewModel.FilterItems);
            });
        }

        protected override void Dispose(bool disposing)
        {
            // The selectors are disposed first, then the base disposes its cancellation source and
            // ends any open session.
            LogLevelFilterViewModel.Dispose();
            SourceNameFilterViewModel.Dispose();
            SourceTypeFilterViewModel.Dispose();
            CategoryFilterViewModel.Dispose();
            EventTypeFilterViewModel.Dispose();
            base.Dispose(disposing);
        }
    }
}
