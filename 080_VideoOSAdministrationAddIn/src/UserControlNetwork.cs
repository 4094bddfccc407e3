using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Utilities.Network;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Plugin UserControl for configuration of network related Recorder Service settings.
    /// </summary>
    public class UserControlNetwork : TabPluginUserControlRecorder
    {
        private VideoOS.Common.Integration.Configuration.Recorder _recorder;

        /// <summary>
        /// Set while RefreshData fills the controls, so the change handlers don't mark the tab
        /// dirty for values loaded from the configuration.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Plugin UserControl for configuration of network related Recorder Service settings.
        /// </summary>
        public UserControlNetwork()
        {
            InitializeComponent();
        }

        private const String id = @"RecorderNetwork";

        /// <summary>
        /// Returns the unique id for this <see cref="UserControl"/>
        /// </summary>
        public override string ID { get { return id; } }

        /// <summary>
        /// This method gets called  before the <see cref="UserControl"/> is displayed to inform which
        /// <see cref="Recorder"/> items where selected in the plugin tree.
        /// </summary>
        /// <param name="devices">Null if no devices is selected in the plugin tree.</param>
        /// <param name="hardware">Null if no hardware is selected in the plugin tree.</param>
        /// <param name="recorders">Always selected in the tree. The Recorder Service for this <see cref="UserControl"/>.</param>
        /// <param name="deviceGroups">Null if no devices is selected in the plugin tree.</param>
        /// <returns>Return false if this instance of the <see cref="UserControl"/> should not be shown.</returns>
        public override bool AcceptControls(VideoOS.Common.Integration.Configuration.Device[] devices, VideoOS.Common.Integration.Configuration.IPHardware[] hardware, VideoOS.Common.Integration.Configuration.Recorder[] recorders, VideoOS.Common.Integration.Configuration.DeviceGroup[] deviceGroups)
        {
            // We expect to only be called with recorders, and only one Recorder Service
            if (devices == null && hardware == null && recorders != null && deviceGroups == null)
            {
                // More than one Recorder Service selected at once hides the tab, since it edits a
                // single recorder's settings.
                if (recorders.Length == 1)
                {
                    // Kept for RefreshData and ValidateAndSave, which both read it without a null
                    // check, so they assume this method returned true first.
                    _recorder = recorders[0];

                    // no configuration for disabled resources
                    return _recorder.Enabled;
                }
            }

            // Otherwise don't show
            return false;
        }

        /// <summary>
        /// This method gets called when the tab is selected. This gets called every time and might compare to
        /// <see cref="Deactivate"/> that only gets called when the parent node changes.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            // Reloads the fields on every tab selection, which drops any edits not yet saved.
            RefreshData();
        }

        /// <summary>
        /// This method gets called when the tab is de-selected or if the parent node changes in the tree (see <see cref="Activate"/>).
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
        }

        /// <summary>
        /// Called when data needs to be saved. Return false to prevent saving.
        /// </summary>
        /// <returns>True if validation is turning out ok. False will prevent switch away from tab and close of administrator.</returns>
        public override bool ValidateAndSave()
        {
            // Stays 0 when both address and port are empty, so saving with no public address
            // stores port 0.
            ushort publicPort = 0;
            try
            {
                // An empty address is rejected only while public access is enabled; with it
                // disabled, empty address and port are allowed.
                if (chkEnablePublicAddress.Checked && string.IsNullOrEmpty(txtPublicAddress.Text))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                        Forms.MsgBoxPublicAddressNoData, this);
                    txtPublicAddress.Focus();

                    return false;
                }

                // Validation runs if either field has text, so a port with no address still goes
                // through the address check below.
                if (!string.IsNullOrEmpty(txtPublicAddress.Text) || !string.IsNullOrEmpty(txtPublicPort.Text))
                {
                    switch (IPHelper.ValidateIPorHost(txtPublicAddress.Text))
                    {
                        case IPHelper.IPValidator.InvalidCharacter:
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                Forms.MsgBoxPublicAddressInvalidCharacter, this);
                            txtPublicAddress.Focus();
                            txtPublicAddress.SelectAll();

                            return false;

                        case IPHelper.IPValidator.InvalidAddress:
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                Forms.MsgBoxPublicAddressInvalidAddress, this);
                            txtPublicAddress.Focus();
                            txtPublicAddress.SelectAll();

                            return false;

                        default:
                            // ushort.TryParse limits the port to 0..65535 and rejects an empty
                            // string, so an address without a port fails here. For example "8080"
                            // passes, while "70000" and "-1" fail.
                            if (!ushort.TryParse(txtPublicPort.Text, out publicPort))
                            {
                                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                    Forms.MsgBoxInvalidPort, this);
                                txtPublicPort.Focus();
                                txtPublicPort.SelectAll();

                                return false;
                            }

                            // A second check on top of IPHelper. Text that passes ValidateIPorHost
                            // but that Uri.CheckHostName cannot classify is reported with the
                            // invalid character message.
                            if (Uri.CheckHostName(txtPublicAddress.Text) == UriHostNameType.Unknown)
                            {
                                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                    Forms.MsgBoxPublicAddressInvalidCharacter, this);

                                return false;
                            }
                            break;
                    }
                }

                // The settings are written only after every check has passed, so a failed
                // validation leaves the configuration untouched.
                _recorder.ServiceConfiguration.PublicAccessEnabled = chkEnablePublicAddress.Checked;
                _recorder.ServiceConfiguration.PublicWebserverHostName = txtPublicAddress.Text;
                _recorder.ServiceConfiguration.PublicWebserverPort = (int)publicPort;

                return true;
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user, and the method then returns false below,
                // which blocks the tab switch.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }

            return false;
        }

        /// <summary>
        /// This method gets called if Refresh (F5) is clicked by the user.
        /// </summary>
        public override void RefreshData()
        {
            // Must be cleared at the end; an exception in between would leave it set and stop all
            // later edits from marking the tab dirty.
            _loading = true;

            // Values are read from MasterService's configuration, while ValidateAndSave writes to
            // _recorder's own ServiceConfiguration.
            chkEnablePublicAddress.Checked = _recorder.MasterService.ServiceConfiguration.PublicAccessEnabled;
            lblPublicAddress.Enabled = txtPublicAddress.Enabled = chkEnablePublicAddress.Checked;
            lblPublicPort.Enabled = txtPublicPort.Enabled = chkEnablePublicAddress.Checked;
            txtPublicAddress.Text = _recorder.MasterService.ServiceConfiguration.PublicWebserverHostName;
            // With no address stored, the port box is left empty instead of showing the stored
            // number, such as the 0 saved when the address was empty.
            if (string.IsNullOrEmpty(txtPublicAddress.Text))
            {
                txtPublicPort.Text = "";
            }
            else
            {
                txtPublicPort.Text =
                _recorder.MasterService.ServiceConfiguration.PublicWebserverPort.ToString(CultureInfo.CurrentCulture);
            }

            _loading = false;
        }

        private void OnEnablePublicAddress(object sender, EventArgs e)
        {
            // Label and text box enabled state follow the checkbox both when the user clicks it
            // and when RefreshData sets it.
            lblPublicAddress.Enabled = txtPublicAddress.Enabled = chkEnablePublicAddress.Checked;
            lblPublicPort.Enabled = txtPublicPort.Enabled = chkEnablePublicAddress.Checked;
            // Only mark as dirty if changes are made by user
            if (!_loading)
            {
                SetDirty();
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            // Only mark as dirty if changes are made by user
            if (!_loading)
            {
                SetDirty();
            }
        }

        private void OnConfigure(object sender, EventArgs e)
        {
            // Check generic permission for Administrator in order to give early feedback before
            // opening up the configuration dialog
            StaticApp.App.CheckServerGenericReadPermission(this);

            using (DialogOptions optionsDlg = new DialogOptions())
            {
                optionsDlg.SelectTab(OptionTab.Network);
                if (optionsDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Only re-marks the tab when it is already dirty, so confirming the options
                    // dialog does not by itself make this tab dirty.
                    if (IsDirty)
                    {
                        SetDirty();
                    }
                }
            }
        }

        /// <summary>
        /// The Administrator uses this to lookup context sensitive help for this user control (tab).
        /// </summary>
        public override string HelpTopic
        {
            get { return @"Recorder_Network"; }
        }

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

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlNetwork));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.grpNetworkInfo = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpPublicAddress = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnConfigure = new Infragistics.Win.Misc.UltraButton();
            this.lblLocalIPRanges = new Infragistics.Win.Misc.UltraLabel();
            this.txtPublicPort = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtPublicAddress = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.chkEnablePublicAddress = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblPublicPort = new Infragistics.Win.Misc.UltraLabel();
            this.lblPublicAddress = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.grpNetworkInfo)).BeginInit();
            this.grpNetworkInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPublicAddress)).BeginInit();
            this.grpPublicAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPublicPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPublicAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnablePublicAddress)).BeginInit();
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
            this.btnConfigure.Click += new System.EventHandler(this.OnConfigure);
            // 
            // lblLocalIPRanges
            // 
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "FontData|";
            this.lblLocalIPRanges.Appearance = appearance2;
            resources.ApplyResources(this.lblLocalIPRanges, "lblLocalIPRanges");
            this.lblLocalIPRanges.Name = "lblLocalIPRanges";
            // 
            // txtPublicPort
            // 
            resources.ApplyResources(this.txtPublicPort, "txtPublicPort");
            this.txtPublicPort.Name = "txtPublicPort";
            this.txtPublicPort.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // txtPublicAddress
            // 
            resources.ApplyResources(this.txtPublicAddress, "txtPublicAddress");
            this.txtPublicAddress.Name = "txtPublicAddress";
            this.txtPublicAddress.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // chkEnablePublicAddress
            // 
            resources.ApplyResources(this.chkEnablePublicAddress, "chkEnablePublicAddress");
            this.chkEnablePublicAddress.Name = "chkEnablePublicAddress";
            this.chkEnablePublicAddress.CheckedChanged += new System.EventHandler(this.OnEnablePublicAddress);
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
            // UserControlNetwork
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpNetworkInfo);
            this.Name = "UserControlNetwork";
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

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox grpNetworkInfo;
        private Infragistics.Win.Misc.UltraGroupBox grpPublicAddress;
        private Infragistics.Win.Misc.UltraButton btnConfigure;
        private Infragistics.Win.Misc.UltraLabel lblLocalIPRanges;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPublicPort;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPublicAddress;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnablePublicAddress;
        private Infragistics.Win.Misc.UltraLabel lblPublicPort;
        private Infragistics.Win.Misc.UltraLabel lblPublicAddress;
    }
}
