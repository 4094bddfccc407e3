namespace VideoOS.Server.ChangeSqlAddress
{
    partial class ChangeSqlAddressForm
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl Wizard;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage TabSharedControlsPage;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TagPageSelectService;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageSqlServer;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageDatabase;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnBack;
        private Infragistics.Win.Misc.UltraButton btnNext;
        private System.Windows.Forms.Panel pnlSelectService;
        private System.Windows.Forms.Label lblSelectServiceSeperator;
        private Infragistics.Win.Misc.UltraLabel lblSelectService2;
        private Infragistics.Win.Misc.UltraLabel lblSelectService1;
        private System.Windows.Forms.Label lblSeperator;
        private VideoOS.Common.Controls.LogoVerticalResizable logoSelectService;
        private Infragistics.Win.Misc.UltraLabel lblSelectService3;
        private System.Windows.Forms.RadioButton rbtLogServer;
        private System.Windows.Forms.RadioButton rbtMSandES;
        private System.Windows.Forms.Label lblManagementServer2;
        private System.Windows.Forms.ComboBox cboSqlServer;
        private System.Windows.Forms.Label lblNewSqlServer;
        private System.Windows.Forms.Label lblCurrentSqlServer;
        private System.Windows.Forms.Label lblNewDatabase;
        private System.Windows.Forms.Label lblCurrentSqlDatabase;
        private System.Windows.Forms.Label lblManagementServer3;
        private System.Windows.Forms.ComboBox cboSqlDatabase;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable2;
        private VideoOS.Common.Controls.LogoHorizontalResizable logoHorizontalResizable3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeSqlAddressForm));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.TagPageSelectService = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.logoSelectService = new VideoOS.Common.Controls.LogoVerticalResizable();
            this.pnlSelectService = new System.Windows.Forms.Panel();
            this.lblSelectService3 = new Infragistics.Win.Misc.UltraLabel();
            this.rbtLogServer = new System.Windows.Forms.RadioButton();
            this.rbtMSandES = new System.Windows.Forms.RadioButton();
            this.lblSelectServiceSeperator = new System.Windows.Forms.Label();
            this.lblSelectService2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSelectService1 = new Infragistics.Win.Misc.UltraLabel();
            this.TabPageSqlServer = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.logoHorizontalResizable2 = new VideoOS.Common.Controls.LogoHorizontalResizable();
            this.lblNewSqlServer = new System.Windows.Forms.Label();
            this.lblCurrentSqlServer = new System.Windows.Forms.Label();
            this.lblManagementServer2 = new System.Windows.Forms.Label();
            this.cboSqlServer = new System.Windows.Forms.ComboBox();
            this.TabPageDatabase = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.logoHorizontalResizable3 = new VideoOS.Common.Controls.LogoHorizontalResizable();
            this.lblNewDatabase = new System.Windows.Forms.Label();
            this.lblCurrentSqlDatabase = new System.Windows.Forms.Label();
            this.lblManagementServer3 = new System.Windows.Forms.Label();
            this.cboSqlDatabase = new System.Windows.Forms.ComboBox();
            this.Wizard = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.TabSharedControlsPage = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.lblSeperator = new System.Windows.Forms.Label();
            this.btnBack = new Infragistics.Win.Misc.UltraButton();
            this.btnNext = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.TagPageSelectService.SuspendLayout();
            this.pnlSelectService.SuspendLayout();
            this.TabPageSqlServer.SuspendLayout();
            this.TabPageDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Wizard)).BeginInit();
            this.Wizard.SuspendLayout();
            this.TabSharedControlsPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // TagPageSelectService
            // 
            this.TagPageSelectService.Controls.Add(this.logoSelectService);
            this.TagPageSelectService.Controls.Add(this.pnlSelectService);
            resources.ApplyResources(this.TagPageSelectService, "TagPageSelectService");
            this.TagPageSelectService.Name = "TagPageSelectService";
            // 
            // logoSelectService
            // 
            resources.ApplyResources(this.logoSelectService, "logoSelectService");
            this.logoSelectService.Name = "logoSelectService";
            this.logoSelectService.TabStop = false;
            // 
            // pnlSelectService
            // 
            resources.ApplyResources(this.pnlSelectService, "pnlSelectService");
            this.pnlSelectService.BackColor = System.Drawing.Color.White;
            this.pnlSelectService.Controls.Add(this.lblSelectService3);
            this.pnlSelectService.Controls.Add(this.rbtLogServer);
            this.pnlSelectService.Controls.Add(this.rbtMSandES);
            this.pnlSelectService.Controls.Add(this.lblSelectServiceSeperator);
            this.pnlSelectService.Controls.Add(this.lblSelectService2);
            this.pnlSelectService.Controls.Add(this.lblSelectService1);
            this.pnlSelectService.Name = "pnlSelectService";
            this.pnlSelectService.TabStop = true;
            // 
            // lblSelectService3
            // 
            resources.ApplyResources(this.lblSelectService3, "lblSelectService3");
            this.lblSelectService3.Name = "lblSelectService3";
            // 
            // rbtLogServer
            // 
            resources.ApplyResources(this.rbtLogServer, "rbtLogServer");
            this.rbtLogServer.Name = "rbtLogServer";
            this.rbtLogServer.TabStop = true;
            this.rbtLogServer.UseVisualStyleBackColor = true;
            // 
            // rbtMSandES
            // 
            resources.ApplyResources(this.rbtMSandES, "rbtMSandES");
            this.rbtMSandES.Checked = true;
            this.rbtMSandES.Name = "rbtMSandES";
            this.rbtMSandES.TabStop = true;
            this.rbtMSandES.UseVisualStyleBackColor = true;
            // 
            // lblSelectServiceSeperator
            // 
            resources.ApplyResources(this.lblSelectServiceSeperator, "lblSelectServiceSeperator");
            this.lblSelectServiceSeperator.BackColor = System.Drawing.SystemColors.GrayText;
            this.lblSelectServiceSeperator.Name = "lblSelectServiceSeperator";
            // 
            // lblSelectService2
            // 
            resources.ApplyResources(this.lblSelectService2, "lblSelectService2");
            this.lblSelectService2.Name = "lblSelectService2";
            // 
            // lblSelectService1
            // 
            resources.ApplyResources(this.lblSelectService1, "lblSelectService1");
            this.lblSelectService1.Name = "lblSelectService1";
            // 
            // TabPageSqlServer
            // 
            this.TabPageSqlServer.Controls.Add(this.logoHorizontalResizable2);
            this.TabPageSqlServer.Controls.Add(this.lblNewSqlServer);
            this.TabPageSqlServer.Controls.Add(this.lblCurrentSqlServer);
            this.TabPageSqlServer.Controls.Add(this.lblManagementServer2);
            this.TabPageSqlServer.Controls.Add(this.cboSqlServer);
            resources.ApplyResources(this.TabPageSqlServer, "TabPageSqlServer");
            this.TabPageSqlServer.Name = "TabPageSqlServer";
            // 
            // logoHorizontalResizable2
            // 
            resources.ApplyResources(this.logoHorizontalResizable2, "logoHorizontalResizable2");
            this.logoHorizontalResizable2.Name = "logoHorizontalResizable2";
            // 
            // lblNewSqlServer
            // 
            resources.ApplyResources(this.lblNewSqlServer, "lblNewSqlServer");
            this.lblNewSqlServer.Name = "lblNewSqlServer";
            // 
            // lblCurrentSqlServer
            // 
            resources.ApplyResources(this.lblCurrentSqlServer, "lblCurrentSqlServer");
            this.lblCurrentSqlServer.Name = "lblCurrentSqlServer";
            // 
            // lblManagementServer2
            // 
            resources.ApplyResources(this.lblManagementServer2, "lblManagementServer2");
            this.lblManagementServer2.Name = "lblManagementServer2";
            // 
            // cboSqlServer
            // 
            this.cboSqlServer.FormattingEnabled = true;
            resources.ApplyResources(this.cboSqlServer, "cboSqlServer");
            this.cboSqlServer.Name = "cboSqlServer";
            // 
            // TabPageDatabase
            // 
            this.TabPageDatabase.Controls.Add(this.logoHorizontalResizable3);
            this.TabPageDatabase.Controls.Add(this.lblNewDatabase);
            this.TabPageDatabase.Controls.Add(this.lblCurrentSqlDatabase);
            this.TabPageDatabase.Controls.Add(this.lblManagementServer3);
            this.TabPageDatabase.Controls.Add(this.cboSqlDatabase);
            resources.ApplyResources(this.TabPageDatabase, "TabPageDatabase");
            this.TabPageDatabase.Name = "TabPageDatabase";
            // 
            // logoHorizontalResizable3
            // 
            resources.ApplyResources(this.logoHorizontalResizable3, "logoHorizontalResizable3");
            this.logoHorizontalResizable3.Name = "logoHorizontalResizable3";
            // 
            // lblNewDatabase
            // 
            resources.ApplyResources(this.lblNewDatabase, "lblNewDatabase");
            this.lblNewDatabase.Name = "lblNewDatabase";
            // 
            // lblCurrentSqlDatabase
            // 
            resources.ApplyResources(this.lblCurrentSqlDatabase, "lblCurrentSqlDatabase");
            this.lblCurrentSqlDatabase.Name = "lblCurrentSqlDatabase";
            // 
            // lblManagementServer3
            // 
            resources.ApplyResources(this.lblManagementServer3, "lblManagementServer3");
            this.lblManagementServer3.Name = "lblManagementServer3";
            // 
            // cboSqlDatabase
            // 
            this.cboSqlDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSqlDatabase.FormattingEnabled = true;
            resources.ApplyResources(this.cboSqlDatabase, "cboSqlDatabase");
            this.cboSqlDatabase.Name = "cboSqlDatabase";
            // 
            // Wizard
            // 
            this.Wizard.Controls.Add(this.TabSharedControlsPage);
            this.Wizard.Controls.Add(this.TagPageSelectService);
            this.Wizard.Controls.Add(this.TabPageSqlServer);
            this.Wizard.Controls.Add(this.TabPageDatabase);
            resources.ApplyResources(this.Wizard, "Wizard");
            this.Wizard.Name = "Wizard";
            this.Wizard.ScrollButtons = Infragistics.Win.UltraWinTabs.TabScrollButtons.None;
            this.Wizard.SharedControlsPage = this.TabSharedControlsPage;
            this.Wizard.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            ultraTab1.Key = "Service";
            ultraTab1.TabPage = this.TagPageSelectService;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "SqlServer";
            ultraTab2.TabPage = this.TabPageSqlServer;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab3.Key = "SqlDatabase";
            ultraTab3.TabPage = this.TabPageDatabase;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            this.Wizard.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            this.Wizard.TabStop = false;
            // 
            // TabSharedControlsPage
            // 
            this.TabSharedControlsPage.Controls.Add(this.lblSeperator);
            this.TabSharedControlsPage.Controls.Add(this.btnBack);
            this.TabSharedControlsPage.Controls.Add(this.btnNext);
            this.TabSharedControlsPage.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.TabSharedControlsPage, "TabSharedControlsPage");
            this.TabSharedControlsPage.Name = "TabSharedControlsPage";
            // 
            // lblSeperator
            // 
            resources.ApplyResources(this.lblSeperator, "lblSeperator");
            this.lblSeperator.BackColor = System.Drawing.SystemColors.GrayText;
            this.lblSeperator.Name = "lblSeperator";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ChangeSqlAddressForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Wizard);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeSqlAddressForm";
            this.Load += new System.EventHandler(this.ChangeSqlAddress_Load);
            this.TagPageSelectService.ResumeLayout(false);
            this.pnlSelectService.ResumeLayout(false);
            this.pnlSelectService.PerformLayout();
            this.TabPageSqlServer.ResumeLayout(false);
            this.TabPageDatabase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Wizard)).EndInit();
            this.Wizard.ResumeLayout(false);
            this.TabSharedControlsPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
