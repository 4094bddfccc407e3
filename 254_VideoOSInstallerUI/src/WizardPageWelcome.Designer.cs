namespace VideoOS.Installer.UI
{
    partial class WizardPageWelcome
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageWelcome));
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelSubHeading = new System.Windows.Forms.Label();
            this.buttonInstallTrialVersion = new System.Windows.Forms.Button();
            this.labelLicenseFileLocation = new System.Windows.Forms.Label();
            this.textBoxLicenseFileLocation = new System.Windows.Forms.TextBox();
            this.buttonContinue = new System.Windows.Forms.Button();
            this.buttonBrowseForLicenseFile = new System.Windows.Forms.Button();
            this.labelActivation = new System.Windows.Forms.Label();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.buttonBrowseForLicenseFile);
            this.WizardPage.Controls.Add(this.buttonContinue);
            this.WizardPage.Controls.Add(this.textBoxLicenseFileLocation);
            this.WizardPage.Controls.Add(this.labelLicenseFileLocation);
            this.WizardPage.Controls.Add(this.buttonInstallTrialVersion);
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.labelSubHeading);
            this.WizardPage.Controls.Add(this.labelActivation);
            resources.ApplyResources(this.WizardPage, "WizardPage");
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("1365801c-1f97-4772-967f-d94a394a6ba5");
            this.WizardPage.Name = "WizardPage";
            this.WizardPage.ShowFromBack += new System.EventHandler(this.wizardPage_ShowFromBack);
            this.WizardPage.ShowFromNext += new System.EventHandler(this.wizardPage_ShowFromNext);
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            // 
            // labelHeadline
            // 
            resources.ApplyResources(this.labelHeadline, "labelHeadline");
            this.labelHeadline.Name = "labelHeadline";
            // 
            // labelSubHeading
            // 
            resources.ApplyResources(this.labelSubHeading, "labelSubHeading");
            this.labelSubHeading.Name = "labelSubHeading";
            // 
            // buttonInstallTrialVersion
            // 
            this.buttonInstallTrialVersion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.buttonInstallTrialVersion, "buttonInstallTrialVersion");
            this.buttonInstallTrialVersion.Name = "buttonInstallTrialVersion";
            this.buttonInstallTrialVersion.UseVisualStyleBackColor = false;
            this.buttonInstallTrialVersion.Click += new System.EventHandler(this.buttonInstallTrialVersion_Click);
            // 
            // labelLicenseFileLocation
            // 
            resources.ApplyResources(this.labelLicenseFileLocation, "labelLicenseFileLocation");
            this.labelLicenseFileLocation.Name = "labelLicenseFileLocation";
            // 
            // textBoxLicenseFileLocation
            // 
            resources.ApplyResources(this.textBoxLicenseFileLocation, "textBoxLicenseFileLocation");
            this.textBoxLicenseFileLocation.Name = "textBoxLicenseFileLocation";
            this.textBoxLicenseFileLocation.TextChanged += new System.EventHandler(this.textBoxLicenseFileLocation_TextChanged);
            // 
            // buttonContinue
            // 
            resources.ApplyResources(this.buttonContinue, "buttonContinue");
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.UseVisualStyleBackColor = true;
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // buttonBrowseForLicenseFile
            // 
            resources.ApplyResources(this.buttonBrowseForLicenseFile, "buttonBrowseForLicenseFile");
            this.buttonBrowseForLicenseFile.Name = "buttonBrowseForLicenseFile";
            this.buttonBrowseForLicenseFile.UseVisualStyleBackColor = true;
            this.buttonBrowseForLicenseFile.Click += new System.EventHandler(this.buttonBrowseForLicenseFile_Click);
            // 
            // labelActivation
            // 
            resources.ApplyResources(this.labelActivation, "labelActivation");
            this.labelActivation.Name = "labelActivation";
            // 
            // WizardPageWelcome
            // 
            this.Name = "WizardPageWelcome";
            this.PageName = "WelcomePage";
            this.Load += new System.EventHandler(this.WizardPageWelcome_Load);
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelHeadline;
        private System.Windows.Forms.Label labelSubHeading;
        private System.Windows.Forms.Button buttonInstallTrialVersion;
        private System.Windows.Forms.Button buttonContinue;
        private System.Windows.Forms.TextBox textBoxLicenseFileLocation;
        private System.Windows.Forms.Label labelLicenseFileLocation;
        private System.Windows.Forms.Button buttonBrowseForLicenseFile;
        private System.Windows.Forms.Label labelActivation;
    }
}
