using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using System.Windows.Forms;
using System;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// General Settings in the management client.
    /// </summary>
    partial class GeneralSettingsOptionsDialogUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettingsOptionsDialogUserControl));
            this._alarmSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._keepOtherDaysLabel = new System.Windows.Forms.Label();
            this._keepClosedDaysLabel = new System.Windows.Forms.Label();
            this.textBoxAlarmClosed = new System.Windows.Forms.TextBox();
            this.textBoxAlarmDays = new System.Windows.Forms.TextBox();
            this._keepOtherLabel = new System.Windows.Forms.Label();
            this._keepClosedLabel = new System.Windows.Forms.Label();
            this._keepEventsDaysLabel = new System.Windows.Forms.Label();
            this._keepLogsDaysLabel = new System.Windows.Forms.Label();
            this.checkBoxTrace = new System.Windows.Forms.CheckBox();
            this._logServerCommunicationLabel = new System.Windows.Forms.Label();
            this.textBoxEventDays = new System.Windows.Forms.TextBox();
            this.textBoxLogDays = new System.Windows.Forms.TextBox();
            this._keepLogsLabel = new System.Windows.Forms.Label();
            this._keepEventsLabel = new System.Windows.Forms.Label();
            this._eventSettingGroupBox = new System.Windows.Forms.GroupBox();
            this._logSettingsGroupBox = new System.Windows.Forms.GroupBox();

            this._alarmSettingsGroupBox.SuspendLayout();
            this._eventSettingGroupBox.SuspendLayout();
            this._logSettingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _alarmSettingsGroupBox
            // 
            resources.ApplyResources(this._alarmSettingsGroupBox, "_alarmSettingsGroupBox");
            this._alarmSettingsGroupBox.Controls.Add(this._keepOtherDaysLabel);
            this._alarmSettingsGroupBox.Controls.Add(this._keepClosedDaysLabel);
            this._alarmSettingsGroupBox.Controls.Add(this.textBoxAlarmClosed);
            this._alarmSettingsGroupBox.Controls.Add(this.textBoxAlarmDays);
            this._alarmSettingsGroupBox.Controls.Add(this._keepOtherLabel);
            this._alarmSettingsGroupBox.Controls.Add(this._keepClosedLabel);
            this._alarmSettingsGroupBox.Name = "_alarmSettingsGroupBox";
            this._alarmSettingsGroupBox.TabStop = false;
            // 
            // _keepOtherDaysLabel
            // 
            resources.ApplyResources(this._keepOtherDaysLabel, "_keepOtherDaysLabel");
            this._keepOtherDaysLabel.Name = "_keepOtherDaysLabel";
            // 
            // _keepClosedDaysLabel
            // 
            resources.ApplyResources(this._keepClosedDaysLabel, "_keepClosedDaysLabel");
            this._keepClosedDaysLabel.Name = "_keepClosedDaysLabel";
            // 
            // textBoxAlarmClosed
            // 
            resources.ApplyResources(this.textBoxAlarmClosed, "textBoxAlarmClosed");
            this.textBoxAlarmClosed.Name = "textBoxAlarmClosed";
            this.textBoxAlarmClosed.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericTextBox_KeyPress);
            this.textBoxAlarmClosed.Leave += new System.EventHandler(this.NumericTextBox_Leave);
            // 
            // textBoxAlarmDays
            // 
            resources.ApplyResources(this.textBoxAlarmDays, "textBoxAlarmDays");
            this.textBoxAlarmDays.Name = "textBoxAlarmDays";
            this.textBoxAlarmDays.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericTextBox_KeyPress);
            this.textBoxAlarmDays.Leave += new System.EventHandler(this.NumericTextBox_Leave);
            // 
            // _keepOtherLabel
            // 
            resources.ApplyResources(this._keepOtherLabel, "_keepOtherLabel");
            this._keepOtherLabel.Name = "_keepOtherLabel";
            // 
            // _keepClosedLabel
            // 
            resources.ApplyResources(this._keepClosedLabel, "_keepClosedLabel");
            this._keepClosedLabel.Name = "_keepClosedLabel";
            // 
            // _keepEventsDaysLabel
            // 
            resources.ApplyResources(this._keepEventsDaysLabel, "_keepEventsDaysLabel");
            this._keepEventsDaysLabel.Name = "_keepEventsDaysLabel";
            // 
            // _keepLogsDaysLabel
            // 
            resources.ApplyResources(this._keepLogsDaysLabel, "_keepLogsDaysLabel");
            this._keepLogsDaysLabel.Name = "_keepLogsDaysLabel";
            // 
            // checkBoxTrace
            // 
            resources.ApplyResources(this.checkBoxTrace, "checkBoxTrace");
            this.checkBoxTrace.Name = "checkBoxTrace";
            // 
            // _logServerCommunicationLabel
            // 
            resources.ApplyResources(this._logServerCommunicationLabel, "_logServerCommunicationLabel");
            this._logServerCommunicationLabel.Name = "_logServerCommunicationLabel";
            // 
            // textBoxEventDays
            // 
            resources.ApplyResources(this.textBoxEventDays, "textBoxEventDays");
            this.textBoxEventDays.Name = "textBoxEventDays";
            this.textBoxEventDays.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericTextBox_KeyPress);
            this.textBoxEventDays.Leave += new System.EventHandler(this.NumericTextBox_Leave);
            // 
            // textBoxLogDays
            // 
            resources.ApplyResources(this.textBoxLogDays, "textBoxLogDays");
            this.textBoxLogDays.Name = "textBoxLogDays";
            this.textBoxLogDays.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericTextBox_KeyPress);
            this.textBoxLogDays.Leave += new System.EventHandler(this.NumericTextBox_Leave);
            // 
            // _keepLogsLabel
            // 
            resources.ApplyResources(this._keepLogsLabel, "_keepLogsLabel");
            this._keepLogsLabel.Name = "_keepLogsLabel";
            // 
            // _keepEventsLabel
            // 
            resources.ApplyResources(this._keepEventsLabel, "_keepEventsLabel");
            this._keepEventsLabel.Name = "_keepEventsLabel";
            // 
            // _eventSettingGroupBox
            // 
            resources.ApplyResources(this._eventSettingGroupBox, "_eventSettingGroupBox");
            this._eventSettingGroupBox.Controls.Add(this._keepEventsDaysLabel);
            this._eventSettingGroupBox.Controls.Add(this.textBoxEventDays);
            this._eventSettingGroupBox.Controls.Add(this._keepEventsLabel);
            this._eventSettingGroupBox.Name = "_eventSettingGroupBox";
            this._eventSettingGroupBox.TabStop = false;
            // 
            // _logSettingsGroupBox
            // 
            resources.ApplyResources(this._logSettingsGroupBox, "_logSettingsGroupBox");
            this._logSettingsGroupBox.Controls.Add(this._keepLogsDaysLabel);
            this._logSettingsGroupBox.Controls.Add(this.checkBoxTrace);
            this._logSettingsGroupBox.Controls.Add(this._logServerCommunicationLabel);
            this._logSettingsGroupBox.Controls.Add(this.textBoxLogDays);
            this._logSettingsGroupBox.Controls.Add(this._keepLogsLabel);
            this._logSettingsGroupBox.Name = "_logSettingsGroupBox";
            this._logSettingsGroupBox.TabStop = false;
            // 
            // GeneralSettingsOptionsDialogUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._alarmSettingsGroupBox);
            this.Controls.Add(this._eventSettingGroupBox);
            this.Controls.Add(this._logSettingsGroupBox);
            this.Name = "GeneralSettingsOptionsDialogUserControl";
            this._alarmSettingsGroupBox.ResumeLayout(false);
            this._alarmSettingsGroupBox.PerformLayout();
            this._eventSettingGroupBox.ResumeLayout(false);
            this._eventSettingGroupBox.PerformLayout();
            this._logSettingsGroupBox.ResumeLayout(false);
            this._logSettingsGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox _alarmSettingsGroupBox;
        private Label _keepOtherDaysLabel;
        private Label _keepClosedDaysLabel;
        public TextBox textBoxAlarmClosed;
        public TextBox textBoxAlarmDays;
        private Label _keepOtherLabel;
        private Label _keepClosedLabel;
        private Label _keepEventsDaysLabel;
        private Label _keepLogsDaysLabel;
        public CheckBox checkBoxTrace;
        private Label _logServerCommunicationLabel;
        public TextBox textBoxEventDays;
        public TextBox textBoxLogDays;
        private Label _keepLogsLabel;
        private Label _keepEventsLabel;
        private System.Windows.Forms.GroupBox _eventSettingGroupBox;
        private System.Windows.Forms.GroupBox _logSettingsGroupBox;
    }
}
