namespace VideoOS.Administration.AddIn
{
    partial class UserControlNotificationInfo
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
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlNotificationInfo));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.tabPageInfo = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grpInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            this.txtName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new Infragistics.Win.Misc.UltraLabel();
            this.tabPageEmail = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.userControlNotificationEmail1 = new VideoOS.Administration.AddIn.UserControlNotificationEmail();
            this.tabPageSMS = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grpSms = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtTimeBtwSMS = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.label5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.txtTextSMS = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.txtRecipentsSMS = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
            this.tabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpInfo)).BeginInit();
            this.grpInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            this.tabPageEmail.SuspendLayout();
            this.tabPageSMS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSms)).BeginInit();
            this.grpSms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeBtwSMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTextSMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRecipentsSMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageInfo
            // 
            resources.ApplyResources(this.tabPageInfo, "tabPageInfo");
            this.tabPageInfo.Controls.Add(this.grpInfo);
            this.tabPageInfo.Name = "tabPageInfo";
            // 
            // grpInfo
            // 
            this.grpInfo.Controls.Add(this.txtDescription);
            this.grpInfo.Controls.Add(this.lblDescription);
            this.grpInfo.Controls.Add(this.txtName);
            this.grpInfo.Controls.Add(this.lblName);
            resources.ApplyResources(this.grpInfo, "grpInfo");
            this.grpInfo.Name = "grpInfo";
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
            // tabPageEmail
            // 
            resources.ApplyResources(this.tabPageEmail, "tabPageEmail");
            this.tabPageEmail.Controls.Add(this.userControlNotificationEmail1);
            this.tabPageEmail.Name = "tabPageEmail";
            // 
            // userControlNotificationEmail1
            // 
            resources.ApplyResources(this.userControlNotificationEmail1, "userControlNotificationEmail1");
            this.userControlNotificationEmail1.Name = "userControlNotificationEmail1";
            this.userControlNotificationEmail1.DataChangedEvent += new System.EventHandler(this.control_ValueChanged);
            // 
            // tabPageSMS
            // 
            resources.ApplyResources(this.tabPageSMS, "tabPageSMS");
            this.tabPageSMS.Controls.Add(this.grpSms);
            this.tabPageSMS.Name = "tabPageSMS";
            // 
            // grpSms
            // 
            this.grpSms.Controls.Add(this.txtTimeBtwSMS);
            this.grpSms.Controls.Add(this.label5);
            this.grpSms.Controls.Add(this.ultraLabel6);
            this.grpSms.Controls.Add(this.txtTextSMS);
            this.grpSms.Controls.Add(this.ultraLabel10);
            this.grpSms.Controls.Add(this.txtRecipentsSMS);
            this.grpSms.Controls.Add(this.ultraLabel11);
            resources.ApplyResources(this.grpSms, "grpSms");
            this.grpSms.Name = "grpSms";
            // 
            // txtTimeBtwSMS
            // 
            resources.ApplyResources(this.txtTimeBtwSMS, "txtTimeBtwSMS");
            this.txtTimeBtwSMS.Name = "txtTimeBtwSMS";
            this.txtTimeBtwSMS.PromptChar = ' ';
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // ultraLabel6
            // 
            resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
            this.ultraLabel6.Name = "ultraLabel6";
            // 
            // txtTextSMS
            // 
            resources.ApplyResources(this.txtTextSMS, "txtTextSMS");
            this.txtTextSMS.Name = "txtTextSMS";
            // 
            // ultraLabel10
            // 
            resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
            this.ultraLabel10.Name = "ultraLabel10";
            // 
            // txtRecipentsSMS
            // 
            resources.ApplyResources(this.txtRecipentsSMS, "txtRecipentsSMS");
            this.txtRecipentsSMS.Name = "txtRecipentsSMS";
            // 
            // ultraLabel11
            // 
            resources.ApplyResources(this.ultraLabel11, "ultraLabel11");
            this.ultraLabel11.Name = "ultraLabel11";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.ultraTabSharedControlsPage2);
            this.tabControl.Controls.Add(this.tabPageEmail);
            this.tabControl.Controls.Add(this.tabPageSMS);
            this.tabControl.Controls.Add(this.tabPageInfo);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.tabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            ultraTab1.Key = "info";
            ultraTab1.TabPage = this.tabPageInfo;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "email";
            ultraTab2.TabPage = this.tabPageEmail;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab3.Key = "sms";
            ultraTab3.TabPage = this.tabPageSMS;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.Visible = false;
            ultraTab3.ForceApplyResources = "";
            this.tabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            // 
            // ultraTabSharedControlsPage2
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage2, "ultraTabSharedControlsPage2");
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            // 
            // UserControlNotificationInfo
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tabControl);
            this.Name = "UserControlNotificationInfo";
            resources.ApplyResources(this, "$this");
            this.tabPageInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpInfo)).EndInit();
            this.grpInfo.ResumeLayout(false);
            this.grpInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            this.tabPageEmail.ResumeLayout(false);
            this.tabPageSMS.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSms)).EndInit();
            this.grpSms.ResumeLayout(false);
            this.grpSms.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTimeBtwSMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTextSMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRecipentsSMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
        private Infragistics.Win.Misc.UltraLabel lblName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtTextSMS;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtRecipentsSMS;
        private Infragistics.Win.Misc.UltraLabel ultraLabel11;
        private Infragistics.Win.Misc.UltraLabel label5;
        private Infragistics.Win.Misc.UltraGroupBox grpInfo;
        private Infragistics.Win.Misc.UltraGroupBox grpSms;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtTimeBtwSMS;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageInfo;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageEmail;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageSMS;
        private UserControlNotificationEmail userControlNotificationEmail1;
    }
}
