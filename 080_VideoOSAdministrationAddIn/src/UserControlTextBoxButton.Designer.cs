namespace VideoOS.Administration.AddIn
{
    partial class UserControlTextBoxButton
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

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlTextBoxButton));
            this.cmdButton = new System.Windows.Forms.Button();
            this.txtTextbox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // cmdButton
            // 
            resources.ApplyResources(this.cmdButton, "cmdButton");
            this.cmdButton.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.cmdButton.Name = "cmdButton";
            this.cmdButton.UseVisualStyleBackColor = false;
            this.cmdButton.Click += new System.EventHandler(this.cmdButton_Click);
            // 
            // txtTextbox
            // 
            resources.ApplyResources(this.txtTextbox, "txtTextbox");
            this.txtTextbox.Name = "txtTextbox";
            // 
            // UserControlTextBoxButton
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtTextbox);
            this.Controls.Add(this.cmdButton);
            this.Name = "UserControlTextboxButton";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button cmdButton;
        private System.Windows.Forms.TextBox txtTextbox;
    }
}
