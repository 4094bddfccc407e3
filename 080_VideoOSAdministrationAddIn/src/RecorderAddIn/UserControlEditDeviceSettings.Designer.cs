namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    partial class UserControlEditDeviceSettings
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlEditDeviceSettings));
            this.gbNetworkConfiguration = new System.Windows.Forms.GroupBox();
            this.btnConfigure = new System.Windows.Forms.Button();
            this.tableLayoutPanelNetwork = new System.Windows.Forms.TableLayoutPanel();
            this.lblIpAddressData = new System.Windows.Forms.Label();
            this.lblIpAddress = new System.Windows.Forms.Label();
            this.lblMask = new System.Windows.Forms.Label();
            this.lblGateway = new System.Windows.Forms.Label();
            this.lblGatewayData = new System.Windows.Forms.Label();
            this.lblMaskData = new System.Windows.Forms.Label();
            this.gbUserManagement = new System.Windows.Forms.GroupBox();
            this.inlinePasswordErrorLabel = new System.Windows.Forms.Label();
            this.panelPasswordBox = new System.Windows.Forms.Panel();
            this.panelUserEditWarning = new System.Windows.Forms.Panel();
            this.lblUserEditWarning = new System.Windows.Forms.Label();
            this.imgWarning = new System.Windows.Forms.PictureBox();
            this.llblDeleteUsers = new System.Windows.Forms.LinkLabel();
            this.llblAddUser = new System.Windows.Forms.LinkLabel();
            this.btnGeneratePassword = new System.Windows.Forms.Button();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.cmbUserName = new System.Windows.Forms.ComboBox();
            this.generateToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gbNetworkConfiguration.SuspendLayout();
            this.tableLayoutPanelNetwork.SuspendLayout();
            this.gbUserManagement.SuspendLayout();
            this.panelUserEditWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // gbNetworkConfiguration
            // 
            this.gbNetworkConfiguration.Controls.Add(this.btnConfigure);
            this.gbNetworkConfiguration.Controls.Add(this.tableLayoutPanelNetwork);
            resources.ApplyResources(this.gbNetworkConfiguration, "gbNetworkConfiguration");
            this.gbNetworkConfiguration.Name = "gbNetworkConfiguration";
            this.gbNetworkConfiguration.TabStop = false;
            // 
            // btnConfigure
            // 
            resources.ApplyResources(this.btnConfigure, "btnConfigure");
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.UseVisualStyleBackColor = true;
            this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
            // 
            // tableLayoutPanelNetwork
            // 
            resources.ApplyResources(this.tableLayoutPanelNetwork, "tableLayoutPanelNetwork");
            this.tableLayoutPanelNetwork.Controls.Add(this.lblIpAddressData, 1, 0);
            this.tableLayoutPanelNetwork.Controls.Add(this.lblIpAddress, 0, 0);
            this.tableLayoutPanelNetwork.Controls.Add(this.lblMask, 0, 2);
            this.tableLayoutPanelNetwork.Controls.Add(this.lblGateway, 0, 1);
            this.tableLayoutPanelNetwork.Controls.Add(this.lblGatewayData, 1, 1);
            this.tableLayoutPanelNetwork.Controls.Add(this.lblMaskData, 1, 2);
            this.tableLayoutPanelNetwork.Name = "tableLayoutPanelNetwork";
            // 
            // lblIpAddressData
            // 
            resources.ApplyResources(this.lblIpAddressData, "lblIpAddressData");
            this.lblIpAddressData.Name = "lblIpAddressData";
            this.lblIpAddressData.Tag = "";
            // 
            // lblIpAddress
            // 
            resources.ApplyResources(this.lblIpAddress, "lblIpAddress");
            this.lblIpAddress.Name = "lblIpAddress";
            // 
            // lblMask
            // 
            resources.ApplyResources(this.lblMask, "lblMask");
            this.lblMask.Name = "lblMask";
            // 
            // lblGateway
            // 
            resources.ApplyResources(this.lblGateway, "lblGateway");
            this.lblGateway.Name = "lblGateway";
            // 
            // lblGatewayData
            // 
            resources.ApplyResources(this.lblGatewayData, "lblGatewayData");
            this.lblGatewayData.Name = "lblGatewayData";
            // 
            // lblMaskData
            // 
            resources.ApplyResources(this.lblMaskData, "lblMaskData");
            this.lblMaskData.Name = "lblMaskData";
            // 
            // gbUserManagement
            // 
            this.gbUserManagement.Controls.Add(this.inlinePasswordErrorLabel);
            this.gbUserManagement.Controls.Add(this.panelPasswordBox);
            this.gbUserManagement.Controls.Add(this.panelUserEditWarning);
            this.gbUserManagement.Controls.Add(this.llblDeleteUsers);
            this.gbUserManagement.Controls.Add(this.llblAddUser);
            this.gbUserManagement.Controls.Add(this.btnGeneratePassword);
            this.gbUserManagement.Controls.Add(this.lblPassword);
            this.gbUserManagement.Controls.Add(this.lblUserName);
            this.gbUserManagement.Controls.Add(this.cmbUserName);
            resources.ApplyResources(this.gbUserManagement, "gbUserManagement");
            this.gbUserManagement.Name = "gbUserManagement";
            this.gbUserManagement.TabStop = false;
            // 
            // inlinePasswordErrorLabel
            // 
            this.inlinePasswordErrorLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.inlinePasswordErrorLabel, "inlinePasswordErrorLabel");
            this.inlinePasswordErrorLabel.Name = "inlinePasswordErrorLabel";
            // 
            // panelPasswordBox
            // 
            resources.ApplyResources(this.panelPasswordBox, "panelPasswordBox");
            this.panelPasswordBox.Name = "panelPasswordBox";
            // 
            // panelUserEditWarning
            // 
            this.panelUserEditWarning.Controls.Add(this.lblUserEditWarning);
            this.panelUserEditWarning.Controls.Add(this.imgWarning);
            resources.ApplyResources(this.panelUserEditWarning, "panelUserEditWarning");
            this.panelUserEditWarning.Name = "panelUserEditWarning";
            // 
            // lblUserEditWarning
            // 
            resources.ApplyResources(this.lblUserEditWarning, "lblUserEditWarning");
            this.lblUserEditWarning.Name = "lblUserEditWarning";
            // 
            // imgWarning
            // 
            resources.ApplyResources(this.imgWarning, "imgWarning");
            this.imgWarning.Name = "imgWarning";
            this.imgWarning.TabStop = false;
            // 
            // llblDeleteUsers
            // 
            resources.ApplyResources(this.llblDeleteUsers, "llblDeleteUsers");
            this.llblDeleteUsers.LinkColor = System.Drawing.SystemColors.Highlight;
            this.llblDeleteUsers.Name = "llblDeleteUsers";
            this.llblDeleteUsers.TabStop = true;
            this.llblDeleteUsers.UseCompatibleTextRendering = true;
            this.llblDeleteUsers.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblDeleteUsers_LinkClicked);
            // 
            // llblAddUser
            // 
            resources.ApplyResources(this.llblAddUser, "llblAddUser");
            this.llblAddUser.LinkColor = System.Drawing.SystemColors.Highlight;
            this.llblAddUser.Name = "llblAddUser";
            this.llblAddUser.TabStop = true;
            this.llblAddUser.UseCompatibleTextRendering = true;
            this.llblAddUser.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblAddUser_LinkClicked);
            // 
            // btnGeneratePassword
            // 
            resources.ApplyResources(this.btnGeneratePassword, "btnGeneratePassword");
            this.btnGeneratePassword.Name = "btnGeneratePassword";
            this.generateToolTip.SetToolTip(this.btnGeneratePassword, resources.GetString("btnGeneratePassword.ToolTip"));
            this.btnGeneratePassword.UseVisualStyleBackColor = true;
            this.btnGeneratePassword.Click += new System.EventHandler(this.btnGeneratePassword_Click);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // cmbUserName
            // 
            this.cmbUserName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUserName.FormattingEnabled = true;
            resources.ApplyResources(this.cmbUserName, "cmbUserName");
            this.cmbUserName.Name = "cmbUserName";
            this.cmbUserName.SelectedIndexChanged += new System.EventHandler(this.cmbUserName_SelectedIndexChanged);
            // 
            // UserControlEditDeviceSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbUserManagement);
            this.Controls.Add(this.gbNetworkConfiguration);
            this.Name = "UserControlEditDeviceSettings";
            this.Load += new System.EventHandler(this.UserControlEditDeviceSettings_Load);
            this.gbNetworkConfiguration.ResumeLayout(false);
            this.tableLayoutPanelNetwork.ResumeLayout(false);
            this.tableLayoutPanelNetwork.PerformLayout();
            this.gbUserManagement.ResumeLayout(false);
            this.gbUserManagement.PerformLayout();
            this.panelUserEditWarning.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgWarning)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbNetworkConfiguration;
        private System.Windows.Forms.GroupBox gbUserManagement;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelNetwork;
        private System.Windows.Forms.Label lblIpAddress;
        private System.Windows.Forms.Label lblMask;
        private System.Windows.Forms.Label lblGateway;
        private System.Windows.Forms.Label lblIpAddressData;
        private System.Windows.Forms.Label lblGatewayData;
        private System.Windows.Forms.Label lblMaskData;
        private System.Windows.Forms.Button btnConfigure;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.ComboBox cmbUserName;
        private System.Windows.Forms.Button btnGeneratePassword;
        private System.Windows.Forms.LinkLabel llblDeleteUsers;
        private System.Windows.Forms.LinkLabel llblAddUser;
        private System.Windows.Forms.Panel panelPasswordBox;
        private System.Windows.Forms.Panel panelUserEditWarning;
        private System.Windows.Forms.Label lblUserEditWarning;
        private System.Windows.Forms.PictureBox imgWarning;
        private System.Windows.Forms.Label inlinePasswordErrorLabel;
        private System.Windows.Forms.ToolTip generateToolTip;
    }
}
