namespace VideoOS.Event.PlatformPlugin.Admin
{
    partial class AlarmDefItemUserControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmDefItemUserControl));
            this._triggerGroupBox = new System.Windows.Forms.GroupBox();
            this._triggeringEventGroupComboBox = new System.Windows.Forms.ComboBox();
            this._selectSourcesButton = new System.Windows.Forms.Button();
            this._sourcesTextBox = new System.Windows.Forms.TextBox();
            this._triggeringEventComboBox = new System.Windows.Forms.ComboBox();
            this._sourcesLabel = new System.Windows.Forms.Label();
            this._triggeringEventLabel = new System.Windows.Forms.Label();
            this._activationGroupBox = new System.Windows.Forms.GroupBox();
            this._startStopEventPanel = new System.Windows.Forms.Panel();
            this._startEventTextBox = new System.Windows.Forms.TextBox();
            this._stopEventLabel = new System.Windows.Forms.Label();
            this._selectStopEventButton = new System.Windows.Forms.Button();
            this._startEventLabel = new System.Windows.Forms.Label();
            this._stopEventTextBox = new System.Windows.Forms.TextBox();
            this._selectStartEventButton = new System.Windows.Forms.Button();
            this._timeProfileComboBox = new System.Windows.Forms.ComboBox();
            this._eventBasedRadioButton = new System.Windows.Forms.RadioButton();
            this._timeProfileRadioButton = new System.Windows.Forms.RadioButton();
            this._otherGroupBox = new System.Windows.Forms.GroupBox();
            this._mapLabel = new System.Windows.Forms.Label();
            this._mapComboBox = new System.Windows.Forms.ComboBox();
            this._categoryComboBox = new System.Windows.Forms.ComboBox();
            this._alarmCategoryLabel = new System.Windows.Forms.Label();
            this._selectEventsTriggeredButton = new System.Windows.Forms.Button();
            this._eventsTriggeredTextBox = new System.Windows.Forms.TextBox();
            this._selectRelatedCamerasButton = new System.Windows.Forms.Button();
            this._relatedCamerasTextBox = new System.Windows.Forms.TextBox();
            this._relatedCamerasLabel = new System.Windows.Forms.Label();
            this._ownerComboBox = new System.Windows.Forms.ComboBox();
            this._eventsTriggeredLabel = new System.Windows.Forms.Label();
            this._autoCloseAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this._priorityComboBox = new System.Windows.Forms.ComboBox();
            this._autoCloseAlarmLabel = new System.Windows.Forms.Label();
            this._ownerLabel = new System.Windows.Forms.Label();
            this._alarmPriorityLabel = new System.Windows.Forms.Label();
            this._nameLabel = new System.Windows.Forms.Label();
            this._nameTextBox = new System.Windows.Forms.TextBox();
            this._descriptionLabel = new System.Windows.Forms.Label();
            this._descriptionTextBox = new System.Windows.Forms.TextBox();
            this._enableCheckBox = new System.Windows.Forms.CheckBox();
            this._alarmDefinitionGroupBox = new System.Windows.Forms.GroupBox();
            this._enableLabel = new System.Windows.Forms.Label();
            this._operatorActionGroupBox = new System.Windows.Forms.GroupBox();
            this._managementEventLabel = new System.Windows.Forms.Label();
            this._managementTimeoutEventTextBox = new System.Windows.Forms.TextBox();
            this._selectManagementEventButton = new System.Windows.Forms.Button();
            this._managementTimeLabel = new System.Windows.Forms.Label();
            this._managementComboBox = new System.Windows.Forms.ComboBox();
            this._triggerGroupBox.SuspendLayout();
            this._activationGroupBox.SuspendLayout();
            this._startStopEventPanel.SuspendLayout();
            this._otherGroupBox.SuspendLayout();
            this._alarmDefinitionGroupBox.SuspendLayout();
            this._operatorActionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _triggerGroupBox
            // 
            resources.ApplyResources(this._triggerGroupBox, "_triggerGroupBox");
            this._triggerGroupBox.Controls.Add(this._triggeringEventGroupComboBox);
            this._triggerGroupBox.Controls.Add(this._selectSourcesButton);
            this._triggerGroupBox.Controls.Add(this._sourcesTextBox);
            this._triggerGroupBox.Controls.Add(this._triggeringEventComboBox);
            this._triggerGroupBox.Controls.Add(this._sourcesLabel);
            this._triggerGroupBox.Controls.Add(this._triggeringEventLabel);
            this._triggerGroupBox.Name = "_triggerGroupBox";
            this._triggerGroupBox.TabStop = false;
            // 
            // _triggeringEventGroupComboBox
            // 
            resources.ApplyResources(this._triggeringEventGroupComboBox, "_triggeringEventGroupComboBox");
            this._triggeringEventGroupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._triggeringEventGroupComboBox.DropDownWidth = 133;
            this._triggeringEventGroupComboBox.FormattingEnabled = true;
            this._triggeringEventGroupComboBox.Name = "_triggeringEventGroupComboBox";
            this._triggeringEventGroupComboBox.SelectedIndexChanged += new System.EventHandler(this._triggeringEventGroupComboBox_SelectedIndexChanged);
            this._triggeringEventGroupComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this._triggeringEventGroupComboBox_Format);
            // 
            // _selectSourcesButton
            // 
            resources.ApplyResources(this._selectSourcesButton, "_selectSourcesButton");
            this._selectSourcesButton.Name = "_selectSourcesButton";
            this._selectSourcesButton.UseVisualStyleBackColor = true;
            this._selectSourcesButton.Click += new System.EventHandler(this._selectSourcesButton_Click);
            // 
            // _sourcesTextBox
            // 
            resources.ApplyResources(this._sourcesTextBox, "_sourcesTextBox");
            this._sourcesTextBox.Name = "_sourcesTextBox";
            this._sourcesTextBox.ReadOnly = true;
            this._sourcesTextBox.TabStop = false;
            // 
            // _triggeringEventComboBox
            // 
            resources.ApplyResources(this._triggeringEventComboBox, "_triggeringEventComboBox");
            this._triggeringEventComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._triggeringEventComboBox.FormattingEnabled = true;
            this._triggeringEventComboBox.Name = "_triggeringEventComboBox";
            this._triggeringEventComboBox.SelectedIndexChanged += new System.EventHandler(this._triggeringEventComboBox_SelectedIndexChanged);
            this._triggeringEventComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this._eventMessageComboBox_Format);
            // 
            // _sourcesLabel
            // 
            resources.ApplyResources(this._sourcesLabel, "_sourcesLabel");
            this._sourcesLabel.Name = "_sourcesLabel";
            // 
            // _triggeringEventLabel
            // 
            resources.ApplyResources(this._triggeringEventLabel, "_triggeringEventLabel");
            this._triggeringEventLabel.Name = "_triggeringEventLabel";
            // 
            // _activationGroupBox
            // 
            resources.ApplyResources(this._activationGroupBox, "_activationGroupBox");
            this._activationGroupBox.Controls.Add(this._startStopEventPanel);
            this._activationGroupBox.Controls.Add(this._timeProfileComboBox);
            this._activationGroupBox.Controls.Add(this._eventBasedRadioButton);
            this._activationGroupBox.Controls.Add(this._timeProfileRadioButton);
            this._activationGroupBox.Name = "_activationGroupBox";
            this._activationGroupBox.TabStop = false;
            // 
            // _startStopEventPanel
            // 
            resources.ApplyResources(this._startStopEventPanel, "_startStopEventPanel");
            this._startStopEventPanel.Controls.Add(this._startEventTextBox);
            this._startStopEventPanel.Controls.Add(this._stopEventLabel);
            this._startStopEventPanel.Controls.Add(this._selectStopEventButton);
            this._startStopEventPanel.Controls.Add(this._startEventLabel);
            this._startStopEventPanel.Controls.Add(this._stopEventTextBox);
            this._startStopEventPanel.Controls.Add(this._selectStartEventButton);
            this._startStopEventPanel.Name = "_startStopEventPanel";
            // 
            // _startEventTextBox
            // 
            resources.ApplyResources(this._startEventTextBox, "_startEventTextBox");
            this._startEventTextBox.Name = "_startEventTextBox";
            this._startEventTextBox.ReadOnly = true;
            // 
            // _stopEventLabel
            // 
            resources.ApplyResources(this._stopEventLabel, "_stopEventLabel");
            this._stopEventLabel.Name = "_stopEventLabel";
            // 
            // _selectStopEventButton
            // 
            resources.ApplyResources(this._selectStopEventButton, "_selectStopEventButton");
            this._selectStopEventButton.Name = "_selectStopEventButton";
            this._selectStopEventButton.UseVisualStyleBackColor = true;
            this._selectStopEventButton.Click += new System.EventHandler(this._selectStopEventButton_Click);
            // 
            // _startEventLabel
            // 
            resources.ApplyResources(this._startEventLabel, "_startEventLabel");
            this._startEventLabel.Name = "_startEventLabel";
            // 
            // _stopEventTextBox
            // 
            resources.ApplyResources(this._stopEventTextBox, "_stopEventTextBox");
            this._stopEventTextBox.Name = "_stopEventTextBox";
            this._stopEventTextBox.ReadOnly = true;
            // 
            // _selectStartEventButton
            // 
            resources.ApplyResources(this._selectStartEventButton, "_selectStartEventButton");
            this._selectStartEventButton.Name = "_selectStartEventButton";
            this._selectStartEventButton.UseVisualStyleBackColor = true;
            this._selectStartEventButton.Click += new System.EventHandler(this._selectStartEventButton_Click);
            // 
            // _timeProfileComboBox
            // 
            resources.ApplyResources(this._timeProfileComboBox, "_timeProfileComboBox");
            this._timeProfileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._timeProfileComboBox.FormattingEnabled = true;
            this._timeProfileComboBox.Name = "_timeProfileComboBox";
            this._timeProfileComboBox.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            this._timeProfileComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this._timeProfileComboBox_Format);
            // 
            // _eventBasedRadioButton
            // 
            resources.ApplyResources(this._eventBasedRadioButton, "_eventBasedRadioButton");
            this._eventBasedRadioButton.Name = "_eventBasedRadioButton";
            this._eventBasedRadioButton.UseVisualStyleBackColor = true;
            this._eventBasedRadioButton.CheckedChanged += new System.EventHandler(this._eventBasedRadioButton_CheckedChanged);
            // 
            // _timeProfileRadioButton
            // 
            resources.ApplyResources(this._timeProfileRadioButton, "_timeProfileRadioButton");
            this._timeProfileRadioButton.Checked = true;
            this._timeProfileRadioButton.Name = "_timeProfileRadioButton";
            this._timeProfileRadioButton.TabStop = true;
            this._timeProfileRadioButton.UseVisualStyleBackColor = true;
            this._timeProfileRadioButton.CheckedChanged += new System.EventHandler(this._timeProfileRadioButton_CheckedChanged);
            // 
            // _otherGroupBox
            // 
            resources.ApplyResources(this._otherGroupBox, "_otherGroupBox");
            this._otherGroupBox.Controls.Add(this._mapLabel);
            this._otherGroupBox.Controls.Add(this._mapComboBox);
            this._otherGroupBox.Controls.Add(this._categoryComboBox);
            this._otherGroupBox.Controls.Add(this._alarmCategoryLabel);
            this._otherGroupBox.Controls.Add(this._selectEventsTriggeredButton);
            this._otherGroupBox.Controls.Add(this._eventsTriggeredTextBox);
            this._otherGroupBox.Controls.Add(this._selectRelatedCamerasButton);
            this._otherGroupBox.Controls.Add(this._relatedCamerasTextBox);
            this._otherGroupBox.Controls.Add(this._relatedCamerasLabel);
            this._otherGroupBox.Controls.Add(this._ownerComboBox);
            this._otherGroupBox.Controls.Add(this._eventsTriggeredLabel);
            this._otherGroupBox.Controls.Add(this._autoCloseAlarmCheckBox);
            this._otherGroupBox.Controls.Add(this._priorityComboBox);
            this._otherGroupBox.Controls.Add(this._autoCloseAlarmLabel);
            this._otherGroupBox.Controls.Add(this._ownerLabel);
            this._otherGroupBox.Controls.Add(this._alarmPriorityLabel);
            this._otherGroupBox.Name = "_otherGroupBox";
            this._otherGroupBox.TabStop = false;
            // 
            // _mapLabel
            // 
            resources.ApplyResources(this._mapLabel, "_mapLabel");
            this._mapLabel.Name = "_mapLabel";
            // 
            // _mapComboBox
            // 
            resources.ApplyResources(this._mapComboBox, "_mapComboBox");
            this._mapComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._mapComboBox.FormattingEnabled = true;
            this._mapComboBox.Name = "_mapComboBox";
            this._mapComboBox.SelectedIndexChanged += new System.EventHandler(this._mapComboBox_SelectedIndexChanged);
            // 
            // _categoryComboBox
            // 
            resources.ApplyResources(this._categoryComboBox, "_categoryComboBox");
            this._categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._categoryComboBox.FormattingEnabled = true;
            this._categoryComboBox.Name = "_categoryComboBox";
            this._categoryComboBox.Sorted = true;
            this._categoryComboBox.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _alarmCategoryLabel
            // 
            resources.ApplyResources(this._alarmCategoryLabel, "_alarmCategoryLabel");
            this._alarmCategoryLabel.Name = "_alarmCategoryLabel";
            // 
            // _selectEventsTriggeredButton
            // 
            resources.ApplyResources(this._selectEventsTriggeredButton, "_selectEventsTriggeredButton");
            this._selectEventsTriggeredButton.Name = "_selectEventsTriggeredButton";
            this._selectEventsTriggeredButton.UseVisualStyleBackColor = true;
            this._selectEventsTriggeredButton.Click += new System.EventHandler(this._selectEventsTriggeredButton_Click);
            // 
            // _eventsTriggeredTextBox
            // 
            resources.ApplyResources(this._eventsTriggeredTextBox, "_eventsTriggeredTextBox");
            this._eventsTriggeredTextBox.Name = "_eventsTriggeredTextBox";
            this._eventsTriggeredTextBox.ReadOnly = true;
            this._eventsTriggeredTextBox.TabStop = false;
            // 
            // _selectRelatedCamerasButton
            // 
            resources.ApplyResources(this._selectRelatedCamerasButton, "_selectRelatedCamerasButton");
            this._selectRelatedCamerasButton.Name = "_selectRelatedCamerasButton";
            this._selectRelatedCamerasButton.UseVisualStyleBackColor = true;
            this._selectRelatedCamerasButton.Click += new System.EventHandler(this._selectRelatedCamerasButton_Click);
            // 
            // _relatedCamerasTextBox
            // 
            resources.ApplyResources(this._relatedCamerasTextBox, "_relatedCamerasTextBox");
            this._relatedCamerasTextBox.Name = "_relatedCamerasTextBox";
            this._relatedCamerasTextBox.ReadOnly = true;
            this._relatedCamerasTextBox.TabStop = false;
            // 
            // _relatedCamerasLabel
            // 
            resources.ApplyResources(this._relatedCamerasLabel, "_relatedCamerasLabel");
            this._relatedCamerasLabel.Name = "_relatedCamerasLabel";
            // 
            // _ownerComboBox
            // 
            resources.ApplyResources(this._ownerComboBox, "_ownerComboBox");
            this._ownerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ownerComboBox.FormattingEnabled = true;
            this._ownerComboBox.Name = "_ownerComboBox";
            this._ownerComboBox.Sorted = true;
            this._ownerComboBox.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            this._ownerComboBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this._ownerComboBox_Format);
            // 
            // _eventsTriggeredLabel
            // 
            resources.ApplyResources(this._eventsTriggeredLabel, "_eventsTriggeredLabel");
            this._eventsTriggeredLabel.Name = "_eventsTriggeredLabel";
            // 
            // _autoCloseAlarmCheckBox
            // 
            resources.ApplyResources(this._autoCloseAlarmCheckBox, "_autoCloseAlarmCheckBox");
            this._autoCloseAlarmCheckBox.Name = "_autoCloseAlarmCheckBox";
            this._autoCloseAlarmCheckBox.UseVisualStyleBackColor = true;
            this._autoCloseAlarmCheckBox.CheckedChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _priorityComboBox
            // 
            resources.ApplyResources(this._priorityComboBox, "_priorityComboBox");
            this._priorityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._priorityComboBox.FormattingEnabled = true;
            this._priorityComboBox.Name = "_priorityComboBox";
            this._priorityComboBox.Sorted = true;
            this._priorityComboBox.SelectedIndexChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _autoCloseAlarmLabel
            // 
            resources.ApplyResources(this._autoCloseAlarmLabel, "_autoCloseAlarmLabel");
            this._autoCloseAlarmLabel.Name = "_autoCloseAlarmLabel";
            // 
            // _ownerLabel
            // 
            resources.ApplyResources(this._ownerLabel, "_ownerLabel");
            this._ownerLabel.Name = "_ownerLabel";
            // 
            // _alarmPriorityLabel
            // 
            resources.ApplyResources(this._alarmPriorityLabel, "_alarmPriorityLabel");
            this._alarmPriorityLabel.Name = "_alarmPriorityLabel";
            // 
            // _nameLabel
            // 
            resources.ApplyResources(this._nameLabel, "_nameLabel");
            this._nameLabel.Name = "_nameLabel";
            // 
            // _nameTextBox
            // 
            resources.ApplyResources(this._nameTextBox, "_nameTextBox");
            this._nameTextBox.Name = "_nameTextBox";
            this._nameTextBox.TextChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            this._nameTextBox.Leave += new System.EventHandler(this.TrimTextBoxText);
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            this._descriptionLabel.Name = "_descriptionLabel";
            // 
            // _descriptionTextBox
            // 
            resources.ApplyResources(this._descriptionTextBox, "_descriptionTextBox");
            this._descriptionTextBox.MinimumSize = new System.Drawing.Size(269, 51);
            this._descriptionTextBox.Name = "_descriptionTextBox";
            this._descriptionTextBox.TextChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _enableCheckBox
            // 
            resources.ApplyResources(this._enableCheckBox, "_enableCheckBox");
            this._enableCheckBox.Name = "_enableCheckBox";
            this._enableCheckBox.UseVisualStyleBackColor = true;
            this._enableCheckBox.CheckedChanged += new System.EventHandler(this.OnConfigurationChangedByUser);
            // 
            // _alarmDefinitionGroupBox
            // 
            resources.ApplyResources(this._alarmDefinitionGroupBox, "_alarmDefinitionGroupBox");
            this._alarmDefinitionGroupBox.Controls.Add(this._enableLabel);
            this._alarmDefinitionGroupBox.Controls.Add(this._enableCheckBox);
            this._alarmDefinitionGroupBox.Controls.Add(this._descriptionTextBox);
            this._alarmDefinitionGroupBox.Controls.Add(this._descriptionLabel);
            this._alarmDefinitionGroupBox.Controls.Add(this._nameTextBox);
            this._alarmDefinitionGroupBox.Controls.Add(this._nameLabel);
            this._alarmDefinitionGroupBox.MinimumSize = new System.Drawing.Size(539, 136);
            this._alarmDefinitionGroupBox.Name = "_alarmDefinitionGroupBox";
            this._alarmDefinitionGroupBox.TabStop = false;
            // 
            // _enableLabel
            // 
            resources.ApplyResources(this._enableLabel, "_enableLabel");
            this._enableLabel.Name = "_enableLabel";
            // 
            // _operatorActionGroupBox
            // 
            resources.ApplyResources(this._operatorActionGroupBox, "_operatorActionGroupBox");
            this._operatorActionGroupBox.Controls.Add(this._managementEventLabel);
            this._operatorActionGroupBox.Controls.Add(this._managementTimeoutEventTextBox);
            this._operatorActionGroupBox.Controls.Add(this._selectManagementEventButton);
            this._operatorActionGroupBox.Controls.Add(this._managementTimeLabel);
            this._operatorActionGroupBox.Controls.Add(this._managementComboBox);
            this._operatorActionGroupBox.Name = "_operatorActionGroupBox";
            this._operatorActionGroupBox.TabStop = false;
            // 
            // _managementEventLabel
            // 
            resources.ApplyResources(this._managementEventLabel, "_managementEventLabel");
            this._managementEventLabel.Name = "_managementEventLabel";
            // 
            // _managementTimeoutEventTextBox
            // 
            resources.ApplyResources(this._managementTimeoutEventTextBox, "_managementTimeoutEventTextBox");
            this._managementTimeoutEventTextBox.Name = "_managementTimeoutEventTextBox";
            this._managementTimeoutEventTextBox.ReadOnly = true;
            // 
            // _selectManagementEventButton
            // 
            resources.ApplyResources(this._selectManagementEventButton, "_selectManagementEventButton");
            this._selectManagementEventButton.Name = "_selectManagementEventButton";
            this._selectManagementEventButton.UseVisualStyleBackColor = true;
            this._selectManagementEventButton.Click += new System.EventHandler(this._selectManagentEventButton_Click);
            // 
            // _managementTimeLabel
            // 
            resources.ApplyResources(this._managementTimeLabel, "_managementTimeLabel");
            this._managementTimeLabel.Name = "_managementTimeLabel";
            // 
            // _managementComboBox
            // 
            resources.ApplyResources(this._managementComboBox, "_managementComboBox");
            this._managementComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._managementComboBox.FormattingEnabled = true;
            this._managementComboBox.Items.AddRange(new object[] {
            resources.GetString("_managementComboBox.Items"),
            resources.GetString("_managementComboBox.Items1"),
            resources.GetString("_managementComboBox.Items2"),
            resources.GetString("_managementComboBox.Items3"),
            resources.GetString("_managementComboBox.Items4"),
            resources.GetString("_managementComboBox.Items5"),
            resources.GetString("_managementComboBox.Items6"),
            resources.GetString("_managementComboBox.Items7"),
            resources.GetString("_managementComboBox.Items8"),
            resources.GetString("_managementComboBox.Items9")});
            this._managementComboBox.Name = "_managementComboBox";
            this._managementComboBox.SelectedIndexChanged += new System.EventHandler(this._managementComboBox_SelectedIndexChanged);
            // 
            // AlarmDefItemUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._operatorActionGroupBox);
            this.Controls.Add(this._otherGroupBox);
            this.Controls.Add(this._activationGroupBox);
            this.Controls.Add(this._triggerGroupBox);
            this.Controls.Add(this._alarmDefinitionGroupBox);
            this.Name = "AlarmDefItemUserControl";
            this._triggerGroupBox.ResumeLayout(false);
            this._triggerGroupBox.PerformLayout();
            this._activationGroupBox.ResumeLayout(false);
            this._activationGroupBox.PerformLayout();
            this._startStopEventPanel.ResumeLayout(false);
            this._startStopEventPanel.PerformLayout();
            this._otherGroupBox.ResumeLayout(false);
            this._otherGroupBox.PerformLayout();
            this._alarmDefinitionGroupBox.ResumeLayout(false);
            this._alarmDefinitionGroupBox.PerformLayout();
            this._operatorActionGroupBox.ResumeLayout(false);
            this._operatorActionGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox _triggerGroupBox;
        private System.Windows.Forms.GroupBox _activationGroupBox;
        private System.Windows.Forms.GroupBox _otherGroupBox;
        private System.Windows.Forms.Label _triggeringEventLabel;
        private System.Windows.Forms.ComboBox _triggeringEventComboBox;
        private System.Windows.Forms.Label _sourcesLabel;
        private System.Windows.Forms.RadioButton _eventBasedRadioButton;
        private System.Windows.Forms.RadioButton _timeProfileRadioButton;
        private System.Windows.Forms.ComboBox _timeProfileComboBox;
        private System.Windows.Forms.Label _startEventLabel;
        private System.Windows.Forms.Label _stopEventLabel;
        private System.Windows.Forms.Label _alarmPriorityLabel;
        private System.Windows.Forms.Label _ownerLabel;
        private System.Windows.Forms.ComboBox _priorityComboBox;
        private System.Windows.Forms.ComboBox _ownerComboBox;
        private System.Windows.Forms.Label _eventsTriggeredLabel;
        private System.Windows.Forms.Label _autoCloseAlarmLabel;
        private System.Windows.Forms.CheckBox _autoCloseAlarmCheckBox;
        private System.Windows.Forms.Button _selectSourcesButton;
        private System.Windows.Forms.TextBox _sourcesTextBox;
        private System.Windows.Forms.Label _nameLabel;
        private System.Windows.Forms.TextBox _nameTextBox;
        private System.Windows.Forms.Label _descriptionLabel;
        private System.Windows.Forms.TextBox _descriptionTextBox;
        private System.Windows.Forms.CheckBox _enableCheckBox;
        private System.Windows.Forms.GroupBox _alarmDefinitionGroupBox;
        private System.Windows.Forms.Label _enableLabel;
        private System.Windows.Forms.TextBox _startEventTextBox;
        private System.Windows.Forms.Button _selectStopEventButton;
        private System.Windows.Forms.Button _selectStartEventButton;
        private System.Windows.Forms.TextBox _stopEventTextBox;
        private System.Windows.Forms.Button _selectEventsTriggeredButton;
        private System.Windows.Forms.TextBox _eventsTriggeredTextBox;
        private System.Windows.Forms.Button _selectRelatedCamerasButton;
        private System.Windows.Forms.TextBox _relatedCamerasTextBox;
        private System.Windows.Forms.Label _relatedCamerasLabel;
        private System.Windows.Forms.Panel _startStopEventPanel;
        private System.Windows.Forms.ComboBox _triggeringEventGroupComboBox;
        private System.Windows.Forms.GroupBox _operatorActionGroupBox;
        private System.Windows.Forms.Label _managementEventLabel;
        private System.Windows.Forms.TextBox _managementTimeoutEventTextBox;
        private System.Windows.Forms.Button _selectManagementEventButton;
        private System.Windows.Forms.Label _managementTimeLabel;
        private System.Windows.Forms.ComboBox _managementComboBox;
        private System.Windows.Forms.ComboBox _categoryComboBox;
        private System.Windows.Forms.Label _alarmCategoryLabel;
        private System.Windows.Forms.ComboBox _mapComboBox;
        private System.Windows.Forms.Label _mapLabel;
    }
}
