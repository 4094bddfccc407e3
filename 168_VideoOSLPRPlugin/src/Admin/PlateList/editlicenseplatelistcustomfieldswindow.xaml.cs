/*
 * Lets the user add, rename, delete and reorder up to five custom columns of an existing license
 * plate list, then saves the result to the server. Edits go into an observable collection bound to
 * the grid, while the indexes of deleted columns are gathered in a set. On OK, each row becomes a
 * definition whose display order is its grid position, and the list is saved either in one call
 * or, when a deleted column index has been reused, in two calls. Button states are recomputed
 * after each change so that handlers can rely on a valid selection and count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    /// <summary>
    /// Interaction logic for EditLicensePlateListCustomFieldsWindow.xaml
    /// 
    /// Edit columns in an existing license plate list 
    /// </summary>
    public partial class EditLicensePlateListCustomFieldsWindow
    {
        /// <summary>
        /// Upper bound on columns; also the size of the index pool 0 to 4 that column indexes are
        /// drawn from.
        /// </summary>
        private const int MaxProperties = 5;
        private readonly LicensePlateListConfigItem _initialListItem;
        private readonly LicensePlateListManager _licensePlateListManager;
        /// <summary>
        /// Column indexes removed during this session, including those of columns added and then
        /// deleted; a set, so deleting the same index twice keeps one entry.
        /// </summary>
        private readonly ISet<int> _deletedColumns = new HashSet<int>();
        /// <summary>
        /// Observable list of properties (custom columns) for the selected license plate list as edited by the user
        /// </summary>
        private readonly ObservableCollection<PropertyModel> _properties;

        public EditLicensePlateListCustomFieldsWindow(LicensePlateListConfigItem initialListItem,
            LicensePlateListManager licensePlateListManager)
        {
            if (initialListItem == null) throw new ArgumentNullException("initialListItem");
            if (licensePlateListManager == null) throw new ArgumentNullException("licensePlateListManager");

            InitializeComponent();

            _initialListItem = initialListItem;
            _licensePlateListManager = licensePlateListManager;
            // Rows start in saved display order, not column index order, so the grid shows the
            // columns as the user last arranged them.
            _properties =
                new ObservableCollection<PropertyModel>(
                    _initialListItem.PropertyDefinitions.OrderBy(d => d.DisplayOrder).Select(d => new PropertyModel(d)));
            ColumnList.ItemsSource = _properties;

            UpdateAllButtonStates();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // The Add button is disabled at the limit, so reaching this throw means the button
            // state and the collection have drifted apart.
            if (_properties.Count == MaxProperties) throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,  "Cannot add more than {0} columns. Add button should not have been active", MaxProperties));

            // Only indexes still in the grid count as used, so an index freed by Delete can be
            // given to the new column.
            var availableIndex = FindFirstAvailableIndex();
            var newProperty = new PropertyModel
            {
                ColumnIndex = availableIndex,
                Name = Strings.EditLicensePlateListColumnsWindow_NewColumnDefaultName
            };
            _properties.Add(newProperty);

            // Update focus on the selected column row name so a row is
            // highlighted and the user can edit right away
            ColumnList.Focus();
            // The current cell is the first grid column of the new row, so editing starts on that
            // cell.
            ColumnList.CurrentCell = new DataGridCellInfo(newProperty, ColumnList.Columns[0]);
            ColumnList.BeginEdit();

            UpdateAllButtonStates();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (_properties.Count == 0) throw new InvalidOperationException("Cannot delete from empty property collection. Delete button should not have been active");

            // Delete is only enabled while a row is selected, so the cast is given a row.
            var selectedColumn = (PropertyModel) ColumnList.SelectedItem;

            _deletedColumns.Add(selectedColumn.ColumnIndex);
            _properties.Remove(selectedColumn);
            UpdateAllButtonStates();
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedColumn = ColumnList.SelectedItem;

            // Update focus on the selected column row name so a row is
            // highlighted and the user can edit right away
            ColumnList.Focus();
            ColumnList.CurrentCell = new DataGridCellInfo(selectedColumn, ColumnList.Columns[0]);
            ColumnList.BeginEdit();
        }

        private void ColumnUpButton_Click(object sender, RoutedEventArgs e)
        {
            var selected = (PropertyModel)ColumnList.SelectedItem;
            var selectedIndex = _properties.IndexOf(selected);
            // Up is disabled on the first row, so selectedIndex - 1 stays at or above zero.
            _properties.Move(selectedIndex, selectedIndex - 1);
            UpdateUpDownButtonState();
        }

        private void ColumnDownButton_Click(object sender, RoutedEventArgs e)
        {
            var selected = (PropertyModel)ColumnList.SelectedItem;
            var selectedIndex = _properties.IndexOf(selected);
            // Down is disabled on the last row, so selectedIndex + 1 stays within the collection.
            _properties.Move(selectedIndex, selectedIndex + 1);
            UpdateUpDownButtonState();
        }

        private void ColumnList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateAllButtonStates();
        }

        private async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Buttons stay disabled while the save runs, so the collection cannot change or a
            // second save start; setting DialogResult afterwards closes the window.
            DisableAllButtons();

            var newColumns = _properties
                .Select((property, index) =>
                {
                    var definition = property.ToLicensePlatePropertyDefinition();
                    definition.DisplayOrder = index; // Re-index the order to ensure that the cached display indexes are always based on the selected display order
                    return definition;
                })
                .OrderBy(col => col.ColumnIndex)
                .ToArray();

            var initialUsedIndex = _initialListItem.PropertyDefinitions.Select(p => p.ColumnIndex);
            // True only if a deleted index belonged to the saved list; columns both added and
            // deleted in this session do not count.
            var deletedIndexSettings = _deletedColumns.Overlaps(initialUsedIndex);
            var newUsedIndex = newColumns.Select(c => c.ColumnIndex);
            var oldUsedIndexExceptDeletedIndex = initialUsedIndex.Except(_deletedColumns);
            // Example: saved indexes 0,1,2, delete 1, add a column that takes index 1. The new
            // sequence is 0,1,2 but the survivors are 0,2, so the two-step save is used. Deleting
            // 1 without adding gives 0,2 against 0,2 and a single save.
            var sameColumnIndex = newUsedIndex.SequenceEqual(oldUsedIndexExceptDeletedIndex);

            if (_deletedColumns.Count != 0 && deletedIndexSettings && !sameColumnIndex) 
            {
                await RemoveDeletedColumnsThenPersistNewCoulmnSettings(oldUsedIndexExceptDeletedIndex, newColumns);
                return;
            }

            await PersistNewColumnSettings(newColumns);
        }

        private async Task RemoveDeletedColumnsThenPersistNewCoulmnSettings(
            IEnumerable<int> usedIndexesExceptDeletedIndexes, LicensePlatePropertyDefinition[] newColumns)
        {
            // We need to remove the columns PREVIOUSLY deleted from the DB first
            var columnsToRemove =
                _initialListItem.PropertyDefinitions.Where(c => usedIndexesExceptDeletedIndexes.Contains(c.ColumnIndex))
                    .ToArray();

            var removed = await PersistOnServer(columnsToRemove);
            // A failed first save closes the dialog as cancelled and skips the second save.
            if (!removed)
            {
                DialogResult = false;
                return;
            }

            await PersistNewColumnSettings(newColumns);
        }

        private async Task PersistNewColumnSettings(LicensePlatePropertyDefinition[] newColumns)
        {
            var updated = await PersistOnServer(newColumns);
            if (updated)
            {
                // OK, the settings have been persisted, mark the client settings as changed as well
                _initialListItem.PropertyDefinitions = newColumns;
            }

            DialogResult = updated;
        }

        private async Task<bool> PersistOnServer(LicensePlatePropertyDefinition[] newColumns)
        {
            // Name and trigger event ids are sent unchanged, so only the column definitions differ
            // from what the server already holds.
            return await _licensePlateListManager.ModifyLicensePlateListAsync(_initialListItem.FQID.ObjectId, _initialListItem.Name, newColumns, _initialListItem.TriggerEventIds);
        }

        private void DisableAllButtons()
        {
            DeleteButton.IsEnabled = false;
            EditButton.IsEnabled = false;
            AddButton.IsEnabled = false;
            ColumnUpButton.IsEnabled = false;
            ColumnDownButton.IsEnabled = false;
            CancelButton.IsEnabled = false;
            OkButton.IsEnabled = false;
        }

        private void UpdateAllButtonStates()
        {
            UpdateAddDeleteEditButtonState();
            UpdateUpDownButtonState();
        }

        private void UpdateUpDownButtonState()
        {
            var selected = ColumnList.SelectedItem as PropertyModel;
            // The && stops at a null selection, so First and Last are only called when a row is
            // selected and the collection has items.
            ColumnUpButton.IsEnabled = selected != null && !ReferenceEquals(selected, _properties.First());
            ColumnDownButton.IsEnabled = selected != null && !ReferenceEquals(selected, _properties.Last());
        }

        private void UpdateAddDeleteEditButtonState()
        {
            DeleteButton.IsEnabled = ColumnList.SelectedItem != null;
            EditButton.IsEnabled = ColumnList.SelectedItem != null;
            // Reaching MaxProperties disables Add, which is the guard AddButton_Click depends on.
            AddButton.IsEnabled = _properties.Count != MaxProperties;
        }

        private int FindFirstAvailableIndex()
        {
            var availableIndexes = Enumerable.Range(0, MaxProperties);
            var usedIndexes = _properties.Select(p => p.ColumnIndex);
            // Example: used indexes 0,1,3 leave 2,4, so 2 is returned. First would throw if all
            // five were used, which the Add guard prevents.
            var firstAvailable =
                availableIndexes.Except(usedIndexes).OrderBy(available => available).First();
            return firstAvailable;
        }

        private class PropertyModel
        {
            /// <summary>
            /// Used by AddButton_Click, which fills in the index and name itself.
            /// </summary>
            public PropertyModel()
            {
            }

            public PropertyModel(LicensePlatePropertyDefinition propertyDefinition)
            {
                ColumnIndex = propertyDefinition.ColumnIndex;
                Name = propertyDefinition.Name;
            }

            public int ColumnIndex { get; set; }
            public string Name { get; set; }

            public LicensePlatePropertyDefinition ToLicensePlatePropertyDefinition()
            {
                // Display order is not carried over; OkButton_Click sets it from the row's grid
                // position.
                return new LicensePlatePropertyDefinition
                {
                    ColumnIndex = ColumnIndex,
                    Name = Name
                };
            }
        }
    }
}
