namespace VideoOS.RemoteClient.Application.UI.Common
{
    using Login = VideoOS.UI.Common.Forms.Login;

    partial class ReloadingConfigurationProgress
    {
        private System.ComponentModel.IContainer components;

        private Login.LoginProgressBar loginProgressBar1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReloadingConfigurationProgress));
            this.loginProgressBar1 = new Login.LoginProgressBar();
            this.SuspendLayout();
            // 
            // loginProgressBar1
            // 
            this.loginProgressBar1.BackColor = System.Drawing.Color.LightBlue;
            resources.ApplyResources(this.loginProgressBar1, "loginProgressBar1");
            this.loginProgressBar1.GradientColor1 = System.Drawing.Color.FromArgb(16, 73, 116);
            this.loginProgressBar1.GradientColor2 = System.Drawing.Color.LightBlue;
            this.loginProgressBar1.Interval = 10;
            this.loginProgressBar1.Name = "loginProgressBar1";
            this.loginProgressBar1.Progress = 0;
            this.loginProgressBar1.ScrollWay = default(Login.LoginProgressBar.SCROLLGRADIENTALIGN);
            this.loginProgressBar1.Speed = 0;
            this.loginProgressBar1.UseWaitCursor = true;
            // 
            // ReloadingConfigurationProgress
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.loginProgressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReloadingConfigurationProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.UseWaitCursor = true;
            this.ResumeLayout(false);
        }
    }
}
