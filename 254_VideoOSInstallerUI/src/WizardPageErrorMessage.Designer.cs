namespace VideoOS.Installer.UI
{
    partial class WizardPageErrorMessage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelHeadline;
        private System.Windows.Forms.LinkLabel labelSubHeading;
        private System.Windows.Forms.Button buttonDone;
        private System.Windows.Forms.Button buttonAction;
        private System.Windows.Forms.Panel errorMessagePanel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageErrorMessage));
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelSubHeading = new System.Windows.Forms.LinkLabel();
            this.buttonDone = new System.Windows.Forms.Button();
            this.buttonAction = new System.Windows.Forms.Button();
            this.errorMessagePanel = new System.Windows.Forms.Panel();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.Controls.Add(this.errorMessagePanel);
            this.WizardPage.Controls.Add(this.buttonAction);
            this.WizardPage.Controls.Add(this.buttonDone);
            this.WizardPage.Controls.Add(this.labelSubHeading);
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.FinishPage = true;
            this.WizardPage.FlowId = new System.Guid("0751a8c0-2056-4c7b-abe3-9e5e71af20cf");
            this.WizardPage.CloseFromBack += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_CloseFromBack);
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            // 
            // labelHeadline
            // 
            resources.ApplyResources(this.labelHeadline, "labelHeadline");
            this.labelHeadline.Name = "labelHeadline";
            // 
            // labelSubHeading
            // 
            this.labelSubHeading.LinkColor = System.Drawing.Color.FromArgb(64, 141, 217);
            this.labelSubHeading.VisitedLinkColor = System.Drawing.Color.FromArgb(64, 141, 217);
            this.labelSubHeading.ActiveLinkColor = System.Drawing.Color.FromArgb(255, 64, 64);
            this.labelSubHeading.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelSubHeading, "labelSubHeading");
            this.labelSubHeading.Name = "labelSubHeading";
            // 
            // buttonDone
            // 
            resources.ApplyResources(this.buttonDone, "buttonDone");
            this.buttonDone.Name = "buttonDone";
            this.buttonDone.UseVisualStyleBackColor = true;
            this.buttonDone.Click += new System.EventHandler(this.buttonDone_Click);
            // 
            // buttonAction
            // 
            resources.ApplyResources(this.buttonAction, "buttonAction");
            this.buttonAction.Name = "buttonAction";
            this.buttonAction.UseVisualStyleBackColor = true;
            this.buttonAction.Click += new System.EventHandler(this.buttonAction_Click);
            // 
            // errorMessagePanel
            // 
            resources.ApplyResources(this.errorMessagePanel, "errorMessagePanel");
            this.errorMessagePanel.Name = "errorMessagePanel";
            // 
            // WizardPageErrorMessage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageErrorMessage";
            this.PageName = "ErrorMessagePage";
            this.WizardPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
