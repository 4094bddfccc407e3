namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    partial class MobileUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MobileUserControl));
            this.groupBoxConfigurationBackup = new System.Windows.Forms.GroupBox();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelServerAddress = new System.Windows.Forms.Label();
            this.comboBoxServers = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.FeaturesFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxWebClient = new System.Windows.Forms.CheckBox();
            this.checkBoxAllCamerasView = new System.Windows.Forms.CheckBox();
            this.cbBookmarks = new System.Windows.Forms.CheckBox();
            this.checkBoxOutputsAndEvents = new System.Windows.Forms.CheckBox();
            this.checkBoxIncomingAudio = new System.Windows.Forms.CheckBox();
            this.checkBoxPushToTalk = new System.Windows.Forms.CheckBox();
            this.checkBoxDisableAdminLogin = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBoxLoggingDaysToKeep = new System.Windows.Forms.TextBox();
            this.labelLoggingFilePath = new System.Windows.Forms.Label();
            this.labelLoggingDays = new System.Windows.Forms.Label();
            this.textBoxLoggingFilePath = new System.Windows.Forms.TextBox();
            this.labelLoggingDaysToKeep = new System.Windows.Forms.Label();
            this.GeneralSettingsFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxConfigurationBackup.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.FeaturesFlowLayoutPanel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.GeneralSettingsFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxConfigurationBackup
            // 
            resources.ApplyResources(this.groupBoxConfigurationBackup, "groupBoxConfigurationBackup");
            this.groupBoxConfigurationBackup.Controls.Add(this.buttonExport);
            this.groupBoxConfigurationBackup.Controls.Add(this.buttonImport);
            this.groupBoxConfigurationBackup.Name = "groupBoxConfigurationBackup";
            this.groupBoxConfigurationBackup.TabStop = false;
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.ButtonExportClick);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new System.EventHandler(this.ButtonImportClick);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.labelName);
            this.groupBox1.Controls.Add(this.textBoxDescription);
            this.groupBox1.Controls.Add(this.textBoxName);
            this.groupBox1.Controls.Add(this.labelDescription);
            this.groupBox1.Controls.Add(this.labelServerAddress);
            this.groupBox1.Controls.Add(this.comboBoxServers);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.TextChanged += new System.EventHandler(this.OnUserChange);
            this.textBoxDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxDescription_KeyDown);
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.OnUserChange);
            this.textBoxName.Enter += new System.EventHandler(this.textBoxName_Enter);
            this.textBoxName.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxName_Validating);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // labelServerAddress
            // 
            resources.ApplyResources(this.labelServerAddress, "labelServerAddress");
            this.labelServerAddress.Name = "labelServerAddress";
            // 
            // comboBoxServers
            // 
            this.comboBoxServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxServers, "comboBoxServers");
            this.comboBoxServers.FormattingEnabled = true;
            this.comboBoxServers.Name = "comboBoxServers";
            this.comboBoxServers.SelectedIndexChanged += new System.EventHandler(this.ComboBoxServersSelectedIndexChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.FeaturesFlowLayoutPanel);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // FeaturesFlowLayoutPanel
            // 
            resources.ApplyResources(this.FeaturesFlowLayoutPanel, "FeaturesFlowLayoutPanel");
            this.FeaturesFlowLayoutPanel.Controls.Add(this.checkBoxWebClient);
            this.FeaturesFlowLayoutPanel.Controls.Add(this.checkBoxAllCamerasView);
            this.FeaturesFlowLayoutPanel.Controls.Add(this.cbBookmarks);
            this.FeaturesFlowLayoutPanel.Controls.Add(this.checkBoxOutputsAndEvents);
            this.FeaturesFlowLayoutPanel.Controls.Add(this.checkBoxIncomingAudio);
            this.FeaturesFlowLayoutPanel.Controls.Add(this.checkBoxPushToTalk);
            this.FeaturesFlowLayoutPanel.Controls.Add(this.checkBoxDisableAdminLogin);
            this.FeaturesFlowLayoutPanel.Name = "FeaturesFlowLayoutPanel";
            // 
            // checkBoxWebClient
            // 
            resources.ApplyResources(this.checkBoxWebClient, "checkBoxWebClient");
            this.checkBoxWebClient.Name = "checkBoxWebClient";
            this.checkBoxWebClient.UseVisualStyleBackColor = true;
            this.checkBoxWebClient.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // checkBoxAllCamerasView
            // 
            resources.ApplyResources(this.checkBoxAllCamerasView, "checkBoxAllCamerasView");
            this.checkBoxAllCamerasView.Name = "checkBoxAllCamerasView";
            this.checkBoxAllCamerasView.UseVisualStyleBackColor = true;
            this.checkBoxAllCamerasView.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // cbBookmarks
            // 
            resources.ApplyResources(this.cbBookmarks, "cbBookmarks");
            this.cbBookmarks.Name = "cbBookmarks";
            this.cbBookmarks.UseVisualStyleBackColor = true;
            this.cbBookmarks.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // checkBoxOutputsAndEvents
            // 
            resources.ApplyResources(this.checkBoxOutputsAndEvents, "checkBoxOutputsAndEvents");
            this.checkBoxOutputsAndEvents.Name = "checkBoxOutputsAndEvents";
            this.checkBoxOutputsAndEvents.UseVisualStyleBackColor = true;
            this.checkBoxOutputsAndEvents.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // checkBoxIncomingAudio
            // 
            resources.ApplyResources(this.checkBoxIncomingAudio, "checkBoxIncomingAudio");
            this.checkBoxIncomingAudio.Name = "checkBoxIncomingAudio";
            this.checkBoxIncomingAudio.UseVisualStyleBackColor = true;
            this.checkBoxIncomingAudio.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // checkBoxPushToTalk
            // 
            resources.ApplyResources(this.checkBoxPushToTalk, "checkBoxPushToTalk");
            this.checkBoxPushToTalk.Name = "checkBoxPushToTalk";
            this.checkBoxPushToTalk.UseVisualStyleBackColor = true;
            this.checkBoxPushToTalk.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // checkBoxDisableAdminLogin
            // 
            resources.ApplyResources(this.checkBoxDisableAdminLogin, "checkBoxDisableAdminLogin");
            this.checkBoxDisableAdminLogin.Name = "checkBoxDisableAdminLogin";
            this.checkBoxDisableAdminLogin.UseVisualStyleBackColor = true;
            this.checkBoxDisableAdminLogin.CheckedChanged += new System.EventHandler(this.OnUserChange);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.textBoxLoggingDaysToKeep);
            this.groupBox3.Controls.Add(this.labelLoggingFilePath);
            this.groupBox3.Controls.Add(this.labelLoggingDays);
            this.groupBox3.Controls.Add(this.textBoxLoggingFilePath);
            this.groupBox3.Controls.Add(this.labelLoggingDaysToKeep);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // textBoxLoggingDaysToKeep
            // 
            resources.ApplyResources(this.textBoxLoggingDaysToKeep, "textBoxLoggingDaysToKeep");
            this.textBoxLoggingDaysToKeep.Name = "textBoxLoggingDaysToKeep";
            this.textBoxLoggingDaysToKeep.ReadOnly = true;
            // 
            // labelLoggingFilePath
            // 
            resources.ApplyResources(this.labelLoggingFilePath, "labelLoggingFilePath");
            this.labelLoggingFilePath.Name = "labelLoggingFilePath";
            // 
            // labelLoggingDays
            // 
            resources.ApplyResources(this.labelLoggingDays, "labelLoggingDays");
            this.labelLoggingDays.Name = "labelLoggingDays";
            // 
            // textBoxLoggingFilePath
            // 
            resources.ApplyResources(this.textBoxLoggingFilePath, "textBoxLoggingFilePath");
            this.textBoxLoggingFilePath.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.textBoxLoggingFilePath.Name = "textBoxLoggingFilePath";
            this.textBoxLoggingFilePath.ReadOnly = true;
            // 
            // labelLoggingDaysToKeep
            // 
            resources.ApplyResources(this.labelLoggingDaysToKeep, "labelLoggingDaysToKeep");
            this.labelLoggingDaysToKeep.Name = "labelLoggingDaysToKeep";
            // 
            // GeneralSettingsFlowLayoutPanel
            // 
            resources.ApplyResources(this.GeneralSettingsFlowLayoutPanel, "GeneralSettingsFlowLayoutPanel");
            this.GeneralSettingsFlowLayoutPanel.Controls.Add(this.groupBox1);
            this.GeneralSettingsFlowLayoutPanel.Controls.Add(this.groupBox2);
            this.GeneralSettingsFlowLayoutPanel.Controls.Add(this.groupBox3);
            this.GeneralSettingsFlowLayoutPanel.Controls.Add(this.groupBoxConfigurationBackup);
            this.GeneralSettingsFlowLayoutPanel.Name = "GeneralSettingsFlowLayoutPanel";
            // 
            // MobileUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.GeneralSettingsFlowLayoutPanel);
            this.DoubleBuffered = true;
            this.Name = "MobileUserControl";
            this.Controls.SetChildIndex(this.GeneralSettingsFlowLayoutPanel, 0);
            this.groupBoxConfigurationBackup.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.FeaturesFlowLayoutPanel.ResumeLayout(false);
            this.FeaturesFlowLayoutPanel.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.GeneralSettingsFlowLayoutPanel.ResumeLayout(false);
            this.GeneralSettingsFlowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.GroupBox groupBoxConfigurationBackup;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.GroupBox groupBox1;
        internal System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.TextBox textBoxName;
        internal System.Windows.Forms.Label labelDescription;
        internal System.Windows.Forms.Label labelServerAddress;
        private System.Windows.Forms.ComboBox comboBoxServers;
        private System.Windows.Forms.GroupBox groupBox2;
        internal System.Windows.Forms.CheckBox checkBoxWebClient;
        internal System.Windows.Forms.CheckBox checkBoxAllCamerasView;
        internal System.Windows.Forms.CheckBox checkBoxOutputsAndEvents;
        internal System.Windows.Forms.CheckBox checkBoxIncomingAudio;
        private System.Windows.Forms.GroupBox groupBox3;
        internal System.Windows.Forms.Label labelLoggingFilePath;
        internal System.Windows.Forms.Label labelLoggingDays;
        private System.Windows.Forms.TextBox textBoxLoggingFilePath;
        internal System.Windows.Forms.Label labelLoggingDaysToKeep;
        internal System.Windows.Forms.CheckBox checkBoxDisableAdminLogin;
        private System.Windows.Forms.TextBox textBoxLoggingDaysToKeep;
        internal System.Windows.Forms.CheckBox checkBoxPushToTalk;
        private System.Windows.Forms.FlowLayoutPanel FeaturesFlowLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel GeneralSettingsFlowLayoutPanel;
        internal System.Windows.Forms.CheckBox cbBookmarks;

    }
}
