/*
 * Lets the user pick one of the joystick devices held by the assigned JoystickManager, bind each
 * axis and button to an action, set pan/tilt and zoom dead zones with two sliders, and watch live
 * input values. JoystickManager must be set before Init, which copies the enabled flag into the
 * disable checkbox, lists the devices, selects the first one and starts the preview timer. Each
 * device selection rebuilds the axis and button grids from the configuration. Every grid row keeps
 * its input object in the Tag of column 0, and the timer, the validation handlers and the row
 * lookups all find rows through it. ApplySettings writes the grid choices and dead zones back into
 * the configuration, and Close stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration;
using VideoOS.RemoteClient.Application.Actions;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Real;
using VideoOS.Joystick;
using CheckBox = SourceGrid2.Cells.Real.CheckBox;
using ComboBox = SourceGrid2.Cells.Real.ComboBox;
using AutoSizeMode = SourceGrid2.AutoSizeMode;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    internal partial class JoystickSetupForm : UserControl
    {
        /// <summary>
        /// Placeholder appended to each action list so a row can show "no action". It implements
        /// neither IAxisAction nor IButtonAction, so the grid readers turn it into a null action.
        /// </summary>
        private class NoAction
        {
            /// <summary>
            /// Reads from the executing assembly's "&lt;assembly name&gt;.resources.Strings"
            /// resources, the same set the form uses.
            /// </summary>
            protected ResourceManager _stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", Assembly.GetExecutingAssembly());
            /// <summary>
            /// Gives the text the action combo box cell shows for this entry.
            /// </summary>
            public override string ToString()
            {
                return _stringResourceManager.GetString("NoAction");
            }
        }
        
        /// <summary>
        /// Starts as an empty configuration, and the JoystickConfiguration property can replace it.
        /// The grids are loaded from this object and written back to it.
        /// </summary>
        private Configuration.Configuration _JoystickConfiguration = new Configuration.Configuration();
        /// <summary>
        /// Holds the devices that Init lists. Init enumerates it directly, so it must be assigned
        /// first.
        /// </summary>
        private JoystickManager _joystickManager;
        /// <summary>
        /// The device whose inputs currently fill the grids, or null when none is selected. Many
        /// helpers return early or skip their row loops when it is null.
        /// </summary>
        private JoystickDevice _selectedJoystickDevice;
        
        /// <summary>
        /// Set only when two axes share the pan, tilt or zoom action. ErrorMessage exposes it.
        /// </summary>
        private string _errorMessage = string.Empty;
        /// <summary>
        /// Colors passed to the preview visual models to draw active and inactive input states.
        /// </summary>
        private Color _inputActiveColor = Color.FromArgb(88, 105, 174);
        private Color _inputInactiveColor = Color.FromArgb(221, 228, 242);
        protected System.Resources.ResourceManager _stringResourceManager;

        /// <summary>
        /// InitializeComponent builds the designer controls before the string resources are loaded.
        /// The grids stay empty until a device is selected.
        /// </summary>
        public JoystickSetupForm()
        {
            InitializeComponent();

            _stringResourceManager = new System.Resources.ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", Assembly.GetExecutingAssembly());
        }

        #region GUI Event Handlers

        /// <summary>
        /// A checked box disables the device combo, both grids and the sliders.
        /// </summary>
        private void _disableCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls(!_disableCheckBox.Checked);
        }

        /// <summary>
        /// Saves the previous device's grid state before switching. UpdateJoystickConfiguration
        /// reads grids that still show the old device, so it must run before the rebuild. Its
        /// result is not checked, so the switch happens even when it reports an error.
        /// </summary>
        private void _joystickComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateJoystickConfiguration();

            // Anything other than a JoystickDevice, including no selection, leaves both grids with
            // only the header row.
            if (_joystickComboBox.SelectedItem is JoystickDevice)
            {
                _selectedJoystickDevice = (JoystickDevice)_joystickComboBox.SelectedItem;
                UpdateAxisGrid(_selectedJoystickDevice.JoystickAxisList);
                UpdateButtonsGrid(_selectedJoystickDevice.JoystickButtonList);
            }
            else
            {
                _selectedJoystickDevice = null;
                UpdateAxisGrid(null);
                UpdateButtonsGrid(null);
            }
        }

        /// <summary>
        /// Rebuilds the axis grid with a header row plus one row per axis. The columns are name,
        /// invert, absolute, action and live preview. A null collection gives only the header.
        /// Saved values come from the configuration entry of _selectedJoystickDevice, so callers
        /// must set that field before passing a non-null collection.
        /// </summary>
        protected void UpdateAxisGrid(ICollection joystickAxisCollection)
        {
            // Adds one header row to the axis count. For example, 3 axes give 4 rows.
            int rows = 1;
            if (joystickAxisCollection != null)
            {
                rows = joystickAxisCollection.Count + 1;
            }

            _axisGrid.RowsCount = rows;
            _axisGrid.ColumnsCount = 5;
            _axisGrid.FixedRows = 1;
            _axisGrid.FixedColumns = 0;
            _axisGrid.Selection.EnableMultiSelection = false;
            _axisGrid.Selection.SelectionMode = GridSelectionMode.Row;

            // Columns 0, 1, 2 and 4 are pinned to fixed widths, so only the action column 3 can be
            // resized when columns stretch.
            _axisGrid.AutoStretchColumnsToFitWidth = true;
            _axisGrid.Columns[0].Width = 80;
            _axisGrid.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            _axisGrid.Columns[1].Width = 70;
            _axisGrid.Columns[1].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            _axisGrid.Columns[2].Width = 70;
            _axisGrid.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            _axisGrid.Columns[3].Width = 140;
            _axisGrid.Columns[4].Width = 80;
            _axisGrid.Columns[4].AutoSizeMode = SourceGrid2.AutoSizeMode.None;

            _axisGrid[0, 0] = new Header(_stringResourceManager.GetString("AxisNameColumnHeader"));
            _axisGrid[0, 1] = new Header(_stringResourceManager.GetString("AxisInvertColumnHeader"));
            _axisGrid[0, 2] = new Header(_stringResourceManager.GetString("AxisAbsoluteColumnHeader"));
            _axisGrid[0, 3] = new Header(_stringResourceManager.GetString("AxisActionColumnHeader"));
            _axisGrid[0, 4] = new Header(_stringResourceManager.GetString("AxisPreviewColumnHeader"));

            if (joystickAxisCollection != null)
            {
                // NoAction is appended so every combo has an entry for an unbound axis. The one
                // list instance is shared by all rows' combos.
                IList axisActions = VideoOS.RemoteClient.Application.Actions.ActionsManager.GetActions(typeof(IAxisAction), true);
                NoAction noAction = new NoAction();
                axisActions.Add(noAction);

                int rowIndex = 1;
                bool invert;
                bool absolute;
                IAxisAction action;
                foreach (JoystickAxisInput axis in joystickAxisCollection)
                {
                    // Defaults to false, false and null when the configuration has no entry for
                    // this axis. An axis with no saved action always starts with invert and
                    // absolute unchecked, even if other values were saved.
                    GetAxisSettingsFromConfiguration(axis, out invert, out absolute, out action);
                    if (action == null)
                    {
                        action = null;
                        invert = false;
                        absolute = false;
                    }

                    // Column 0 shows the axis object itself as the row name.
                    _axisGrid[rowIndex, 0] = new Cell(axis);
                    _axisGrid[rowIndex, 0].VisualModel = new CommonVisualModel();

                    _axisGrid[rowIndex, 1] = new CheckBox(invert);
                    // Editing invert pushes the value to the live axis at once. Editing absolute
                    // or the action refreshes the sliders. The action handler also updates the
                    // axis's AxisAction.
                    _axisGrid[rowIndex, 1].DataModel.Validated += new CellEventHandler(AxisGridInvertDataModel_Validated);
                    _axisGrid[rowIndex, 1].VisualModel = new CheckBoxVisualModel();
                    
                    _axisGrid[rowIndex, 2] = new CheckBox(absolute);
                    _axisGrid[rowIndex, 2].DataModel.Validated += new CellEventHandler(AxisGridAbsoluteDataModel_Validated);
                    _axisGrid[rowIndex, 2].VisualModel = new CheckBoxVisualModel();
                    
                    // An unbound axis selects the NoAction placeholder, which
                    // GetAxisSettingsFromGrid later reads back as a null action.
                    if (action != null)
                    {
                        _axisGrid[rowIndex, 3] = new ComboBox(action, typeof(object), axisActions, true);
                    }
                    else
                    {
                        _axisGrid[rowIndex, 3] = new ComboBox(noAction, typeof(object), axisActions, true);
                    }
                    _axisGrid[rowIndex, 3].DataModel.AllowStringConversion = false;
                    _axisGrid[rowIndex, 3].DataModel.EditableMode = EditableMode.SingleClick;
                    _axisGrid[rowIndex, 3].DataModel.Validated += new CellEventHandler(AxisGridActionDataModel_Validated);
                    _axisGrid[rowIndex, 3].VisualModel = new CommonVisualModel();

                    // Starting preview value; _updatePreviewTimer_Tick keeps it current.
                    _axisGrid[rowIndex, 4] = new Cell(axis.Value);
                    _axisGrid[rowIndex, 4].VisualModel = new AxisVisualModel(_inputActiveColor, _inputInactiveColor);

                    // Ties the row to its input object. GetAxisRowIndex, the validation handlers
                    // and the preview timer all locate axes through this Tag.
                    _axisGrid[rowIndex, 0].Tag = axis;
                    // Applies the loaded invert setting to the live input right away, not only
                    // when settings are applied.
                    axis.Invert = invert;

                    rowIndex++;

                    // Slider position is the dead zone as a percent of half the range. For
                    // example, DeadZone 150 and Range 1000 give 150*200/1000 = 30.
                    // UpdateDeadZoneSlidersEnableState at the end of this method resets both
                    // sliders and recomputes them from the grid.
                    if (action != null)
                    {
                        if (action.GetType() == typeof (PtzPanAction) || action.GetType() == typeof (PtzTiltAction))
                        {
                            tbPanTilt.Value = (axis.DeadZone*200/axis.Range);
                        }
                        if (action.GetType() == typeof (PtzZoomAction))
                        {
                            tbZoom.Value = (axis.DeadZone*200/axis.Range);
                        }
                    }
                }
                
            }

            // Greys out the new cells if the control is disabled. The sliders are refreshed last
            // because they read the action and absolute values from the rows just built.
            EnableAxisGrid(!_disableCheckBox.Checked);
            _axisGrid.AutoStretchColumnsToFitWidth = true;
            _axisGrid.AutoSizeAll();
            UpdateDeadZoneSlidersEnableState();

        }

        /// <summary>
        /// Rebuilds the button grid the same way as the axis grid, with name, action and preview
        /// columns. A null collection leaves only the header row, and a non-null one needs
        /// _selectedJoystickDevice set.
        /// </summary>
        protected void UpdateButtonsGrid(ICollection joystickButtonsCollection)
        {
            int rows = 1;
            if (joystickButtonsCollection != null)
            {
                rows = joystickButtonsCollection.Count + 1;
            }

            _buttonsGrid.RowsCount = rows;
            _buttonsGrid.ColumnsCount = 3;
            _buttonsGrid.FixedRows = 1;
            _buttonsGrid.FixedColumns = 0;
            _buttonsGrid.Selection.EnableMultiSelection = false;
            _buttonsGrid.Selection.SelectionMode = GridSelectionMode.Row;

            _buttonsGrid.AutoStretchColumnsToFitWidth = true;
            _buttonsGrid.Columns[0].Width = 80;
            _buttonsGrid.Columns[0].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            _buttonsGrid.Columns[1].Width = 280;
            _buttonsGrid.Columns[2].Width = 80;
            _buttonsGrid.Columns[2].AutoSizeMode = SourceGrid2.AutoSizeMode.None;
            
            _buttonsGrid[0, 0] = new Header(_stringResourceManager.GetString("ButtonNameColumnHeader"));
            _buttonsGrid[0, 1] = new Header(_stringResourceManager.GetString("ButtonActionColumnHeader"));
            _buttonsGrid[0, 2] = new Header(_stringResourceManager.GetString("ButtonPreviewColumnHeader"));

            if (joystickButtonsCollection != null)
            {
                // The placeholder gives unbound buttons a selectable "no action" entry. The list
                // is shared by every row's combo.
                IList buttonActions = VideoOS.RemoteClient.Application.Actions.ActionsManager.GetActions(typeof(IButtonAction), true);
                NoAction noAction = new NoAction();
                buttonActions.Add(noAction);

                int rowIndex = 1;
                IButtonAction action;
                foreach (JoystickButtonInput button in joystickButtonsCollection)
                {
                    // Yields null when the configuration has no entry for the button, so the row
                    // shows NoAction.
                    GetButtonSettingsFromConfiguration(button, out action);

                    _buttonsGrid[rowIndex, 0] = new Cell(button);
                    _buttonsGrid[rowIndex, 0].VisualModel = new CommonVisualModel();

                    if (action != null)
                    {
                        _buttonsGrid[rowIndex, 1] = new ComboBox(action, typeof(Object), buttonActions, true);
                    }
                    else
                    {
                        _buttonsGrid[rowIndex, 1] = new ComboBox(noAction, typeof(Object), buttonActions, true);
                    }
                    _buttonsGrid[rowIndex, 1].VisualModel = new CommonVisualModel();
                    _buttonsGrid[rowIndex, 1].DataModel.EditableMode = EditableMode.SingleClick;
                    _buttonsGrid[rowIndex, 1].DataModel.Validated += new CellEventHandler(ButtonGridActionDataModel_Validated);

                    _buttonsGrid[rowIndex, 2] =  new Cell(button.Value);
                    _buttonsGrid[rowIndex, 2].VisualModel = new ButtonVisualModel(_inputActiveColor, _inputInactiveColor);

                    // Row-to-input link used by GetButtonRowIndex and the preview timer.
                    _buttonsGrid[rowIndex, 0].Tag = button;

                    rowIndex++;
                }

                // EnableButtonsGrid walks the device's button list and assumes rows 1..n were
                // built from that list in the same order, which holds right after this loop.
                EnableButtonsGrid(!_disableCheckBox.Checked);
            }
            _buttonsGrid.AutoStretchColumnsToFitWidth = true;
            _buttonsGrid.AutoSizeAll();
        }

        /// <summary>
        /// Copies each row's live input value into its preview cell, starting at row 1 to skip the
        /// header. It runs on every tick while the timer is enabled, from Init until Close.
        /// </summary>
        private void _updatePreviewTimer_Tick(object sender, EventArgs e)
        {
            for (int i = 1; i < _axisGrid.RowsCount; i++)
            {
                _axisGrid[i, 4].Value = ((JoystickAxisInput)_axisGrid[i, 0].Tag).Value;
            }

            for (int i = 1; i < _buttonsGrid.RowsCount; i++)
            {
                _buttonsGrid[i, 2].Value = ((JoystickButtonInput)_buttonsGrid[i, 0].Tag).Value;
            }
        }

        /// <summary>
        /// When the grid gains focus with no focused cell, focuses the first data row so keyboard
        /// navigation starts there. A header-only grid is left alone.
        /// </summary>
        private void _buttonsGrid_Enter(object sender, System.EventArgs e)
        {
            if ((_buttonsGrid.FocusCell == null) && (_buttonsGrid.RowsCount > 1))
            {
                _buttonsGrid[1, 0].Focus();
            }
        }

        private void _axisGrid_Enter(object sender, System.EventArgs e)
        {
            if ((_axisGrid.FocusCell == null) && (_axisGrid.RowsCount > 1))
            {
                _axisGrid[1, 0].Focus();
            }
        }

        /// <summary>
        /// Finds the row of the edited cell by scanning every cell, then writes the checkbox state
        /// to that row's axis Invert. The break only leaves the column loop, so the remaining rows
        /// are still scanned.
        /// </summary>
        private void AxisGridInvertDataModel_Validated(object sender, CellEventArgs e)
        {
            for (int r = 0; r < _axisGrid.RowsCount; r++)
            {
                for (int c = 0; c < _axisGrid.ColumnsCount; c++)
                {
                    if (_axisGrid[r, c] == e.Cell)
                    {
                        JoystickAxisInput joystickAxisInput = (JoystickAxisInput)_axisGrid[r, 0].Tag;
                        joystickAxisInput.Invert = ((CheckBox)e.Cell).Checked;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Locates the row the same way, but does not push the absolute flag to the axis here.
        /// Absolute is read from the grid when the sliders refresh and when settings are applied.
        /// Sliders are refreshed because absolute axes get no dead-zone slider.
        /// </summary>
        private void AxisGridAbsoluteDataModel_Validated(object sender, CellEventArgs e)
        {
            for (int r = 0; r < _axisGrid.RowsCount; r++)
            {
                for (int c = 0; c < _axisGrid.ColumnsCount; c++)
                {
                    if (_axisGrid[r, c] == e.Cell)
                    {
                        JoystickAxisInput joystickAxisInput = (JoystickAxisInput)_axisGrid[r, 0].Tag;
                        break;
                    }
                }
            }

            UpdateDeadZoneSlidersEnableState();
        }

        /// <summary>
        /// Maps the newly chosen action to an AxisActions value through GetAxisAction and stores it
        /// on the live axis. Sliders are then refreshed because the set of pan, tilt and zoom axes
        /// may have changed.
        /// </summary>
        private void AxisGridActionDataModel_Validated(object sender, CellEventArgs e)
        {
            for (int r = 0; r < _axisGrid.RowsCount; r++)
            {
                for (int c = 0; c < _axisGrid.ColumnsCount; c++)
                {
                    if (_axisGrid[r, c] == e.Cell)
                    {
                        JoystickAxisInput joystickAxisInput = (JoystickAxisInput)_axisGrid[r, 0].Tag;
                        JoystickAxisInput.AxisActions axisAction;
                        GetAxisAction(joystickAxisInput, out axisAction);
                        joystickAxisInput.AxisAction = axisAction;
                    }
                }
            }

            UpdateDeadZoneSlidersEnableState();
        }

        /// <summary>
        /// Only locates the edited row. Button actions reach the configuration when
        /// UpdateJoystickConfiguration reads the grid.
        /// </summary>
        private void ButtonGridActionDataModel_Validated(object sender, CellEventArgs e)
        {
            for (int r = 0; r < _buttonsGrid.RowsCount; r++)
            {
                for (int c = 0; c < _buttonsGrid.ColumnsCount; c++)
                {
                    if (_buttonsGrid[r, c] == e.Cell)
                    {
                        JoystickButtonInput joystickButtonInput = (JoystickButtonInput)_buttonsGrid[r, 0].Tag;
                        break;
                    }
                }
            }
        }

        #endregion

        #region Implementation

        public JoystickManager JoystickManager
        {
            get { return _joystickManager; }
            set { _joystickManager = value; }
        }
        
        /// <summary>
        /// Replacing the configuration after Init does not refresh the grids. They keep the old
        /// values until a device is selected again.
        /// </summary>
        public VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Configuration JoystickConfiguration 
        { 
            get { return _JoystickConfiguration; }
            set { _JoystickConfiguration = value; }
        }

        /// <summary>
        /// The checkbox mirrors the inverse of the configuration's Enabled flag. Each call appends
        /// all devices to the combo again.
        /// </summary>
        public void Init()
        {
            if (_JoystickConfiguration.Enabled == true)
            {
                _disableCheckBox.Checked = false;
            }
            else
            {
                _disableCheckBox.Checked = true;
            }

            // No device is selected yet at this point, so the grid helpers skip their rows and the
            // sliders stay disabled at 0.
            EnableControls(!_disableCheckBox.Checked);

            foreach (JoystickDevice joystickDevice in _joystickManager.JoystickDevices)
            {
                _joystickComboBox.Items.Add(joystickDevice);
            }

            if (_joystickComboBox.Items.Count > 0)
            {
                // Setting SelectedIndex raises SelectedIndexChanged. UpdateJoystickConfiguration
                // then returns true because no device was selected before, and the grids are built
                // for the first device.
                _joystickComboBox.SelectedIndex = 0;
            }

            _updatePreviewTimer.Enabled = true;
        }

        /// <summary>
        /// Stores the Enabled flag first, so it is kept even when validation then fails. Returns
        /// false when the configuration has no entry for the selected joystick or when two axes
        /// share a PTZ action. ErrorMessage is set only in the second case.
        /// </summary>
        public bool ApplySettings()
        {
            if (_disableCheckBox.Checked == true)
            {
                _JoystickConfiguration.Enabled = false;
            }
            else
            {
                _JoystickConfiguration.Enabled = true;
            }

            return UpdateJoystickConfiguration();
        }

        /// <summary>
        /// Stops the preview ticks so they no longer read device inputs after the control is
        /// dismissed.
        /// </summary>
        public void Close()
        {
            _updatePreviewTimer.Enabled = false;
        }

        internal string ErrorMessage 
        {
            get { return _errorMessage; }
        }

        /// <summary>
        /// Updates the joystick configuration.
        /// </summary>
        /// <returns>True if OK, False if error or cancel</returns>
        protected bool UpdateJoystickConfiguration()
        {
            // With no device selected there is nothing to save, which counts as success.
            if (_selectedJoystickDevice == null)
            {
                return true;
            }

            // A device with no configuration entry fails without setting an error message.
            Configuration.Joystick joystick = _JoystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
            if (joystick == null)
            {
                return false;
            }

            // Counts axes per PTZ action to reject duplicates. For example, two axes both set to
            // PtzPanAction make numPanActions 2, which fails.
            int numPanActions = 0;
            int numTiltActions = 0;
            int numZoomActions = 0;
            foreach (JoystickAxisInput axis in _selectedJoystickDevice.JoystickAxisList)
            {
                VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Axis axisSettings = joystick.GetAxis(axis.Id);
                if (axisSettings != null)
                {
                    bool invert;
                    bool absolute;
                    IAxisAction action;

                    // The grid is the source of truth here. The NoAction placeholder reads back as
                    // a null action.
                    GetAxisSettingsFromGrid(axis, out invert, out absolute, out action);

                    axisSettings.Invert = invert;
                    axisSettings.Absolute = absolute; 
                    axisSettings.Action = action;

                    // Type checks are exact, so a subclass of a PTZ action is not counted and gets
                    // no dead zone.
                    if (action != null)
                    {
                        if (action.GetType() == typeof (PtzPanAction))
                        {
                            // Converts the slider percent back to dead-zone units, the inverse of
                            // the slider formula. For example, value 30 and Range 1000 give
                            // 30*(1000/2)/100 = 150. Integer division truncates, so Range 1001 is
                            // treated as 500.
                            axisSettings.DeadzoneRelative = (tbPanTilt.Value*(axis.Range/2)/100);
                            // Also sets the live axis role, so the device reflects the choice
                            // before the configuration is saved elsewhere.
                            axis.AxisAction = JoystickAxisInput.AxisActions.PanAxis;
                            numPanActions++;
                        }
                        if (action.GetType() == typeof (PtzTiltAction))
                        {
                            axisSettings.DeadzoneRelative = (tbPanTilt.Value*(axis.Range/2)/100);
                            axis.AxisAction = JoystickAxisInput.AxisActions.TiltAxis;
                            numTiltActions++;}
                        if (action.GetType() == typeof (PtzZoomAction))
                        {
                            // Zoom multiplies before halving: 30*1000/2/100 = 150, the same result
                            // as pan/tilt for these numbers.
                            axisSettings.DeadzoneRelative = (tbZoom.Value*axis.Range/2/100);
                            axis.AxisAction = JoystickAxisInput.AxisActions.ZoomAxis;
                            numZoomActions++;
                        }
                    }

                }
                
            }

            // This check runs after the axis settings have already been written into the
            // configuration. A failing call leaves those changes in place and skips the button
            // loop below.
            if (numPanActions > 1 || numTiltActions > 1 || numZoomActions > 1)
            {
                _errorMessage = _stringResourceManager.GetString("AxisesWithTheSameActionErrorMessage");
                return false;
            }

            // Copies each button's grid choice into its configuration entry. A button with no
            // configuration entry is skipped.
            foreach (JoystickButtonInput button in _selectedJoystickDevice.JoystickButtonList)
            {

                VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Button buttonSettings = joystick.GetButton(button.Id);
                if (buttonSettings != null)
                {
                    IButtonAction action;

                    GetButtonSettingsFromGrid(button, out action);

                    buttonSettings.Action = action;
                }
            }

            return true;
        }

        /// <summary>
        /// Extracts the axis settings from the configuration. If nothing found, the field(s) will be null.
        /// </summary>
        /// <param name="joystickAxisInput"></param>
        /// <param name="invert"></param>
        /// <param name="absolute"></param>
        /// <param name="action"></param>
        protected void GetAxisSettingsFromConfiguration(JoystickAxisInput joystickAxisInput, out bool invert, out bool absolute, out IAxisAction action)
        {
            // Defaults returned when the joystick or axis has no configuration entry.
            invert = false;
            absolute = false;
            action = null;

            // Dereferences _selectedJoystickDevice, so it may only be called while a device is
            // selected.
            VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Joystick joystick = _JoystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
            if (joystick != null)
            {
                VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Axis axisSettings = joystick.GetAxis(joystickAxisInput.Id);
                if (axisSettings != null)
                {
                    invert = axisSettings.Invert;
                    absolute = axisSettings.Absolute;
                    action = axisSettings.Action;
                }
            }
        }

        /// <summary>
        /// Extracts the axis action from the settings.
        /// </summary>
        /// <param name="joystickAxisInput"></param>
        /// <param name="axisAction"></param>
        protected void GetAxisAction(JoystickAxisInput joystickAxisInput, out JoystickAxisInput.AxisActions axisAction)
        {
            // Reads only the action from the grid. PtzPanAction, PtzTiltAction and PtzZoomAction
            // map to their AxisActions values. Any other action, NoAction, or an axis with no row
            // maps to NoAction.
            bool invert;
            bool absolute;
            IAxisAction action;
            GetAxisSettingsFromGrid(joystickAxisInput, out invert, out absolute, out action);

            axisAction = JoystickAxisInput.AxisActions.NoAction;

            if (action != null)
            {
                if (action.GetType() == typeof (PtzPanAction))
                {
                    axisAction = JoystickAxisInput.AxisActions.PanAxis;
                    return;
                }
                if (action.GetType() == typeof (PtzTiltAction))
                {
                    axisAction = JoystickAxisInput.AxisActions.TiltAxis;
                    return;
                }
                if (action.GetType() == typeof (PtzZoomAction))
                {
                    axisAction = JoystickAxisInput.AxisActions.ZoomAxis;
                }
            }
        }

        /// <summary>
        /// Extracts the axis settings from the grid. If nothing selected, the field(s) will be null.
        /// </summary>
        protected void GetAxisSettingsFromGrid(JoystickAxisInput joystickAxisInput, out bool invert, out bool absolute, out IAxisAction action)
        {
            // An axis with no row in the grid (index -1) yields false, false and null.
            invert = false;
            absolute = false;
            action = null;
            int rowIndex = GetAxisRowIndex(joystickAxisInput);
            if (rowIndex >= 0)
            {
                // The cast assumes checkbox cells hold bool values, as UpdateAxisGrid creates
                // them.
                if ((bool)_axisGrid[rowIndex, 1].Value == true)
                {
                    invert = true;
                }
                if ((bool)_axisGrid[rowIndex, 2].Value == true)
                {
                    absolute = true;
                }
                // The type test filters out the NoAction placeholder, leaving action null.
                if (_axisGrid[rowIndex, 3].Value is IAxisAction)
                {
                    action = (IAxisAction)_axisGrid[rowIndex, 3].Value;
                }
            }
        }

        /// <summary>
        /// Extracts the button settings from the configuration. If nothing found, the field(s) will be null.
        /// </summary>
        /// <param name="joystickButtonInput"></param>
        /// <param name="action"></param>
        protected void GetButtonSettingsFromConfiguration(JoystickButtonInput joystickButtonInput, out IButtonAction action)
        {
            // Null when the configuration has no matching joystick or button. Like the axis
            // version, it needs _selectedJoystickDevice set.
            action = null;
            VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Joystick joystick = _JoystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
            if (joystick != null)
            {
                VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Button buttonSettings = joystick.GetButton(joystickButtonInput.Id);
                if (buttonSettings != null)
                {
                    action = buttonSettings.Action;
                }
            }
        }

        /// <summary>
        /// Extracts the button settings from the grid. If nothing selected, the field(s) will be null.
        /// </summary>
        protected void GetButtonSettingsFromGrid(JoystickButtonInput joystickButtonInput, out IButtonAction action)
        {
            // A button with no grid row, or one showing NoAction, yields null.
            action = null;
            int rowIndex = GetButtonRowIndex(joystickButtonInput);
            if (rowIndex >= 0)
            {
                if (_buttonsGrid[rowIndex, 1].Value is IButtonAction)
                {
                    action = (IButtonAction)_buttonsGrid[rowIndex, 1].Value;
                }
            }
        }

        /// <summary>
        /// Matches by reference against the Tag set when the grid was built. Returns -1 when the
        /// axis is not shown, for example after the grid was rebuilt for another device.
        /// </summary>
        protected int GetAxisRowIndex(JoystickAxisInput joystickAxisInput)
        {
            // data rows starts from index 1 (0 is header)
            for (int i = 1; i < _axisGrid.RowsCount; i++)
            {
                if (_axisGrid[i, 0].Tag == joystickAxisInput)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same reference match as GetAxisRowIndex, over the buttons grid.
        /// </summary>
        protected int GetButtonRowIndex(JoystickButtonInput joystickButtonInput)
        {
            // data rows starts from index 1 (0 is header)
            for (int i = 1; i < _buttonsGrid.RowsCount; i++)
            {
                if (_buttonsGrid[i, 0].Tag == joystickButtonInput)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Resets both sliders to disabled at 0, then re-derives them from the grid. Every
        /// non-absolute axis with a pan or tilt action drives tbPanTilt, and a zoom axis drives
        /// tbZoom. If several axes qualify, the last one in the device list sets the position.
        /// </summary>
        protected void UpdateDeadZoneSlidersEnableState()
        {
            tbPanTilt.Enabled = false;
            tbPanTilt.Value = 0;
            tbZoom.Enabled = false;
            tbZoom.Value = 0;

            // With no device or no configuration entry, both sliders stay disabled at 0.
            if (_selectedJoystickDevice == null)
            {
                return;
            }
            Configuration.Joystick joystick = _JoystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
            if (joystick == null)
            {
                return;
            }

            foreach (JoystickAxisInput axis in _selectedJoystickDevice.JoystickAxisList)
            {
                VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Axis axisSettings = joystick.GetAxis(axis.Id);
                if (axisSettings != null)
                {
                    bool invert;
                    bool absolute;
                    IAxisAction action;

                    GetAxisSettingsFromGrid(axis, out invert, out absolute, out action);

                    // Absolute axes get no dead-zone slider, so they neither enable a slider nor
                    // set its value.
                    if (action != null && !absolute)
                    {
                        if (action.GetType() == typeof (PtzPanAction) || action.GetType() == typeof (PtzTiltAction))
                        {
                            // While the control is disabled the slider still shows the dead zone
                            // but cannot be moved.
                            if (!_disableCheckBox.Checked)
                            {
                                tbPanTilt.Enabled = true;
                            }
                            // Example: DeadZone 100 and Range 1000 put the slider at 100*200/1000
                            // = 20.
                            tbPanTilt.Value = (axis.DeadZone*200/axis.Range);
                        }
                        if (action.GetType() == typeof (PtzZoomAction))
                        {
                            if (!_disableCheckBox.Checked)
                            {
                                tbZoom.Enabled = true;
                            }
                            tbZoom.Value = (axis.DeadZone*200/axis.Range);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies the shared pan/tilt slider to the DeadZone of every axis bound to pan or tilt.
        /// The absolute flag is not checked here. For example, slider 20 and Range 1000 give
        /// 20*1000/2/100 = 100. This changes the live inputs, while UpdateJoystickConfiguration
        /// stores DeadzoneRelative in the configuration.
        /// </summary>
        private void tbPanTilt_Scroll(object sender, EventArgs e)
        {
            if (_selectedJoystickDevice == null)
            {
                return;
            }

            Configuration.Joystick joystick = _JoystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
            if (joystick == null)
            {
                return;
            }

            foreach (JoystickAxisInput axis in _selectedJoystickDevice.JoystickAxisList)
            {
                VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Axis axisSettings = joystick.GetAxis(axis.Id);
                if (axisSettings != null)
                {
                    bool invert;
                    bool absolute;
                    IAxisAction action;

                    GetAxisSettingsFromGrid(axis, out invert, out absolute, out action);

                    if (action != null)
                    {
                        if (action.GetType() == typeof (PtzPanAction) || action.GetType() == typeof (PtzTiltAction))
                        {
                           axis.DeadZone = ((tbPanTilt.Value*axis.Range/2)/100);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the pan/tilt handler, but only for axes bound to PtzZoomAction, using the zoom
        /// slider.
        /// </summary>
        private void tbZoom_Scroll(object sender, EventArgs e)
        {
            if (_selectedJoystickDevice == null)
            {
                return;
            }

            Configuration.Joystick joystick = _JoystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
            if (joystick == null)
            {
                return;
            }
            foreach (JoystickAxisInput axis in _selectedJoystickDevice.JoystickAxisList)
            {
                VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration.Axis axisSettings = joystick.GetAxis(axis.Id);
                if (axisSettings != null)
                {
                    bool invert;
                    bool absolute;
                    IAxisAction action;

                    GetAxisSettingsFromGrid(axis, out invert, out absolute, out action);

                    if (action != null)
                    {
                        if (action.GetType() == typeof (PtzZoomAction))
                        {
                            axis.DeadZone = ((tbZoom.Value*axis.Range/2)/100);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sliders are updated last because UpdateDeadZoneSlidersEnableState checks the disable
        /// checkbox and the grid contents.
        /// </summary>
        protected void EnableControls(bool enable)
        {
            _joystickComboBox.Enabled = enable;
            _axisGrid.Enabled = enable;
            _buttonsGrid.Enabled = enable;
            EnableAxisGrid(enable);
            EnableButtonsGrid(enable);
            UpdateDeadZoneSlidersEnableState();
        }

        /// <summary>
        /// Walks the device's axis list in order and assumes grid rows 1..n match it one to one.
        /// The preview column 4 is left untouched. The casts rely on the visual model types
        /// UpdateAxisGrid assigned.
        /// </summary>
        protected void EnableAxisGrid(bool enable)
        {
            int rowIndex = 1;
            if (_selectedJoystickDevice != null)
            {
                foreach (JoystickAxisInput axis in _selectedJoystickDevice.JoystickAxisList)
                {
                    //Enable/disable cells
                    CommonVisualModel visualModel0 = (CommonVisualModel)_axisGrid[rowIndex, 0].VisualModel;
                    visualModel0.Enable(enable);

                    CheckBoxVisualModel visualModel1 = (CheckBoxVisualModel)_axisGrid[rowIndex, 1].VisualModel;
                    visualModel1.Enable(enable);
                    CheckBoxVisualModel visualModel2 = (CheckBoxVisualModel)_axisGrid[rowIndex, 2].VisualModel;
                    visualModel2.Enable(enable);
                    CommonVisualModel visualModel3 = (CommonVisualModel)_axisGrid[rowIndex, 3].VisualModel;
                    visualModel3.Enable(enable);
                    rowIndex++;
                }
            }
        }

        /// <summary>
        /// Same row-order assumption as EnableAxisGrid, for the name and action columns. The
        /// preview column keeps its own visual model.
        /// </summary>
        protected void EnableButtonsGrid(bool enable)
        {
            if (_selectedJoystickDevice != null)
            {
                int rowIndex = 1;
                foreach (JoystickButtonInput button in _selectedJoystickDevice.JoystickButtonList)
                {
                    //Enable/disable cells
                    CommonVisualModel visualModel0 = (CommonVisualModel)_buttonsGrid[rowIndex, 0].VisualModel;
                    visualModel0.Enable(enable);

                    CommonVisualModel visualModel1 = (CommonVisualModel)_buttonsGrid[rowIndex, 1].VisualModel;
                    visualModel1.Enable(enable);

                    rowIndex++;
                }
            }
        }

        #endregion

    }
}
