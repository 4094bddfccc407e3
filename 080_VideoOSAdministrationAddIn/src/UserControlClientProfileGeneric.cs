/*
 * Shows one client profile section's settings in a grid of three columns (title, setting value,
 * locked flag) and writes changes back to the profile. The constructor builds the section's UI
 * settings and fills the grid. Activate reloads the values from the profile that AcceptControls
 * stored, and ValidateAndSave commits the grid and copies its values into that profile. Settings
 * flagged to warn on leaving their default value, or on being locked or unlocked, ask a Yes/No
 * question, and answering No restores the previous value. While a setting cell is being edited,
 * its combo box or text box is hooked so the value it had when editing began can be compared; the
 * hook is removed when the current cell changes or the tab is deactivated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent.ClientProfile;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{

    public class UserControlClientProfileGeneric : TabPluginUserControlClientProfile
    {
        /// <summary>
        /// True while the grid is filled or refreshed by code, so the click and dirty-state
        /// handlers ignore those changes instead of treating them as user edits.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// UI settings for this section, shared with the helper to map the current grid row to its
        /// setting and to move values between the profile and the grid.
        /// </summary>
        private Dictionary<string, ClientProfileUISetting> uiSettingsGeneric;
        private string helpTopic;
        /// <summary>
        /// The editing control currently hooked, and its value when editing began; an index of -1
        /// means there was no earlier selection, so no warning comparison is made against an old
        /// item.
        /// </summary>
        private ComboBox _cellComboBox;
        private TextBox _cellTextBox;
        private int _cellComboBoxPreviousIndex = -1;
        private string _cellTextBoxPreviousText;

        private IContainer components;
        private UltraGroupBox grpClientProfileGeneric;
        private DataGridView GridViewGeneric;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn Title;
        private DataGridViewTextBoxColumn colSetting;
        private DataGridViewTextBoxColumn colLocked;

        public UserControlClientProfileGeneric(ClientProfileSectionSpecification section)
        {
            // Set before InitializeComponent and the grid fill so events raised while populating
            // do not call SetDirty.
            _loading = true;

            InitializeComponent();

            uiSettingsGeneric = DefaultClientProfileUISettings.GenericUISettings(section);

            grpClientProfileGeneric.Text = section.LocalizedHeader;

            // Unknown section IDs fall back to the General topic.
            helpTopic = GetTopicName(section.ID);

            ClientProfileDataGridHelper.PopulateDataGrid(GridViewGeneric, uiSettingsGeneric);
            
            _loading = false;
        }

        public override bool AcceptControls(SmartClientProfile clientProfile)
        {
            // The profile is stored even when null; the return value only tells the caller whether
            // there is a profile to show.
            SmartClientProfile = clientProfile;
            return clientProfile != null;
        }

        public override void Activate()
        {
            _loading = true;

            RefreshData();

            _loading = false;
        }

        public override void Deactivate()
        {
            // Only detaches the editing-control handlers; nothing is saved here.
            DeregisterEventHandlers();
        }

        /// <summary>
        /// Handles clicks on setting cells that are dialog-button cells: Execute opens the cell's
        /// dialog, and the result is applied only when the dialog returns OK and the result differs
        /// from the current value.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading) return;
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            if (e.ColumnIndex != ClientProfileDataGridHelper.SettingColumnIndex) return;

            var settingCell = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewButtonSettingCell;

            if (settingCell == null) return;

            DialogResult resultDialog = settingCell.Execute();

            // The ordinal compare treats a change of letter case as a real change.
            if (resultDialog != DialogResult.OK || string.Compare(settingCell.ExecuteResult, settingCell.SettingValue, StringComparison.Ordinal) == 0) return;

            var uiSetting = ClientProfileDataGridHelper.GetUISettingForCurrentRow(GridViewGeneric, uiSettingsGeneric);
            var defaultValue = uiSetting.SettingSpecification.DefaultValue;
            // Warns only when moving away from the default, e.g. default "5": going from "5" to
            // "10" asks, but going from "10" to "20" does not.
            if (uiSetting.WarningTriggerOnNonDefaultValue
                       && settingCell.SettingValue == defaultValue
                       && settingCell.ExecuteResult != defaultValue)
            {
                if (ShowWarningDialog(uiSetting.SettingSpecification.Warning) == DialogResult.No)
                    return;
            }

            // The new value is put in the cell first so ValidateAndSave copies it into the profile
            // at once, and then the tab is marked dirty.
            settingCell.SettingValue = settingCell.ExecuteResult;
            ValidateAndSave();

            SetDirty();
        }

        public override bool ValidateAndSave()
        {
            // Pushes any pending editor value into its cell so the helper reads what is on screen.
            // There is no failing path; the method always returns true.
            GridViewGeneric.CommitEdit(DataGridViewDataErrorContexts.Commit);

            ClientProfileDataGridHelper.PopulateClientProfileSettings(SmartClientProfile, uiSettingsGeneric);
            return true;
        }

        public override void RefreshData()
        {
            // Profile values are copied into the UI settings first; RefreshEdit and Refresh then
            // redraw the grid, including a cell that is open for editing.
            ClientProfileDataGridHelper.PopulateUISettings(SmartClientProfile, uiSettingsGeneric);

            GridViewGeneric.RefreshEdit();
            GridViewGeneric.Refresh();
        }

        private static string GetTopicName(string Id)
        {
            switch (Id)
            {
                case "General": return "ClientProfile_General";
                case "Advanced": return "ClientProfile_Advanced";
                case "Live": return "ClientProfile_Live";
                case "Playback": return "ClientProfile_Playback";
                case "Setup": return "ClientProfile_Setup";
                case "Export": return "ClientProfile_Export";
                case "Timeline": return "ClientProfile_Timeline";
                case "AccessControl": return "ClientProfile_Access Control";
                case "AlarmManager": return "ClientProfile_Alarm Manager";
                case "GisMap": return "ClientProfile_Smartmap";

                default: return "ClientProfile_General";
            }
        }

        public override string HelpTopic
        {
            get
            {
                return helpTopic;
            }
        }

        private void GridViewGeneral_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Only user edits made outside loading mark the tab dirty.
            if (!_loading && GridViewGeneric.IsCurrentCellDirty)
            {
                SetDirty();
            }
        }

        /// <summary>
        /// With EditOnEnter the editor appears as soon as a setting cell becomes current. Earlier
        /// handlers are removed first so at most one subscription exists, because the grid can hand
        /// out the same editing control again.
        /// </summary>
        private void GridViewGeneric_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (GridViewGeneric.CurrentCell.ColumnIndex == ClientProfileDataGridHelper.SettingColumnIndex)
            {
                DeregisterEventHandlers();

                var comboBox = e.Control as ComboBox;
                if (comboBox != null)
                {
                    _cellComboBox = comboBox;
                    _cellComboBoxPreviousIndex = comboBox.SelectedIndex;
                    comboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
                }
                else 
                {
                    var textBox = e.Control as TextBox;
                    if (textBox != null)
                    {
                        _cellTextBox = textBox;
                        _cellTextBoxPreviousText = textBox.Text;
                        textBox.Leave += TextBox_Leave;
                    }
                }
            }
        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combobox = sender as ComboBox;
            var newItem = combobox.SelectedItem as ComboBoxItem;
            // The item at the index recorded when editing began or at the last change, or null
            // when there was none.
            var oldItem = _cellComboBoxPreviousIndex >= 0 ? combobox.Items[_cellComboBoxPreviousIndex] as ComboBoxItem : null;

            var uiSetting = ClientProfileDataGridHelper.GetUISettingForCurrentRow(GridViewGeneric, uiSettingsGeneric);
            var defaultValue = uiSetting.SettingSpecification.DefaultValue;
            if (uiSetting.WarningTriggerOnNonDefaultValue
                       && (string)newItem.Tag != defaultValue
                       && oldItem != null && (string)oldItem.Tag == defaultValue)
            {
                if (ShowWarningDialog(uiSetting.SettingSpecification.Warning) == DialogResult.No)
                    combobox.SelectedIndex = _cellComboBoxPreviousIndex;
            }

            // Recorded after any revert, so the next change is compared with what is actually
            // shown.
            _cellComboBoxPreviousIndex = combobox.SelectedIndex;
        }

        /// <summary>
        /// Runs when focus leaves the text editor and compares its text with the text it had when
        /// editing began; on No, the old text is written back to the cell and RefreshEdit updates
        /// the editor.
        /// </summary>
        private void TextBox_Leave(object sender, EventArgs e)
        {
            var uiSetting = ClientProfileDataGridHelper.GetUISettingForCurrentRow(GridViewGeneric, uiSettingsGeneric);
            var defaultValue = uiSetting.SettingSpecification.DefaultValue;
            if (uiSetting.WarningTriggerOnNonDefaultValue
                       && _cellTextBoxPreviousText == defaultValue
                       && _cellTextBox.Text != defaultValue)
            {
                if (ShowWarningDialog(uiSetting.SettingSpecification.Warning) == DialogResult.No)
                {
                    GridViewGeneric.CurrentCell.Value = _cellTextBoxPreviousText;
                    GridViewGeneric.RefreshEdit();
                }
            }
        }

        private void GridViewGeneric_CurrentCellChanged(object sender, EventArgs e)
        {
            // Moving to another cell unhooks the old editor; the next EditingControlShowing hooks
            // the new one.
            DeregisterEventHandlers();
        }

        private void GridViewGeneric_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            //This is need to catch single-click on checkbox
            if (e.ColumnIndex == ClientProfileDataGridHelper.LockedColumnIndex && e.ColumnIndex == GridViewGeneric.CurrentCell.ColumnIndex)
            {
                // Committing makes the cell value reflect the click, so true here means the
                // setting has just been locked, which is checked against WarningTriggerOnLocked.
                GridViewGeneric.CommitEdit(DataGridViewDataErrorContexts.Commit);
                var uiSetting = ClientProfileDataGridHelper.GetUISettingForCurrentRow(GridViewGeneric, uiSettingsGeneric);
                var previousSettingState = (bool) GridViewGeneric.CurrentCell.Value;
                if ((previousSettingState && uiSetting.WarningTriggerOnLocked)
                    || (!previousSettingState && uiSetting.WarningTriggerOnUnlocked))
                {
                    if (ShowWarningDialog(uiSetting.SettingSpecification.Warning) == DialogResult.No)
                    {
                        // Answering No writes the opposite value back, undoing the click.
                        GridViewGeneric.CurrentCell.Value = !previousSettingState;
                        GridViewGeneric.RefreshEdit();
                    }
                }    
            }
                
        }

        /// <summary>
        /// Fills the placeholders of the localized text with the parameter values in Index order,
        /// using the invariant culture; e.g. "Set to {0}" with a value "Off" at index 0 gives "Set
        /// to Off". The first parameter of type Value, when not blank, is passed with its position
        /// (ordinal search) and length to the emphasizing form of the dialog. The grid is passed as
        /// the dialog's owner.
        /// </summary>
        private DialogResult ShowWarningDialog(ClientProfileWarningSpecification warningSpecification)
        {
            var parameters = warningSpecification.Parameters.OrderBy(x => x.Index);
            var resultText = string.Format(CultureInfo.InvariantCulture, warningSpecification.LocalizedName, parameters.Select(x => x.Value).ToArray());
            var emphasizeParameter = warningSpecification.Parameters.FirstOrDefault(x => x.Type == ClientProfileWarningParameterTypes.Value);
            
            DialogResult dialogResult;
            if (!string.IsNullOrWhiteSpace(emphasizeParameter?.Value))
            {
                var indexOfText = resultText.IndexOf(emphasizeParameter.Value, StringComparison.Ordinal);
                var length = emphasizeParameter.Value.Length;
                dialogResult = Utils.ShowMessageYesNoButtons(
                    OemResources.Instance.Manager.ApplicationName, 
                    resultText,
                    emphasizeParameter.Value,
                    indexOfText,
                    length,
                    MessageBoxIcon.Warning,
                    GridViewGeneric);
            }
            else
            {
                dialogResult = Utils.ShowMessageYesNoButtons(
                    OemResources.Instance.Manager.ApplicationName, 
                    resultText,
                    MessageBoxIcon.Warning,
                    GridViewGeneric);
            }
            return dialogResult;
        }

        /// <summary>
        /// Fields are nulled after unsubscribing, so calling this again does nothing.
        /// </summary>
        private void DeregisterEventHandlers()
        {
            if (_cellComboBox != null)
            {
                _cellComboBox.SelectedIndexChanged -= ComboBox_SelectedIndexChanged;
                _cellComboBox = null;
            }

            if (_cellTextBox != null)
            {
                _cellTextBox.Leave -= TextBox_Leave;
                _cellTextBox = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only on the disposing path, before the base
            // class disposes itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a group box holding the grid, whose columns are Title, colSetting and
        /// colLocked, with EditOnEnter editing and the five grid event handlers above.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(UserControlClientProfileGeneric));
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.grpClientProfileGeneric = new UltraGroupBox();
            this.GridViewGeneric = new DataGridView();
            this.Title = new DataGridViewTextBoxColumn();
            this.colSetting = new DataGridViewTextBoxColumn();
            this.colLocked = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)this.grpClientProfileGeneric).BeginInit();
            this.grpClientProfileGeneric.SuspendLayout();
            ((ISupportInitialize)this.GridViewGeneric).BeginInit();
            this.SuspendLayout();
            // 
            // grpClientProfileGeneric
            // 
            resources.ApplyResources(this.grpClientProfileGeneric, "grpClientProfileGeneric");
            this.grpClientProfileGeneric.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpClientProfileGeneric.Controls.Add(this.GridViewGeneric);
            this.grpClientProfileGeneric.Name = "grpClientProfileGeneric";
            // 
            // GridViewGeneric
            // 
            this.GridViewGeneric.AllowUserToAddRows = false;
            this.GridViewGeneric.AllowUserToDeleteRows = false;
            this.GridViewGeneric.AllowUserToResizeColumns = false;
            this.GridViewGeneric.AllowUserToResizeRows = false;
            this.GridViewGeneric.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GridViewGeneric.Columns.AddRange(new DataGridViewColumn[] {
                this.Title,
                this.colSetting,
                this.colLocked});
            resources.ApplyResources(this.GridViewGeneric, "GridViewGeneric");
            this.GridViewGeneric.EditMode = DataGridViewEditMode.EditOnEnter;
            this.GridViewGeneric.Name = "GridViewGeneric";
            this.GridViewGeneric.RowHeadersVisible = false;
            this.GridViewGeneric.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.GridViewGeneric.CellContentClick += new DataGridViewCellEventHandler(this.GridViewGeneric_CellContentClick);
            this.GridViewGeneric.CurrentCellChanged += new EventHandler(this.GridViewGeneric_CurrentCellChanged);
            this.GridViewGeneric.CurrentCellDirtyStateChanged += new EventHandler(this.GridViewGeneral_CurrentCellDirtyStateChanged);
            this.GridViewGeneric.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.GridViewGeneric_EditingControlShowing);
            // 
            // Title
            // 
            this.Title.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.Title.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.Title, "Title");
            this.Title.Name = "Title";
            this.Title.Resizable = DataGridViewTriState.False;
            this.Title.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colSetting
            // 
            resources.ApplyResources(this.colSetting, "colSetting");
            this.colSetting.Name = "colSetting";
            this.colSetting.Resizable = DataGridViewTriState.True;
            this.colSetting.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colLocked
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.colLocked.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.colLocked, "colLocked");
            this.colLocked.Name = "colLocked";
            this.colLocked.Resizable = DataGridViewTriState.True;
            this.colLocked.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Resizable = DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // UserControlClientProfileGeneric
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpClientProfileGeneric);
            this.DoubleBuffered = true;
            this.Name = "UserControlClientProfileGeneric";
            ((ISupportInitialize)this.grpClientProfileGeneric).EndInit();
            this.grpClientProfileGeneric.ResumeLayout(false);
            ((ISupportInitialize)this.GridViewGeneric).EndInit();
            this.ResumeLayout(false);
        }
    }
}
