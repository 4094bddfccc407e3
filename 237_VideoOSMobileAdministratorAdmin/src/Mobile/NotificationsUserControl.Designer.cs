namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    partial class NotificationsUserControl
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox groupBoxRegisteredDevices;
        internal System.Windows.Forms.CheckBox checkBoxNotifications;
        private System.Windows.Forms.BindingSource bindingSourceRegisteredDevices;
        private System.Windows.Forms.DataGridView dataGridViewRegisteredDevices;
        internal System.Windows.Forms.CheckBox checkBoxMaintainDeviceRegistration;
        private System.Windows.Forms.DataGridViewCheckBoxColumn deviceEnabledDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn usernameDataGridViewTextBoxColumn;
        private System.Windows.Forms.Panel panelExpired;
        private System.Windows.Forms.Label labelExpiredLine2;
        private System.Windows.Forms.PictureBox pictureBoxExpiredLabel;
        private System.Windows.Forms.Label labelExpiredLine1;
        private System.Windows.Forms.Button buttonDeleteAll;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.ToolTip toolTip;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotificationsUserControl));
            this.groupBoxRegisteredDevices = new System.Windows.Forms.GroupBox();
            this.buttonDeleteAll = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.dataGridViewRegisteredDevices = new System.Windows.Forms.DataGridView();
            this.deviceEnabledDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.deviceIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.usernameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSourceRegisteredDevices = new System.Windows.Forms.BindingSource(this.components);
            this.checkBoxNotifications = new System.Windows.Forms.CheckBox();
            this.checkBoxMaintainDeviceRegistration = new System.Windows.Forms.CheckBox();
            this.panelExpired = new System.Windows.Forms.Panel();
            this.labelExpiredLine1 = new System.Windows.Forms.Label();
            this.labelExpiredLine2 = new System.Windows.Forms.Label();
            this.pictureBoxExpiredLabel = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxRegisteredDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRegisteredDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceRegisteredDevices)).BeginInit();
            this.panelExpired.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxRegisteredDevices
            // 
            resources.ApplyResources(this.groupBoxRegisteredDevices, "groupBoxRegisteredDevices");
            this.groupBoxRegisteredDevices.Controls.Add(this.buttonDeleteAll);
            this.groupBoxRegisteredDevices.Controls.Add(this.buttonDelete);
            this.groupBoxRegisteredDevices.Controls.Add(this.dataGridViewRegisteredDevices);
            this.groupBoxRegisteredDevices.Name = "groupBoxRegisteredDevices";
            this.groupBoxRegisteredDevices.TabStop = false;
            // 
            // buttonDeleteAll
            // 
            resources.ApplyResources(this.buttonDeleteAll, "buttonDeleteAll");
            this.buttonDeleteAll.Name = "buttonDeleteAll";
            this.toolTip.SetToolTip(this.buttonDeleteAll, resources.GetString("buttonDeleteAll.ToolTip"));
            this.buttonDeleteAll.UseVisualStyleBackColor = true;
            this.buttonDeleteAll.Click += new System.EventHandler(this.buttonDeleteAll_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.toolTip.SetToolTip(this.buttonDelete, resources.GetString("buttonDelete.ToolTip"));
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // dataGridViewRegisteredDevices
            // 
            this.dataGridViewRegisteredDevices.AllowUserToAddRows = false;
            this.dataGridViewRegisteredDevices.AllowUserToDeleteRows = false;
            this.dataGridViewRegisteredDevices.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dataGridViewRegisteredDevices, "dataGridViewRegisteredDevices");
            this.dataGridViewRegisteredDevices.AutoGenerateColumns = false;
            this.dataGridViewRegisteredDevices.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dataGridViewRegisteredDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRegisteredDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.deviceEnabledDataGridViewCheckBoxColumn,
            this.deviceIdDataGridViewTextBoxColumn,
            this.deviceNameDataGridViewTextBoxColumn,
            this.usernameDataGridViewTextBoxColumn});
            this.dataGridViewRegisteredDevices.DataSource = this.bindingSourceRegisteredDevices;
            this.dataGridViewRegisteredDevices.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewRegisteredDevices.MultiSelect = false;
            this.dataGridViewRegisteredDevices.Name = "dataGridViewRegisteredDevices";
            this.dataGridViewRegisteredDevices.RowHeadersVisible = false;
            this.dataGridViewRegisteredDevices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewRegisteredDevices.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRegisteredDevices_CellContentClick);
            this.dataGridViewRegisteredDevices.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRegisteredDevices_CellValueChanged);
            // 
            // deviceEnabledDataGridViewCheckBoxColumn
            // 
            this.deviceEnabledDataGridViewCheckBoxColumn.DataPropertyName = "DeviceEnabled";
            resources.ApplyResources(this.deviceEnabledDataGridViewCheckBoxColumn, "deviceEnabledDataGridViewCheckBoxColumn");
            this.deviceEnabledDataGridViewCheckBoxColumn.Name = "deviceEnabledDataGridViewCheckBoxColumn";
            this.deviceEnabledDataGridViewCheckBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // deviceIdDataGridViewTextBoxColumn
            // 
            this.deviceIdDataGridViewTextBoxColumn.DataPropertyName = "DeviceId";
            resources.ApplyResources(this.deviceIdDataGridViewTextBoxColumn, "deviceIdDataGridViewTextBoxColumn");
            this.deviceIdDataGridViewTextBoxColumn.Name = "deviceIdDataGridViewTextBoxColumn";
            this.deviceIdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // deviceNameDataGridViewTextBoxColumn
            // 
            this.deviceNameDataGridViewTextBoxColumn.DataPropertyName = "DeviceName";
            resources.ApplyResources(this.deviceNameDataGridViewTextBoxColumn, "deviceNameDataGridViewTextBoxColumn");
            this.deviceNameDataGridViewTextBoxColumn.Name = "deviceNameDataGridViewTextBoxColumn";
            this.deviceNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // usernameDataGridViewTextBoxColumn
            // 
            this.usernameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.usernameDataGridViewTextBoxColumn.DataPropertyName = "Username";
            resources.ApplyResources(this.usernameDataGridViewTextBoxColumn, "usernameDataGridViewTextBoxColumn");
            this.usernameDataGridViewTextBoxColumn.Name = "usernameDataGridViewTextBoxColumn";
            this.usernameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bindingSourceRegisteredDevices
            // 
            this.bindingSourceRegisteredDevices.DataSource = typeof(VideoOS.Mobile.Portable.MetaChannel.CommEntries.RegisteredDevice);
            // 
            // checkBoxNotifications
            // 
            resources.ApplyResources(this.checkBoxNotifications, "checkBoxNotifications");
            this.checkBoxNotifications.Name = "checkBoxNotifications";
            this.checkBoxNotifications.UseVisualStyleBackColor = true;
            this.checkBoxNotifications.Click += new System.EventHandler(this.checkBoxNotifications_Click);
            // 
            // checkBoxMaintainDeviceRegistration
            // 
            resources.ApplyResources(this.checkBoxMaintainDeviceRegistration, "checkBoxMaintainDeviceRegistration");
            this.checkBoxMaintainDeviceRegistration.Checked = true;
            this.checkBoxMaintainDeviceRegistration.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMaintainDeviceRegistration.Name = "checkBoxMaintainDeviceRegistration";
            this.checkBoxMaintainDeviceRegistration.UseVisualStyleBackColor = true;
            this.checkBoxMaintainDeviceRegistration.CheckedChanged += new System.EventHandler(this.checkBoxMaintainDeviceRegistration_CheckedChanged);
            // 
            // panelExpired
            // 
            resources.ApplyResources(this.panelExpired, "panelExpired");
            this.panelExpired.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(225)))));
            this.panelExpired.Controls.Add(this.labelExpiredLine1);
            this.panelExpired.Controls.Add(this.labelExpiredLine2);
            this.panelExpired.Controls.Add(this.pictureBoxExpiredLabel);
            this.panelExpired.Name = "panelExpired";
            // 
            // labelExpiredLine1
            // 
            resources.ApplyResources(this.labelExpiredLine1, "labelExpiredLine1");
            this.labelExpiredLine1.Name = "labelExpiredLine1";
            // 
            // labelExpiredLine2
            // 
            resources.ApplyResources(this.labelExpiredLine2, "labelExpiredLine2");
            this.labelExpiredLine2.Name = "labelExpiredLine2";
            // 
            // pictureBoxExpiredLabel
            // 
            this.pictureBoxExpiredLabel.Image = global::VideoOS.Mobile.Administrator.Properties.Resources.Exclamation;
            resources.ApplyResources(this.pictureBoxExpiredLabel, "pictureBoxExpiredLabel");
            this.pictureBoxExpiredLabel.Name = "pictureBoxExpiredLabel";
            this.pictureBoxExpiredLabel.TabStop = false;
            // 
            // NotificationsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelExpired);
            this.Controls.Add(this.checkBoxMaintainDeviceRegistration);
            this.Controls.Add(this.groupBoxRegisteredDevices);
            this.Controls.Add(this.checkBoxNotifications);
            this.Name = "NotificationsUserControl";
            this.Controls.SetChildIndex(this.checkBoxNotifications, 0);
            this.Controls.SetChildIndex(this.groupBoxRegisteredDevices, 0);
            this.Controls.SetChildIndex(this.checkBoxMaintainDeviceRegistration, 0);
            this.Controls.SetChildIndex(this.panelExpired, 0);
            this.groupBoxRegisteredDevices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRegisteredDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceRegisteredDevices)).EndInit();
            this.panelExpired.ResumeLayout(false);
            this.panelExpired.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExpiredLabel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
