/*
 * Edits a failover recorder's public access settings: an enable flag, a host name and a port.
 * RefreshData copies these from FailoverServer into the editors, raising the loading flag so that
 * the change handlers do not mark the tab dirty; later user edits call SetDirty. ValidateAndSave
 * checks the entered host and port and writes them back to the FailoverServer that AcceptControls
 * assigned. The Configure button opens the options dialog on its network tab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using Infragistics.Win.Misc;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Administration.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Network;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    /// <summary>
    /// UserControl for the Recorder's network failover settings.
    /// </summary>
    public class UserControlNetworkFailover : TabPluginUserControlFailover
    {
        private UltraGroupBox grpNetworkInfo;
        private UltraGroupBox grpPublicAddress;
        private UltraButton btnConfigure;
        private UltraLabel lblLocalIPRanges;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPublicPort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPublicAddress;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnablePublicAddress;
        private UltraLabel lblPublicPort;
        private UltraLabel lblPublicAddress;

        /// <summary>
        /// True only while RefreshData fills the editors, so the change events it triggers are not
        /// taken as user edits.
        /// </summary>
        private bool loading;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserControlNetworkFailover()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the method to determine whether a certain user control can be embedded within a certain node. The user
        /// control is accepted for any failover server node
        /// </summary>
        /// <param name="failoverRecorder">The specific node in the navigation tree</param>
        /// <param name="failoverRecorderGroup">The failover group of the node</param>
        /// <returns>True when a failover server is given</returns>
        public override bool AcceptControls(FailoverServer failoverRecorder, FailoverServerGroup failoverRecorderGroup)
        {
            // A null node is refused and FailoverServer keeps its previous value.
            if (failoverRecorder == null)
                return false;
            FailoverServer = failoverRecorder;
            return true;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlNetworkFailover));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.grpNetworkInfo = new UltraGroupBox();
            this.grpPublicAddress = new UltraGroupBox();
            this.btnConfigure = new UltraButton();
            this.lblLocalIPRanges = new UltraLabel();
            this.txtPublicPort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtPublicAddress = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.chkEnablePublicAddress = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblPublicPort = new UltraLabel();
            this.lblPublicAddress = new UltraLabel();
            ((ISupportInitialize)(this.grpNetworkInfo)).BeginInit();
            this.grpNetworkInfo.SuspendLayout();
            ((ISupportInitialize)(this.grpPublicAddress)).BeginInit();
            this.grpPublicAddress.SuspendLayout();
            ((ISupportInitialize)(this.txtPublicPort)).BeginInit();
            ((ISupportInitialize)(this.txtPublicAddress)).BeginInit();
            ((ISupportInitialize)(this.chkEnablePublicAddress)).BeginInit();
            this.SuspendLayout();
            // 
            // grpNetworkInfo
            // 
            this.grpNetworkInfo.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpNetworkInfo.Controls.Add(this.grpPublicAddress);
            resources.ApplyResources(this.grpNetworkInfo, "grpNetworkInfo");
            this.grpNetworkInfo.Name = "grpNetworkInfo";
            // 
            // grpPublicAddress
            // 
            resources.ApplyResources(this.grpPublicAddress, "grpPublicAddress");
            this.grpPublicAddress.Controls.Add(this.btnConfigure);
            this.grpPublicAddress.Controls.Add(this.lblLocalIPRanges);
            this.grpPublicAddress.Controls.Add(this.txtPublicPort);
            this.grpPublicAddress.Controls.Add(this.txtPublicAddress);
            this.grpPublicAddress.Controls.Add(this.chkEnablePublicAddress);
            this.grpPublicAddress.Controls.Add(this.lblPublicPort);
            this.grpPublicAddress.Controls.Add(this.lblPublicAddress);
            this.grpPublicAddress.Name = "grpPublicAddress";
            // 
            // btnConfigure
            // 
            resources.ApplyResources(this.btnConfigure, "btnConfigure");
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.Click += new System.EventHandler(OnConfigure);
            // 
            // appearance3
            // 
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "FontData|";
            this.lblLocalIPRanges.Appearance = appearance3;
            resources.ApplyResources(this.lblLocalIPRanges, "lblLocalIPRanges");
            this.lblLocalIPRanges.Name = "lblLocalIPRanges";
            // 
            // txtPublicPort
            // 
            resources.ApplyResources(this.txtPublicPort, "txtPublicPort");
            this.txtPublicPort.Name = "txtPublicPort";
            this.txtPublicPort.ValueChanged += new System.EventHandler(OnDataChanged);
            // 
            // txtPublicAddress
            // 
            resources.ApplyResources(this.txtPublicAddress, "txtPublicAddress");
            this.txtPublicAddress.Name = "txtPublicAddress";
            this.txtPublicAddress.ValueChanged += new System.EventHandler(OnDataChanged);
            // 
            // chkEnablePublicAddress
            // 
            resources.ApplyResources(this.chkEnablePublicAddress, "chkEnablePublicAddress");
            this.chkEnablePublicAddress.Name = "chkEnablePublicAddress";
            this.chkEnablePublicAddress.CheckedChanged += new System.EventHandler(OnEnablePublicAddress);
            // 
            // lblPublicPort
            // 
            resources.ApplyResources(this.lblPublicPort, "lblPublicPort");
            this.lblPublicPort.Name = "lblPublicPort";
            // 
            // lblPublicAddress
            // 
            resources.ApplyResources(this.lblPublicAddress, "lblPublicAddress");
            this.lblPublicAddress.Name = "lblPublicAddress";
            // 
            // UserControlNetworkFailover
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.grpNetworkInfo);
            this.Name = "UserControlNetworkFailover";
            ((System.ComponentModel.ISupportInitialize)(this.grpNetworkInfo)).EndInit();
            this.grpNetworkInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpPublicAddress)).EndInit();
            this.grpPublicAddress.ResumeLayout(false);
            this.grpPublicAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPublicPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPublicAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnablePublicAddress)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Activate
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            // Reloads on every activation, so any values left in the editors are replaced by those
            // held in FailoverServer.
            RefreshData();
        }

        /// <summary>
        /// Deactivate
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Validate and save
        /// </summary>
        public override bool ValidateAndSave()
        {
            // Stays 0 when both fields are empty, because the checks below are skipped; 0 is then
            // written as the port.
            ushort uValue = 0;

            try
            {
                // Rejects only the case where public access is on and both fields are blank; a
                // single filled field is handled by the next block.
                if (chkEnablePublicAddress.Checked && string.IsNullOrEmpty(txtPublicAddress.Text) && string.IsNullOrEmpty(txtPublicPort.Text))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxPublicAddressNoData, this);
                    txtPublicAddress.Focus();
                    return false;
                }

                // Runs whenever either field has text, even with the checkbox off. For example, an
                // address of "host" with an empty port reaches TryParse, fails, and reports an
                // invalid port.
                if (!string.IsNullOrEmpty(txtPublicAddress.Text) || !string.IsNullOrEmpty(txtPublicPort.Text))
                {
                    switch (IPHelper.ValidateIPorHost(txtPublicAddress.Text))
                    {
                        // invalid characters
                        case IPHelper.IPValidator.InvalidCharacter:
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxPublicAddressInvalidCharacter, this);
                            txtPublicAddress.Focus();
                            txtPublicAddress.SelectAll();
                            return false;
                        // invalid IPv4/IPv6
                        case IPHelper.IPValidator.InvalidAddress:
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxPublicAddressInvalidAddress, this);
                            txtPublicAddress.Focus();
                            txtPublicAddress.SelectAll();
                            return false;
                        case IPHelper.IPValidator.ipOK:
                        default:
                            // Accepts only 0 to 65535, so "65536" or "abc" fails; on success
                            // uValue holds the port written below.
                            if (!ushort.TryParse(txtPublicPort.Text, out uValue))
                            {
                                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxInvalidPort, this);
                                txtPublicPort.Focus();
                                txtPublicPort.SelectAll();
                                return false;
                            }
                            // A second host check with the framework parser; it returns Unknown
                            // for an empty string, so an empty address with a port is stopped here
                            // if it got past IPHelper.
                            if (Uri.CheckHostName(txtPublicAddress.Text) == UriHostNameType.Unknown)
                            {
                                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxPublicAddressInvalidCharacter, this);
                                return false;
                            }
                            break;
                    }
                }
                // Reached only after every check passes or when both fields are empty; the host
                // and port are stored even when public access is off.
                FailoverServer.PublicAccessEnabled = chkEnablePublicAddress.Checked;
                FailoverServer.PublicWebServerHostName = txtPublicAddress.Text;
                FailoverServer.PublicWebServerPort = uValue;

                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the checks or the assignments is shown to the user, and false
                // tells the caller that nothing was saved.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                return false;
            }
        }

        /// <summary>
        /// RefreshData
        /// </summary>
        public override void RefreshData()
        {
            // Must be set before Checked and Text are assigned, since those assignments raise the
            // events that would call SetDirty.
            loading = true;

            // Public network

            chkEnablePublicAddress.Checked = FailoverServer.PublicAccessEnabled;
            // Enablement is set here as well, because CheckedChanged does not fire when Checked
            // already has the loaded value.
            lblPublicAddress.Enabled = txtPublicAddress.Enabled = chkEnablePublicAddress.Checked;
            lblPublicPort.Enabled = txtPublicPort.Enabled = chkEnablePublicAddress.Checked;
            txtPublicAddress.Text = FailoverServer.PublicWebServerHostName;

            // With no host name the port box is left blank rather than showing a stored value such
            // as 0. Both fields are then empty, so ValidateAndSave skips its checks.
            if (string.IsNullOrEmpty(FailoverServer.PublicWebServerHostName))
                txtPublicPort.Text = string.Empty;
            else
                txtPublicPort.Text = FailoverServer.PublicWebServerPort.ToString(CultureInfo.CurrentCulture);

            loading = false;
        }

        /// <summary>
        /// Also runs during RefreshData; there it updates enablement but does not mark the tab
        /// dirty.
        /// </summary>
        private void OnEnablePublicAddress(object sender, EventArgs e)
        {
            lblPublicAddress.Enabled = txtPublicAddress.Enabled = chkEnablePublicAddress.Checked;
            lblPublicPort.Enabled = txtPublicPort.Enabled = chkEnablePublicAddress.Checked;
            
            if (!loading)
                SetDirty();
        }

        private void OnDataChanged(object sender, EventArgs e)
        {
            if (!loading)
                SetDirty();
        }

        private void OnConfigure(object sender, EventArgs e)
        {
            using (var dlg = new DialogOptions())
            {
                dlg.SelectTab(VideoOS.Administration.Controls.OptionTab.Network);
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Marks the tab dirty only if it already had unsaved edits, so a clean tab
                    // stays clean after the dialog is closed.
                    if (IsDirty)
                        SetDirty();
                }
            }
        }

        /// <summary>
        /// Key of the help page shown for this tab.
        /// </summary>
        public override string HelpTopic => "NetworkFailover_Configuration";
    }
}
