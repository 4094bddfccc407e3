namespace VideoOS.RemoteClient.Plugin.Alert.SSCMInstaller
{
    partial class FormSSCM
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSSCM));
            this._installButton = new System.Windows.Forms.Button();
            this._closelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _installButton
            // 
            this._installButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._installButton, "_installButton");
            this._installButton.Name = "_installButton";
            this._installButton.UseVisualStyleBackColor = true;
            this._installButton.Click += new System.EventHandler(this._installButton_Click);
            // 
            // _closelButton
            // 
            this._closelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._closelButton, "_closelButton");
            this._closelButton.Name = "_closelButton";
            this._closelButton.UseVisualStyleBackColor = true;
            this._closelButton.Click += new System.EventHandler(this._closelButton_Click);
            // 
            // FormSSCM
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._closelButton);
            this.Controls.Add(this._installButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormSSCM";
            this.Load += new System.EventHandler(this.FormSSCM_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button _installButton;
        private System.Windows.Forms.Button _closelButton;
    }
}
