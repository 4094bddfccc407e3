namespace VideoOS.UI.Common.Forms 
{
	partial class DialogLoginForm
	{
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogLoginForm));
            this.PictureLogo = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this._buttonsPanel = new System.Windows.Forms.Panel();
            this._restartedWarningLabel = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.loginProgressBar = new VideoOS.UI.Common.Forms.Login.LoginProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.PictureLogo)).BeginInit();
            this._buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PictureLogo
            // 
            resources.ApplyResources(this.PictureLogo, "PictureLogo");
            this.PictureLogo.Name = "PictureLogo";
            this.PictureLogo.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _buttonsPanel
            // 
            resources.ApplyResources(this._buttonsPanel, "_buttonsPanel");
            this._buttonsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this._buttonsPanel.Controls.Add(this.btnConnect);
            this._buttonsPanel.Controls.Add(this.btnCancel);
            this._buttonsPanel.Name = "_buttonsPanel";
            // 
            // _restartedWarningLabel
            // 
            resources.ApplyResources(this._restartedWarningLabel, "_restartedWarningLabel");
            this._restartedWarningLabel.ForeColor = System.Drawing.SystemColors.Highlight;
            this._restartedWarningLabel.Name = "_restartedWarningLabel";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.OnConnect);
            // 
            // loginProgressBar
            // 
            resources.ApplyResources(this.loginProgressBar, "loginProgressBar");
            this.loginProgressBar.BackColor = System.Drawing.Color.LightBlue;
            this.loginProgressBar.GradientColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(73)))), ((int)(((byte)(116)))));
            this.loginProgressBar.GradientColor2 = System.Drawing.Color.LightBlue;
            this.loginProgressBar.Interval = 10;
            this.loginProgressBar.Name = "loginProgressBar";
            this.loginProgressBar.Progress = 0;
            this.loginProgressBar.ScrollWay = VideoOS.UI.Common.Forms.Login.LoginProgressBar.SCROLLGRADIENTALIGN.HORIZONTAL;
            this.loginProgressBar.Speed = 0;
            this.loginProgressBar.TabStop = false;
            // 
            // DialogLoginForm
            // 
            this.AcceptButton = this.btnConnect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this._buttonsPanel);
            this.Controls.Add(this._restartedWarningLabel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.loginProgressBar);
            this.Controls.Add(this.PictureLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogLoginForm";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DialogLoginForm_FormClosed);
            this.Load += new System.EventHandler(this.DialogLoginForm_Load);
            this.Shown += new System.EventHandler(this.DialogLoginForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DialogLoginForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.PictureLogo)).EndInit();
            this._buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox  PictureLogo;
        private VideoOS.UI.Common.Forms.Login.LoginProgressBar loginProgressBar;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label _restartedWarningLabel;
        private System.Windows.Forms.Panel _buttonsPanel;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnCancel;
    }
}
