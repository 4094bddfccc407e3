namespace VideoOS.Installer.UI
{
    partial class WizardPageServerSelection
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.textBoxServerUrl = new System.Windows.Forms.TextBox();
            this.labelHeadline = new System.Windows.Forms.Label();
            this.labelSubHeading = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.labelExample = new System.Windows.Forms.Label();
            this.errorIcon = new System.Windows.Forms.PictureBox();
            this.WizardPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // WizardPage
            // 
            this.WizardPage.AutoScaleDimensions = new System.Drawing.SizeF(0F, 0F);
            this.WizardPage.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.WizardPage.BackColor = System.Drawing.Color.Transparent;
            this.WizardPage.Controls.Add(this.errorIcon);
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.labelSubHeading);
            this.WizardPage.Controls.Add(this.textBoxServerUrl);
            this.WizardPage.Controls.Add(this.labelMessage);
            this.WizardPage.Controls.Add(this.labelExample);
            this.WizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WizardPage.FinishPage = false;
            this.WizardPage.FlowId = new System.Guid("dec26ad0-4da2-4ca3-96ae-33461a9aebd9");
            this.WizardPage.Location = new System.Drawing.Point(0, 0);
            this.WizardPage.Name = "ServerSelectionPage";
            this.WizardPage.Size = new System.Drawing.Size(634, 492);
            this.WizardPage.TabIndex = 0;
            this.WizardPage.PageActivated += new VideoOS.Installer.UI.Framework.PageEventHandler(this.WizardPage_PageActivated);
            // 
            // textBoxServerUrl
            // 
            this.textBoxServerUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.textBoxServerUrl.Location = new System.Drawing.Point(49, 176);
            this.textBoxServerUrl.Name = "textBoxServerUrl";
            this.textBoxServerUrl.Size = new System.Drawing.Size(429, 22);
            this.textBoxServerUrl.TabIndex = 8;
            this.textBoxServerUrl.Text = "http://localhost";
            this.textBoxServerUrl.TextChanged += new System.EventHandler(this.textBoxServerUrl_TextChanged);
            // 
            // labelHeadline
            // 
            this.labelHeadline.Font = new System.Drawing.Font("Arial", 16F);
            this.labelHeadline.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeadline.Location = new System.Drawing.Point(44, 40);
            this.labelHeadline.Name = "labelHeadline";
            this.labelHeadline.Size = new System.Drawing.Size(539, 50);
            this.labelHeadline.TabIndex = 6;
            this.labelHeadline.Text = "[Specify Management Server]";
            // 
            // labelSubHeading
            // 
            this.labelSubHeading.Font = new System.Drawing.Font("Arial", 9F);
            this.labelSubHeading.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelSubHeading.Location = new System.Drawing.Point(46, 131);
            this.labelSubHeading.Name = "labelSubHeading";
            this.labelSubHeading.Size = new System.Drawing.Size(540, 42);
            this.labelSubHeading.TabIndex = 7;
            this.labelSubHeading.Text = "[Specify URL URL to the management server:";
            // 
            // labelMessage
            // 
            this.labelMessage.Font = new System.Drawing.Font("Arial", 9F);
            this.labelMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelMessage.Location = new System.Drawing.Point(66, 243);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(520, 63);
            this.labelMessage.TabIndex = 8;
            this.labelMessage.Text = "[Message]";
            // 
            // labelExample
            // 
            this.labelExample.Font = new System.Drawing.Font("Arial", 9F);
            this.labelExample.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelExample.Location = new System.Drawing.Point(46, 205);
            this.labelExample.Name = "labelExample";
            this.labelExample.Size = new System.Drawing.Size(540, 42);
            this.labelExample.TabIndex = 9;
            this.labelExample.Text = "Example...";
            // 
            // errorIcon
            // 
            this.errorIcon.BackColor = System.Drawing.Color.Transparent;
            this.errorIcon.Image = global::VideoOS.Installer.UI.Properties.Resources.error;
            this.errorIcon.Location = new System.Drawing.Point(46, 243);
            this.errorIcon.Name = "errorIcon";
            this.errorIcon.Size = new System.Drawing.Size(16, 16);
            this.errorIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.errorIcon.TabIndex = 1;
            this.errorIcon.TabStop = false;
            // 
            // WizardPageServerSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPageServerSelection";
            this.PageName = "ServerSelectionPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorIcon)).EndInit();
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxServerUrl;
        private System.Windows.Forms.Label labelHeadline;
        private System.Windows.Forms.Label labelSubHeading;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelExample;
        private System.Windows.Forms.PictureBox errorIcon;
    }
}
