namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
	partial class CountryModuleListItem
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CountryModuleListItem));
            this.cbChecked = new System.Windows.Forms.CheckBox();
            this.lblCountryName = new System.Windows.Forms.Label();
            this.lblCountryCode = new System.Windows.Forms.Label();
            this.lblLeftPadding = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbChecked
            // 
            resources.ApplyResources(this.cbChecked, "cbChecked");
            this.cbChecked.Name = "cbChecked";
            this.cbChecked.TabStop = false;
            this.cbChecked.UseVisualStyleBackColor = true;
            this.cbChecked.CheckedChanged += new System.EventHandler(this.CheckedChanged);
            this.cbChecked.Click += new System.EventHandler(this.CheckBoxClick);
            // 
            // lblCountryName
            // 
            this.lblCountryName.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.lblCountryName, "lblCountryName");
            this.lblCountryName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblCountryName.Name = "lblCountryName";
            this.lblCountryName.Click += new System.EventHandler(this.ControlClick);
            // 
            // lblCountryCode
            // 
            this.lblCountryCode.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.lblCountryCode, "lblCountryCode");
            this.lblCountryCode.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblCountryCode.Name = "lblCountryCode";
            this.lblCountryCode.Click += new System.EventHandler(this.ControlClick);
            // 
            // lblLeftPadding
            // 
            this.lblLeftPadding.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.lblLeftPadding, "lblLeftPadding");
            this.lblLeftPadding.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblLeftPadding.Name = "lblLeftPadding";
            // 
            // CountryModuleListItem
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lblCountryName);
            this.Controls.Add(this.lblCountryCode);
            this.Controls.Add(this.cbChecked);
            this.Controls.Add(this.lblLeftPadding);
            this.Name = "CountryModuleListItem";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox cbChecked;
        private System.Windows.Forms.Label lblCountryName;
        private System.Windows.Forms.Label lblCountryCode;
        private System.Windows.Forms.Label lblLeftPadding;
	}
}
