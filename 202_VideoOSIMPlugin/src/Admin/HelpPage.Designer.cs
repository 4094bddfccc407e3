namespace VideoOS.IM.Plugin.Admin
{
    partial class HelpPage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox _bannerLeft;
        private System.Windows.Forms.Panel _banner;
        private System.Windows.Forms.PictureBox _bannerRight;
        private System.Windows.Forms.PictureBox _bannerMiddle;
        private System.Windows.Forms.PictureBox _incidentsIcon;
        private System.Windows.Forms.Label _incidentsLabel;
        private System.Windows.Forms.WebBrowser _centralHelpPage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this._banner = new System.Windows.Forms.Panel();
            this._bannerMiddle = new System.Windows.Forms.PictureBox();
            this._bannerRight = new System.Windows.Forms.PictureBox();
            this._bannerLeft = new System.Windows.Forms.PictureBox();
            this._incidentsIcon = new System.Windows.Forms.PictureBox();
            this._incidentsLabel = new System.Windows.Forms.Label();
            this._centralHelpPage = new System.Windows.Forms.WebBrowser();
            this._banner.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bannerMiddle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bannerRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bannerLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._incidentsIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // _banner
            // 
            this._banner.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._banner.Controls.Add(this._bannerLeft);
            this._banner.Controls.Add(this._bannerMiddle);
            this._banner.Controls.Add(this._bannerRight);
            this._banner.Location = new System.Drawing.Point(0, 0);
            this._banner.Name = "_banner";
            this._banner.MinimumSize = new System.Drawing.Size(758, 77);
            this._banner.TabIndex = 1;
            // 
            // _bannerMiddle
            // 
            this._bannerMiddle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._bannerMiddle.Location = new System.Drawing.Point(456, 0);
            this._bannerMiddle.Margin = new System.Windows.Forms.Padding(0);
            this._bannerMiddle.Name = "_bannerMiddle";
            this._bannerMiddle.Size = new System.Drawing.Size(8, 77);
            this._bannerMiddle.TabIndex = 2;
            this._bannerMiddle.TabStop = false;
            // 
            // _bannerRight
            // 
            this._bannerRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._bannerRight.Location = new System.Drawing.Point(464, 0);
            this._bannerRight.Margin = new System.Windows.Forms.Padding(0);
            this._bannerRight.MinimumSize = new System.Drawing.Size(294, 77);
            this._bannerRight.Name = "_bannerRight";
            this._bannerRight.Size = new System.Drawing.Size(294, 77);
            this._bannerRight.TabIndex = 1;
            this._bannerRight.TabStop = false;
            // 
            // _bannerLeft
            // 
            this._bannerLeft.Location = new System.Drawing.Point(0, 0);
            this._bannerLeft.Margin = new System.Windows.Forms.Padding(0);
            this._bannerLeft.MinimumSize = new System.Drawing.Size(456, 77);
            this._bannerLeft.Name = "_bannerLeft";
            this._bannerLeft.Size = new System.Drawing.Size(456, 77);
            this._bannerLeft.TabIndex = 0;
            this._bannerLeft.TabStop = false;
            // 
            // _incidentsIcon
            // 
            this._incidentsIcon.Location = new System.Drawing.Point(75, 86);
            this._incidentsIcon.Name = "_incidentsIcon";
            this._incidentsIcon.Size = new System.Drawing.Size(32, 32);
            this._incidentsIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._incidentsIcon.TabIndex = 2;
            this._incidentsIcon.TabStop = false;
            // 
            // _incidentsLabel
            // 
            this._incidentsLabel.AutoSize = true;
            this._incidentsLabel.Font = new System.Drawing.Font("Trebuchet MS", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._incidentsLabel.Location = new System.Drawing.Point(110, 88);
            this._incidentsLabel.Name = "_incidentsLabel";
            this._incidentsLabel.Size = new System.Drawing.Size(0, 148);
            this._incidentsLabel.TabIndex = 3;
            // 
            // _centralHelpPage
            // 
            this._centralHelpPage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._centralHelpPage.IsWebBrowserContextMenuEnabled = false;
            this._centralHelpPage.Location = new System.Drawing.Point(112, 131);
            this._centralHelpPage.Name = "_centralHelpPage";
            this._centralHelpPage.ScriptErrorsSuppressed = true;
            this._centralHelpPage.Size = new System.Drawing.Size(643, 300);
            this._centralHelpPage.TabIndex = 4;
            this._centralHelpPage.WebBrowserShortcutsEnabled = false;
            // 
            // HelpPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._centralHelpPage);
            this.Controls.Add(this._incidentsLabel);
            this.Controls.Add(this._incidentsIcon);
            this.Controls.Add(this._banner);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "HelpPage";
            this.Size = new System.Drawing.Size(758, 431);
            this._banner.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._bannerMiddle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bannerRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bannerLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._incidentsIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
