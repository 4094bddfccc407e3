/*
 * Shows rule-triggered loglines as a tab by plugging the reader's rule fetch call into the base
 * class's apply and paging logic. The three commands lead to ApplyFiltersAsync, a one-time
 * InitializeAsync and a time-bounded reload of filter values. Four filter selection view models,
 * one per entry in FilterTypes, share the base Filters collection and the apply command. Each of
 * them gets its item list from GetFilterItemsList after the server returns filter values.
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
    internal class RuleLogTabViewModel : LogTabViewModelBase<RuleLogline>, ITab, IFetchLoglines
    {
        /// <summary>
        /// Set only after both the first query and the first filter-value load finish; if either
        /// throws, a later call tries again.
        /// </summary>
        private bool _isInitialized;
        // The filter types whose values the log server lists for this tab's selectors.
        private static readonly FilterType[] FilterTypes = { FilterType.SourceName, FilterType.EventType, FilterType.RuleName, FilterType.ServiceName };

        public string Title => Strings.RuleTriggeredLogs;

        public string AutomationId => "RuleLogTab";

        public FilterSelectionControlViewModel SourceNameFilterViewModel { get; }

        public FilterSelectionControlViewModel EventTypeFilterViewModel { get; }

        public FilterSelectionControlViewModel RuleNameFilterViewModel { get; }

        public FilterSelectionControlViewModel ServiceNameFilterViewModel { get; }

        public RuleLogTabViewModel(ILogReader logReader, string language)
            : base(LogType.Rule, logReader, language)
        {
            // The commands are created before the filter view models, because each of those is
            // given ApplyFiltersCommand.
            ApplyFiltersCommand = new AsyncDelegateCommand(async _ => await ApplyFiltersAsync());
            InitializeCommand = new AsyncDelegateCommand(async _ => await InitializeAsync());
            LoadFilterValuesCommand = new AsyncDelegateCommand(async _ => await LoadFilterValuesTimestamp());

            // All four are given the same Filters instance that ApplyFiltersAsync sends to the
            // server.
            SourceNameFilterViewModel = new FilterSelectionControlViewModel(FilterType.SourceName, ApplyFiltersCommand, Filters);
            EventTypeFilterViewModel = new FilterSelectionControlViewModel(FilterType.EventType, ApplyFiltersCommand, Filters);
            RuleNameFilterViewModel = new FilterSelectionControlViewModel(FilterType.RuleName, ApplyFiltersCommand, Filters);
            ServiceNameFilterViewModel = new FilterSelectionControlViewModel(FilterType.ServiceName, ApplyFiltersCommand, Filters);
        }

        public async Task FetchLoglinesAsync()
        {
            // Loglines.Count is read when the base invokes the delegate, so with 200 lines held
            // the reader is called with 200.
            await FetchLoglinesAsync(async logReader => await logReader.FetchRuleLoglinesAsync(Loglines.Count));
        }

        private async Task ApplyFiltersAsync()
        {
            // The base clears Loglines before invoking this delegate, so a new query is fetched
            // with 0.
            await ApplyFiltersAsync(async logReader => await logReader.FetchRuleLoglinesAsync(Loglines.Count));
        }

        private async Task InitializeAsync()
        {
            if (_isInitialized)
            {
                return;
            }

            await ApplyFiltersAsync();
            // This first load asks for values over the whole log with no time range and has no
            // earlier selections to keep.
            await LoadFilterValues(async (logReader, language) =>
            {
                var filters = await logReader.GetFilterValuesAsync(language, LogType, FilterTypes);
                SourceNameFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.SourceName);
                EventTypeFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.EventType);
                RuleNameFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.RuleName);
                ServiceNameFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.ServiceName);
            });

            _isInitialized = true;
        }

        private async Task LoadFilterValuesTimestamp()
        {
            await LoadFilterValues(async (logReader, language) =>
            {
                // Restricts the values to the current range, converted to UTC, and passes each
                // selector's current items so that matching selections stay checked.
                var filters = await logReader.GetFilterValuesAsync(language, LogType, FromTime.ToUniversalTime(), ToTime.ToUniversalTime(), FilterTypes);
                SourceNameFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.SourceName, SourceNameFilterViewModel.FilterItems);
                EventTypeFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.EventType, EventTypeFilterViewModel.FilterItems);
                RuleNameFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.RuleName, RuleNameFilterViewModel.FilterItems);
                ServiceNameFilterViewModel.FilterItems = GetFilterItemsList(filters, FilterType.ServiceName, ServiceNameFilterViewModel.FilterItems);
            });
        }

        protected override void Dispose(bool disposing)
        {
            // The child view models are disposed before the base ends the query session.
            SourceNameFilterViewModel.Dispose();
            EventTypeFilterViewModel.Dispose();
            RuleNameFilterViewModel.Dispose();
            ServiceNameFilterViewModel.Dispose();
            base.Dispose(disposing);
        }
    }
}
