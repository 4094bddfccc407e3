namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    partial class CountryModuleTab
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CountryModuleTab));
            this.gbCountryModules = new System.Windows.Forms.GroupBox();
            this.pnlCountries = new System.Windows.Forms.Panel();
            this.clbCountries = new VideoOS.LPR.Plugin.Admin.VideoSource.CountryModuleListControl();
            this.btnDeselectAll = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.lblListFail = new System.Windows.Forms.Label();
            this.btnTestSettings = new System.Windows.Forms.Button();
            this.gbCountryModules.SuspendLayout();
            this.pnlCountries.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCountryModules
            // 
            this.gbCountryModules.Controls.Add(this.pnlCountries);
            resources.ApplyResources(this.gbCountryModules, "gbCountryModules");
            this.gbCountryModules.Name = "gbCountryModules";
            this.gbCountryModules.TabStop = false;
            // 
            // pnlCountries
            // 
            this.pnlCountries.Controls.Add(this.clbCountries);
            this.pnlCountries.Controls.Add(this.btnDeselectAll);
            this.pnlCountries.Controls.Add(this.btnSelectAll);
            resources.ApplyResources(this.pnlCountries, "pnlCountries");
            this.pnlCountries.Name = "pnlCountries";
            // 
            // clbCountries
            // 
            resources.ApplyResources(this.clbCountries, "clbCountries");
            this.clbCountries.BackColor = System.Drawing.SystemColors.Window;
            this.clbCountries.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.clbCountries.Name = "clbCountries";
            this.clbCountries.UserChangeEvent += new System.EventHandler(this.clbCountries_UserChangeEvent);
            // 
            // btnDeselectAll
            // 
            resources.ApplyResources(this.btnDeselectAll, "btnDeselectAll");
            this.btnDeselectAll.Name = "btnDeselectAll";
            this.btnDeselectAll.UseVisualStyleBackColor = true;
            this.btnDeselectAll.Click += new System.EventHandler(this.btnDeselectAll_Click);
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // lblListFail
            // 
            this.lblListFail.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.lblListFail, "lblListFail");
            this.lblListFail.Name = "lblListFail";
            // 
            // btnTestSettings
            // 
            resources.ApplyResources(this.btnTestSettings, "btnTestSettings");
            this.btnTestSettings.Name = "btnTestSettings";
            this.btnTestSettings.UseVisualStyleBackColor = true;
            this.btnTestSettings.Click += new System.EventHandler(this.btnTestSettings_Click);
            // 
            // CountryModuleTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblListFail);
            this.Controls.Add(this.btnTestSettings);
            this.Controls.Add(this.gbCountryModules);
            this.Name = "CountryModuleTab";
            this.gbCountryModules.ResumeLayout(false);
            this.pnlCountries.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbCountryModules;
        private System.Windows.Forms.Button btnTestSettings;
        private System.Windows.Forms.Label lblListFail;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnDeselectAll;
        private System.Windows.Forms.Panel pnlCountries;
        private CountryModuleListControl clbCountries;
    }
}
