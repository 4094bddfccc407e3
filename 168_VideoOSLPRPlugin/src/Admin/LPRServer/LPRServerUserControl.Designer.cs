using System;
using System.Windows.Forms;

namespace VideoOS.LPR.Plugin.Admin.LPRServer
{
    partial class LPRServerUserControl : UserControl
    {
        #region Member Variables

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label lblName;
        private TextBox tbName;
        private TextBox tbHostname;
        private Label lblUri;
        private GroupBox gbServerInfo;
        private System.Windows.Forms.Integration.ElementHost _statusElementHost;
        private LPR.Common.UI.LPRServiceStatus.ServiceStatusUserControl _serviceStatusUserControl;

        #endregion

        #region Cleanup

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                Close();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LPRServerUserControl));
            this.lblName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.tbHostname = new System.Windows.Forms.TextBox();
            this.lblUri = new System.Windows.Forms.Label();
            this.gbServerInfo = new System.Windows.Forms.GroupBox();
            this._statusElementHost = new System.Windows.Forms.Integration.ElementHost();
            this._serviceStatusUserControl = new LPR.Common.UI.LPRServiceStatus.ServiceStatusUserControl();
            this.bgLicenseInfo = new System.Windows.Forms.GroupBox();
            this.lblTrialExpiration = new System.Windows.Forms.Label();
            this.lblCountryModuleLicense = new System.Windows.Forms.Label();
            this.lblVideoSourceLicense = new System.Windows.Forms.Label();
            this.gbServerInfo.SuspendLayout();
            this.bgLicenseInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.OnUserChange);
            // 
            // tbHostname
            // 
            resources.ApplyResources(this.tbHostname, "tbHostname");
            this.tbHostname.Name = "tbHostname";
            this.tbHostname.ReadOnly = true;
            // 
            // lblUri
            // 
            resources.ApplyResources(this.lblUri, "lblUri");
            this.lblUri.Name = "lblUri";
            // 
            // gbServerInfo
            // 
            resources.ApplyResources(this.gbServerInfo, "gbServerInfo");
            this.gbServerInfo.Controls.Add(this._statusElementHost);
            this.gbServerInfo.Controls.Add(this.lblUri);
            this.gbServerInfo.Controls.Add(this.lblName);
            this.gbServerInfo.Controls.Add(this.tbName);
            this.gbServerInfo.Controls.Add(this.tbHostname);
            this.gbServerInfo.Name = "gbServerInfo";
            this.gbServerInfo.TabStop = false;
            // 
            // _statusElementHost
            // 
            resources.ApplyResources(this._statusElementHost, "_statusElementHost");
            this._statusElementHost.Name = "_statusElementHost";
            this._statusElementHost.Child = _serviceStatusUserControl;
            // 
            // bgLicenseInfo
            // 
            resources.ApplyResources(this.bgLicenseInfo, "bgLicenseInfo");
            this.bgLicenseInfo.Controls.Add(this.lblTrialExpiration);
            this.bgLicenseInfo.Controls.Add(this.lblCountryModuleLicense);
            this.bgLicenseInfo.Controls.Add(this.lblVideoSourceLicense);
            this.bgLicenseInfo.Name = "bgLicenseInfo";
            this.bgLicenseInfo.TabStop = false;
            // 
            // lblTrialExpiration
            // 
            resources.ApplyResources(this.lblTrialExpiration, "lblTrialExpiration");
            this.lblTrialExpiration.ForeColor = System.Drawing.Color.Red;
            this.lblTrialExpiration.Name = "lblTrialExpiration";
            // 
            // lblCountryModuleLicense
            // 
            resources.ApplyResources(this.lblCountryModuleLicense, "lblCountryModuleLicense");
            this.lblCountryModuleLicense.Name = "lblCountryModuleLicense";
            // 
            // lblVideoSourceLicense
            // 
            resources.ApplyResources(this.lblVideoSourceLicense, "lblVideoSourceLicense");
            this.lblVideoSourceLicense.Name = "lblVideoSourceLicense";
            // 
            // LPRServerUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.bgLicenseInfo);
            this.Controls.Add(this.gbServerInfo);
            this.Name = "LPRServerUserControl";
            this.gbServerInfo.ResumeLayout(false);
            this.gbServerInfo.PerformLayout();
            this.bgLicenseInfo.ResumeLayout(false);
            this.bgLicenseInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox bgLicenseInfo;
        private System.Windows.Forms.Label lblCountryModuleLicense;
        private System.Windows.Forms.Label lblVideoSourceLicense;
        private System.Windows.Forms.Label lblTrialExpiration;
    }
}
