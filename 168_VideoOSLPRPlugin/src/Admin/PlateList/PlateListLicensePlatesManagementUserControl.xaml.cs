/*
 * A WPF user control that shows one license plate list a page at a time, with a search box, paging
 * buttons and a page-size choice, plus dialogs to add, edit, delete, import and export plates.
 * Update binds it to a list and its manager, and Clear empties and disables it. Changes to the
 * page, page size or filter, and any dialog that reports success, end in UpdateLicensePlateGrid.
 * That method asks the manager asynchronously for one page and shows the result only if no newer
 * request has started since. The paging buttons follow from the page index and from whether the
 * shown page came back full.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.LPR.ClientResources;
using CommonWCF = VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    /// <summary>
    /// Interaction logic for PlateListLicensePlatesManagementUserControl.xaml
    /// </summary>
    public partial class PlateListLicensePlatesManagementUserControl
    {
        /// <summary>
        /// Used at start-up and whenever Update resets the size; SetPageSizeToDefault also selects
        /// a combo box item to match it.
        /// </summary>
        private const int DefaultPlatesPerPage = 50;
        private Guid _licensePlateListId = Guid.Empty;
        private string _listName = string.Empty;
        private IList<CommonWCF.LicensePlatePropertyDefinition> _licensePlatePropertyDefinitions = new CommonWCF.LicensePlatePropertyDefinition[0];
        private ILicensePlateListManager _licensePlateListManager;
        /// <summary>
        /// Zero-based page index, so the first plate requested is _page * _pageSize.
        /// </summary>
        private int _page;
        private int _pageSize = DefaultPlatesPerPage;
        private string _searchFilter = string.Empty;
        /// <summary>
        /// Counts reload requests so that a response arriving after a newer request was started can
        /// be told apart and dropped.
        /// </summary>
        private int _updateId;
	    private bool _editAllowed;

	    public PlateListLicensePlatesManagementUserControl()
        {
            InitializeComponent();
            // With page 0 and an empty grid, the page info starts as first index 1 and last index
            // 0.
            UpdatePageInfoText();
        }

        /// <summary>
        /// Clears the list id, grid, search text and page, and disables every control; _pageSize,
        /// _editAllowed and the manager keep their values until Update replaces them.
        /// </summary>
        public void Clear()
        {
            _licensePlateListId = Guid.Empty;
            LicensePlateGrid.ItemsSource = null;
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
            LicensePlateGrid.IsEnabled = false;

        }

        /// <summary>
        /// Clear runs first so the page and filter start fresh for the new list before the fields
        /// are stored and the controls are re-enabled.
        /// </summary>
        public void Update(Guid licensePlateListId, string listName, IList<CommonWCF.LicensePlatePropertyDefinition> licensePlatePropertyDefinitions, ILicensePlateListManager licensePlateListManager, bool editAllowed)
        {
            Clear();

			_licensePlateListId = licensePlateListId;
			_listName = listName;
			// A null definitions list is replaced by an empty array so the Count test in
			// UpdateEditButtons works.
			_licensePlatePropertyDefinitions = licensePlatePropertyDefinitions ?? new CommonWCF.LicensePlatePropertyDefinition[0];
			_licensePlateListManager = licensePlateListManager;
			_editAllowed = editAllowed;

            SearchText.IsEnabled = true;
            PreviousPageButton.IsEnabled = true;
            NextPageButton.IsEnabled = true;
            PlatesPerPageComboBox.IsEnabled = true;
            LicensePlateGrid.IsEnabled = true;
			

			LicensePlateGrid.CustomFieldDefinitions = licensePlatePropertyDefinitions;
            LicensePlateGrid.CreateColumnsInGrid();
            SetPageSizeToDefault();
            UpdateLicensePlateGrid();
            UpdatePageButtons();
			UpdateEditButtons();

			UpdatePageInfoText();
        }

        private void PlatesPerPageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBoxItem = PlatesPerPageComboBox.SelectedItem as ComboBoxItem;
            var value = comboBoxItem.Content as string;
            // The combo box items' content is parsed as the page size, so every item must hold a
            // whole number in the current culture.
            int pageSize = int.Parse(value, NumberFormatInfo.CurrentInfo);

            // Only a real size change reloads, and it goes back to page 0 because the old page
            // index means a different offset under the new size.
            if (_pageSize != pageSize)
            {
                _page = 0;
                _pageSize = pageSize;
                UpdateLicensePlateGrid();
            }
        }
        
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Bullshit! This method is used from XAML")]
		private void LicensePlateGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateEditButtons();
        }

        private void UpdateEditButtons()
        {
            AddButton.IsEnabled = _editAllowed;
            // Editing needs edit rights, at least one property definition and a selected row.
            EditButton.IsEnabled = _editAllowed && _licensePlatePropertyDefinitions.Count != 0 && LicensePlateGrid.SelectedItem != null;
            DeleteButton.IsEnabled = _editAllowed && LicensePlateGrid.SelectedItem != null;
            ImportButton.IsEnabled = _editAllowed;
            ExportButton.IsEnabled = _editAllowed;
        }

        private void PreviousPageButton_Click(object sender, RoutedEventArgs e)
        {
            // PreviousPageButton is enabled only while _page > 0, so the index does not go below
            // zero from this button.
            _page--;
            UpdatePageButtons();
            UpdateLicensePlateGrid();
        }

        private void NextPageButton_Click(object sender, RoutedEventArgs e)
        {
            _page++;
            // The next-page state is set again by UpdateLicensePlateGrid once the requested page
            // has arrived.
            NextPageButton.IsEnabled = false;
            UpdateLicensePlateGrid();
            UpdatePageButtons();
        }

        private void searchTextBox_SearchTextChangedDelayed(object sender, EventArgs e)
        {
            // The filter is trimmed, so changes to leading or trailing spaces alone do not reload,
            // and a real change starts again at page 0.
            string newSearchFilter = SearchText.SearchText.Trim();
            if (newSearchFilter != _searchFilter)
            {
                _searchFilter = newSearchFilter;
                ResetLicensePlateGrid();
            }
        }

        private async Task GetLicensePlateList(PlateListUpdateInfo info)
        {
            // Skip and take are derived from the page, e.g. page 2 with size 50 asks for 50 plates
            // starting after the first 100.
            var licensePlates = await _licensePlateListManager.GetLicensePlatesAsync(info.ListId, info.Page * info.PageSize, info.PageSize, info.SearchFilter, true);
            // A null result leaves info.Plates unset, and UpdateLicensePlateGrid then keeps the
            // grid as it was.
            if (licensePlates != null)
            {
                info.Plates = licensePlates;
            }
        }

        private void ResetLicensePlateGrid()
        {
            _page = 0;
            UpdateLicensePlateGrid();
        }

        private void UpdatePageButtons()
        {
            PreviousPageButton.IsEnabled = _page > 0;
            // A full page means more plates may follow, so a list whose size is an exact multiple
            // of the page size lets the user move on to one empty page.
            NextPageButton.IsEnabled = LicensePlateGrid.Items.Count >= _pageSize;
        }

        private void UpdatePageInfoText()
        {
            // For example, page 1 with size 50 and 20 items shows 51 to 70; an empty page shows 0
            // as the last index.
            int firstItemIndex = _pageSize * _page + 1;
            int lastItemIndex = LicensePlateGrid.Items.Count == 0 ? 0 : _pageSize * _page + LicensePlateGrid.Items.Count;

            PageInfoTextBlock.Text = string.Format(CultureInfo.CurrentCulture, ClientStrings.PlateListLicensePlatesManagementUserControl_PageCount, firstItemIndex, lastItemIndex);
        }

        private async void UpdateLicensePlateGrid()
        {
            // The pre-increment gives this request the newest id, and the comparison after the
            // await drops it if another reload started in the meantime.
            var info = new PlateListUpdateInfo(++_updateId, _licensePlateListId, _page, _pageSize, _searchFilter);

            await GetLicensePlateList(info);

            if (info.Plates != null && info.UpdateId >= _updateId)
            {
                LicensePlateGrid.ItemsSource = info.Plates;
                UpdatePageInfoText();
                UpdatePageButtons();
            }
        }

        private void AddButton_OnClick(object sender, RoutedEventArgs e)
        {
            var addLicensePlatesWindow = new AddLicensePlatesWindow(_licensePlateListId, _licensePlatePropertyDefinitions, _licensePlateListManager);
            // ShowDialog returns a nullable bool, so a cancelled or closed dialog leaves the grid
            // alone; a success reloads the current page.
            if (addLicensePlatesWindow.ShowDialog() == true)
            {
                UpdateLicensePlateGrid();
            }
        }

        private void EditButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The edit window receives every selected row, not only the current item.
            var selectedLicensePlates = LicensePlateGrid.SelectedItems.Cast<CommonWCF.LicensePlateInfo>();
            var editLicensePlateWindow = new EditLicensePlatesWindow(_licensePlateListId, _licensePlatePropertyDefinitions,
                _licensePlateListManager, selectedLicensePlates);

            if (editLicensePlateWindow.ShowDialog() == true)
            {
                UpdateLicensePlateGrid();
            }
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedLicensePlates = LicensePlateGrid.SelectedItems.Cast<CommonWCF.LicensePlateInfo>();
            var deleteLicensePlateWindow = new DeleteLicensePlatesWindow(_licensePlateListId, _licensePlatePropertyDefinitions,
                _licensePlateListManager, selectedLicensePlates);

            if (deleteLicensePlateWindow.ShowDialog() == true)
            {
                UpdateLicensePlateGrid();
            }
        }

        private void ImportButton_OnClick(object sender, RoutedEventArgs e)
        {
            var importWizard = new Wizard.ImportLicensePlatesWizard(_licensePlateListId, _licensePlatePropertyDefinitions, _licensePlateListManager);
            // The wizard result is not checked.
            importWizard.ShowWizard();

            // Update grid since the import may have changed some items
            UpdateLicensePlateGrid();
        }

        private void ExportButton_OnClick(object sender, RoutedEventArgs e)
        {
            var wizard = new Wizard.ExportLicensePlatesWizard(_licensePlateListId, _listName, _licensePlatePropertyDefinitions, _licensePlateListManager);
            // Export only reads the list, so the grid is not reloaded.
            wizard.ShowWizard();
        }

        private void SetPageSizeToDefault()
        {
            _pageSize = DefaultPlatesPerPage;
            // _pageSize is set first, so the SelectionChanged this raises reloads only if the
            // item's number differs from the default.
            PlatesPerPageComboBox.SelectedIndex = 2;
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="This is being called from XAML. Stupid code analysis...")]
        private void LicensePlateGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Key shortcuts call the handlers only when the matching button is enabled.
            if (e.Key == Key.Delete)
            {
                // The Delete key reuses the button's enabled state, so edit rights and a selection
                // are required; null sender and args are passed because the handlers use neither.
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

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This is being called from XAML. Stupid code analysis...")]
        private void LicensePlateGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click opens the edit window for the current selection.
            EditButton_OnClick(null, null);
        }
    }
}
