namespace VideoOS.RemoteClient.Application.UI.StartUpScreen.Offline
{
    using Login = VideoOS.UI.Common.Forms.Login;

    partial class OfflineStartScreen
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OfflineStartScreen));
            this._closeButton = new System.Windows.Forms.Button();
            this._topLogoPictureBox = new System.Windows.Forms.PictureBox();
            this._infoRichTextBox = new System.Windows.Forms.RichTextBox();
            this._loginProgressBar = new Login.LoginProgressBar();
            this._doNotShowCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._topLogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _closeButton
            // 
            resources.ApplyResources(this._closeButton, "_closeButton");
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._closeButton.Name = "_closeButton";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _topLogoPictureBox
            // 
            resources.ApplyResources(this._topLogoPictureBox, "_topLogoPictureBox");
            this._topLogoPictureBox.Name = "_topLogoPictureBox";
            this._topLogoPictureBox.TabStop = false;
            // 
            // _infoRichTextBox
            // 
            resources.ApplyResources(this._infoRichTextBox, "_infoRichTextBox");
            this._infoRichTextBox.Name = "_infoRichTextBox";
            this._infoRichTextBox.ReadOnly = true;
            this._infoRichTextBox.Text = VideoOS.RemoteClient.Application.UI.Options.resources.Strings.LanguageOptionComponentDescription;
            // 
            // _loginProgressBar
            // 
            resources.ApplyResources(this._loginProgressBar, "_loginProgressBar");
            this._loginProgressBar.BackColor = System.Drawing.Color.LightBlue;
            this._loginProgressBar.GradientColor1 = System.Drawing.Color.FromArgb(16, 73, 116);
            this._loginProgressBar.GradientColor2 = System.Drawing.Color.LightBlue;
            this._loginProgressBar.Interval = 10;
            this._loginProgressBar.Name = "_loginProgressBar";
            this._loginProgressBar.Progress = 0;
            this._loginProgressBar.ScrollWay = Login.LoginProgressBar.SCROLLGRADIENTALIGN.HORIZONTAL;
            this._loginProgressBar.Speed = 0;
            this._loginProgressBar.TabStop = false;
            // 
            // _doNotShowCheckBox
            // 
            resources.ApplyResources(this._doNotShowCheckBox, "_doNotShowCheckBox");
            this._doNotShowCheckBox.Name = "_doNotShowCheckBox";
            this._doNotShowCheckBox.UseVisualStyleBackColor = true;
            // 
            // OfflineStartScreen
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._doNotShowCheckBox);
            this.Controls.Add(this._loginProgressBar);
            this.Controls.Add(this._infoRichTextBox);
            this.Controls.Add(this._topLogoPictureBox);
            this.Controls.Add(this._closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OfflineStartScreen";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this._topLogoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.PictureBox _topLogoPictureBox;
        private System.Windows.Forms.RichTextBox _infoRichTextBox;
        private Login.LoginProgressBar _loginProgressBar;
        private System.Windows.Forms.CheckBox _doNotShowCheckBox;
    }
}
