namespace VideoOS.Administration.AddIn
{
    partial class UserControlHardwareInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlHardwareInfo));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.grpHardwareInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblVersion = new Infragistics.Win.Misc.UltraLabel();
            this.txtFirmwareVersion = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.flpAdditionalItems = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlHostedHardware = new System.Windows.Forms.Panel();
            this.txtHostingServer = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblHostingServer = new Infragistics.Win.Misc.UltraLabel();
            this.txtRegisteredHardware = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblRegisteredHardware = new Infragistics.Win.Misc.UltraLabel();
            this.pnlSupportInfo = new System.Windows.Forms.Panel();
            this.hardwareIdTxt = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmdSettingsXml = new Infragistics.Win.Misc.UltraButton();
            this.cmdDefinition = new Infragistics.Win.Misc.UltraButton();
            this.btnUpdateHardware = new System.Windows.Forms.Button();
            this.txtHardwareLastUpdated = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblHardwareLastUpdated = new Infragistics.Win.Misc.UltraLabel();
            this.txtPwdLastUpdate = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSLC = new System.Windows.Forms.Label();
            this.tblPnlHidablePanels = new System.Windows.Forms.TableLayoutPanel();
            this.txtDriver = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.cmdURI = new Infragistics.Win.Misc.UltraButton();
            this.label1 = new Infragistics.Win.Misc.UltraLabel();
            this.txtIPAddress = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtProductID = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblProductID = new Infragistics.Win.Misc.UltraLabel();
            this.txtMAC = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtSerialNumber = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblSerialnumber = new Infragistics.Win.Misc.UltraLabel();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.lblMACAdress = new Infragistics.Win.Misc.UltraLabel();
            this.lblICPID = new Infragistics.Win.Misc.UltraLabel();
            this.lblIPAddress = new Infragistics.Win.Misc.UltraLabel();
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.grpHardwareInfo)).BeginInit();
            this.grpHardwareInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFirmwareVersion)).BeginInit();
            this.flpAdditionalItems.SuspendLayout();
            this.pnlHostedHardware.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtHostingServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRegisteredHardware)).BeginInit();
            this.pnlSupportInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hardwareIdTxt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHardwareLastUpdated)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPwdLastUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDriver)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIPAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProductID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMAC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerialNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpHardwareInfo
            // 
            this.grpHardwareInfo.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpHardwareInfo.Controls.Add(this.lblVersion);
            this.grpHardwareInfo.Controls.Add(this.txtFirmwareVersion);
            this.grpHardwareInfo.Controls.Add(this.flpAdditionalItems);
            this.grpHardwareInfo.Controls.Add(this.btnUpdateHardware);
            this.grpHardwareInfo.Controls.Add(this.txtHardwareLastUpdated);
            this.grpHardwareInfo.Controls.Add(this.lblHardwareLastUpdated);
            this.grpHardwareInfo.Controls.Add(this.txtPwdLastUpdate);
            this.grpHardwareInfo.Controls.Add(this.ultraLabel2);
            this.grpHardwareInfo.Controls.Add(this.lblSLC);
            this.grpHardwareInfo.Controls.Add(this.tblPnlHidablePanels);
            this.grpHardwareInfo.Controls.Add(this.txtDriver);
            this.grpHardwareInfo.Controls.Add(this.ultraLabel1);
            this.grpHardwareInfo.Controls.Add(this.cmdURI);
            this.grpHardwareInfo.Controls.Add(this.label1);
            this.grpHardwareInfo.Controls.Add(this.txtIPAddress);
            this.grpHardwareInfo.Controls.Add(this.txtProductID);
            this.grpHardwareInfo.Controls.Add(this.lblProductID);
            this.grpHardwareInfo.Controls.Add(this.txtMAC);
            this.grpHardwareInfo.Controls.Add(this.txtSerialNumber);
            this.grpHardwareInfo.Controls.Add(this.lblSerialnumber);
            this.grpHardwareInfo.Controls.Add(this.txtDescription);
            this.grpHardwareInfo.Controls.Add(this.lblDescription);
            this.grpHardwareInfo.Controls.Add(this.txtName);
            this.grpHardwareInfo.Controls.Add(this.lblName);
            this.grpHardwareInfo.Controls.Add(this.lblMACAdress);
            this.grpHardwareInfo.Controls.Add(this.lblICPID);
            resources.ApplyResources(this.grpHardwareInfo, "grpHardwareInfo");
            this.grpHardwareInfo.Name = "grpHardwareInfo";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // txtFirmwareVersion
            // 
            resources.ApplyResources(this.txtFirmwareVersion, "txtFirmwareVersion");
            this.txtFirmwareVersion.Name = "txtFirmwareVersion";
            this.txtFirmwareVersion.ReadOnly = true;
            this.txtFirmwareVersion.TabStop = false;
            // 
            // flpAdditionalItems
            // 
            this.flpAdditionalItems.Controls.Add(this.pnlHostedHardware);
            this.flpAdditionalItems.Controls.Add(this.pnlSupportInfo);
            resources.ApplyResources(this.flpAdditionalItems, "flpAdditionalItems");
            this.flpAdditionalItems.Name = "flpAdditionalItems";
            // 
            // pnlHostedHardware
            // 
            resources.ApplyResources(this.pnlHostedHardware, "pnlHostedHardware");
            this.pnlHostedHardware.BackColor = System.Drawing.SystemColors.Control;
            this.pnlHostedHardware.Controls.Add(this.txtHostingServer);
            this.pnlHostedHardware.Controls.Add(this.lblHostingServer);
            this.pnlHostedHardware.Controls.Add(this.txtRegisteredHardware);
            this.pnlHostedHardware.Controls.Add(this.lblRegisteredHardware);
            this.pnlHostedHardware.Name = "pnlHostedHardware";
            // 
            // txtHostingServer
            // 
            resources.ApplyResources(this.txtHostingServer, "txtHostingServer");
            this.txtHostingServer.Name = "txtHostingServer";
            this.txtHostingServer.ReadOnly = true;
            this.txtHostingServer.TabStop = false;
            // 
            // lblHostingServer
            // 
            resources.ApplyResources(this.lblHostingServer, "lblHostingServer");
            this.lblHostingServer.Name = "lblHostingServer";
            // 
            // txtRegisteredHardware
            // 
            resources.ApplyResources(this.txtRegisteredHardware, "txtRegisteredHardware");
            this.txtRegisteredHardware.Name = "txtRegisteredHardware";
            this.txtRegisteredHardware.ReadOnly = true;
            this.txtRegisteredHardware.TabStop = false;
            // 
            // lblRegisteredHardware
            // 
            resources.ApplyResources(this.lblRegisteredHardware, "lblRegisteredHardware");
            this.lblRegisteredHardware.Name = "lblRegisteredHardware";
            // 
            // pnlSupportInfo
            // 
            resources.ApplyResources(this.pnlSupportInfo, "pnlSupportInfo");
            this.pnlSupportInfo.BackColor = System.Drawing.SystemColors.Control;
            this.pnlSupportInfo.Controls.Add(this.hardwareIdTxt);
            this.pnlSupportInfo.Controls.Add(this.cmdSettingsXml);
            this.pnlSupportInfo.Controls.Add(this.cmdDefinition);
            this.pnlSupportInfo.Name = "pnlSupportInfo";
            // 
            // hardwareIdTxt
            // 
            resources.ApplyResources(this.hardwareIdTxt, "hardwareIdTxt");
            this.hardwareIdTxt.Name = "hardwareIdTxt";
            this.hardwareIdTxt.ReadOnly = true;
            this.hardwareIdTxt.TabStop = false;
            // 
            // cmdSettingsXml
            // 
            resources.ApplyResources(this.cmdSettingsXml, "cmdSettingsXml");
            this.cmdSettingsXml.Name = "cmdSettingsXml";
            this.cmdSettingsXml.Click += new System.EventHandler(this.cmdSettingsXml_Click);
            // 
            // cmdDefinition
            // 
            resources.ApplyResources(this.cmdDefinition, "cmdDefinition");
            this.cmdDefinition.Name = "cmdDefinition";
            this.cmdDefinition.Click += new System.EventHandler(this.cmdDefinition_Click);
            // 
            // btnUpdateHardware
            // 
            resources.ApplyResources(this.btnUpdateHardware, "btnUpdateHardware");
            this.btnUpdateHardware.Name = "btnUpdateHardware";
            this.btnUpdateHardware.UseVisualStyleBackColor = true;
            this.btnUpdateHardware.Click += new System.EventHandler(this.btnUpdateHardware_Click);
            // 
            // txtHardwareLastUpdated
            // 
            resources.ApplyResources(this.txtHardwareLastUpdated, "txtHardwareLastUpdated");
            this.txtHardwareLastUpdated.Name = "txtHardwareLastUpdated";
            this.txtHardwareLastUpdated.ReadOnly = true;
            this.txtHardwareLastUpdated.TabStop = false;
            // 
            // lblHardwareLastUpdated
            // 
            resources.ApplyResources(this.lblHardwareLastUpdated, "lblHardwareLastUpdated");
            this.lblHardwareLastUpdated.Name = "lblHardwareLastUpdated";
            // 
            // txtPwdLastUpdate
            // 
            resources.ApplyResources(this.txtPwdLastUpdate, "txtPwdLastUpdate");
            this.txtPwdLastUpdate.Name = "txtPwdLastUpdate";
            this.txtPwdLastUpdate.ReadOnly = true;
            this.txtPwdLastUpdate.TabStop = false;
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // lblSLC
            // 
            resources.ApplyResources(this.lblSLC, "lblSLC");
            this.lblSLC.Name = "lblSLC";
            // 
            // tblPnlHidablePanels
            // 
            resources.ApplyResources(this.tblPnlHidablePanels, "tblPnlHidablePanels");
            this.tblPnlHidablePanels.BackColor = System.Drawing.SystemColors.Control;
            this.tblPnlHidablePanels.Name = "tblPnlHidablePanels";
            // 
            // txtDriver
            // 
            resources.ApplyResources(this.txtDriver, "txtDriver");
            this.txtDriver.Name = "txtDriver";
            this.txtDriver.ReadOnly = true;
            this.txtDriver.TabStop = false;
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // cmdURI
            // 
            resources.ApplyResources(this.cmdURI, "cmdURI");
            appearance1.Image = resources.GetObject("appearance1.Image");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.cmdURI.Appearance = appearance1;
            this.cmdURI.Name = "cmdURI";
            this.cmdURI.Click += new System.EventHandler(this.cmdURI_Click_1);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtIPAddress
            // 
            resources.ApplyResources(this.txtIPAddress, "txtIPAddress");
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.ReadOnly = true;
            this.txtIPAddress.TabStop = false;
            // 
            // txtProductID
            // 
            resources.ApplyResources(this.txtProductID, "txtProductID");
            this.txtProductID.Name = "txtProductID";
            this.txtProductID.ReadOnly = true;
            this.txtProductID.TabStop = false;
            // 
            // lblProductID
            // 
            resources.ApplyResources(this.lblProductID, "lblProductID");
            this.lblProductID.Name = "lblProductID";
            // 
            // txtMAC
            // 
            resources.ApplyResources(this.txtMAC, "txtMAC");
            this.txtMAC.Name = "txtMAC";
            this.txtMAC.ReadOnly = true;
            this.txtMAC.TabStop = false;
            // 
            // txtSerialNumber
            // 
            resources.ApplyResources(this.txtSerialNumber, "txtSerialNumber");
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.ReadOnly = true;
            this.txtSerialNumber.TabStop = false;
            // 
            // lblSerialnumber
            // 
            resources.ApplyResources(this.lblSerialnumber, "lblSerialnumber");
            this.lblSerialnumber.Name = "lblSerialnumber";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblMACAdress
            // 
            resources.ApplyResources(this.lblMACAdress, "lblMACAdress");
            this.lblMACAdress.Name = "lblMACAdress";
            // 
            // lblICPID
            // 
            resources.ApplyResources(this.lblICPID, "lblICPID");
            this.lblICPID.Name = "lblICPID";
            // 
            // lblIPAddress
            // 
            resources.ApplyResources(this.lblIPAddress, "lblIPAddress");
            this.lblIPAddress.Name = "lblIPAddress";
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.grpHardwareInfo, 0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // UserControlHardwareInfo
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "UserControlHardwareInfo";
            ((System.ComponentModel.ISupportInitialize)(this.grpHardwareInfo)).EndInit();
            this.grpHardwareInfo.ResumeLayout(false);
            this.grpHardwareInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFirmwareVersion)).EndInit();
            this.flpAdditionalItems.ResumeLayout(false);
            this.flpAdditionalItems.PerformLayout();
            this.pnlHostedHardware.ResumeLayout(false);
            this.pnlHostedHardware.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtHostingServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRegisteredHardware)).EndInit();
            this.pnlSupportInfo.ResumeLayout(false);
            this.pnlSupportInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hardwareIdTxt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHardwareLastUpdated)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPwdLastUpdate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDriver)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIPAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtProductID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMAC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSerialNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        private Infragistics.Win.Misc.UltraButton cmdSettingsXml;
        private Infragistics.Win.Misc.UltraGroupBox grpHardwareInfo;
        private Infragistics.Win.Misc.UltraButton cmdDefinition;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtSerialNumber;
        private Infragistics.Win.Misc.UltraLabel lblSerialnumber;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtFirmwareVersion;
        private Infragistics.Win.Misc.UltraLabel lblVersion;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtMAC;
        private Infragistics.Win.Misc.UltraLabel lblMACAdress;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtProductID;
        private Infragistics.Win.Misc.UltraLabel lblProductID;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.Misc.UltraLabel lblName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtIPAddress;
        private Infragistics.Win.Misc.UltraLabel lblIPAddress;
        private Infragistics.Win.Misc.UltraLabel label1;
        private Infragistics.Win.Misc.UltraButton cmdURI;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor hardwareIdTxt;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDriver;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtRegisteredHardware;
        private Infragistics.Win.Misc.UltraLabel lblRegisteredHardware;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtHostingServer;
        private Infragistics.Win.Misc.UltraLabel lblHostingServer;
        private System.Windows.Forms.Panel pnlHostedHardware;
        private System.Windows.Forms.TableLayoutPanel tblPnlHidablePanels;
        private System.Windows.Forms.Panel pnlSupportInfo;
        private System.Windows.Forms.Label lblSLC;
        private Infragistics.Win.Misc.UltraLabel lblICPID;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPwdLastUpdate;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private System.Windows.Forms.Button btnUpdateHardware;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtHardwareLastUpdated;
        private Infragistics.Win.Misc.UltraLabel lblHardwareLastUpdated;
        private System.Windows.Forms.FlowLayoutPanel flpAdditionalItems;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
    }
}
