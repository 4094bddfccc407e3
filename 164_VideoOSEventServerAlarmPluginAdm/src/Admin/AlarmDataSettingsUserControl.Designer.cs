namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    partial class AlarmDataSettingsUserControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmDataSettingsUserControl));
            this._prioritiesLabel = new System.Windows.Forms.Label();
            this._prioritiesInfoIcon = new System.Windows.Forms.PictureBox();
            this._prioritiesInfoLabel = new System.Windows.Forms.Label();
            this._priorityDataGridView = new System.Windows.Forms.DataGridView();
            this._priorityNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._priorityNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._priorityIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._prioritySoundColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._priorityRepeatSoundColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._priorityAllowDesktopNotificationsColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._statesLabel = new System.Windows.Forms.Label();
            this._categoriesLabel = new System.Windows.Forms.Label();
            this._stateDataGridView = new System.Windows.Forms.DataGridView();
            this._statesNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._statesNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._stateIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._categoryDataGridView = new System.Windows.Forms.DataGridView();
            this._categoriesNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._categoriesNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._categoryColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._alarmDataSettingsTabPage = new System.Windows.Forms.TabPage();
            this._alarmListSettingsTabPage = new System.Windows.Forms.TabPage();
            this._alarmListSettingsUserControl = new AlarmListSettingsUserControl();
            this._alarmReasontabPage = new System.Windows.Forms.TabPage();
            this._alarmReasonCodeUserControl = new AlarmReasonCodeUserControl();
            ((System.ComponentModel.ISupportInitialize)(this._priorityDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._stateDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._categoryDataGridView)).BeginInit();
            this._tabControl.SuspendLayout();
            this._alarmDataSettingsTabPage.SuspendLayout();
            this._alarmListSettingsTabPage.SuspendLayout();
            this._alarmReasontabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // _prioritiesLabel
            // 
            resources.ApplyResources(this._prioritiesLabel, "_prioritiesLabel");
            this._prioritiesLabel.Name = "_prioritiesLabel";
            // 
            // _prioritiesInfoIcon
            // 
            resources.ApplyResources(this._prioritiesInfoIcon, "_prioritiesInfoIcon");
            this._prioritiesInfoIcon.Name = "_prioritiesInfoIcon";
            this._prioritiesInfoIcon.Image = global::VideoOS.EventServer.AlarmPlugin.Admin.Resources.Icons.InfoIcon_16x16.ToBitmap();
            // 
            // _prioritiesInfoLabel
            // 
            resources.ApplyResources(this._prioritiesInfoLabel, "_prioritiesInfoLabel");
            this._prioritiesInfoLabel.Name = "_prioritiesInfoLabel";
            // 
            // _priorityDataGridView
            // 
            this._priorityDataGridView.AllowUserToResizeRows = false;
            this._priorityDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._priorityDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this._priorityDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._priorityDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._priorityDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._priorityNumberColumn,
            this._priorityNameColumn,
            this._priorityIdColumn,
            this._prioritySoundColumn,
            this._priorityRepeatSoundColumn,
            this._priorityAllowDesktopNotificationsColumn});
            resources.ApplyResources(this._priorityDataGridView, "_priorityDataGridView");
            this._priorityDataGridView.MultiSelect = false;
            this._priorityDataGridView.Name = "_priorityDataGridView";
            this._priorityDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.PriorityGridCellClickEventHandler);
            this._priorityDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.PriorityGridCellEndEditEventHandler);
            this._priorityDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.PriorityGridCellValueChangedEventHandler);
            this._priorityDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.PriorityGridDataErrorEventHandler);
            this._priorityDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.PriorityGridRowsAddedEventHandler);
            this._priorityDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.PriorityGridRowsRemovedEventHandler);
            this._priorityDataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.PriorityGridCurrentCellDirtyStateChangedEventHandler);
            // 
            // _priorityNumberColumn
            // 
            this._priorityNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._priorityNumberColumn.DataPropertyName = "Number";
            resources.ApplyResources(this._priorityNumberColumn, "_priorityNumberColumn");
            this._priorityNumberColumn.Name = "_priorityNumberColumn";
            // 
            // _priorityNameColumn
            // 
            this._priorityNameColumn.DataPropertyName = "Name";
            resources.ApplyResources(this._priorityNameColumn, "_priorityNameColumn");
            this._priorityNameColumn.Name = "_priorityNameColumn";
            // 
            // _priorityIdColumn
            // 
            this._priorityIdColumn.DataPropertyName = "Id";
            resources.ApplyResources(this._priorityIdColumn, "_priorityIdColumn");
            this._priorityIdColumn.Name = "_priorityIdColumn";
            // 
            // _prioritySoundColumn
            // 
            this._prioritySoundColumn.DataPropertyName = "Sounds";
            resources.ApplyResources(this._prioritySoundColumn, "_prioritySoundColumn");
            this._prioritySoundColumn.Name = "_prioritySoundColumn";
            // 
            // _priorityRepeatSoundColumn
            // 
            this._priorityRepeatSoundColumn.DataPropertyName = "IsRepeatedSound";
            resources.ApplyResources(this._priorityRepeatSoundColumn, "_priorityRepeatedSoundColumn");
            this._priorityRepeatSoundColumn.Name = "_priorityRepeatedSoundColumn";
            // 
            // _priorityAllowDesktopNotificationsColumn
            // 
            this._priorityAllowDesktopNotificationsColumn.DataPropertyName = "AllowDesktopNotifications";
            resources.ApplyResources(this._priorityAllowDesktopNotificationsColumn, "_priorityAllowDesktopNotificationsColumn");
            this._priorityAllowDesktopNotificationsColumn.Name = "_priorityAllowDesktopNotificationsColumn";
            // 
            // _statesLabel
            // 
            resources.ApplyResources(this._statesLabel, "_statesLabel");
            this._statesLabel.Name = "_statesLabel";
            // 
            // _categoriesLabel
            // 
            resources.ApplyResources(this._categoriesLabel, "_categoriesLabel");
            this._categoriesLabel.Name = "_categoriesLabel";
            // 
            // _stateDataGridView
            // 
            this._stateDataGridView.AllowUserToResizeRows = false;
            this._stateDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._stateDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this._stateDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._stateDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._stateDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._statesNumberColumn,
            this._statesNameColumn,
            this._stateIdColumn});
            resources.ApplyResources(this._stateDataGridView, "_stateDataGridView");
            this._stateDataGridView.MultiSelect = false;
            this._stateDataGridView.Name = "_stateDataGridView";
            this._stateDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.StateGridCellEndEditEventHandler);
            this._stateDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.StateGridCellValueChangedEventHandler);
            this._stateDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.StateGridDataErrorEventHandler);
            this._stateDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.StateGridRowsAddedEventHandler);
            this._stateDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.StateGridRowsRemovedEventHandler);
            this._stateDataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.StateGridUserDeletingRowEventHandler);
            // 
            // _statesNumberColumn
            // 
            this._statesNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._statesNumberColumn.DataPropertyName = "Number";
            this._statesNumberColumn.FillWeight = 73.09644F;
            resources.ApplyResources(this._statesNumberColumn, "_statesNumberColumn");
            this._statesNumberColumn.Name = "_statesNumberColumn";
            // 
            // _statesNameColumn
            // 
            this._statesNameColumn.DataPropertyName = "Name";
            this._statesNameColumn.FillWeight = 126.9036F;
            resources.ApplyResources(this._statesNameColumn, "_statesNameColumn");
            this._statesNameColumn.Name = "_statesNameColumn";
            // 
            // _stateIdColumn
            // 
            this._stateIdColumn.DataPropertyName = "Id";
            resources.ApplyResources(this._stateIdColumn, "_stateIdColumn");
            this._stateIdColumn.Name = "_stateIdColumn";
            // 
            // _categoryDataGridView
            // 
            this._categoryDataGridView.AllowUserToResizeRows = false;
            this._categoryDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._categoryDataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this._categoryDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._categoryDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._categoryDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._categoriesNumberColumn,
            this._categoriesNameColumn,
            this._categoryColumn});
            resources.ApplyResources(this._categoryDataGridView, "_categoryDataGridView");
            this._categoryDataGridView.MultiSelect = false;
            this._categoryDataGridView.Name = "_categoryDataGridView";
            this._categoryDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.CategoryGridCellEndEditEventHandler);
            this._categoryDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.CategoryGridCellValueChangedEventHandler);
            this._categoryDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.CategoryGridDataErrorEventHandler);
            this._categoryDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.CategoryGridRowsAddedEventHandler);
            this._categoryDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.CategoryGridRowsRemovedEventHandler);
            // 
            // _categoriesNumberColumn
            // 
            this._categoriesNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._categoriesNumberColumn.DataPropertyName = "Number";
            this._categoriesNumberColumn.FillWeight = 80.20305F;
            resources.ApplyResources(this._categoriesNumberColumn, "_categoriesNumberColumn");
            this._categoriesNumberColumn.Name = "_categoriesNumberColumn";
            // 
            // _categoriesNameColumn
            // 
            this._categoriesNameColumn.DataPropertyName = "Name";
            this._categoriesNameColumn.FillWeight = 119.797F;
            resources.ApplyResources(this._categoriesNameColumn, "_categoriesNameColumn");
            this._categoriesNameColumn.Name = "_categoriesNameColumn";
            // 
            // _categoryColumn
            // 
            this._categoryColumn.DataPropertyName = "Id";
            resources.ApplyResources(this._categoryColumn, "_categoryColumn");
            this._categoryColumn.Name = "_categoryColumn";
            // 
            // _tabControl
            // 
            resources.ApplyResources(this._tabControl, "_tabControl");
            this._tabControl.Controls.Add(this._alarmDataSettingsTabPage);
            this._tabControl.Controls.Add(this._alarmListSettingsTabPage);
            this._tabControl.Controls.Add(this._alarmReasontabPage);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            // 
            // _alarmDataSettingsTabPage
            // 
            resources.ApplyResources(this._alarmDataSettingsTabPage, "_alarmDataSettingsTabPage");
            this._alarmDataSettingsTabPage.Controls.Add(this._priorityDataGridView);
            this._alarmDataSettingsTabPage.Controls.Add(this._categoryDataGridView);
            this._alarmDataSettingsTabPage.Controls.Add(this._prioritiesLabel);
            this._alarmDataSettingsTabPage.Controls.Add(this._prioritiesInfoIcon);
            this._alarmDataSettingsTabPage.Controls.Add(this._prioritiesInfoLabel);
            this._alarmDataSettingsTabPage.Controls.Add(this._stateDataGridView);
            this._alarmDataSettingsTabPage.Controls.Add(this._statesLabel);
            this._alarmDataSettingsTabPage.Controls.Add(this._categoriesLabel);
            this._alarmDataSettingsTabPage.Name = "_alarmDataSettingsTabPage";
            this._alarmDataSettingsTabPage.UseVisualStyleBackColor = true;
            // 
            // _alarmListSettingsTabPage
            // 
            resources.ApplyResources(this._alarmListSettingsTabPage, "_alarmListSettingsTabPage");
            this._alarmListSettingsTabPage.Controls.Add(this._alarmListSettingsUserControl);
            this._alarmListSettingsTabPage.Name = "_alarmListSettingsTabPage";
            this._alarmListSettingsTabPage.UseVisualStyleBackColor = true;
            // 
            // _alarmListSettingsUserControl
            // 
            this._alarmListSettingsUserControl.AlarmDataSettingsUserControl = null;
            resources.ApplyResources(this._alarmListSettingsUserControl, "_alarmListSettingsUserControl");
            this._alarmListSettingsUserControl.Name = "_alarmListSettingsUserControl";
            // 
            // _alarmReasontabPage
            // 
            resources.ApplyResources(this._alarmReasontabPage, "_alarmReasontabPage");
            this._alarmReasontabPage.Controls.Add(this._alarmReasonCodeUserControl);
            this._alarmReasontabPage.Name = "_alarmReasontabPage";
            this._alarmReasontabPage.UseVisualStyleBackColor = true;
            // 
            // _alarmReasonCodeUserControl
            // 
            this._alarmReasonCodeUserControl.AlarmDataSettingsUserControl = null;
            resources.ApplyResources(this._alarmReasonCodeUserControl, "_alarmReasonCodeUserControl");
            this._alarmReasonCodeUserControl.BackColor = System.Drawing.Color.Transparent;
            this._alarmReasonCodeUserControl.Name = "_alarmReasonCodeUserControl";
            // 
            // AlarmDataSettingsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._tabControl);
            this.Name = "AlarmDataSettingsUserControl";
            ((System.ComponentModel.ISupportInitialize)(this._priorityDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._stateDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._categoryDataGridView)).EndInit();
            this._tabControl.ResumeLayout(false);
            this._alarmDataSettingsTabPage.ResumeLayout(false);
            this._alarmDataSettingsTabPage.PerformLayout();
            this._alarmListSettingsTabPage.ResumeLayout(false);
            this._alarmReasontabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label _prioritiesLabel;
        private System.Windows.Forms.PictureBox _prioritiesInfoIcon;
        private System.Windows.Forms.Label _prioritiesInfoLabel;
        private System.Windows.Forms.DataGridView _priorityDataGridView;
        private System.Windows.Forms.Label _statesLabel;
        private System.Windows.Forms.Label _categoriesLabel;
        private System.Windows.Forms.DataGridView _stateDataGridView;
        private System.Windows.Forms.DataGridView _categoryDataGridView;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _alarmDataSettingsTabPage;
        private System.Windows.Forms.TabPage _alarmListSettingsTabPage;
        private AlarmListSettingsUserControl _alarmListSettingsUserControl;
        private System.Windows.Forms.TabPage _alarmReasontabPage;
        private AlarmReasonCodeUserControl _alarmReasonCodeUserControl;
        private System.Windows.Forms.DataGridViewTextBoxColumn _priorityNumberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _priorityNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _priorityIdColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _prioritySoundColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _priorityRepeatSoundColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _priorityAllowDesktopNotificationsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _statesNumberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _statesNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _stateIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _categoriesNumberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _categoriesNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _categoryColumn;
    }
}
