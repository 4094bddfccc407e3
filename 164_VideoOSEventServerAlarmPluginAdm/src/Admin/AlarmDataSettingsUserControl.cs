/*
 * Edits alarm priorities, states and categories in three grids, and hosts the alarm list column
 * and close reason sub-controls on the other tabs. FillContent loads rows while _initializing is
 * true, so the grid handlers ignore the events that loading raises. After loading, user edits run
 * handlers that give new rows a fresh Guid id, fill in or clamp the number column (at most 30000),
 * and raise ConfigurationChangedByUser. ValidateContent commits pending edits and checks every
 * grid, and the Get…FromView methods turn the rows back into configuration objects. Every grid
 * loop stops before the last row, which is the grid's placeholder for a new entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.EventServer.Alarms.RestApi.Client;
using AlarmCategory = VideoOS.EventServer.Alarms.RestApi.Client.AlarmCategory;
using AlarmListColumn = VideoOS.EventServer.Alarms.RestApi.Client.AlarmListColumn;
using AlarmState = VideoOS.EventServer.Alarms.RestApi.Client.AlarmState;
using VideoOS.EventServer.AlarmPlugin.Admin.Resources;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using Constants = VideoOS.Central.Util.Constants;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public partial class AlarmDataSettingsUserControl : UserControl
    {
        /// <summary>
        /// Every grid handler that raises change notifications or auto-fills values checks this
        /// flag first. It is true from construction until the first FillContent finishes, and it is
        /// set to true again during each later FillContent.
        /// </summary>
        private volatile bool _initializing = true;
        /// <summary>
        /// Kept from FillContent so that a row the user adds later gets the same sound list as the
        /// loaded rows. This means FillContent must run before any user row is added, which the
        /// _initializing guard in the RowsAdded handler ensures.
        /// </summary>
        private SoundConfigurationItem[] _soundConfiguration;

        /// <summary>
        /// Ids of the built-in states. Rows with these ids are tagged, made read-only, shown with
        /// translated names and protected from deletion.
        /// </summary>
        private readonly HashSet<Guid> _availableStates = new HashSet<Guid> {
            Constants.StateNew,
            Constants.StateInProgress,
            Constants.StateOnHold,
            Constants.StateClosed
        };

        public AlarmDataSettingsUserControl()
        {
            // Must run first, because every following line uses controls that it creates and it
            // sets both sub-control back-references to null.
            InitializeComponent();

            // Workaround to cope with not having an AlarmDataSettingsUserControl when entering.
            _alarmListSettingsUserControl.AlarmDataSettingsUserControl = this;
            _alarmReasonCodeUserControl.AlarmDataSettingsUserControl = this;
            
            // Typed number columns make the grid parse edited text into int. The "val is int"
            // checks in the end-edit handlers and in NextNumber depend on this, and text that
            // can't be parsed raises the DataError handlers instead.
            _priorityNumberColumn.ValueType = typeof(int);
            _statesNumberColumn.ValueType = typeof(int);
            _categoriesNumberColumn.ValueType = typeof(int);

            // Without the "SmartClientProfiles" licence feature, the priorities hint is hidden and
            // the state and category grids move up into its space. With the feature, the hint text
            // gets the product name filled in.
            if (!EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("SmartClientProfiles"))
            {
                RemoveHelpLabel();
                MoveControlsToTop();
            }
            else
            {
                UpdateHelpLabelTextWithOemValues();
            }
        }

        /// <summary>
        /// Read-only view of the loading flag, so callers can tell whether grid contents are still
        /// being loaded.
        /// </summary>
        public bool Initializing => _initializing;

        /// <summary>
        /// Removes the rows of the three grids only; the sub-controls, the sound list and
        /// _initializing stay as they are.
        /// </summary>
        public void ClearContent()
        {
            _priorityDataGridView.Rows.Clear();
            _stateDataGridView.Rows.Clear();
            _categoryDataGridView.Rows.Clear();
        }

        public void Close()
        {
        }

        /// <summary>
        /// Loads all settings into the view. Cells are added in the designer's column order
        /// (number, name, id, sound, repeat sound, desktop notifications), because the Get…FromView
        /// methods and the handlers read cells by position. _initializing is raised first so that
        /// Rows.Add, Sort and the sub-control fills below don't count as user changes.
        /// </summary>
        internal void FillContent(SoundConfigurationItem[] soundConfiguration,
            List<AlarmState> alarmStates,
            List<AlarmCategory> alarmCategories,
            List<AlarmPriorityConfig> alarmPriorities,
            AlarmCloseReasons reasonsForClosing,
            AlarmManagerColumns alarmManagerColumns)
        {
            _initializing = true;
            _soundConfiguration = soundConfiguration;
            _priorityDataGridView.Rows.Clear();
            // All three grids are rebuilt inside this WaitCursor scope; the sub-controls are
            // filled after it is disposed.
            using (new WaitCursor())
            {
                foreach (var alarmPriority in alarmPriorities)
                {
                    bool disableRepeatSoundCheckBox;
                    var row = new DataGridViewRow();
                    
                    var dataGridViewNumberCell = new DataGridViewTextBoxCell {Value = alarmPriority.Level};
                    row.Cells.Add(dataGridViewNumberCell);
                    var dataGridViewTextBoxCell = new DataGridViewTextBoxCell
                    {
                        Value = alarmPriority.Name
                    };
                    row.Cells.Add(dataGridViewTextBoxCell);
                    var dataGridViewTextBoxCellId = new DataGridViewTextBoxCell
                    {
                        Value = alarmPriority.Id
                    };
                    row.Cells.Add(dataGridViewTextBoxCellId);
                    // Each combo cell gets its own list from CreateSoundUiItems, which always
                    // includes a blank entry with Guid.Empty for "no sound".
                    var dataGridViewDropDownMenuCell = new DataGridViewComboBoxCell
                    {
                        DataSource = CreateSoundUiItems(_soundConfiguration),
                        DisplayMember = nameof(SoundUIItem.Name),
                        ValueMember = nameof(SoundUIItem.Id)
                    };
                    
                    var repeatSoundCheckBox = new DataGridViewCheckBoxCell();
                    // A priority without a sound selects the blank Guid.Empty entry, and its
                    // repeat checkbox is forced unchecked and locked. Example: SoundId null gives
                    // sound Guid.Empty, repeat false, read-only true. With a sound, the stored
                    // loop flag is shown and can be edited.
                    if (alarmPriority.SoundId.HasValue)
                    {
                        dataGridViewDropDownMenuCell.Value = alarmPriority.SoundId.Value;
                        repeatSoundCheckBox.Value = alarmPriority.SoundNotificationsOnLoop;
                        disableRepeatSoundCheckBox = false;
                    }
                    else
                    {
                        dataGridViewDropDownMenuCell.Value = Guid.Empty;
                        repeatSoundCheckBox.Value = false;
                        disableRepeatSoundCheckBox = true;
                    }
                    row.Cells.Add(dataGridViewDropDownMenuCell);
                    row.Cells.Add(repeatSoundCheckBox);
                    repeatSoundCheckBox.ReadOnly = disableRepeatSoundCheckBox;
                    
                    var dataGridViewAllowDesktopNotificationsCell = new DataGridViewCheckBoxCell
                    {
                        Value = alarmPriority.DesktopNotificationsEnabled
                    };
                    row.Cells.Add(dataGridViewAllowDesktopNotificationsCell);

                    _priorityDataGridView.Rows.Add(row);
                }

                // Sorting by level means the rows are displayed, and later read back, in ascending
                // number order; the new-entry row stays at the bottom.
                _priorityDataGridView.Sort(_priorityNumberColumn, ListSortDirection.Ascending);

                _stateDataGridView.Rows.Clear();
                foreach (var alarmState in alarmStates)
                {
                    var row = new DataGridViewRow();
                    var dataGridViewNumberCell = new DataGridViewTextBoxCell { Value = alarmState.Level };
                    row.Cells.Add(dataGridViewNumberCell);
                    var dataGridViewTextBoxCell = new DataGridViewTextBoxCell
                    {
                        Value = TranslateBuildInStates(alarmState.Id, alarmState.Name)
                    };
                    row.Cells.Add(dataGridViewTextBoxCell);
                    var dataGridViewTextBoxCellId = new DataGridViewTextBoxCell
                    {
                        Value = alarmState.Id
                    };
                    row.Cells.Add(dataGridViewTextBoxCellId);

                    // For a built-in state, the original AlarmState object is kept in Tag.
                    // GetAlarmStatesFromView then returns that object rather than the translated
                    // name shown in the cell. The gray background marks the row as not editable.
                    if (_availableStates.Contains(alarmState.Id))
                    {
                        row.Tag = alarmState;
                        row.ReadOnly = true;
                        dataGridViewNumberCell.Style.BackColor = Color.Gainsboro;
                        dataGridViewTextBoxCell.Style.BackColor = Color.Gainsboro;
                    }

                    _stateDataGridView.Rows.Add(row);
                }
                _stateDataGridView.Sort(_statesNumberColumn, ListSortDirection.Ascending);

                _categoryDataGridView.Rows.Clear();
                foreach (var alarmCategory in alarmCategories)
                {
                    var row = new DataGridViewRow();
                    var dataGridViewNumberCell = new DataGridViewTextBoxCell { Value = alarmCategory.Level };
                    row.Cells.Add(dataGridViewNumberCell);
                    var dataGridViewTextBoxCell = new DataGridViewTextBoxCell {Value = alarmCategory.Name};
                    row.Cells.Add(dataGridViewTextBoxCell);
                    var dataGridViewTextBoxCellId = new DataGridViewTextBoxCell
                    {
                        Value = alarmCategory.Id
                    };
                    row.Cells.Add(dataGridViewTextBoxCellId);

                    _categoryDataGridView.Rows.Add(row);
                }
                _categoryDataGridView.Sort(_categoriesNumberColumn, ListSortDirection.Ascending);
            }

            // The sub-controls are refreshed while _initializing is still true, and they are
            // cleared before they get the new data.
            _alarmListSettingsUserControl.Clear();
            _alarmListSettingsUserControl.Columns = alarmManagerColumns.EnabledColumns.ToList();

            _alarmReasonCodeUserControl.Clear();
            _alarmReasonCodeUserControl.FillContent(reasonsForClosing);

            // From here on, grid events count as user edits.
            _initializing = false;
        }

        /// <summary>
        /// Reads the enabled flag and the codes straight from the reason code sub-control.
        /// </summary>
        internal AlarmCloseReasons GetAlarmReasonsForClosingFromView()
        {
            return _alarmReasonCodeUserControl.GetReasonCodesEnabledAndCodes();
        }

        /// <summary>
        /// Returns the sub-control's list as it is, without copying it.
        /// </summary>
        internal List<AlarmListColumn> GetAlarmManagerColumnsFromView()
        {
            return _alarmListSettingsUserControl.Columns;
        }

        /// <summary>
        /// Builds one AlarmPriorityConfig per data row, in displayed order. A row whose conversion
        /// throws is skipped without notice: a null name throws NullReferenceException and a bad id
        /// throws FormatException. The id cell holds a Guid for loaded rows and a string for rows
        /// the user added. Converting it to a string and parsing it handles both cases.
        /// </summary>
        internal List<AlarmPriorityConfig> GetAlarmPrioritiesFromView()
        {
            var list = new List<AlarmPriorityConfig>();
            foreach (DataGridViewRow row in _priorityDataGridView.Rows)
            {
                if (row.Index >= _priorityDataGridView.Rows.Count - 1)
                {
                    break; //last is only the row where you define a new one
                }

                try
                {
                    // Convert.ToInt32 turns a null cell into 0, so an empty number gives level 0
                    // instead of dropping the row.
                    int number = Convert.ToInt32(row.Cells[0].Value);
                    string name = row.Cells[1].Value.ToString();
                    var id = Guid.Parse(row.Cells[2].Value.ToString());
                    // Convert.ToBoolean of a null cell gives false, so an unset checkbox reads as
                    // off.
                    var repeatSound = Convert.ToBoolean(row.Cells[4].Value);
                    bool allowDesktopNotifications = Convert.ToBoolean(row.Cells[5].Value);
                    var item = new AlarmPriorityConfig
                    {
                        Level = number,
                        Name = name,
                        Id = id,
                        SoundNotificationsOnLoop = repeatSound,
                        DesktopNotificationsEnabled = allowDesktopNotifications
                    };

                    // Guid.Empty, the blank "no sound" entry, is stored as a null SoundId. A cell
                    // value that isn't a Guid leaves SoundId unset.
                    var cell = row.Cells[3];
                    if (cell.Value is Guid soundId)
                    {
                        item.SoundId = soundId == Guid.Empty
                            ? (Guid?)null
                            : soundId;
                    }

                    list.Add(item);
                }
                catch
                {
                }
            }

            return list;
        }

        /// <summary>
        /// Same row rules as the priority reader, limited to the number, name and id columns. Rows
        /// that fail to convert are left out.
        /// </summary>
        internal List<AlarmCategory> GetAlarmCategoriesFromView()
        {
            var list = new List<AlarmCategory>();
            foreach (DataGridViewRow row in _categoryDataGridView.Rows)
            {
                if (row.Index >= _categoryDataGridView.Rows.Count - 1)
                {
                    break; //last is only the row where you define a new one
                }

                try
                {
                    int number = Convert.ToInt32(row.Cells[0].Value);
                    string name = row.Cells[1].Value.ToString();
                    var id = Guid.Parse(row.Cells[2].Value.ToString());
                    var item = new AlarmCategory {Level = number, Name = name, Id = id};
                    list.Add(item);
                }
                catch
                {
                }
            }

            return list;
        }

        /// <summary>
        /// Built-in state rows return the AlarmState object stored in Tag by FillContent, so their
        /// cell contents are not read. Rows without a Tag are built from their cells, and rows that
        /// fail to convert are left out.
        /// </summary>
        internal List<AlarmState> GetAlarmStatesFromView()
        {
            var list = new List<AlarmState>();
            foreach (DataGridViewRow row in _stateDataGridView.Rows)
            {
                if (row.Index >= _stateDataGridView.Rows.Count - 1)
                {
                    break; //last is only the row where you define a new one
                }
                try
                {
                    if (row.Tag != null)
                    {
                        if (row.Tag is AlarmState state)
                        {
                            list.Add(state);
                        }
                    }
                    else
                    {
                        int number = Convert.ToInt32(row.Cells[0].Value);
                        string name = row.Cells[1].Value.ToString();
                        var id = Guid.Parse(row.Cells[2].Value.ToString());
                        var item = new AlarmState { Level = number, Name = name, Id = id };
                        list.Add(item);
                    }
                }
                catch
                {
                }
            }

            return list;
        }

        /// <summary>
        /// Throws instead of returning false. It throws UnauthorizedAccessException before it
        /// touches the grids if the user lacks edit access. For a bad row it moves to the offending
        /// cell, opens it for editing and throws ValidateAndSaveDRARIVELException; a true result
        /// means every check passed. Each grid needs a non-null number and name and a whole-number
        /// level of at least 1, and the (number, name) pair must be unique. Example: (2,"High")
        /// with (2,"Low") passes, but (2,"High") twice fails. Names are compared with ordinary
        /// string equality, so the check is case-sensitive.
        /// </summary>
        internal bool ValidateContent()
        {
            if (!AlarmPluginDefinition.HasEditSettingsAccessGlobal())
            {
                throw new UnauthorizedAccessException();
            }

            // Commits any cell still being typed into, so that its value is checked rather than
            // the old one.
            _priorityDataGridView.EndEdit();
            _categoryDataGridView.EndEdit();
            _stateDataGridView.EndEdit();
            
            var priorityLevels = new Dictionary<int, List<string>>();
            foreach (DataGridViewRow row in _priorityDataGridView.Rows)
            {
                if (row.Index >= _priorityDataGridView.Rows.Count - 1)
                {
                    break; //last is only the row where you define a new one
                }

                if (row.Cells[0].Value == null)
                {
                    _priorityDataGridView.CurrentCell = row.Cells[0];
                    _priorityDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsPriorityInvalidError);
                }
                if (row.Cells[1].Value == null)
                {
                    _priorityDataGridView.CurrentCell = row.Cells[1];
                    _priorityDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsPriorityInvalidError);
                }
                // The number is parsed from its text, so an int cell and a string cell are handled
                // the same way. The values 0 and below are rejected.
                if (!int.TryParse(row.Cells[0].Value.ToString(), out var number) || number < 1)
                {
                    _priorityDataGridView.CurrentCell = row.Cells[0];
                    _priorityDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsPriorityNumberFormatError);
                }

                var name = row.Cells[1].Value.ToString();

                // Names are grouped per level number, so the same name at two different levels is
                // accepted.
                if (!priorityLevels.TryGetValue(number, out var nameList))
                {
                    nameList = new List<string>();
                    priorityLevels[number] = nameList;
                }
                if (nameList.Contains(name))
                {
                    _priorityDataGridView.CurrentCell = row.Cells[1];
                    _priorityDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsPriorityDuplicateError);
                }
                nameList.Add(name);
            }

            // The read-only built-in state rows go through the same checks as the user rows.
            var stateLevels = new Dictionary<int, List<string>>();
            foreach (DataGridViewRow row in _stateDataGridView.Rows)
            {
                if (row.Index >= _stateDataGridView.Rows.Count - 1)
                {
                    break; //last is only the row where you define a new one
                }

                if (row.Cells[0].Value == null)
                {
                    _stateDataGridView.CurrentCell = row.Cells[0];
                    _stateDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsStateInvalidError);
                }
                if (row.Cells[1].Value == null)
                {
                    _stateDataGridView.CurrentCell = row.Cells[1];
                    _stateDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsStateInvalidError);
                }
                if (!int.TryParse(row.Cells[0].Value.ToString(), out var number) || number < 1)
                {
                    _stateDataGridView.CurrentCell = row.Cells[0];
                    _stateDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsStateNumberFormatError);
                }

                var name = row.Cells[1].Value.ToString();

                if (!stateLevels.TryGetValue(number, out var nameList))
                {
                    nameList = new List<string>();
                    stateLevels[number] = nameList;
                }
                if (nameList.Contains(name))
                {
                    _stateDataGridView.CurrentCell = row.Cells[1];
                    _stateDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsStateDuplicateError);
                }
                nameList.Add(name);
            }

            var categoryLevels = new Dictionary<int, List<string>>();
            foreach (DataGridViewRow row in _categoryDataGridView.Rows)
            {
                if (row.Index >= _categoryDataGridView.Rows.Count - 1)
                {
                    break; //last is only the row where you define a new one
                }

                if (row.Cells[0].Value == null)
                {
                    _categoryDataGridView.CurrentCell = row.Cells[0];
                    _categoryDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsCategoryInvalidError);
                }
                if (row.Cells[1].Value == null)
                {
                    _categoryDataGridView.CurrentCell = row.Cells[1];
                    _categoryDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsCategoryInvalidError);
                }
                if (!int.TryParse(row.Cells[0].Value.ToString(), out var number) || number < 1)
                {
                    _categoryDataGridView.CurrentCell = row.Cells[0];
                    _categoryDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsCategoryNumberFormatError);
                }

                var name = row.Cells[1].Value.ToString();

                if (!categoryLevels.TryGetValue(number, out var nameList))
                {
                    nameList = new List<string>();
                    categoryLevels[number] = nameList;
                }
                if (nameList.Contains(name))
                {
                    _categoryDataGridView.CurrentCell = row.Cells[1];
                    _categoryDataGridView.BeginEdit(true);
                    throw new ValidateAndSaveDRARIVELException(StringResources.AlarmDataSettingsCategoryDuplicateError);
                }
                nameList.Add(name);
            }

            // Validates the close reason tab last; any failure there also surfaces as an
            // exception.
            _alarmReasonCodeUserControl.ValidateContent();
            return true;
        }

        #region Priority Event Handlers
        /// <summary>
        /// Each user value change is reported first. Then, if the changed cell is the sound combo,
        /// the repeat checkbox next to it is locked or unlocked. This relies on the repeat column
        /// directly following the sound column (indexes 3 and 4). Changes in any other column stop
        /// at the type check.
        /// </summary>
        private void PriorityGridCellValueChangedEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            OnConfigurationChangedByUser(sender, e);

            // Ensure that if sound is being set and repeat sound is currently off,
            // we should remove the "disabled" tag.
            if (!(_priorityDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell dropDownSoundCell))
            {
                return;
            }

            if (!(_priorityDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1] is DataGridViewCheckBoxCell checkBoxRepeatSoundCell))
            {
                return;
            }

            FormatRepeatSoundCheckBox(checkBoxRepeatSoundCell, dropDownSoundCell);
        }

        /// <summary>
        /// Committing while the cell is still dirty makes combo and checkbox choices raise
        /// CellValueChanged at once, instead of when the cell loses focus. Because this handler
        /// also raises the change event, listeners may be notified more than once for one edit.
        /// </summary>
        private void PriorityGridCurrentCellDirtyStateChangedEventHandler(object sender, EventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            if (_priorityDataGridView.IsCurrentCellDirty)
            {
                // This fires the cell value changed event to fire immediately when the value is changed.
                _priorityDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }

            OnConfigurationChangedByUser(sender, e);
        }

        /// <summary>
        /// After a number edit, a missing or non-int value becomes 1 and anything above 30000
        /// becomes 30000. Example: typing 45000 leaves 30000 in the cell; values of 1 to 30000 are
        /// left alone.
        /// </summary>
        private void PriorityGridCellEndEditEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            if (e.ColumnIndex == 0)
            {
                bool setValue = false;
                int nextUsedNumber;
                var val = _priorityDataGridView.Rows[e.RowIndex].Cells[0].Value;
                if (val != null && val is int)
                {
                    nextUsedNumber = (int)val;
                    if (nextUsedNumber > 30000)
                    {
                        setValue = true;
                        nextUsedNumber = 30000;
                    }
                }
                else
                {
                    nextUsedNumber = 1;
                    setValue = true;
                }

                if (setValue)
                {
                    _priorityDataGridView.Rows[e.RowIndex].Cells[0].Value = nextUsedNumber;
                }
            }
        }

        /// <summary>
        /// When the user starts a new entry, the grid adds a fresh placeholder row at e.RowIndex.
        /// The row being filled in is therefore the one at e.RowIndex - 1, which is why index 0 has
        /// nothing to set up. That row gets a new Guid string as its id, the sound list with the
        /// blank entry selected, and a locked, unchecked repeat box.
        /// </summary>
        private void PriorityGridRowsAddedEventHandler(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            if (e.RowIndex > 0)
            {
                _priorityDataGridView.Rows[e.RowIndex - 1].Cells[2].Value = Guid.NewGuid().ToString();
                
                var dropDownSoundCell = _priorityDataGridView.Rows[e.RowIndex - 1].Cells[3] as DataGridViewComboBoxCell;
                if (dropDownSoundCell != null)
                {
                    dropDownSoundCell.DataSource = CreateSoundUiItems(_soundConfiguration);
                    dropDownSoundCell.DisplayMember = nameof(SoundUIItem.Name);
                    dropDownSoundCell.ValueMember = nameof(SoundUIItem.Id);
                    dropDownSoundCell.Value = Guid.Empty;
                }

                FormatRepeatSoundCheckBoxForDropDownEmpty(_priorityDataGridView.Rows[e.RowIndex - 1].Cells[4] as DataGridViewCheckBoxCell);

                // Example: existing levels 1, 3 and 7 make NextNumber return 8, so a row entered
                // with only a name gets 8. The result is capped at 30000.
                if (_priorityDataGridView.Rows[e.RowIndex - 1].Cells[0].Value == null)
                {
                    // if we do not have the number (i.e. only got the name), we set a number based on the index last row plus 1
                    int n = NextNumber(_priorityDataGridView);
                    if (n > 30000)
                    {
                        n = 30000;
                    }

                    _priorityDataGridView.Rows[e.RowIndex - 1].Cells[0].Value = n;
                }
            }

            OnConfigurationChangedByUser(sender, e);
        }
        
        private void PriorityGridRowsRemovedEventHandler(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (!_initializing)
            {
                OnConfigurationChangedByUser(sender, e);
            }
        }
        
        /// <summary>
        /// A click on a body cell of the sound column (index 3) opens its dropdown straight away.
        /// Header clicks have a RowIndex of -1 and are ignored.
        /// </summary>
        private void PriorityGridCellClickEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 3 || e.RowIndex < 0)
            {
                return;
            }

            _priorityDataGridView.BeginEdit(true);
            if (_priorityDataGridView.EditingControl is ComboBox comboBox)
            {
                comboBox.DroppedDown = true;
            }
        }
        
        /// <summary>
        /// A bad number is replaced with the highest level now present (NextNumber - 1). Example:
        /// with levels 2 and 5 it writes 5, and with no numbered rows it writes 0, which
        /// ValidateContent then rejects. Errors in any other column set Cancel to true.
        /// </summary>
        private void PriorityGridDataErrorEventHandler(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                _priorityDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = NextNumber(_priorityDataGridView) - 1;
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region State Event Handlers
        /// <summary>
        /// State edits only raise the change notification; there is no per-column formatting here.
        /// </summary>
        private void StateGridCellValueChangedEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            OnConfigurationChangedByUser(sender, e);
        }

        private void StateGridCellEndEditEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            // Skip Number 1, 4, 9 and 11
            if (e.ColumnIndex == 0)
            {
                bool setValue = false;
                int nextUsedNumber;
                var val = _stateDataGridView.Rows[e.RowIndex].Cells[0].Value;
                // A non-int value, for example an emptied cell, starts from 1, which the loop
                // below then moves off.
                if (val is int)
                {
                    nextUsedNumber = (int)val;
                }
                else
                {
                    // Initial number
                    setValue = true;
                    nextUsedNumber = 1;
                }

                // Need to skip the Number 1, 4, 9 and 11 that are built in states to avoid confusion when the same number are used by different states.
                while (nextUsedNumber == 1 || nextUsedNumber == 4 || nextUsedNumber == 9 || nextUsedNumber == 11)
                {
                    setValue = true;
                    nextUsedNumber = NextNumber(_stateDataGridView);
                }

                if (nextUsedNumber > 30000)
                {
                    setValue = true;
                    nextUsedNumber = 30000;
                }

                if (setValue)
                {
                    _stateDataGridView.Rows[e.RowIndex].Cells[0].Value = nextUsedNumber;
                }
            }
        }

        /// <summary>
        /// Works like the priority RowsAdded handler, with no sound cells. The row being filled in
        /// sits at e.RowIndex - 1 and gets a new Guid string as its id.
        /// </summary>
        private void StateGridRowsAddedEventHandler(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            if (e.RowIndex > 0)
            {
                _stateDataGridView.Rows[e.RowIndex - 1].Cells[2].Value = Guid.NewGuid().ToString();

                // Skip Number 1, 4, 9 and 11
                if (_stateDataGridView.Rows[e.RowIndex - 1].Cells[0].Value == null)
                {
                    // Each number is written before the loop test, so the next NextNumber call
                    // counts it. Example: with a highest level of 10, n becomes 11, which is
                    // reserved; writing 11 makes the next pass return 12, which is kept.
                    int n;
                    bool keepLooping;
                    // if we do not have the number (i.e. only got the name), we set a number based on the index last row plus 1
                    do
                    {
                        n = NextNumber(_stateDataGridView);
                        if (n > 30000)
                        {
                            n = 30000;
                        }

                        _stateDataGridView.Rows[e.RowIndex - 1].Cells[0].Value = n;

                        // Need to skip the Number 1, 4, 9 and 11 that are built in states to avoid confusion when the same number are used by different states.
                        keepLooping = n == 1 || n == 4 || n == 9 || n == 11;
                    } while (keepLooping);
                }
            }

            OnConfigurationChangedByUser(sender, e);
        }
        
        private void StateGridRowsRemovedEventHandler(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (!_initializing)
            {
                OnConfigurationChangedByUser(sender, e);
            }
        }

        /// <summary>
        /// Stops the user from deleting a built-in state. Loaded rows hold their id as a Guid, so
        /// they match _availableStates. Rows the user added hold a string id, fall back to
        /// Guid.Empty and can be deleted.
        /// </summary>
        private void StateGridUserDeletingRowEventHandler(object sender, DataGridViewRowCancelEventArgs e)
        {
            var id = Guid.Empty;
            if (e.Row.Cells[2].Value is Guid stateId)
            {
                id = stateId;
            }

            if (_availableStates.Contains(id))
            {
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// Unlike the priority and category grids, a bad state number is not replaced here. Cancel
        /// is only set to false for the number column and to true for the others.
        /// </summary>
        private void StateGridDataErrorEventHandler(object sender, DataGridViewDataErrorEventArgs e)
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

        #region Category Event Handlers
        /// <summary>
        /// Category edits only raise the change notification.
        /// </summary>
        private void CategoryGridCellValueChangedEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            OnConfigurationChangedByUser(sender, e);
        }
        
        private void CategoryGridCellEndEditEventHandler(object sender, DataGridViewCellEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            // Same rule as for priorities: a missing or non-int value becomes 1, and anything
            // above 30000 is capped to 30000.
            if (e.ColumnIndex == 0)
            {
                bool setValue = false;
                int nextUsedNumber;
                var val = _categoryDataGridView.Rows[e.RowIndex].Cells[0].Value;
                if (val is int)
                {
                    nextUsedNumber = (int)val;
                    if (nextUsedNumber > 30000)
                    {
                        setValue = true;
                        nextUsedNumber = 30000;
                    }
                }
                else
                {
                    // Initial number
                    setValue = true;
                    nextUsedNumber = 1;
                }

                if (setValue)
                {
                    _categoryDataGridView.Rows[e.RowIndex].Cells[0].Value = nextUsedNumber;
                }
            }
        }
        
        /// <summary>
        /// The row being filled in is at e.RowIndex - 1. It gets a new Guid string as its id and,
        /// if it has no number yet, the current maximum plus 1, capped at 30000.
        /// </summary>
        private void CategoryGridRowsAddedEventHandler(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            if (e.RowIndex > 0)
            {
                _categoryDataGridView.Rows[e.RowIndex - 1].Cells[2].Value = Guid.NewGuid().ToString();

                if (_categoryDataGridView.Rows[e.RowIndex - 1].Cells[0].Value == null)
                {
                    // if we do not have the number (i.e. only got the name), we set a number based on the index last row plus 1
                    int n = NextNumber(_categoryDataGridView);
                    if (n > 30000)
                    {
                        n = 30000;
                    }

                    _categoryDataGridView.Rows[e.RowIndex - 1].Cells[0].Value = n;
                }
            }

            OnConfigurationChangedByUser(sender, e);
        }
        
        /// <summary>
        /// Removals during loading are ignored; otherwise they count as a user change.
        /// </summary>
        private void CategoryGridRowsRemovedEventHandler(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            OnConfigurationChangedByUser(sender, e);
        }
        
        private void CategoryGridDataErrorEventHandler(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.ColumnIndex == 0) //since it is autoincrement, we can cope with a wrong number input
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

        #region Private methods
        /// <summary>
        /// Returns the highest int in the number column plus 1, leaving out the last (placeholder)
        /// row. A non-null value that isn't an int counts as 1, and a grid with no numbered rows
        /// gives 1. Example: 1, 3 and 7 give 8.
        /// </summary>
        private static int NextNumber(DataGridView dataGridView)
        {
            int max = 0;
            for (int i = 0; i < dataGridView.RowCount - 1; i++)
            {
                if (dataGridView.Rows[i].Cells[0].Value != null)
                {
                    try
                    {
                        var number = 1;
                        var val = dataGridView.Rows[i].Cells[0].Value;
                        if (val is int)
                        {
                            number = (int) val;
                        }

                        if (number > max)
                        {
                            max = number;
                        }
                    }
                    catch (InvalidCastException)
                    {
                    }
                }
            }

            return max + 1;
        }

        /// <summary>
        /// Translate Alarm Manager state names
        /// This is needed when Smart Client User Profiles feature is disabled. Otherwise the strings are defined in Strings.resx
        /// </summary>
        /// <param name="id">Id - GUID</param>
        /// <param name="name">Default name when the state is not known</param>
        /// <returns>Translated string</returns>
        private static string TranslateBuildInStates(Guid id, string name)
        {
            if (id == Constants.StateNew)
            {
                return StringResources.StateNew;
            }

            if (id == Constants.StateInProgress)
            {
                return StringResources.StateInProgress;
            }
            if (id == Constants.StateOnHold)
            {
                return StringResources.StateOnHold;
            }
            if (id == Constants.StateClosed)
            {
                return StringResources.StateClosed;
            }

            return name;
        }

        private static List<SoundUIItem> CreateSoundUiItems(IEnumerable<SoundConfigurationItem> soundConfiguration)
        {
            var soundUiItems = new List<SoundUIItem>();
            // The blank " " entry with Guid.Empty is the "no sound" choice. FillContent and the
            // RowsAdded handler select it, and GetAlarmPrioritiesFromView stores it as a null
            // SoundId. Its place in the list depends on how SoundUIItem sorts. The
            // soundConfiguration argument must not be null, because the loop below enumerates it.
            var noSoundItem = new SoundUIItem(" ", Guid.Empty);
            soundUiItems.Add(noSoundItem);
            foreach (var soundConfigurationItem in soundConfiguration)
            {
                noSoundItem = new SoundUIItem(soundConfigurationItem.Name, soundConfigurationItem.Id);
                soundUiItems.Add(noSoundItem);
            }

            // Reverse alphabetical sort will make the dropdown list values alphabetically (A-Z)
            soundUiItems.Sort();
            soundUiItems.Reverse();

            return soundUiItems;
        }

        /// <summary>
        /// The sound cell's value must be non-null, because Equals is called on it. Guid.Empty
        /// clears and locks the repeat box. Any other sound only unlocks it and keeps its current
        /// check state.
        /// </summary>
        private static void FormatRepeatSoundCheckBox(DataGridViewCell checkBoxRepeatSoundCell, DataGridViewCell dropDownSoundValue)
        {
            if (dropDownSoundValue.Value.Equals(Guid.Empty))
            {
                FormatRepeatSoundCheckBoxForDropDownEmpty(checkBoxRepeatSoundCell);
            }
            else
            {
                FormatRepeatSoundCheckBoxForDropDownWithValue(checkBoxRepeatSoundCell);
            }
        }

        /// <summary>
        /// Format the repeat sound checkbox when the sound configuration is "None".
        /// </summary>
        /// <param name="checkBoxRepeatSoundCell">Repeat sound checkbox cell</param>
        private static void FormatRepeatSoundCheckBoxForDropDownEmpty(DataGridViewCell checkBoxRepeatSoundCell)
        {
            checkBoxRepeatSoundCell.Value = false;
            checkBoxRepeatSoundCell.ReadOnly = true;
        }

        /// <summary>
        /// Reset the repeat sound checkbox to editable, when the sound configuration is NOT empty (i.e. value is not Guid.Empty).
        /// </summary>
        /// <param name="checkBoxRepeatSoundCell">Repeat sound checkbox cell</param>
        private static void FormatRepeatSoundCheckBoxForDropDownWithValue(DataGridViewCell checkBoxRepeatSoundCell)
        {
            checkBoxRepeatSoundCell.ReadOnly = false;
        }

        /// <summary>
        /// Move controls to the top when Smart Client User Profiles is disabled
        /// </summary>
        private void MoveControlsToTop()
        {
            // Moves the state and category labels and grids up by 30 pixels into the space of the
            // hidden hint. The priority grid stays where it is.
            _statesLabel.Location = new Point(_statesLabel.Location.X, _statesLabel.Location.Y - 30);
            _stateDataGridView.Location = new Point(_stateDataGridView.Location.X, _stateDataGridView.Location.Y - 30);
            _categoriesLabel.Location = new Point(_categoriesLabel.Location.X, _categoriesLabel.Location.Y - 30);
            _categoryDataGridView.Location = new Point(_categoryDataGridView.Location.X, _categoryDataGridView.Location.Y - 30);
        }
        #endregion

        /// <summary>
        /// Raised for user edits, row additions and row removals in the grids. It is not raised
        /// while _initializing is true.
        /// </summary>
        internal event EventHandler ConfigurationChangedByUser;

        internal void OnConfigurationChangedByUser(object sender, EventArgs e)
        {
            // Always passes this control as the sender, whatever sender the handler received.
            ConfigurationChangedByUser?.Invoke(this, e);
        }

        /// <summary>
        /// Only hides the hint controls; the repositioning is done separately by MoveControlsToTop.
        /// </summary>
        private void RemoveHelpLabel()
        {
            _prioritiesInfoIcon.Visible = false;
            _prioritiesInfoLabel.Visible = false;
        }

        private void UpdateHelpLabelTextWithOemValues()
        {
            // Uses the label's resource text as a format string and inserts the short product name
            // from OemResources.
            _prioritiesInfoLabel.Text = string.Format(CultureInfo.CurrentCulture, _prioritiesInfoLabel.Text, OemResources.SmartClientProductNameShort);
        }
    }
}
