/*
 * Edits the custom field columns of one license plate list, capped at five, with column indices
 * from 0 to 4. The item's definitions, sorted by DisplayOrder, are copied into _properties, which
 * the grid shows, so on-screen order is the display order. Button enabling is recomputed after
 * each change or selection, and indices of deleted rows collect in _deletedColumns. On OK, the
 * rows become definitions whose DisplayOrder is their row position and are sent via
 * ModifyMatchListAsync. This happens once or, when original columns were deleted and the indices
 * differ, first with only the surviving originals. On success, the item's PropertyDefinitions is
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform.UI;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    // <summary>
    // Interaction logic for EditLicensePlateListCustomFieldsWindow.xaml
    // Lets the user edit the column names of a license plate list
    // </summary>
    /// <remarks>Because the native control doesn't support localization of databinds, it was easier to make the window code behind do all that resolving</remarks>
    public partial class EditLicensePlateListCustomFieldsWindow
    {
        /// <summary>
        /// Editable grid row holding only the column index and name; DisplayOrder is not kept,
        /// because it is rebuilt from the row's position when saving.
        /// </summary>
        private class PropertyModel
        {
            /// <summary>
            /// Used by AddButton_Click, which fills the row through an object initializer.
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
                return new LicensePlatePropertyDefinition()
                {
                    ColumnIndex = ColumnIndex,
                    Name = Name,
                };
            }
        }

        /// <summary>
        /// Limits both the number of rows and the range of column indices that
        /// FindFirstAvailableIndex hands out (0 to 4).
        /// </summary>
        private const int MaxProperties = 5;

        private readonly LicensePlateListConfigItem _initialListItem;
        private readonly LicensePlateListManager _licensePlateListManager;

        private readonly ObservableCollection<PropertyModel> _properties;
        /// <summary>
        /// Indices of every row removed in this session, including rows added and removed before
        /// saving; it is never cleared, so an index freed here and reused by a new column stays in
        /// the set.
        /// </summary>
        private readonly HashSet<int> _deletedColumns = new HashSet<int>();
        /// <summary>
        /// True while OK is saving; Window_Closing cancels any close attempt as long as it is set.
        /// </summary>
        private bool _cancelClosing;

        public EditLicensePlateListCustomFieldsWindow(
            LicensePlateListConfigItem initialListItem,
            LicensePlateListManager licensePlateListManager)
        {
            if (initialListItem == null)
            {
                throw new ArgumentNullException("initialListItem");
            }
            if (licensePlateListManager == null)
            {
                throw new ArgumentNullException("licensePlateListManager");
            }

            InitializeComponent();

            _initialListItem = initialListItem;
            _licensePlateListManager = licensePlateListManager;

            // Sorting by DisplayOrder makes the initial row order match the saved display order.
            var orderedElements = _initialListItem
                .PropertyDefinitions
                .OrderBy(d => d.DisplayOrder)
                .Select(d => new PropertyModel(d));
            _properties = new ObservableCollection<PropertyModel>(orderedElements);

            ColumnList.ItemsSource = _properties;

            // With nothing selected yet, Delete, Edit, Up and Down start disabled, and Add is
            // disabled only if the list already has five columns.
            UpdateAllButtonStates();
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            if (_properties.Count == MaxProperties)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Cannot add more than {0} columns. Add button should not have been active", MaxProperties));
            }

            // Takes the lowest index not used by a current row, which can be the index of a column
            // deleted earlier in this session.
            var newCustomFieldColumnIndex = FindFirstAvailableIndex();

            var propertyModel = new PropertyModel
            {
                ColumnIndex = newCustomFieldColumnIndex,
                Name = Strings.EditLicensePlateListColumnsWindow_NewColumnDefaultName // The name is unknown and irrelevant until saved.
            };
            _properties.Add(propertyModel);

            // Focus the grid, make the new row's first cell current and start editing, so the user
            // can type the name at once.
            ColumnList.Focus();
            ColumnList.CurrentCell = new DataGridCellInfo(propertyModel, ColumnList.Columns[0]);
            ColumnList.BeginEdit();

            UpdateAllButtonStates();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (_properties.Count == 0)
            {
                throw new InvalidOperationException("Cannot delete from empty property collection. Delete button should not have been active");
            }

            // Delete is enabled only while a row is selected, so SelectedItem is cast directly.
            var removedElement = (PropertyModel) ColumnList.SelectedItem;
            // Recorded before removal so OK can tell whether an original column has disappeared.
            _deletedColumns.Add(removedElement.ColumnIndex);
            
            _properties.Remove(removedElement);

            UpdateAllButtonStates();
        }

        private void EditButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = ColumnList.SelectedItem;
            ColumnList.Focus();
            ColumnList.CurrentCell = new DataGridCellInfo(selectedItem, ColumnList.Columns[0]);
            ColumnList.BeginEdit();
        }

        private void ColumnUpButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = (PropertyModel) ColumnList.SelectedItem;
            var oldIndex = _properties.IndexOf(selectedItem);

            // Up is enabled only when the selection is not the first row, so oldIndex - 1 is at
            // least 0; the row count is unchanged, so only the up/down states are refreshed.
            _properties.Move(oldIndex, oldIndex - 1);

            UpdateUpDownButtonState();
        }

        private void ColumnDownButton_Click(object sender, RoutedEventArgs e)
        {
            var selectedItem = (PropertyModel) ColumnList.SelectedItem;
            var oldIndex = _properties.IndexOf(selectedItem);

            // Down is disabled on the last row, so oldIndex + 1 stays inside the collection.
            _properties.Move(oldIndex, oldIndex + 1);

            UpdateUpDownButtonState();
        }

        private void ColumnList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateAllButtonStates();
        }

        /// <summary>
        /// Sets _cancelClosing before any await so the window cannot close mid-save, and disables
        /// every button, none of which is re-enabled here; the outcome is reported only through
        /// DialogResult.
        /// </summary>
        private async void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Prevent closing window until processing of OK is complete
            _cancelClosing = true;

            DisableAllButtons();

            using (new WaitCursor())
            {
                // Example: rows showing indices 2 then 0 give definitions (2, DisplayOrder 0) and
                // (0, DisplayOrder 1), sent sorted by ColumnIndex as 0 then 2.
                var elementsToPersist = _properties
                    .Select((property, index) =>
                    {
                        var propertyDefinition = property.ToLicensePlatePropertyDefinition();
                        propertyDefinition.DisplayOrder = index; // The controls visual order is the display order
                        return propertyDefinition;
                    })
                    .OrderBy(col => col.ColumnIndex)
                    .ToArray();

                //This is to determine if any columns has been added before deleting the columns
                var matchingColumns = _initialListItem.PropertyDefinitions.Select(p => p.ColumnIndex);
                // True only if some deleted index belonged to the item's original definitions;
                // deleting only rows added this session leaves it false.
                var containsDeletedColumn = _deletedColumns.Overlaps(matchingColumns);

                var columnIndicesForUpdatedColumns = elementsToPersist.Select(c => c.ColumnIndex);
                var usedIndexesExceptDeletedIndexes = matchingColumns.Except(_deletedColumns);
                // Compares the new ascending index sequence with the original indices, minus
                // deleted ones, in the order of the item's definitions.
                var containsSameColumns = columnIndicesForUpdatedColumns.SequenceEqual(usedIndexesExceptDeletedIndexes);

                //check if no existing columns were deleted, or the remaining columns are unchanged
                if ((_deletedColumns.Count == 0 || 
                    containsDeletedColumn == false) || containsSameColumns)
                {
                    // Single save when nothing original was deleted or the index sequences match.
                    var statusCode = await PersistNewColumnSettings(elementsToPersist);

                    _cancelClosing = false;
                    this.DialogResult = statusCode;
                }
                else
                {
                    // Example: originals 0, 1, 2, with 1 deleted and a new column given the freed
                    // index 1, yield [0, 1, 2] against [0, 2], so the two-step save runs.
                    var statusCode = await RemoveDeletedColumnsThenPersistNewCoulmnSettings(usedIndexesExceptDeletedIndexes, elementsToPersist);

                    _cancelClosing = false;
                    DialogResult = statusCode;
                }
            }
        }

        /// <summary>
        /// Saves twice in sequence: first a list holding only the original definitions whose
        /// indices were not deleted, then the full new set.
        /// </summary>
        private async Task<bool> RemoveDeletedColumnsThenPersistNewCoulmnSettings(IEnumerable<int> usedIndexesExceptDeletedIndexes, LicensePlatePropertyDefinition[] newColumns)
        {
            //Found cases where some matchlist items had deleted fields as well as other properties that was greater than what they have access to, causing exceptions 
            LicensePlatePropertyDefinition[] newlyDetectedAffectedColumns = _initialListItem.PropertyDefinitions.Where(c => usedIndexesExceptDeletedIndexes.Contains(c.ColumnIndex)).ToArray();
            
            //Wait for the columns to be removed before we proceed
            var isDeleteColumsOperationSuccessful = await PersistOnServer(newlyDetectedAffectedColumns);

            // If the first save fails, the new set is not sent and the local definitions stay
            // untouched.
            if (!isDeleteColumsOperationSuccessful)
                return false;

            var isAddOrEditColumnsOperationSuccessful = await PersistOnServer(newColumns);

            // The local item is updated only after the second save succeeds.
            if(isAddOrEditColumnsOperationSuccessful)
                _initialListItem.PropertyDefinitions = newColumns;

            return isAddOrEditColumnsOperationSuccessful;
        }

        private async Task<bool> PersistNewColumnSettings(LicensePlatePropertyDefinition[] newColumns)
        {
            var operationSuccessful = await PersistOnServer(newColumns);

            if (operationSuccessful)
                _initialListItem.PropertyDefinitions = newColumns;

            return operationSuccessful;
        }

        /// <summary>
        /// Both save paths go through here; the item's name and trigger event ids are passed back
        /// unchanged, so only the definitions come from this dialog.
        /// </summary>
        private async Task<bool> PersistOnServer(LicensePlatePropertyDefinition[] newColumns)
        {
            return await _licensePlateListManager.ModifyMatchListAsync(
                _initialListItem.FQID.ObjectId,
                _initialListItem.Name, /* name is not changeable on this dialog */
                newColumns,
                _initialListItem.TriggerEventIds);
        }

        /// <summary>
        /// Called at the start of OK so no further edits or second save can start while the awaited
        /// calls run.
        /// </summary>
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
            var selectedElement = ColumnList.SelectedItem as PropertyModel;

            // A non-null selection implies a non-empty collection, so the && short-circuit keeps
            // First and Last from running on an empty list.
            ColumnUpButton.IsEnabled = selectedElement != null && selectedElement != _properties.First();
            ColumnDownButton.IsEnabled = selectedElement != null && selectedElement != _properties.Last();
        }

        private void UpdateAddDeleteEditButtonState()
        {
            DeleteButton.IsEnabled = ColumnList.SelectedItem != null;
            EditButton.IsEnabled = ColumnList.SelectedItem != null;
            // Add turns off exactly at five rows; AddButton_Click throws if it is reached anyway.
            AddButton.IsEnabled = _properties.Count != MaxProperties;
        }

        // Return custom field column index to start edit of new item with - index of the first item in the list, without a match in an existing element.
        private int FindFirstAvailableIndex()
        {
            var availableIndices = Enumerable.Range(0, MaxProperties);
            IEnumerable<int> existingIndices = _properties.Select(p => p.ColumnIndex);

            // Example: current indices {0, 2} leave {1, 3, 4}, so 1 is returned; with all five in
            // use First would throw, which the Add button state and check prevent.
            return availableIndices.Except(existingIndices).OrderBy(available => available).First();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancels any close request while a save is in progress.
            e.Cancel = _cancelClosing;
        }
    }
}
