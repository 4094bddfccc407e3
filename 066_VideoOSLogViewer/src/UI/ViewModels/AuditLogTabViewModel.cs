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
    /// Audit log tab with six filters; every filter applies through the same ApplyFiltersCommand
    /// and shared Filters.
    /// </summary>
    internal class AuditLogTabViewModel : LogTabViewModelBase<AuditLogline>, ITab, IDisposable, IFetchLoglines
    {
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
            ApplyFiltersCommand = new AsyncDelegateCommand(async _ => { await ApplyFiltersAsync(); });
            InitializeCommand = new AsyncDelegateCommand(async _ => { await InitializeAsync(); });
            LoadFilterValuesCommand = new AsyncDelegateCommand(async _ => { await LoadFilterValuesTimestamp(); });

            SourceNameFilterViewModel = new FilterSelectionControlViewModel(FilterType.SourceName, ApplyFiltersCommand, Filters);
            SourceTypeFilterViewModel = new FilterSelectionControlViewModel(FilterType.SourceType, ApplyFiltersCommand, Filters);
            CategoryFilterViewModel = new FilterSelectionControlViewModel(FilterType.Category, ApplyFiltersCommand, Filters);
            UserFilterViewModel = new FilterSelectionControlViewModel(FilterType.UserName, ApplyFiltersCommand, Filters);
            UserLocationFilterViewModel = new FilterSelectionControlViewModel(FilterType.UserLocation, ApplyFiltersCommand, Filters);
            PermissionTypeFilterViewModel = new FilterSelectionControlViewModel(FilterType.PermissionType, ApplyFiltersCommand, Filters);
        }

        public async Task FetchLoglinesAsync()
        {
            // The current line count is the offset, so each fetch continues after the lines
            // already shown.
            await FetchLoglinesAsync((logReader) => logReader.FetchAuditLoglinesAsync(Loglines.Count));
        }

        private async Task ApplyFiltersAsync()
        {
            await ApplyFiltersAsync((logReader) => logReader.FetchAuditLoglinesAsync(Loglines.Count));
        }

        private async Task InitializeAsync()
        {
            // Guard against repeated initialization each time the tab is activated.
            if (_isInitialized) return;

            // Lines load before filter values, so the list fills even if loading the filter values
            // is slow.
            await ApplyFiltersAsync();
            await LoadFilterValues(async (logReader, language) =>
            {
                var filterValues = await logReader.GetFilterValuesAsync(language,
                    FilterType.SourceName, FilterType.SourceType, FilterType.Category,
                    FilterType.UserName, FilterType.UserLocation, FilterType.PermissionType
                );
                // The indexer expects the reader to return every requested filter type; a missing
                // key throws here.
                SourceNameFilterViewModel.AssignFilterValues(filterValues[FilterType.SourceName]);
                SourceTypeFilterViewModel.AssignFilterValues(filterValues[FilterType.SourceType]);
                CategoryFilterViewModel.AssignFilterValues(filterValues[FilterType.Category]);
                UserFilterViewModel.AssignFilterValues(filterValues[FilterType.UserName]);
                UserLocationFilterViewModel.AssignFilterValues(filterValues[FilterType.UserLocation]);
                PermissionTypeFilterViewModel.AssignFilterValues(filterValues[FilterType.PermissionType]);
            });

            // Set only after both steps finish, so a failure lets a later call try again.
            _isInitialized = true;
        }

        /// <summary>
        /// Reloads only user name and user location, then restores the current selection from
        /// Filters, since reassigning values could drop it.
        /// </summary>
        private async Task LoadFilterValuesTimestamp()
        {
            await LoadFilterValues(async (logReader, language) =>
            {
                var filterValues = await logReader.GetFilterValuesAsync(language,
                   FilterType.UserName, FilterType.UserLocation);

                UserFilterViewModel.AssignFilterValues(filterValues[FilterType.UserName]);
                // Only the first selected user is restored; with no selection the empty string
                // clears it.
                UserFilterViewModel.SelectedItemValues = Filters.UserNames?.FirstOrDefault() ?? "";

                UserLocationFilterViewModel.AssignFilterValues(filterValues[FilterType.UserLocation]);
                UserLocationFilterViewModel.SelectedItemValues = Filters.UserLocations?.FirstOrDefault() ?? "";
            });
        }

        /// <summary>
        /// Child filter view models are disposed before the base, even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
