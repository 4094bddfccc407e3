/*
 * Runs the audit log tab. It fetches audit log lines through the log reader, fills six filter
 * selectors with values from the server, and reloads more lines or refreshed filter values when
 * asked. The constructor builds the commands first, then gives ApplyFiltersCommand and the shared
 * Filters to every selector, so a selection in any of them reruns the filtered fetch.
 * InitializeAsync does one filtered fetch and then loads all six lists. LoadFilterValuesTimestamp
 * later narrows only the user and user location lists to the chosen time range.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Communication;
using VideoOS.LogServer.Communication.LogReaderServiceReference;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.LogViewer.Resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LogViewer.UI.ViewModels
{
    /// <summary>
    /// Besides the tab contract, the class implements IFetchLoglines, so a scrolling view can ask
    /// it for more lines without knowing its type.
    /// </summary>
    internal class AuditLogTabViewModel : LogTabViewModelBase<AuditLogline>, ITab, IDisposable, IFetchLoglines
    {
        /// <summary>
        /// Set only after both the first fetch and the first filter load finish, so an exception in
        /// either leaves it false and the next InitializeCommand run starts over.
        /// </summary>
        private bool _isInitialized;

        public string Title => Strings.AuditLogs;
        public string AutomationId { get { return "AuditLogTab"; } }

        public FilterSelectionControlViewModel SourceNameFilterViewModel { get; }
        public FilterSelectionControlViewModel SourceTypeFilterViewModel { get; }
        public FilterSelectionControlViewModel CategoryFilterViewModel { get; }
        public FilterSelectionControlViewModel UserFilterViewModel { get; }
        public FilterSelectionControlViewModel UserLocationFilterViewModel { get; }
        public FilterSelectionControlViewModel PermissionTypeFilterViewModel { get; }

        public AuditLogTabViewModel(ILogReader logReader, string language) :
            base(LogType.Audit, logReader, language)
        {
            // The commands are assigned before the selectors below are created, because each
            // selector takes the command object that ApplyFiltersCommand holds at that moment.
            ApplyFiltersCommand = new AsyncDelegateCommand(async _ => { await ApplyFiltersAsync(); });
            InitializeCommand = new AsyncDelegateCommand(async _ => { await InitializeAsync(); });
            LoadFilterValuesCommand = new AsyncDelegateCommand(async _ => { await LoadFilterValuesTimestamp(); });

            SourceNameFilterViewModel = new FilterSelectionControlViewModel(FilterType.SourceName, ApplyFiltersCommand, Filters);
            SourceTypeFilterViewModel = new FilterSelectionControlViewModel(FilterType.SourceType, ApplyFiltersCommand, Filters);
            CategoryFilterViewModel = new FilterSelectionControlViewModel(FilterType.Category, ApplyFiltersCommand, Filters);
            UserFilterViewModel = new FilterSelectionControlViewModel(FilterType.User, ApplyFiltersCommand, Filters);
            UserLocationFilterViewModel = new FilterSelectionControlViewModel(FilterType.UserLocation, ApplyFiltersCommand, Filters);
            PermissionTypeFilterViewModel = new FilterSelectionControlViewModel(FilterType.PermissionType, ApplyFiltersCommand, Filters);
        }

        public async Task FetchLoglinesAsync()
        {
            // The number of lines already in Loglines is handed to the reader with each request.
            await FetchLoglinesAsync((logReader) => logReader.FetchAuditLoglinesAsync(Loglines.Count));
        }

        private async Task ApplyFiltersAsync()
        {
            await ApplyFiltersAsync((logReader) => logReader.FetchAuditLoglinesAsync(Loglines.Count));
        }

        private async Task InitializeAsync()
        {
            if (_isInitialized) return;

            // Lines are fetched first, and the six filter value lists load only after that fetch
            // completes.
            await ApplyFiltersAsync();
            await LoadFilterValues(async (logReader, language) =>
            {
                // One request covers all six filter types. Each list below is picked out of the
                // shared result and built from the server values alone, with no current items
                // passed in.
                var filterValues = await logReader.GetFilterValuesAsync(language, LogType, new[] {
                    FilterType.SourceName, FilterType.SourceType, FilterType.Category,
                    FilterType.User, FilterType.UserLocation, FilterType.PermissionType
                });
                SourceNameFilterViewModel.FilterItems = GetFilterItemsList(filterValues, FilterType.SourceName);
                SourceTypeFilterViewModel.FilterItems = GetFilterItemsList(filterValues, FilterType.SourceType);
                CategoryFilterViewModel.FilterItems = GetFilterItemsList(filterValues, FilterType.Category);
                UserFilterViewModel.FilterItems = GetFilterItemsList(filterValues, FilterType.User);
                UserLocationFilterViewModel.FilterItems = GetFilterItemsList(filterValues, FilterType.UserLocation);
                PermissionTypeFilterViewModel.FilterItems = GetFilterItemsList(filterValues, FilterType.PermissionType);
            });

            _isInitialized = true;
        }

        /// <summary>
        /// Reloads only user name and user location within the tab's time range.
        /// </summary>
        private async Task LoadFilterValuesTimestamp()
        {
            await LoadFilterValues(async (logReader, language) =>
            {
                // Both bounds are converted to UTC before the request, and only the user and user
                // location types are requested. The other four lists keep what initialization
                // loaded.
                var filterValues = await logReader.GetFilterValuesAsync(language, LogType,
                    FromTime.ToUniversalTime(), ToTime.ToUniversalTime(), new[] { FilterType.User, FilterType.UserLocation });

                // The current items are passed in, so the user's selections are kept for the
                // values the server still lists.
                UserFilterViewModel.FilterItems = GetFilterItemsList(filterValues, FilterType.User, UserFilterViewModel.FilterItems);
                UserLocationFilterViewModel.FilterItems = GetFilterItemsList(filterValues, FilterType.UserLocation, UserLocationFilterViewModel.FilterItems);
            });
        }

        protected override void Dispose(bool disposing)
        {
            // Each of the six selectors is disposed before the base class disposes its own state.
            SourceNameFilterViewModel.Dispose();
            SourceTypeFilterViewModel.Dispose();
            CategoryFilterViewModel.Dispose();
            UserFilterViewModel.Dispose();
            UserLocationFilterViewModel.Dispose();
            PermissionTypeFilterViewModel.Dispose();

            base.Dispose(disposing);
        }
    }
}
