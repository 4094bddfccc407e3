namespace VideoOS.Mobile.Administrator.Admin
{
    partial class ProcessingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessingForm));
            this.labelText = new System.Windows.Forms.Label();
            this.progressBarState = new System.Windows.Forms.ProgressBar();
            this.timerCheckClosure = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelText
            // 
            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.Name = "labelText";
            // 
            // progressBarState
            // 
            resources.ApplyResources(this.progressBarState, "progressBarState");
            this.progressBarState.Name = "progressBarState";
            this.progressBarState.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // timerCheckClosure
            // 
            this.timerCheckClosure.Enabled = true;
            this.timerCheckClosure.Interval = 500;
            this.timerCheckClosure.Tick += new System.EventHandler(this.TimerCheckClosureTick);
            // 
            // ProcessingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ControlBox = false;
            this.Controls.Add(this.progressBarState);
            this.Controls.Add(this.labelText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProcessingForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.ProgressBar progressBarState;
        private System.Windows.Forms.Timer timerCheckClosure;
    }
}
