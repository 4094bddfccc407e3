/*
 * Shows one option group as an editable grid in the options dialog and writes edits back to the
 * option objects. GetOptionsUserControl loads the group's options from the OptionManager once,
 * building a row per visible option with title cells, a typed setting cell and, for options
 * available on the server, a follow-server checkbox. The edit handlers keep that checkbox and the
 * setting cell in step: checking it copies the server value into the setting, and editing the
 * setting unchecks it. Ending an edit writes both the follow-server state and the parsed value
 * into the option stored in the row's Tag. SaveOptionsChanges passes all loaded options to the
 * OptionManager, and CloseOptionsUserControl clears the grid so the next open reloads it.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Common;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Common.SharedComponent.Options;
using Media=System.Drawing;
using WPFControls = System.Windows.Controls;
using VideoOS.UI.Common.WPF.Controls;

using System.Drawing;

using VideoOS.UI.Common.Forms;
using VideoOS.Common.UIThemes;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Options.resources;

namespace VideoOS.RemoteClient.Application.UI.Options
{

    public class OptionGridComponent : UserControl, IOptionsDialogComponent, IThemeAwareWinFormControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The grid's four columns are used by index elsewhere: 0 title, 1 second title, 2 setting,
        /// 3 follow-server checkbox.
        /// </summary>
        private OptionDataGridView _dataGridView;
        private DataGridViewTextBoxColumn Option;
        private DataGridViewTextBoxColumn Function;
        private DataGridViewTextBoxColumn Setting;
        private DataGridViewTextBoxColumn FollowServer;

        /// <summary>
        /// Disposes the designer component container only when called from Dispose(), not from a
        /// finalizer, then lets the base control release the grid and its handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle cellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionGridComponent));
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this._dataGridView = new VideoOS.RemoteClient.Application.UI.Options.OptionDataGridView();
            this.Option = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Function = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Setting = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FollowServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _dataGridView
            // 
            this._dataGridView.AllowUserToAddRows = false;
            this._dataGridView.AllowUserToDeleteRows = false;
            this._dataGridView.AllowUserToOrderColumns = true;
            this._dataGridView.AllowUserToResizeRows = false;
            this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            cellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle1.BackColor = System.Drawing.SystemColors.Control;
            cellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            cellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._dataGridView.ColumnHeadersDefaultCellStyle = cellStyle1;
            this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Option,
            this.Function,
            this.Setting,
            this.FollowServer});
            cellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle2.BackColor = System.Drawing.SystemColors.Window;
            cellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._dataGridView.DefaultCellStyle = cellStyle2;
            resources.ApplyResources(this._dataGridView, "_dataGridView");
            this._dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this._dataGridView.MultiSelect = false;
            this._dataGridView.Name = "_dataGridView";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._dataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._dataGridView.RowHeadersVisible = false;
            this._dataGridView.StandardTab = true;
            this._dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this._dataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this._dataGridView_CellPainting);
            this._dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridView_CellValueChanged);
            this._dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this._dataGridView_CurrentCellDirtyStateChanged);
            // 
            // Option
            // 
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(230)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(230)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.Option.DefaultCellStyle = dataGridViewCellStyle2;
            this.Option.FillWeight = 300F;
            resources.ApplyResources(this.Option, "Option");
            this.Option.Name = "Option";
            this.Option.ReadOnly = true;
            this.Option.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Function
            // 
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(230)))));
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(210)))), ((int)(((byte)(230)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.Function.DefaultCellStyle = dataGridViewCellStyle3;
            this.Function.FillWeight = 150F;
            resources.ApplyResources(this.Function, "Function");
            this.Function.Name = "Function";
            this.Function.ReadOnly = true;
            // 
            // Setting
            // 
            this.Setting.FillWeight = 300F;
            resources.ApplyResources(this.Setting, "Setting");
            this.Setting.Name = "Setting";
            this.Setting.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // FollowServer
            // 
            this.FollowServer.FillWeight = 65F;
            resources.ApplyResources(this.FollowServer, "FollowServer");
            this.FollowServer.Name = "FollowServer";
            this.FollowServer.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // OptionGridComponent
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._dataGridView);
            this.Name = "OptionGridComponent";
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Takes over painting of every cell: it draws all parts except the default focus, and
        /// setting Handled stops the grid from painting the cell again.
        /// </summary>
        private void _dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            e.Paint(e.CellBounds,
                DataGridViewPaintParts.Background | DataGridViewPaintParts.Border |
                DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground |
                DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.SelectionBackground
                    );
            // Only the current cell gets the extra pass with a focus rectangle; a null
            // CurrentCell, as on an empty grid, skips it.
            if (_dataGridView.CurrentCell != null &&
                e.ColumnIndex == _dataGridView.CurrentCell.ColumnIndex &&
                e.RowIndex == _dataGridView.CurrentCell.RowIndex)
            {
                e.Paint(e.CellBounds,
                DataGridViewPaintParts.Background | DataGridViewPaintParts.Border |
                DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ContentForeground |
                DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.SelectionBackground
                    );
                using (new Pen(Color.Black, 4))
                {
                    // Shrinking width and height by one keeps the dotted rectangle's right and
                    // bottom edges inside the cell bounds, for example a 100x20 cell gets a 99x19
                    // rectangle.
                    Rectangle rect = e.CellBounds;
                    rect.Width -= 1;
                    rect.Height -= 1;

                    ControlPaint.DrawFocusRectangle(e.Graphics, rect);
                }
            }
            e.Handled = true;
        }
        #endregion
        #region Custom cell classes
        /// <summary>
        /// These cell subclasses add no behaviour; the handlers below tell a cell's role by its
        /// type, so a setting cell must be created as one of them to take part in follow-server
        /// syncing and value updates.
        /// </summary>
        class FollowServerGridCell : DisableableDGVCheckBoxCell
        {

        }
        class EnumOptionGridCell : DisableableDGVComboBoxCell
        {

        }
        class StringOptionGridCell : DataGridViewTextBoxCell
        {

        }
        class IntegerOptionGridCell : DataGridViewTextBoxCell
        {

        }
        class ColorOptionGridCell : DataGridViewTextBoxCell
        {

        }
        class FontOptionGridCell : DataGridViewTextBoxCell
        {

        }
        class CustomTimeZoneOptionGridCell : DisableableDGVComboBoxCell
        {

        }
        #endregion

        /// <summary>
        /// Keyed by int, so the rows are built in ascending key order; LoadOptions replaces the
        /// list with the manager's result and SaveOptionsChanges hands all of its values back,
        /// hidden options included.
        /// </summary>
        private SortedList<int, OptionBase> _options = new SortedList<int, OptionBase>();

        /// <summary>
        /// Leaves every field at its default and does not build the grid; only the two-argument
        /// constructor produces a usable control.
        /// </summary>
        private OptionGridComponent()
        {

        }

        private VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager _controllerManager;
        private OptionGroup _optionGroup;
        /// <summary>
        /// False until LoadOptions finishes; it gates both lazy loading and saving, and
        /// CloseOptionsUserControl sets it back to false.
        /// </summary>
        private bool _userControlInitialized = false;

        /// <summary>
        /// Set by SaveOptionsChanges and read back through ManageOptionsSaveError.
        /// </summary>
        private string _lastError;

        private int _helpId;

        /// <summary>
        /// Picks the help topic id for the group before building the controls; any group not listed
        /// in the switch gets id 0.
        /// </summary>
        public OptionGridComponent(VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager controllerManager, VideoOS.Common.SharedComponent.Options.OptionGroup optionGroup)
        {
            _controllerManager = controllerManager;
            _optionGroup = optionGroup;


            switch (optionGroup)
            {
                case OptionGroup.Options:
                    _helpId = 519;
                    break;
                case OptionGroup.AdvancedOptions:
                    _helpId = 620;
                    break;
                case OptionGroup.RemoteServerOptions:
                    _helpId = 622;
                    break;
                case OptionGroup.DefaultToolOptions:
                    _helpId = 639;
                    break;
                case OptionGroup.ToolOptions:
                    _helpId = 624;
                    break;
                case OptionGroup.DefaultTabOptions:
                    _helpId = 626;
                    break;
                default:
                    _helpId = 0;
                    break;

            }
            // InitializeComponent creates the grid and columns, so the grid is unusable until the
            // constructor reaches this call.
            InitializeComponent();
        }


        #region IOptionsDialogComponent Members

        public bool OptionsEnabled
        {
            get { return true; }
        }

        public VideoOS.Common.SharedComponent.Options.OptionGroup OptionsGroup
        {
            get { return _optionGroup; }
        }

        public System.Drawing.Image OptionsIcon
        {
            get { return null; }
        }

        public string OptionsTitle
        {
            get
            {
                // The title comes from OptionManager for the group, so it changes only with the
                // group given to the constructor.
                return OptionManager.GetOptionGroupDisplayTitle(_optionGroup);
            }
        }

        public string OptionsDescription
        {
            get { return string.Empty; }
        }


        /// <summary>
        /// Loads rows only on the first call after construction or after CloseOptionsUserControl;
        /// later calls return the same control with its current, possibly unsaved, edits.
        /// </summary>
        public System.Windows.Forms.UserControl GetOptionsUserControl()
        {
            if (!_userControlInitialized)
                LoadOptions();
            return this;


        }

        /// <summary>
        /// Returns true without saving when the grid was never loaded, since no option could have
        /// been edited.
        /// </summary>
        public bool SaveOptionsChanges()
        {
            bool ok = true;
            _lastError = string.Empty;
            if (!_userControlInitialized)
                return ok;

            // The row handlers edit the option objects held in _options in place, so saving the
            // list's values carries the user's changes.
            if (!_controllerManager.ApplicationController.OptionManager.Save(_options.Values))
            {
                ok = false;
                // Only a failed save leaves a message here; a successful save resets _lastError to
                // empty.
                _lastError = Strings.OptionGridComponentSaveError;
            }
            return ok;


        }

        public void CloseOptionsUserControl()
        {
            // Clearing the rows also resets _userControlInitialized, so reopening loads the rows
            // again.
            _dataGridView.Rows.Clear();
            _userControlInitialized = false;
        }

        /// <summary>
        /// Opens online help for the topic id chosen in the constructor, in the currently selected
        /// UI language, and always reports it as handled.
        /// </summary>
        public bool ShowHelp()
        {
            OnlineHelp.ShowHelp(_helpId, this, Common.LanguageControl.SelectedLanguage.Name);
            return true;
        }




        /// <summary>
        /// Hands out the message from the last SaveOptionsChanges call, empty when that save
        /// succeeded, and returns false.
        /// </summary>
        public bool ManageOptionsSaveError(out string lastOptionsSaveError)
        {
            lastOptionsSaveError = _lastError;
            return false;
        }

        #endregion

        /// <summary>
        /// Builds one row per option not marked HideInOptionsDialog, always in cell order title,
        /// second title, setting, follow-server, so that the handlers can rely on the setting being
        /// at index 2 and the checkbox at index 3.
        /// </summary>
        private void LoadOptions()
        {
            _options = _controllerManager.ApplicationController.OptionManager.GetOptions(_optionGroup);

            _dataGridView.Rows.Clear();

            foreach (OptionBase curOption in _options.Values)
            {
                if (curOption.HideInOptionsDialog)
                    continue;

                DataGridViewRow row = new DataGridViewRow();

                DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell();
                // Needs DisplayTitle to have at least one entry; the first is the main title and a
                // second entry, when present, fills the Function column.
                textCell.Value = curOption.DisplayTitle[0];
                row.Cells.Add(textCell);
                textCell.ReadOnly = true;

                // Column visibility, widths and the first header are set again for each row, so
                // the last row that reaches one of these branches decides them; for example, if
                // the last option has a single non-empty title, column 1 ends up hidden even when
                // earlier options had two titles.
                if (curOption.DisplayTitle.Length == 2)
                {
                    _dataGridView.Columns[1].Visible = true;
                    _dataGridView.Columns[0].Visible = true;
                    _dataGridView.Columns[0].Width = 120;
                    _dataGridView.Columns[0].HeaderText = Strings.OptionGridComponentModeColumnHeaderTitle;
                    _dataGridView.Columns[2].Width = 200;

                    DataGridViewTextBoxCell textCell2 = new DataGridViewTextBoxCell();
                    textCell2.Value = curOption.DisplayTitle[1];
                    row.Cells.Add(textCell2);
                }
                else if (!string.IsNullOrEmpty(curOption.DisplayTitle[0]))
                {
                    _dataGridView.Columns[0].Width = 300;   // when hiding the second column we have to ensure that the use its space
                    // An empty placeholder keeps the setting cell at index 2 when there is no
                    // second title.
                    row.Cells.Add(new DataGridViewTextBoxCell());
                    _dataGridView.Columns[1].Visible = false;
                    _dataGridView.Columns[0].Visible = true;
                    _dataGridView.Columns[0].HeaderText = Strings.OptionGridComponentOptionColumnHeaderTitle;
                }
                _dataGridView.Columns[3].Width = 75;

                // The follow-server column is shown only when the master server's options report
                // ClientProfile.
                if (_controllerManager.ApplicationController
                         .SystemInformation.ServerConfiguration.GetMasterServerOptions().ClientProfile)
                {
                    _dataGridView.Columns[3].Visible = true;
                }
                else
                {
                    _dataGridView.Columns[3].Visible = false;
                }
                // Each option type gets its own marker cell type; the option object goes into both
                // the cell's and the row's Tag, and the row Tag is what the edit handlers read.
                if (curOption is EnumOption)
                {
                    EnumOptionGridCell cell = new EnumOptionGridCell();
                    EnumOption opt = (curOption as EnumOption);

                    UIOptionValue selectedItem = null;

                    // The combo items are the display strings of the option's UI values; the entry
                    // whose enum value matches the option's current Value becomes the selected
                    // text.
                    foreach (UIOptionValue value in opt.UIOptionValue)
                    {
                        cell.Items.Add(value.ToString());
                        if (value.EnumValue.ToString() == opt.Value.ToString())
                        {
                            selectedItem = value;
                        }
                    }


                    cell.Value = selectedItem.ToString();
                    cell.Tag = opt;
                    cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                    cell.FlatStyle = FlatStyle.Flat;
                    row.Cells.Add(cell);
                    row.Tag = opt;
                    cell.ReadOnly = curOption.ReadOnly;
                }
                else if (curOption is IntegerOption)
                {
                    IntegerOptionGridCell cell = new IntegerOptionGridCell();
                    IntegerOption opt = (curOption as IntegerOption);

                    cell.Value = opt.Value;
                    cell.Tag = opt;
                    row.Cells.Add(cell);
                    row.Tag = opt;
                    cell.ReadOnly = curOption.ReadOnly;

                }
                else if (curOption is StringOption)
                {
                    StringOptionGridCell cell = new StringOptionGridCell();
                    StringOption opt = (curOption as StringOption);

                    cell.Value = opt.Value;
                    cell.Tag = opt;
                    row.Cells.Add(cell);
                    row.Tag = opt;

                    cell.ReadOnly = curOption.ReadOnly;

                }
                else if (curOption is CustomTimeZoneOption)
                {
                    CustomTimeZoneOptionGridCell cell = new CustomTimeZoneOptionGridCell();
                    CustomTimeZoneOption opt = (curOption as CustomTimeZoneOption);

                    // The time-zone combo is bound to the available zones, showing DisplayName but
                    // storing Id, so the cell's Value is a zone Id and is written back with
                    // SetValueFromId.
                    cell.DataSource = CustomTimeZoneOption.AvailableTimeZones;
                    cell.DisplayMember = "DisplayName";
                    cell.ValueMember = "Id";

                    cell.Value = opt.Value.Id;

                    cell.Tag = opt;

                    cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                    cell.ReadOnly = curOption.ReadOnly;
                    cell.FlatStyle = FlatStyle.Flat;

                    row.Cells.Add(cell);
                    row.Tag = opt;
                }

                // A setting that is editable on its own still becomes read-only when FollowServer
                // is Forced; for example, an option with ReadOnly false and FollowServer Forced
                // shows a locked, greyed setting.
                if (!row.Cells[2].ReadOnly)
                {
                    row.Cells[2].ReadOnly = curOption.FollowServer == OptionBase.FollowServerType.Forced;
                }
                // EnableCell only affects cells implementing IDisableableDgvCell, so the greyed
                // look applies to the combo cells but not to the plain text-box setting cells.
                EnableCell(row.Cells[2], !row.Cells[2].ReadOnly);

                if (curOption.AvailableOnServer)
                {
                    FollowServerGridCell cell = new FollowServerGridCell();
                    cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    // The box is checked for both Enabled and Forced and unchecked only for
                    // Disabled.
                    cell.Value = !(curOption.FollowServer == OptionBase.FollowServerType.Disabled);
                    row.Cells.Add(cell);
                    row.Cells[3].ReadOnly = curOption.FollowServer == OptionBase.FollowServerType.Forced;
                    EnableCell(row.Cells[3], !row.Cells[3].ReadOnly);

                }
                else
                {
                    // Options not available on the server get an empty read-only text cell, which
                    // keeps the column count even and makes the follow-server logic below skip the
                    // row.
                    DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                    row.Cells.Add(cell);
                    cell.ReadOnly = true;
                }

                _dataGridView.Rows.Add(row);

            }

            _userControlInitialized = true;
        }

        /// <summary>
        /// Returns the column index of the row's first typed setting cell, or -1 if the row has
        /// none; callers skip the value update on -1.
        /// </summary>
        private int OptionControlIndex(int rowIndex)
        {
            int columnIndex = -1;

            foreach (DataGridViewCell cell in _dataGridView.Rows[rowIndex].Cells)
            {
                if ((cell as EnumOptionGridCell) != null ||
                    (cell as StringOptionGridCell) != null ||
                    (cell as IntegerOptionGridCell) != null ||
                    (cell as CustomTimeZoneOptionGridCell) != null)
                {
                    columnIndex = cell.ColumnIndex;
                    break;
                }
            }
            return columnIndex;
        }

        /// <summary>
        /// Runs when an edit is committed in any cell; only the typed setting cells and the
        /// follow-server checkbox change the option.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell cell = _dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Assumes the row Tag holds an OptionBase, which LoadOptions sets for every row built
            // from a known option type.
            OptionBase opt = _dataGridView.Rows[e.RowIndex].Tag as OptionBase;

            //If this is the follow server checkbox or one of the setting cells, set follow server accordingly.
            if (cell as FollowServerGridCell != null ||
                cell as EnumOptionGridCell != null ||
                cell as StringOptionGridCell != null ||
                cell as IntegerOptionGridCell != null ||
                cell as CustomTimeZoneOptionGridCell != null
                )
            {
                //if editing the value or the follow server check box, then set the follow server setting
                bool check = true;

                try
                {
                    // When column 3 holds no parsable bool, such as the empty text cell of an
                    // option not available on the server, the exception is swallowed and check
                    // stays true, so FollowServer becomes Enabled.
                    check = bool.Parse(_dataGridView.Rows[e.RowIndex].Cells[3].Value.ToString());
                }
                catch { }
                if (!check)
                {
                    opt.FollowServer = OptionBase.FollowServerType.Disabled;
                }
                else
                {
                    opt.FollowServer = OptionBase.FollowServerType.Enabled;
                }

                // After the follow-server state, the setting cell's current text is parsed into
                // the option, so ending an edit on the checkbox also rewrites the value just
                // copied from the server.
                int setting = OptionControlIndex(e.RowIndex);
                if (setting >= 0)
                    UpdateOptionValue(opt, _dataGridView.Rows[e.RowIndex].Cells[setting].Value.ToString());
            }

        }

        /// <summary>
        /// Commits the pending edit as soon as the cell turns dirty, so a checkbox toggle or combo
        /// pick raises CellValueChanged at once rather than when the cell is left.
        /// </summary>
        private void _dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_dataGridView.CurrentCell as FollowServerGridCell != null ||
                   _dataGridView.CurrentCell as EnumOptionGridCell != null ||
                   _dataGridView.CurrentCell as StringOptionGridCell != null ||
                   _dataGridView.CurrentCell as IntegerOptionGridCell != null ||
                   _dataGridView.CurrentCell as CustomTimeZoneOptionGridCell != null)
            {
                _dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void _dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report row index -1 and have no row to read.
            if (e.RowIndex < 0)
                return;
            DataGridViewCell cell = _dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

            //If it is the follow server, follow server grid cell, then copy the server value
            //to the local setting.
            if (cell as FollowServerGridCell != null)
            {
                // If the checkbox value cannot be parsed, it is treated as checked.
                bool check = true;

                try
                {
                    check = bool.Parse(cell.Value.ToString());
                }
                catch { }


                // Only a checked box changes anything here; unchecking leaves the setting as it
                // is.
                int setting = OptionControlIndex(e.RowIndex);
                if (setting >= 0)
                {
                    OptionBase opt = _dataGridView.Rows[e.RowIndex].Tag as OptionBase;

                    //if checkbox is checked, then insert server settings into the setting
                    if (check)
                    {
                        if (opt as EnumOption != null)
                        {
                            //loop to get the UI Option Value
                            foreach (UIOptionValue item in (opt as EnumOption).UIOptionValue)
                            {
                                // The enum server value is matched to its UI entry so the combo
                                // receives the same display string it was filled with; if none
                                // matches, the cell keeps its value.
                                if (item.EnumValue.ToString() == (opt as EnumOption).ServerValue.ToString())
                                {
                                    // _updatingCell marks this write as the handler's own, so the
                                    // setting-cell branch below does not uncheck the box it was
                                    // triggered by.
                                    _updatingCell = true;
                                    _dataGridView.Rows[e.RowIndex].Cells[setting].Value = item.ToString();
                                    _updatingCell = false;
                                    break;
                                }
                            }

                        }
                        else if (opt as IntegerOption != null)
                        {
                            _updatingCell = true;
                            _dataGridView.Rows[e.RowIndex].Cells[setting].Value = (opt as IntegerOption).ServerValue.ToString();
                            _updatingCell = false;
                        }
                        else if (opt as StringOption != null)
                        {
                            _updatingCell = true;
                            _dataGridView.Rows[e.RowIndex].Cells[setting].Value = (opt as StringOption).ServerValue.ToString();
                            _updatingCell = false;
                        }
                        else if (opt as CustomTimeZoneOption != null)
                        {
                            _updatingCell = true;
                            // The time-zone cell stores zone Ids, so the server value's Id is
                            // written rather than its display name.
                            _dataGridView.Rows[e.RowIndex].Cells[setting].Value = (opt as CustomTimeZoneOption).ServerValue.Id;
                            _updatingCell = false;
                        }
                    }
                }

            }
            else if (cell as EnumOptionGridCell != null ||
                cell as StringOptionGridCell != null ||
                cell as IntegerOptionGridCell != null ||
                cell as CustomTimeZoneOptionGridCell != null)
            {
                // A user edit of the setting means the value no longer follows the server, so the
                // checkbox is cleared; this happens only where column 3 is a real follow-server
                // checkbox.
                if (!_updatingCell)
                {
                    if (_dataGridView.Rows[e.RowIndex].Cells[3] as FollowServerGridCell != null)
                    {
                        _dataGridView.Rows[e.RowIndex].Cells[3].Value = false;

                    }
                }
            }
        }

        /// <summary>
        /// Converts the grid's text back into the option by its concrete type; any type not listed
        /// leaves the option unchanged.
        /// </summary>
        private void UpdateOptionValue(OptionBase option, string value)
        {
            if (option as EnumOption != null)
            {

                EnumOption enumOpt = (option as EnumOption);

                if (enumOpt != null)
                {
                    // Since the value field will contain the potential modified localized value, loop to get the correct enum value from the displayed value
                    foreach (UIOptionValue item in enumOpt.UIOptionValue)
                    {
                        if (item.DisplayString.ToString() == value.ToString())
                        {
                            enumOpt.SetValue(item.EnumValue);
                            break;
                        }
                    }
                }

            }
            else if (option as IntegerOption != null)
            {
                IntegerOption integerOpt = (option as IntegerOption);

                if (integerOpt != null)
                {
                    try
                    {
                        // Text that int.Parse rejects, such as "12a" or a value past the Int32
                        // range, is ignored and the option keeps its old value.
                        integerOpt.SetValue(int.Parse(value.ToString()));
                    }
                    catch { }
                }

            }
            else if (option as StringOption != null)
            {
                StringOption stringOption = (option as StringOption);

                if (stringOption != null)
                {
                    stringOption.SetValue(value.ToString());
                }
            }
            else if (option as CustomTimeZoneOption != null)
            {
                CustomTimeZoneOption customTimeZoneOption = (option as CustomTimeZoneOption);

                if (customTimeZoneOption != null)
                {
                    customTimeZoneOption.SetValueFromId(value);
                }
            }

        }


        /// <summary>
        /// Cells that do not implement IDisableableDgvCell, such as the plain text cells, are left
        /// unchanged.
        /// </summary>
        private void EnableCell(DataGridViewCell cell, bool enable)
        {
            IDisableableDgvCell c = cell as IDisableableDgvCell;
            if (c != null)
            {
                c.Enabled = enable;
            }
        }

        /// <summary>
        /// Also invalidates the row so the changed enabled state is repainted at once.
        /// </summary>
        private void EnableCell(DataGridViewCell cell, bool enable, int rowIndex)
        {
            EnableCell(cell, enable);
            _dataGridView.InvalidateRow(rowIndex);
        }
        /// <summary>
        /// True only while CellValueChanged writes a server value into a setting cell; read in the
        /// same handler to tell those writes apart from user edits.
        /// </summary>
        private bool _updatingCell = false;

        /// <summary>
        /// Applies theme colours to each column's default style and to the control; the setting
        /// column takes the combo-box background so editable cells stand apart from the title and
        /// checkbox columns.
        /// </summary>
        public void DoThemeControl(WinFormThemeTool winFormThemeTool)
        {

            this.FollowServer.DefaultCellStyle.BackColor = winFormThemeTool.BackgroundColor;
            this.FollowServer.DefaultCellStyle.ForeColor = winFormThemeTool.TextColor;

            this.Option.DefaultCellStyle.BackColor = winFormThemeTool.BackgroundColor;
            this.Option.DefaultCellStyle.ForeColor = winFormThemeTool.TextColor;

            this.Function.DefaultCellStyle.BackColor = winFormThemeTool.BackgroundColor;
            this.Function.DefaultCellStyle.ForeColor = winFormThemeTool.TextColor;

            this.Setting.DefaultCellStyle.BackColor = winFormThemeTool.ComboBoxBackgroundColor;
            this.Setting.DefaultCellStyle.ForeColor = winFormThemeTool.TextColor;

            this.BackColor = winFormThemeTool.BackgroundColor;
        }
    }
}
