using System;
using System.Net;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    /// <summary>
    /// The user control to enter multicast information for the given failover recorder
    /// </summary>
    public partial class UserControlFailoverMulticast : TabPluginUserControlFailover, ITabPluginUserControlFailover
    {
        #region Private variables

        private bool _loading;
        private RecordingServerServiceConfigurable _service;

        #endregion

        /// <summary>
        /// Construct the multicast control
        /// </summary>
        public UserControlFailoverMulticast()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Defines if the tab control we need is configured to be applicable to the given control
        /// In this case only (true) a FailoverServer
        /// </summary>
        /// <param name="failoverRecorder"></param>
        /// <param name="failoverRecorderGroup"></param>
        /// <returns></returns>
        public override bool AcceptControls(FailoverServer failoverRecorder, FailoverServerGroup failoverRecorderGroup)
        {
            // This tab applies only to a single server, and only while the "Multicast" feature is
            // licensed; otherwise it is not shown.
            if (failoverRecorder == null)
            {
                return false;
            }
            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("Multicast"))
            {
                return false;
            }

            FailoverServer = failoverRecorder;
            // The service configuration is looked up here, once per accept; RefreshData and
            // SaveSettings use this entry and do not look it up again.
            _service = StaticApp.App.ServerConfigurationManager.ConfigurationManager.RecordingServerServiceConfigurable[FailoverServer.RecordingServerServiceId];
            return true;
        }

        /// <summary>
        /// Tells the user control that the tab has been activated
        /// </summary>
        public override void Activate()
        {
            // Suppresses SetDirty while RefreshData puts the stored address into the text box.
            _loading = true;
            RefreshData();
            _loading = false;
        }

        /// <summary>
        /// Tells the user control that the tab has been deactivated
        /// </summary>
        public override void Deactivate()
        {
        }

        /// <summary>
        /// Refreshes the data - there is no automatic check for changes to the currently loaded item
        /// </summary>
        public override void RefreshData()
        {
            recorderAddressTextBox.Text = _service.MulticastServerAddress;
        }

        /// <summary>
        /// Saves the changes made to the settings
        /// </summary>
        private void SaveSettings()
        {
            // The text is stored exactly as typed, untrimmed, and only after ValidateSourceAddress
            // has passed.
            _service.MulticastServerAddress = recorderAddressTextBox.Text;
        }

        /// <summary>
        /// Validates and saves to the status of the dirty flag is cleared after
        /// </summary>
        /// <returns>returns if the info was valid</returns>
        public override bool ValidateAndSave()
        {
            if (!ValidateSourceAddress(recorderAddressTextBox))
                return false;
            SaveSettings();
            return true;
        }
        private bool ValidateSourceAddress(TextBox control)
        {
            bool retval = true;
            IPAddress ipAddress;
            // Any text that IPAddress can parse is accepted, IPv4 or IPv6. Empty text fails, so an
            // address must always be entered before saving.
            if (!IPAddress.TryParse(control.Text, out ipAddress))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxIPAddressIsInvalid, this);
                retval = false;
            }
            if (!retval)
            {
                // On failure focus returns to the box with its text selected, so the user can type
                // over the bad address.
                control.Focus();
                control.SelectAll();
            }
            return retval;
        }


        /// <summary>
        /// Track if the user has changed something to put the control in a dirty state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Control_TextChanged(object sender, EventArgs e)
        {
            if (!_loading)
                SetDirty();
        }

        /// <summary>
        /// The HelpTopic for this tab
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "FailoverRecorder_Multicast";
            }
        }
    }
}
