/*
 * Shows one page of plates from a license plate list in a grid, with paging, a search filter, and
 * dialogs to add, edit, delete, import and export plates. Update resets everything through Clear,
 * stores the list id, property definitions and manager, builds the grid columns and starts a
 * fetch. Every fetch goes through UpdateMatchListItemsGridAsync, which stamps the request with a
 * rising update id so that a late answer to an older request is thrown away. Each request asks for
 * one plate more than the page size, and that extra plate only tells whether a next page exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.MatchLists.Converters;
using VideoOS.LPR.Plugin.LicensePlateStyles.Aliases;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    public partial class PlateListLicensePlatesManagementUserControl : UserControl
    {
        /// <summary>
        /// Restored on every Update by SetPageSizeToDefault, which also selects combo box index 2,
        /// so the constant and that combo item are kept in step by hand.
        /// </summary>
        private const int DefaultPlatesPerPage = 50;

        private Guid _licensePlateListId = Guid.Empty;
        private string _listName = string.Empty;
        private IList<LicensePlatePropertyDefinition> _licensePlatePropertyDefinitions = Array.Empty<LicensePlatePropertyDefinition>();
        private ILicensePlateListManager _licensePlateListManager;
        /// <summary>
        /// Set by GetMatchListItemsAsync when the server returned more rows than the page size, and
        /// read by UpdatePageButtons.
        /// </summary>
        private bool _hasNextPage;

        private int _pageSize = DefaultPlatesPerPage;
        /// <summary>
        /// Zero-based page index, so the server offset is _page * _pageSize.
        /// </summary>
        private int _page;
        /// <summary>
        /// Incremented once per fetch, and only the answer whose id is still the latest is shown.
        /// </summary>
        private int _updateId;
        private bool _editAllowed;
        private string _searchFilter = string.Empty;

        /// <summary>
        /// Replaced on Clear, then handed to the row converter and to every add, edit and delete
        /// dialog.
        /// </summary>
        private LicensePlateStyleAliasProvider _licensePlateStyleAliasProvider;

        public PlateListLicensePlatesManagementUserControl()
        {
            InitializeComponent();
            // With _page 0 and an empty grid this shows start 1 and end 0.
            UpdatePageInfoText();
            _licensePlateStyleAliasProvider = new LicensePlateStyleAliasProvider();
        }

        /// <summary>
        /// Leaves the page size, _editAllowed and _hasNextPage as they were, and disables every
        /// control until Update turns them back on.
        /// </summary>
        public void Clear()
        {
            _licensePlateListId = Guid.Empty;
            MatchListItemsGrid.ItemsSource = null;
            SearchText.SearchText = string.Empty;
            _page = 0;
            _searchFilter = string.Empty;
            SearchText.SearchText = _searchFilter;

            SearchText.IsEnabled = false;
            AddButton.IsEnabled = false;
            EditButton.IsEnabled = false;
            DeleteButton.IsEnabled = false;
            ImportButton.IsEnabled = false;
            ExportButton.IsEnabled = false;
            PreviousPageButton.IsEnabled = false;
            NextPageButton.IsEnabled = false;
            PlatesPerPageComboBox.IsEnabled = false;
            MatchListItemsGrid.IsEnabled = false;
            _licensePlateStyleAliasProvider = new LicensePlateStyleAliasProvider();
        }

        public void Update(Guid licensePlateListId, string listName, IList<LicensePlatePropertyDefinition> licensePlatePropertyDefinitions, ILicensePlateListManager licensePlateListManager, bool editAllowed)
        {
            // Clear must run first because it resets the page and filter that the fetch below
            // reads.
            Clear();
            _licensePlateListId = licensePlateListId;
            _listName = listName;
            _licensePlatePropertyDefinitions = licensePlatePropertyDefinitions ?? Array.Empty<LicensePlatePropertyDefinition>();
            _licensePlateListManager = licensePlateListManager;
            _editAllowed = editAllowed;

            SearchText.IsEnabled = true;

            PreviousPageButton.IsEnabled = true;
            NextPageButton.IsEnabled = true;
            PlatesPerPageComboBox.IsEnabled = true;
            MatchListItemsGrid.IsEnabled = true;
            MatchListItemsGrid.CustomFieldDefinitions = licensePlatePropertyDefinitions;
            // Columns depend on CustomFieldDefinitions, so they must be built after it is
            // assigned.
            MatchListItemsGrid.CreateColumnsInGrid();
            SetPageSizeToDefault();
            // This async void call returns at its first await, so the three calls after it run
            // while the grid is still empty, and the buttons and page text are set again when the
            // fetch completes.
            UpdateMatchListItemsGridAsync();
            UpdatePageButtons();
            UpdateEditButtons();
            UpdatePageInfoText();
        }

        private void MatchListItemsPerPageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Relies on each combo item's Content being a digit string in the current culture; for
            // example "100" gives 100.
            var matchListItemsPerPageComboBoxSelectionChanged = int.Parse((PlatesPerPageComboBox.SelectedItem as ComboBoxItem).Content as string, NumberFormatInfo.CurrentInfo);

            // Refetches only on a real size change, starting again at page 0, so reselecting the
            // current size sends no request.
            if (_pageSize != matchListItemsPerPageComboBoxSelectionChanged)
            {
                _page = 0;
                _pageSize = matchListItemsPerPageComboBoxSelectionChanged;
                UpdateMatchListItemsGridAsync();
            }
        }

        private void MatchListItemsGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateEditButtons();
        }

        private void UpdateEditButtons()
        {
            AddButton.IsEnabled = _editAllowed;
            // Editing needs at least one custom property definition as well as a selected row,
            // while deleting needs only the row.
            EditButton.IsEnabled = _editAllowed && _licensePlatePropertyDefinitions.Count > 0 && MatchListItemsGrid.SelectedItem != null;
            DeleteButton.IsEnabled = _editAllowed && MatchListItemsGrid.SelectedItem != null;
            ImportButton.IsEnabled = _editAllowed;
            ExportButton.IsEnabled = _editAllowed;
        }

        private void PreviousPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (PreviousPageButton.IsEnabled)
            {
                // The page index changes before the fetch, because the request reads _page when it
                // is built.
                _page--;
                PreviousPageButton.IsEnabled = false;
                UpdateMatchListItemsGridAsync();
                UpdatePageButtons();
            }
        }

        private void NextPageButton_Click(object sender, RoutedEventArgs e)
        {
            if (NextPageButton.IsEnabled)
            {
                _page++;
                NextPageButton.IsEnabled = false;
                // UpdatePageButtons below still sees _hasNextPage from the previous fetch until
                // the new answer arrives.
                UpdateMatchListItemsGridAsync();
                UpdatePageButtons();
            }
        }

        private void searchTextBox_SearchTextChangedDelayed(object sender, EventArgs e)
        {
            // The text is trimmed, so changes in whitespace alone do not trigger a fetch, and a
            // new filter always restarts at page 0.
            var tempSearchFilter = SearchText.SearchText.Trim();
            if (tempSearchFilter != _searchFilter)
            {
                _searchFilter = tempSearchFilter;
                ResetMatchListItemsGrid();
            }
        }

        private void AddButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Collects the values of alias rows on the current page only, and an empty grid gives
            // an empty list.
            var currentAliasViewModel = (MatchListItemsGrid.ItemsSource ?? Array.Empty<MatchListItemViewModel>()).OfType<MatchListItemViewModel>()
                .Where(vm => vm.MatchListItemType == MatchListItemType.Alias)
                .Select(vm => vm.Value).ToList();
            // Provider aliases are matched by their id formatted with the invariant culture, which
            // is how alias rows store their value.
            var aliasList = _licensePlateStyleAliasProvider.Get()
                .Where(alias => currentAliasViewModel.Contains(alias.PlateStyleAliasId.ToString(CultureInfo.InvariantCulture)));

            var addLicensePlatesWindow = new AddLicensePlatesWindow(_licensePlateListId, _licensePlatePropertyDefinitions, _licensePlateListManager, _licensePlateStyleAliasProvider, aliasList);
            var result = addLicensePlatesWindow.ShowDialog();
            // ShowDialog returns a nullable bool, and the grid reloads only on an explicit true.
            if (result.HasValue && result.Value)
            {
                UpdateMatchListItemsGridAsync();
            }
        }

        private void EditButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Only the first selected row is used even when several are selected.
            var licensePlate = MatchListItemsGrid.SelectedItems.Cast<MatchListItemViewModel>().FirstOrDefault();
            if (licensePlate != null)
            {
                var editLicensePlatesWindow = new EditLicensePlatesWindow(_licensePlateListId, _licensePlatePropertyDefinitions, _licensePlateListManager, licensePlate, _licensePlateStyleAliasProvider);
                var result = editLicensePlatesWindow.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    UpdateMatchListItemsGridAsync();
                }
            }
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            var licensePlate = MatchListItemsGrid.SelectedItems.Cast<MatchListItemViewModel>().FirstOrDefault();
            if (licensePlate != null)
            {
                var deleteLicensePlatesWindow = new DeleteLicensePlatesWindow(_licensePlateListId, _licensePlatePropertyDefinitions, _licensePlateListManager, licensePlate, _licensePlateStyleAliasProvider);
                var result = deleteLicensePlatesWindow.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    UpdateMatchListItemsGridAsync();
                }
            }
        }

        private void ImportButton_OnClick(object sender, RoutedEventArgs e)
        {
            _licensePlateListManager.GetMatchListTelemetryClient().TrackLPRTabMatchListsImported();
            var wizard = new VideoOS.LPR.Plugin.Admin.Wizard.ImportLicensePlatesWizard(_licensePlateListId, _licensePlatePropertyDefinitions, _licensePlateListManager);
            wizard.ShowWizard();
            // The grid reloads after the wizard closes whatever its outcome, while export below
            // does not reload.
            UpdateMatchListItemsGridAsync();
        }

        private void ExportButton_OnClick(object sender, RoutedEventArgs e)
        {
            _licensePlateListManager.GetMatchListTelemetryClient().TrackLPRTabMatchListsExported();
            var wizard = new VideoOS.LPR.Plugin.Admin.Wizard.ExportLicensePlatesWizard(_licensePlateListId, _listName, _licensePlatePropertyDefinitions, _licensePlateListManager);
            wizard.ShowWizard();
        }

        private async Task GetMatchListItemsAsync(PlateListUpdateInfo info)
        {
            var matchListItemViewModelCreator = new LicensePlateInfoToMatchListItemViewModelConverter(_licensePlateStyleAliasProvider);
            // The request skips page * pageSize plates and takes pageSize + 1; for example page 2
            // with size 50 skips 100 and takes 51.
            var licensePlatesTask = await _licensePlateListManager.GetLicensePlatesAsync(info.ListId, info.Page * info.PageSize, (info.PageSize + 1), info.SearchFilter, true);
            // On a null result Plates stays null, and the caller then leaves the grid untouched.
            if (licensePlatesTask != null)
            {
                // Sorts the plates' custom properties in place before conversion so the rows show
                // them in display order.
                CustomPropertiesSorter.SortMatchListPlatePropertiesByDisplay(licensePlatesTask, _licensePlatePropertyDefinitions);

                var matchListItems = licensePlatesTask
                    .Select(p => matchListItemViewModelCreator.Convert(p))
                    .ToArray();

                // For example 51 plates returned with size 50 means a next page exists, and only
                // the first 50 are shown.
                _hasNextPage = licensePlatesTask.Length > info.PageSize;
                info.Plates = _hasNextPage ? matchListItems.Take(info.PageSize).ToArray() : matchListItems;
            }
        }

        private void ResetMatchListItemsGrid()
        {
            _page = 0;
            UpdateMatchListItemsGridAsync();
        }

        private void UpdatePageButtons()
        {
            PreviousPageButton.IsEnabled = _page > 0;
            NextPageButton.IsEnabled = _hasNextPage;
        }

        private void UpdatePageInfoText()
        {
            // For example page 1 with size 50 and 20 rows shows 51 to 70, and an empty grid shows
            // end 0 while start keeps its value.
            var start = (_pageSize * _page) + 1;
            var end = MatchListItemsGrid.Items.Count == 0 ? 0 : _pageSize * _page + MatchListItemsGrid.Items.Count;
            PageInfoTextBlock.Text = string.Format(CultureInfo.CurrentCulture, ClientResources.ClientStrings.PlateListLicensePlatesManagementUserControl_PageCount, start, end);
        }

        /// <summary>
        /// Callers cannot await this method; the outcome shows up only in the grid, the page text
        /// and the page buttons.
        /// </summary>
        private async void UpdateMatchListItemsGridAsync()
        {
            // The id is raised before the request is built, so every call has a unique, rising id.
            var stateInfo = new PlateListUpdateInfo(++_updateId, _licensePlateListId, _page, _pageSize, _searchFilter);
            await GetMatchListItemsAsync(stateInfo);

            // Ids only rise, so this keeps only the newest request; if fetch 3 finishes after
            // fetch 4 has started, 3 < 4 and its rows are dropped.
            if (stateInfo.Plates != null && stateInfo.UpdateId >= _updateId)
            {
                MatchListItemsGrid.ItemsSource = stateInfo.Plates;
                UpdatePageInfoText();
                UpdatePageButtons();
            }
        }

        private void SetPageSizeToDefault()
        {
            _pageSize = DefaultPlatesPerPage;
            // Changing the selection may fire the size handler, which reparses this item and
            // refetches only if its number differs from _pageSize.
            PlatesPerPageComboBox.SelectedIndex = 2;
        }

        /// <summary>
        /// The handlers are called directly here, only when the matching button is enabled.
        /// The handlers themselves only require a selected row.
        /// </summary>
        private void MatchListItemsGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                if (DeleteButton.IsEnabled)
                {
                    DeleteButton_OnClick(null, null);
                }
            }
            else if (e.Key == Key.F2 && EditButton.IsEnabled)
            {
                EditButton_OnClick(null, null);
            }
        }

        /// <summary>
        /// Opens the edit dialog under the same rule as the Edit button; the handlers ignore their
        /// null sender and arguments.
        /// </summary>
        private void MatchListItemsGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (EditButton.IsEnabled)
            {
                EditButton_OnClick(null, null);
            }
        }

    }
}
