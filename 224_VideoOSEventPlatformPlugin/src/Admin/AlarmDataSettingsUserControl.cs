/*
 * Edits alarm priorities, states and categories in three grids and hosts two child controls for
 * alarm list columns and reason codes. FillContent loads an AlarmDataSettingsItem while
 * _initializing is set, so the grid handlers stay quiet during the load. GetContent writes the
 * rows back into an item. ValidateContent checks the rows and throws on the first bad one, while
 * GetContent silently drops rows it can't convert. The grid handlers fill in ids and numbers for
 * rows the user adds, cap numbers at 30000, stop deletion of the four built-in states, and forward
 * user edits, additions and removals through ConfigurationChangedByUser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.Util;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// Settings control for alarm priorities, states and categories.
    /// </summary>
    public partial class AlarmDataSettingsUserControl : UserControl
    {
        // Indicates if the control is loading values. If so - change events are not fired
        private volatile bool _initializing = true;
        /// <summary>
        /// The sound list passed to the last FillContent call. It is kept because rows the user
        /// adds later need the same list to build their sound combo box.
        /// </summary>
        private ConfigurationClient.SoundConfigurationItem[] _soundConfiguration;

        /// <summary>
        /// Builds the designer layout, links both child controls back to this control, and sets the
        /// three number columns to Int32 so they compare and sort as integers.
        /// </summary>
        public AlarmDataSettingsUserControl()
        {
            InitializeComponent();
            // The designer leaves these back-references null, so they must be set after
            // InitializeComponent.
            _alarmListSettingsUserControl.AlarmDataSettingsUserControl = this;
            _alarmReasonCodeUserControl.AlarmDataSettingsUserControl = this;

            // set column data types used for validation / sorting
            _priorityNumberColumn.ValueType = typeof(Int32);
            _statesNumberColumn.ValueType = typeof(Int32);
            _categoriesNumberColumn.ValueType = typeof(Int32);
        }

        /// <summary>
        /// Empties only the three grids. The child controls and _soundConfiguration keep what they
        /// hold.
        /// </summary>
        public void ClearContent()
        {
            _priorityDataGridView.Rows.Clear();
            _stateDataGridView.Rows.Clear();
            _categoryDataGridView.Rows.Clear();
        }

        /// <summary>
        /// Rebuilds all three grids and both child controls from the item. Each grid is refilled
        /// row by row and then sorted by number, and _initializing stays true for the whole load.
        /// </summary>
        internal void FillContent(AlarmDataSettingsItem alarmDataSettingsItem, ConfigurationClient.SoundConfigurationItem[] soundConfiguration)
        {
            // Set first, because Rows.Add, value assignment and Sort all raise grid events.
            // Without it, RowsAdded would give loaded rows new ids and numbers and report them as
            // user changes.
            _initializing = true;
            _soundConfiguration = soundConfiguration;

            // clear views
            _priorityDataGridView.Rows.Clear();

            // Create a index => sound lookup dictionary
            Dictionary<Guid, Guid> prioritySoundIndex = new Dictionary<Guid, Guid>();
            // Maps a priority id to a sound id. If the same priority id appears twice, the later
            // sound wins.
            foreach (Tuple<Guid, Guid> item in alarmDataSettingsItem.PrioritySoundMappings)
            {
                prioritySoundIndex[item.Item1] = item.Item2;
            }

            // add prioritiies
            using (new WaitCursor())
            {
                // Cells are added in column order: number, name, id, sound. GetContent and
                // ValidateContent read them back by those same indexes 0 to 3.
                foreach (ConfigurationClient.AlarmPriority item in alarmDataSettingsItem.Priorities)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    // Number
                    DataGridViewTextBoxCell _priorityNumberColumnCell = new DataGridViewTextBoxCell();
                    _priorityNumberColumnCell.Value = item.Number;
                    row.Cells.Add(_priorityNumberColumnCell);

                    // Name
                    DataGridViewTextBoxCell _priorityNameColumnCell = new DataGridViewTextBoxCell();
                    _priorityNameColumnCell.Value = item.Name;
                    row.Cells.Add(_priorityNameColumnCell);

                    // Id
                    DataGridViewTextBoxCell _priorityIdColumnCell = new DataGridViewTextBoxCell();
                    _priorityIdColumnCell.Value = item.Id;
                    row.Cells.Add(_priorityIdColumnCell);

                    // Sound
                    DataGridViewComboBoxCell _prioritySoundColumnCell = new DataGridViewComboBoxCell();
                    // Each combo cell gets its own fresh list from CreateSoundUIItems rather than
                    // a shared one.
                    _prioritySoundColumnCell.DataSource = CreateSoundUIItems(_soundConfiguration);
                    _prioritySoundColumnCell.DisplayMember = "Name";
                    _prioritySoundColumnCell.ValueMember = "Id";
                    // A priority with no mapping gets Guid.Empty, which matches the blank entry in
                    // the sound list. GetContent leaves such a priority out of the mappings.
                    if (prioritySoundIndex.ContainsKey(item.Id))
                    {
                        _prioritySoundColumnCell.Value = prioritySoundIndex[item.Id];
                    }
                    else
                    {
                        // Guid.Empty is the value member of the " " no-sound item, so the cell
                        // shows blank instead of raising a data error.
                        _prioritySoundColumnCell.Value = Guid.Empty;
                    }
                    row.Cells.Add(_prioritySoundColumnCell);
                    _priorityDataGridView.Rows.Add(row);
                }
                // Sorting by number makes the grid order independent of the order in the item.
                _priorityDataGridView.Sort(_priorityNumberColumn, ListSortDirection.Ascending);

                // clear states view
                _stateDataGridView.Rows.Clear();

                // add states
                foreach (ConfigurationClient.AlarmState item in alarmDataSettingsItem.States)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    DataGridViewTextBoxCell _statesNumberColumnCell = new DataGridViewTextBoxCell();
                    _statesNumberColumnCell.Value = item.Number;
                    row.Cells.Add(_statesNumberColumnCell);

                    DataGridViewTextBoxCell _statesNameColumnCell = new DataGridViewTextBoxCell();
                    // The four built-in states show a localized name. Other states show their
                    // stored name.
                    _statesNameColumnCell.Value = TranslateBuildInStates(item.Id, item.Name);
                    row.Cells.Add(_statesNameColumnCell);

                    DataGridViewTextBoxCell _stateIdColumnCell = new DataGridViewTextBoxCell();
                    _stateIdColumnCell.Value = item.Id;
                    row.Cells.Add(_stateIdColumnCell);

                    // Only these four built-in state ids get the locked, gray treatment.
                    if (item.Id.Equals(Constants.StateNew) || item.Id.Equals(Constants.StateInProgress) ||
                        item.Id.Equals(Constants.StateOnHold) || item.Id.Equals(Constants.StateClosed))
                    {
                        // This indicate that this is a readonly state (for build in states)
                        row.Tag = item;
                        // The original AlarmState is kept in Tag, so GetContent returns it
                        // unchanged rather than the localized text shown in the name cell.
                        row.ReadOnly = true;

                        _statesNumberColumnCell.Style.BackColor = System.Drawing.Color.Gainsboro;
                        _statesNameColumnCell.Style.BackColor = System.Drawing.Color.Gainsboro;
                    }
                    _stateDataGridView.Rows.Add(row);
                }
                _stateDataGridView.Sort(_statesNumberColumn, ListSortDirection.Ascending);

                // clear categories view
                _categoryDataGridView.Rows.Clear();

                // add categories
                foreach (ConfigurationClient.AlarmCategory item in alarmDataSettingsItem.Categories)
                {
                    DataGridViewRow row = new DataGridViewRow();

                    DataGridViewTextBoxCell _categoriesNumberColumnCell = new DataGridViewTextBoxCell();
                    _categoriesNumberColumnCell.Value = item.Number;
                    row.Cells.Add(_categoriesNumberColumnCell);

                    DataGridViewTextBoxCell _categoriesNameColumnCell = new DataGridViewTextBoxCell();
                    _categoriesNameColumnCell.Value = item.Name;
                    row.Cells.Add(_categoriesNameColumnCell);

                    DataGridViewTextBoxCell _categoryColumnCell = new DataGridViewTextBoxCell();
                    _categoryColumnCell.Value = item.Id;
                    row.Cells.Add(_categoryColumnCell);

                    _categoryDataGridView.Rows.Add(row);
                }
                _categoryDataGridView.Sort(_categoriesNumberColumn, ListSortDirection.Ascending);
            }

            // alarm list user control
            _alarmListSettingsUserControl.Clear();
            // The alarm list control is cleared and then given the item's columns. GetContent
            // reads them back from the same property.
            _alarmListSettingsUserControl.Columns = alarmDataSettingsItem.ListColumns;

            // alarm contact reason control
            _alarmReasonCodeUserControl.Clear();
            // The reason code control loads its part from the same item, so all tabs reflect one
            // settings object.
            _alarmReasonCodeUserControl.FillContent(alarmDataSettingsItem);

            // Cleared only at the end, so from here on user edits in the grids raise
            // ConfigurationChangedByUser.
            _initializing = false;
        }


        /// <summary>
        /// Rebuilds Priorities, PrioritySoundMappings, States, Categories and ListColumns on the
        /// given item from the current UI, then lets the reason code control add its part. Any row
        /// that throws while being read is skipped without notice.
        /// </summary>
        internal void GetContent(AlarmDataSettingsItem item)
        {
            // Create priorities
            List<ConfigurationClient.AlarmPriority> priorityList = new List<ConfigurationClient.AlarmPriority>();
            List<Tuple<Guid, Guid>> priorityMapList = new List<Tuple<Guid, Guid>>();

            // The try block is per row, so one bad row drops only that row. The blank new row at
            // the end fails on its null name and is skipped this way.
            foreach (DataGridViewRow row in _priorityDataGridView.Rows)
            {
                try
                {
                    // Convert.ToInt32 turns a null cell into 0 rather than throwing, so a row with
                    // no number but with a name and id is kept with number 0.
                    int number = Convert.ToInt32(row.Cells[0].Value);
                    string name = row.Cells[1].Value.ToString();
                    // Loaded rows hold a Guid and user-added rows hold a string. Going through
                    // ToString and Guid.Parse accepts both forms.
                    Guid id = Guid.Parse(row.Cells[2].Value.ToString());
                    ConfigurationClient.AlarmPriority priority = new ConfigurationClient.AlarmPriority();
                    priority.Number = number;
                    priority.Name = name;
                    priority.Id = id;
                    priorityList.Add(priority);

                    // Only a real, non-empty sound id creates a mapping. The blank " " choice
                    // (Guid.Empty) adds none.
                    if (row.Cells[3].Value is Guid && ((Guid)row.Cells[3].Value) != Guid.Empty)
                    {
                        Guid soundId = (Guid)row.Cells[3].Value;
                        priorityMapList.Add(new Tuple<Guid, Guid>(id, soundId));
                    }
                }
                catch (Exception)
                {
                }
            }

            // Create states
            List<ConfigurationClient.AlarmState> stateList = new List<ConfigurationClient.AlarmState>();
            foreach (DataGridViewRow row in _stateDataGridView.Rows)
            {
                try
                {
                    // read-only items are not maintained in the datagridview - use Tag to determine if state is native
                    if (row.Tag != null)
                    {
                        // Only rows whose Tag holds an AlarmState are built-in. Any other Tag
                        // value drops the row because of the continue below.
                        ConfigurationClient.AlarmState nativeState = row.Tag as ConfigurationClient.AlarmState;
                        if (nativeState != null)
                        {
                            stateList.Add(nativeState);
                        }
                        continue;
                    }

                    // User states are read by cell index, in the same way as priorities.
                    int number = Convert.ToInt32(row.Cells[0].Value);
                    string name = row.Cells[1].Value.ToString();
                    Guid id = Guid.Parse(row.Cells[2].Value.ToString());
                    ConfigurationClient.AlarmState state = new ConfigurationClient.AlarmState();
                    state.Number = number;
                    state.Name = name;
                    state.Id = id;
                    stateList.Add(state);
                    
                }
                catch (Exception)
                {

                }
            }

            // Create categories
            List<ConfigurationClient.AlarmCategory> categoryList = new List<ConfigurationClient.AlarmCategory>();
            foreach (DataGridViewRow row in _categoryDataGridView.Rows)
            {
                try
                {
                    int number = Convert.ToInt32(row.Cells[0].Value);
                    string name = row.Cells[1].Value.ToString();
                    Guid id = Guid.Parse(row.Cells[2].Value.ToString());
                    ConfigurationClient.AlarmCategory category = new ConfigurationClient.AlarmCategory();
                    category.Number = number;
                    category.Name = name;
                    category.Id = id;
                    categoryList.Add(category);
                }
                catch (Exception)
                {

                }
            }

            // The lists replace the item's previous values entirely; they are not merged.
            item.Priorities = priorityList;
            item.PrioritySoundMappings = priorityMapList;
            item.States = stateList;
            item.Categories = categoryList;
            // List columns and reason codes come from the child controls, not from the grids.
            item.ListColumns = _alarmListSettingsUserControl.Columns;
            _alarmReasonCodeUserControl.GetContent(item);
        }

        /// <summary>
        /// Returns the localized name for the four built-in state ids, and the stored name
        /// unchanged for every other id.
        /// </summary>
        private string TranslateBuildInStates(Guid id, string name)
        {
            if (id.Equals(Constants.StateNew))
                return Resources.Strings.StringResources.StateNew;
            if (id.Equals(Constants.StateInProgress))
                return Resources.Strings.StringResources.StateInProgress;
            if (id.Equals(Constants.StateOnHold))
                return Resources.Strings.StringResources.StateOnHold;
            if (id.Equals(Constants.StateClosed))
                return Resources.Strings.StringResources.StateClosed;
            return name;
        }

        /// <summary>
        /// Throws ValidateAndSaveDRARIVELException on the first bad row and returns true only when every
        /// grid is valid. Before throwing, it puts the caret in the offending cell and opens it for
        /// editing.
        /// </summary>
        internal bool ValidateContent()
        {
            // Commits any cell still being edited, so the checks below see the typed value instead
            // of the value from before the edit.
            _priorityDataGridView.EndEdit();
            _categoryDataGridView.EndEdit();
            _stateDataGridView.EndEdit();

            // check priority
            Dictionary<int, List<string>> priorityDictionary = new Dictionary<int, List<string>>();
            // All three grids are checked the same way: both cells present, number a whole number
            // of at least 1, and no repeated number and name pair.
            foreach (DataGridViewRow row in _priorityDataGridView.Rows)
            {
                // last row is the empty 'add new' row
                if (row.Index >= _priorityDataGridView.Rows.Count - 1)
                    continue;

                // A missing number or name moves the caret to that cell and opens it for editing
                // before throwing, so the user lands on the problem.
                if (row.Cells[0].Value == null)
                {
                    _priorityDataGridView.CurrentCell = row.Cells[0];
                    _priorityDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsPriorityInvalidError);
                }
                if (row.Cells[1].Value == null)
                {
                    _priorityDataGridView.CurrentCell = row.Cells[1];
                    _priorityDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsPriorityInvalidError);
                }
                int number;
                // The value is parsed from its text, so a cell holding the string "7" and a cell
                // holding the int 7 both pass.
                string value = row.Cells[0].Value.ToString();
                bool success = int.TryParse(value, out number);
                // Zero and negative numbers fail here, even though CellEndEdit does not raise
                // them.
                if (!success || number < 1)
                {
                    _priorityDataGridView.CurrentCell = row.Cells[0];
                    _priorityDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsPriorityNumberFormatError);
                }

                value = row.Cells[1].Value.ToString();
                // Names are grouped by number, so a duplicate needs both the number and the name
                // to match. Rows (2, "High") and (2, "Low") pass, but a second (2, "High") throws.
                // The name comparison is case-sensitive.
                if (!priorityDictionary.ContainsKey(number))
                    priorityDictionary[number] = new List<string>();
                if (priorityDictionary[number].Contains(value))
                {
                    _priorityDataGridView.CurrentCell = row.Cells[1];
                    _priorityDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsPriorityDuplicateError);
                }
                priorityDictionary[number].Add(value);
            }

            // check states
            Dictionary<int, List<string>> stateDictionary = new Dictionary<int, List<string>>();
            // The read-only built-in state rows are checked too, using their displayed localized
            // names.
            foreach (DataGridViewRow row in _stateDataGridView.Rows)
            {
                // last row is the empty 'add new' row
                if (row.Index >= _stateDataGridView.Rows.Count - 1)
                    continue;

                if (row.Cells[0].Value == null)
                {
                    _stateDataGridView.CurrentCell = row.Cells[0];
                    _stateDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsStateInvalidError);
                }
                if (row.Cells[1].Value == null)
                {
                    _stateDataGridView.CurrentCell = row.Cells[1];
                    _stateDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsStateInvalidError);
                }
                int number;
                string value = row.Cells[0].Value.ToString();
                bool success = int.TryParse(value, out number);
                if (!success || number < 1)
                {
                    _stateDataGridView.CurrentCell = row.Cells[0];
                    _stateDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsStateNumberFormatError);
                }

                value = row.Cells[1].Value.ToString();

                if (!stateDictionary.ContainsKey(number))
                    stateDictionary[number] = new List<string>();
                if (stateDictionary[number].Contains(value))
                {
                    _stateDataGridView.CurrentCell = row.Cells[1];
                    _stateDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsStateDuplicateError);
                }
                stateDictionary[number].Add(value);
            }

            // check categories
            Dictionary<int, List<string>> categoryDictionary = new Dictionary<int, List<string>>();
            foreach (DataGridViewRow row in _categoryDataGridView.Rows)
            {
                // last row is the empty 'add new' row
                if (row.Index >= _categoryDataGridView.Rows.Count - 1)
                    continue;

                if (row.Cells[0].Value == null)
                {
                    _categoryDataGridView.CurrentCell = row.Cells[0];
                    _categoryDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsCategoryInvalidError);
                }
                if (row.Cells[1].Value == null)
                {
                    _categoryDataGridView.CurrentCell = row.Cells[1];
                    _categoryDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsCategoryInvalidError);
                }
                int number;
                string value = row.Cells[0].Value.ToString();
                bool success = int.TryParse(value, out number);
                if (!success || number < 1)
                {
                    _categoryDataGridView.CurrentCell = row.Cells[0];
                    _categoryDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsCategoryNumberFormatError);
                }

                value = row.Cells[1].Value.ToString();

                if (!categoryDictionary.ContainsKey(number))
                    categoryDictionary[number] = new List<string>();
                if (categoryDictionary[number].Contains(value))
                {
                    _categoryDataGridView.CurrentCell = row.Cells[1];
                    _categoryDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(Resources.Strings.StringResources.AlarmDataSettingsCategoryDuplicateError);
                }
                categoryDictionary[number].Add(value);
            }

            // Reason codes are checked last and may throw their own error. Reaching the return
            // means every check passed.
            _alarmReasonCodeUserControl.ValidateContent();
            return true;
        }

        public void Close()
        {
        }

        #region priority
        /// <summary>
        /// Each value change the user makes is forwarded as a configuration change.
        /// </summary>
        private void _priorityDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_initializing)
                OnConfigurationChangedByUser(sender, e);
        }

        /// <summary>
        /// Runs only for the number column. It replaces a non-integer or empty value with 1 and
        /// caps values above 30000, so 45000 becomes 30000.
        /// </summary>
        private void _priorityDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing || e.ColumnIndex != 0)
                return;

            bool changed = false;
            int value;
            // With ValueType Int32, a committed number is normally an int, so anything else is
            // treated as invalid.
            if (_priorityDataGridView.Rows[e.RowIndex].Cells[0].Value != null && _priorityDataGridView.Rows[e.RowIndex].Cells[0].Value is Int32)
            {
                value = (int)_priorityDataGridView.Rows[e.RowIndex].Cells[0].Value;
                // Only the upper limit is enforced here. Values below 1 are left for
                // ValidateContent to reject.
                if (value > 30000)
                {
                    changed = true;
                    value = 30000;
                }
            }
            else
            {
                value = 1;
                changed = true;
            }

            // The cell is written only when the value changed, which avoids a needless extra
            // CellValueChanged event.
            if (changed)
                _priorityDataGridView.Rows[e.RowIndex].Cells[0].Value = value;
        }

        /// <summary>
        /// Sets up a row the user has just started. The row before e.RowIndex is the one being
        /// filled, since the grid appends a fresh blank row beneath it.
        /// </summary>
        private void _priorityDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (!_initializing)
            {
                // Initialize the values of a row added by the user
                _priorityDataGridView.Rows[e.RowIndex - 1].Cells[2].Value = Guid.NewGuid().ToString();
                // The new row gets its own sound list and starts at the no-sound entry, as
                // unmapped priorities do in FillContent.
                DataGridViewComboBoxCell cell = _priorityDataGridView.Rows[e.RowIndex - 1].Cells[3] as DataGridViewComboBoxCell;
                cell.DataSource = CreateSoundUIItems(_soundConfiguration);
                cell.DisplayMember = "Name";
                cell.ValueMember = "Id";
                cell.Value = Guid.Empty;

                // resolve auto numbering of column - as integer is used in other components for state numbers
                if (_priorityDataGridView.Rows[e.RowIndex - 1].Cells[0].Value == null)
                {
                    // The number becomes one more than the current maximum. Rows numbered 1, 2 and
                    // 5 give 6. The result is capped at 30000.
                    int value = NextNumber(_priorityDataGridView);
                    if (value > 30000)
                        value = 30000;
                    _priorityDataGridView.Rows[e.RowIndex - 1].Cells[0].Value = value;
                }
                // Adding a row counts as a user change even when no value has been typed yet.
                OnConfigurationChangedByUser(sender, e);
            }
        }

        private void _priorityDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (!_initializing)
                OnConfigurationChangedByUser(sender, e);
        }

        private void _priorityDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only sound cells in data rows react. Header clicks come with row index -1.
            if (e.ColumnIndex != 3 || e.RowIndex < 0)
                return;
            _priorityDataGridView.BeginEdit(true);
            // Opening the drop-down at once lets a single click show the sound list.
            ComboBox comboBox = _priorityDataGridView.EditingControl as ComboBox;
            if (comboBox != null)
                comboBox.DroppedDown = true;
        }

        private void _priorityDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A value the number column can't take is replaced by NextNumber minus 1, the current
            // highest number. Rows numbered 3 and 7 give 7, and an empty grid gives 0, which
            // ValidateContent later rejects.
            if (e.ColumnIndex == 0)
            {
                _priorityDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = NextNumber(_priorityDataGridView) - 1;
                e.Cancel = false;
            }
            else
            {
                // Errors in other columns are marked cancelled, and their values are left as they
                // are.
                e.Cancel = true;
            }
        }
        #endregion

        #region state
        /// <summary>
        /// Forwards state edits in the same way as priorities.
        /// </summary>
        private void _stateDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_initializing)
                OnConfigurationChangedByUser(sender, e);
        }
     
        /// <summary>
        /// Like the priority version, but it also refuses the numbers 1, 4, 9 and 11. An empty or
        /// non-integer value becomes 1, which is then replaced as well.
        /// </summary>
        private void _stateDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing || e.ColumnIndex != 0)
                return;

            bool changed = false;
            int value;
            if (_stateDataGridView.Rows[e.RowIndex].Cells[0].Value != null && _stateDataGridView.Rows[e.RowIndex].Cells[0].Value is Int32)
            {
                value = (int) _stateDataGridView.Rows[e.RowIndex].Cells[0].Value;
            }
            else
            {
                value = 1;
                changed = true;
            }
            // Each refused value is replaced by NextNumber, one more than the highest number in
            // the grid. If the user types 4 and the highest number is 12, the cell becomes 13.
            while (value == 1 || value == 4 || value == 9 || value == 11)
            {
                changed = true;
                value = NextNumber(_stateDataGridView);
            }

            // The cap is applied after the replacement, so a replacement number above 30000 is
            // limited as well.
            if (value > 30000)
            {
                changed = true;
                value = 30000;
            }

            if (changed)
                _stateDataGridView.Rows[e.RowIndex].Cells[0].Value = value;
        }

        /// <summary>
        /// Gives a user-added state a new id and, when its number is empty, the next free number,
        /// skipping 1, 4, 9 and 11 and capping at 30000.
        /// </summary>
        private void _stateDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (!_initializing)
            {
                _stateDataGridView.Rows[e.RowIndex - 1].Cells[2].Value = Guid.NewGuid().ToString();

                if (_stateDataGridView.Rows[e.RowIndex - 1].Cells[0].Value == null)
                {
                    int value = NextNumber(_stateDataGridView);
                    // The same refused numbers as in CellEndEdit, so added and edited rows follow
                    // one rule.
                    while (value == 1 || value == 4 || value == 9 || value == 11)
                    {
                        value = NextNumber(_stateDataGridView);
                    }
                    if (value > 30000)
                        value = 30000;
                    _stateDataGridView.Rows[e.RowIndex - 1].Cells[0].Value = value;
                }
                OnConfigurationChangedByUser(sender, e);
            }
        }

        private void _stateDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (!_initializing)
                OnConfigurationChangedByUser(sender, e);
        }

        /// <summary>
        /// Cancels deletion when the row's id is one of the four built-in states.
        /// </summary>
        private void _stateDataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // Prevent deletion of 'system states'
            Guid id = Guid.Empty;
            // Loaded rows hold their id as a Guid. User-added rows hold a string, so they keep
            // Guid.Empty here and can always be deleted.
            if (e.Row.Cells[2].Value is Guid)
            {
                id = (Guid)e.Row.Cells[2].Value;
            }
            if (id.Equals(Constants.StateNew) || id.Equals(Constants.StateInProgress) ||
                id.Equals(Constants.StateOnHold) || id.Equals(Constants.StateClosed))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Unlike the priority and category grids, a number error here is marked as not cancelled
        /// and no replacement value is set.
        /// </summary>
        private void _stateDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region category
        /// <summary>
        /// Forwards category edits in the same way as priorities.
        /// </summary>
        private void _categoryDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_initializing)
                OnConfigurationChangedByUser(sender, e);
        }

        /// <summary>
        /// Same rule as for priorities: empty or non-integer becomes 1, and above 30000 becomes
        /// 30000.
        /// </summary>
        private void _categoryDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing || e.ColumnIndex != 0)
                return;

            bool changed = false;
            int value;
            if (_categoryDataGridView.Rows[e.RowIndex].Cells[0].Value != null && _categoryDataGridView.Rows[e.RowIndex].Cells[0].Value is Int32)
            {
                value = (int) _categoryDataGridView.Rows[e.RowIndex].Cells[0].Value;
                if (value > 30000)
                {
                    changed = true;
                    value = 30000;
                }
            }
            else
            {
                changed = true;
                value = 1;
            }

            if (changed)
                _categoryDataGridView.Rows[e.RowIndex].Cells[0].Value = value;
        }

        /// <summary>
        /// Gives a user-added category a new string id and, when its number is empty, the highest
        /// number plus one, capped at 30000.
        /// </summary>
        private void _categoryDataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (!_initializing)
            {
                // Initialize the values of a row added by the user
                _categoryDataGridView.Rows[e.RowIndex - 1].Cells[2].Value = Guid.NewGuid().ToString();

                // resolve auto numbering of column - as integer is used in other components for state numbers
                if (_categoryDataGridView.Rows[e.RowIndex - 1].Cells[0].Value == null)
                {
                    int value = NextNumber(_categoryDataGridView);
                    if (value > 30000)
                        value = 30000;
                    _categoryDataGridView.Rows[e.RowIndex - 1].Cells[0].Value = value;
                }
                OnConfigurationChangedByUser(sender, e);
            }
        }

        private void _categoryDataGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (!_initializing)
                OnConfigurationChangedByUser(sender, e);
        }

        /// <summary>
        /// Same recovery as for priorities: a bad number becomes the current highest category
        /// number.
        /// </summary>
        private void _categoryDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                _categoryDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = NextNumber(_categoryDataGridView) - 1;
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        /// <summary>
        /// Builds the combo list: the " " no-sound item with Guid.Empty, then one item per
        /// configured sound. The list is sorted by SoundUIItem's own ordering and then reversed.
        /// soundConfiguration must not be null, or the foreach throws.
        /// </summary>
        private List<SoundUIItem> CreateSoundUIItems(ConfigurationClient.SoundConfigurationItem[] soundConfiguration)
        {
            List<SoundUIItem> items = new List<SoundUIItem>();
            // The first item is the empty 'no sound' entry
            SoundUIItem item = new SoundUIItem(" ", Guid.Empty);
            items.Add(item);

            foreach (ConfigurationClient.SoundConfigurationItem sound in soundConfiguration)
            {
                item = new SoundUIItem(sound.Name, sound.Id);
                items.Add(item);
            }
            // The final order, including where the blank item ends up, depends on how SoundUIItem
            // compares its items.
            items.Sort();
            items.Reverse();
            return items;   // Descending
        }

        /// <summary>
        /// Raised for edits, added rows and removed rows made by the user, but not during
        /// FillContent.
        /// </summary>
        internal event EventHandler ConfigurationChangedByUser;
        /// <summary>
        /// Always passes this control as the sender, even when the event came from a grid, so
        /// listeners see one source.
        /// </summary>
        internal void OnConfigurationChangedByUser(object sender, EventArgs e)
        {
            // Pass the event to the parent
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, e);
        }

        /// <summary>
        /// Returns one more than the highest number in column 0, or 1 when no row has a number.
        /// </summary>
        private int NextNumber(DataGridView dataGridView)
        {
            int j = 0;
            // The last row is skipped, since it is the blank new row.
            for (int i = 0; i < dataGridView.RowCount - 1; i++)
            {
                if (dataGridView.Rows[i].Cells[0].Value != null)
                {
                    try
                    {
                        // A non-null value that is not an int counts as 1. With rows 3, "abc" and
                        // 7, the result is 8.
                        int value = 1;
                        if (dataGridView.Rows[i].Cells[0].Value != null && dataGridView.Rows[i].Cells[0].Value is Int32)
                        {
                            value = (int) dataGridView.Rows[i].Cells[0].Value;
                        }
                        if (value > j)
                        {
                            j = value;
                        }
                    }
                    catch (InvalidCastException)
                    { }
                }
            }
            // No upper limit is applied here. Callers cap the result at 30000 themselves.
            return j + 1;
        }
    }
}
