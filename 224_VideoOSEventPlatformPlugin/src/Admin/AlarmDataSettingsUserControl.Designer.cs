namespace VideoOS.Event.PlatformPlugin.Admin
{
    partial class AlarmDataSettingsUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmDataSettingsUserControl));
            this._prioritiesLabel = new System.Windows.Forms.Label();
            this._priorityDataGridView = new System.Windows.Forms.DataGridView();
            this._priorityNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._priorityNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._priorityIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._prioritySoundColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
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
            this._prioritySoundColumn});
            resources.ApplyResources(this._priorityDataGridView, "_priorityDataGridView");
            this._priorityDataGridView.MultiSelect = false;
            this._priorityDataGridView.Name = "_priorityDataGridView";
            this._priorityDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._priorityDataGridView_CellClick);
            this._priorityDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this._priorityDataGridView_CellEndEdit);
            this._priorityDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this._priorityDataGridView_CellValueChanged);
            this._priorityDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this._priorityDataGridView_DataError);
            this._priorityDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this._priorityDataGridView_RowsAdded);
            this._priorityDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this._priorityDataGridView_RowsRemoved);
            // 
            // _priorityNumberColumn
            // 
            this._priorityNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._priorityNumberColumn.DataPropertyName = "Number"; // This Must match the name of the properity in the item object - If not databind will fail
            resources.ApplyResources(this._priorityNumberColumn, "_priorityNumberColumn");
            this._priorityNumberColumn.Name = "_priorityNumberColumn";
            // 
            // _priorityNameColumn
            // 
            this._priorityNameColumn.DataPropertyName = "Name"; // This Must match the name of the properity in the item object - If not databind will fail
            resources.ApplyResources(this._priorityNameColumn, "_priorityNameColumn");
            this._priorityNameColumn.Name = "_priorityNameColumn";
            // 
            // _priorityIdColumn
            // 
            this._priorityIdColumn.DataPropertyName = "Id"; // This Must match the name of the properity in the item object - If not databind will fail
            resources.ApplyResources(this._priorityIdColumn, "_priorityIdColumn");
            this._priorityIdColumn.Name = "_priorityIdColumn";
            // 
            // _prioritySoundColumn
            // 
            this._prioritySoundColumn.DataPropertyName = "Sounds"; // This Must match the name of the properity in the item object - If not databind will fail
            resources.ApplyResources(this._prioritySoundColumn, "_prioritySoundColumn");
            this._prioritySoundColumn.Name = "_prioritySoundColumn";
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
            this._stateDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this._stateDataGridView_CellEndEdit);
            this._stateDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this._stateDataGridView_CellValueChanged);
            this._stateDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this._stateDataGridView_DataError);
            this._stateDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this._stateDataGridView_RowsAdded);
            this._stateDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this._stateDataGridView_RowsRemoved);
            this._stateDataGridView.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this._stateDataGridView_UserDeletingRow);
            // 
            // _statesNumberColumn
            // 
            this._statesNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._statesNumberColumn.DataPropertyName = "Number"; // This Must match the name of the properity in the item object - If not databind will fail
            this._statesNumberColumn.FillWeight = 73.09644F;
            resources.ApplyResources(this._statesNumberColumn, "_statesNumberColumn");
            this._statesNumberColumn.Name = "_statesNumberColumn";
            // 
            // _statesNameColumn
            // 
            this._statesNameColumn.DataPropertyName = "Name"; // This Must match the name of the properity in the item object - If not databind will fail
            this._statesNameColumn.FillWeight = 126.9036F;
            resources.ApplyResources(this._statesNameColumn, "_statesNameColumn");
            this._statesNameColumn.Name = "_statesNameColumn";
            // 
            // _stateIdColumn
            // 
            this._stateIdColumn.DataPropertyName = "Id"; // This Must match the name of the properity in the item object - If not databind will fail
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
            this._categoryDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this._categoryDataGridView_CellEndEdit);
            this._categoryDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this._categoryDataGridView_CellValueChanged);
            this._categoryDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this._categoryDataGridView_DataError);
            this._categoryDataGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this._categoryDataGridView_RowsAdded);
            this._categoryDataGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this._categoryDataGridView_RowsRemoved);
            // 
            // _categoriesNumberColumn
            // 
            this._categoriesNumberColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._categoriesNumberColumn.DataPropertyName = "Number"; // This Must match the name of the properity in the item object - If not databind will fail
            this._categoriesNumberColumn.FillWeight = 80.20305F;
            resources.ApplyResources(this._categoriesNumberColumn, "_categoriesNumberColumn");
            this._categoriesNumberColumn.Name = "_categoriesNumberColumn";
            // 
            // _categoriesNameColumn
            // 
            this._categoriesNameColumn.DataPropertyName = "Name"; // This Must match the name of the properity in the item object - If not databind will fail
            this._categoriesNameColumn.FillWeight = 119.797F;
            resources.ApplyResources(this._categoriesNameColumn, "_categoriesNameColumn");
            this._categoriesNameColumn.Name = "_categoriesNameColumn";
            // 
            // _categoryColumn
            // 
            this._categoryColumn.DataPropertyName = "Id"; // This Must match the name of the properity in the item object - If not databind will fail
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
        private System.Windows.Forms.DataGridViewTextBoxColumn _statesNumberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _statesNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _stateIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _categoriesNumberColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _categoriesNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _categoryColumn;
    }
}
