namespace VideoOS.Mobile.TrayController.Common
{
    partial class TrayControllerCommon
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer lohCleanupTimer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrayControllerCommon));
            this.lohCleanupTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lohCleanupTimer
            // 
            this.lohCleanupTimer.Enabled = true;
            this.lohCleanupTimer.Interval = 60000;
            this.lohCleanupTimer.Tick += new System.EventHandler(this.OnLohCleanupTimerTick);
            // 
            // TrayControllerCommon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TrayControllerCommon";
            this.Text = "XPMO Server Controller";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TrayController_FormClosing);
            this.Load += new System.EventHandler(this.TrayController_Load);
            this.ResumeLayout(false);
        }
    }
}
