using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Globalization;
using System.Net;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Controls;
using VideoOS.Management.Common;
using DefaultValues = VideoOS.Management.Common.DefaultValues;
using VideoOS.Utilities.Network;

namespace VideoOS.Administration.AddIn {

    /// <summary>
    /// Tab Plug-in shown for a recording server, used to view and edit its multicast settings.
    /// <para>Changes made in the controls mark the tab as Dirty by calling 
    /// <see cref="VideoOS.Administration.Client.TabPluginUserControl.SetDirty"/>.</para>
    /// </summary>
    public partial class UserControlRecorderMulticast : TabPluginUserControlRecorder
    {
        private VideoOS.Common.Integration.Configuration.Recorder _recorder;
        private bool _loading;

        private const string id = "RecorderMulticast";

        /// <summary>
        /// The 'ID' property holds the ID of this Tab Plug-in.  The ID for each tab is defined by 
        /// the developer, but must not be duplicated within the Admin Plug-in or by any other Plug-in 
        /// that appears in the same client.
        /// </summary>
        public override string ID
        {
            get { return id; }
        }

        /// <summary>
        /// This form is used to create and access the Multicast Tab Plug-in on the recorder page.
        /// </summary>
        public UserControlRecorderMulticast()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This method passes in object(s) that have been selected in the navigation area.  
        /// <para>This tab is only accepted when a single enabled recording server is passed and the 
        /// multicast feature is licensed.  A boolean result is returned to indicate acceptance.</para>
        /// </summary>
        /// <param name="devices">HardwareDevice channel or Camera/microphone/speaker used for custom
        /// tabs associated with drivers.</param>
        /// <param name="hardware">Hardware, which is a video decoder or encoder with multiple channels.</param>
        /// <param name="recorders">Recording server.</param>
        /// <param name="deviceGroups">Device group.</param>
        public override bool AcceptControls(VideoOS.Common.Integration.Configuration.Device[] devices,
                                            VideoOS.Common.Integration.Configuration.IPHardware[] hardware,
                                            VideoOS.Common.Integration.Configuration.Recorder[] recorders,
                                            VideoOS.Common.Integration.Configuration.DeviceGroup[] deviceGroups)
        {
            if ((devices == null) &&
                (hardware == null) &&
                (recorders != null) &&
                (deviceGroups == null))
            {
                if (recorders.Length == 1)
                {
                    _recorder = recorders[0];
                    // _recorder is assigned before the licence and enabled checks, so it holds the
                    // last single recorder passed even when the tab is refused.
                    return _recorder.Enabled && StaticApp.App.FeatureManager.IsFeatureLicensed("Multicast");
                }
            }
            return false;
        }

        /// <summary>
        /// This method is called each time this specific tab is displayed.  This method 
        /// is responsible for calling RefreshData().
        /// </summary>
        public override void Activate()
        {
            // _loading is raised while the controls are filled, so their ValueChanged events do
            // not mark the tab dirty just for being displayed.
            _loading = true;
            RefreshData();
            _loading = false;
        }

        /// <summary>
        /// Called when the user is navigating away from this tab to another one.
        /// </summary>
        public override void Deactivate()
        {
        }

        /// <summary>
        /// Loads the multicast settings of the recording server into the tab.
        /// </summary>
        public override void RefreshData()
        {
            //reset multicast settings if there are not valid
            if (string.IsNullOrEmpty(_recorder.MulticastSettings) || DefaultValues.RecordingServerMulticast.ValidateMulticastSettingsSchema(_recorder.MulticastSettings))
            {
                //reset the settings
                _recorder.MulticastSettings = DefaultValues.RecordingServerMulticast.DefaultXml;
                SaveChanges();
            }

            Settings settings = new Settings(_recorder.MulticastSettings);

            // Boolean.Parse accepts only "True" or "False" (any case) and throws otherwise. This
            // matches SaveSettings, which writes the flag with the invariant culture.
            chkEnableMulticast.Checked = Boolean.Parse(settings.Get("MulticastEnabled"));
            groupAddressRange.Enabled = chkEnableMulticast.Checked;
            groupDatagramOptions.Enabled = chkEnableMulticast.Checked;
            textClientIPAddressStart.Text = settings.Get("ClientIPRangeStart");
            textClientIPAddressEnd.Text = settings.Get("ClientIPRangeEnd");
            textClientPortRangeStart.Text = settings.Get("ClientPortRangeStart");
            textClientPortRangeEnd.Text = settings.Get("ClientPortRangeEnd");
            textMTU.Text = settings.Get("MTU");
            textTTL.Text = settings.Get("TTL");

            // The address loaded here may be cleared below when the stored client range belongs to
            // an address family the OS does not support.
            textRecorderAddress.Text = _recorder.ServiceConfiguration.MulticastServerAddress;

            //update used Multicast version when switching between ipv6 and ip-4 addresses
            //check if ipv4 only
            if (Socket.OSSupportsIPv4 && !Socket.OSSupportsIPv6 && IPAddress.Parse(textClientIPAddressStart.Text).AddressFamily == AddressFamily.InterNetworkV6)
            {
                //set the ipv4 default address ranges and remove the recorder address
                textClientIPAddressStart.Text = DefaultValues.RecordingServerMulticast.IPv4MulticastDefaultRangeStart.ToString();
                textClientIPAddressEnd.Text = DefaultValues.RecordingServerMulticast.IPv4MulticastDefaultRangeEnd.ToString();
                // The server address is cleared because it belongs to the old address family.
                // ValidateAndSave then rejects the empty text until an address of the new family
                // is entered.
                textRecorderAddress.Text = String.Empty;
            }

            //check if ipv6 only
            if (!Socket.OSSupportsIPv4 && Socket.OSSupportsIPv6 && IPAddress.Parse(textClientIPAddressStart.Text).AddressFamily == AddressFamily.InterNetwork)
            {
                //set the ipv6 default address ranges and remove the recorder address
                textClientIPAddressStart.Text = DefaultValues.RecordingServerMulticast.IPv6MulticastDefaultRangeStart.ToString();
                textClientIPAddressEnd.Text = DefaultValues.RecordingServerMulticast.IPv6MulticastDefaultRangeEnd.ToString();
                // Same as the IPv4-only case: the range falls back to the IPv6 defaults and the
                // server address must be entered again.
                textRecorderAddress.Text = String.Empty;
            }
        }

        private void SaveSettings()
        {
            Settings multicastSettings = new Settings(_recorder.MulticastSettings);

            // The invariant culture keeps the stored flag as "True" or "False", so Boolean.Parse
            // can read it back here and in IsRangeUsed whatever the user's locale.
            multicastSettings.Set("MulticastEnabled", Convert.ToString(chkEnableMulticast.Checked, CultureInfo.InvariantCulture));
            multicastSettings.Set("ClientIPRangeStart", textClientIPAddressStart.Text);
            multicastSettings.Set("ClientIPRangeEnd", textClientIPAddressEnd.Text);
            multicastSettings.Set("ClientPortRangeStart", textClientPortRangeStart.Text.Trim());
            multicastSettings.Set("ClientPortRangeEnd", textClientPortRangeEnd.Text.Trim());
            multicastSettings.Set("MTU", textMTU.Text.Trim());
            multicastSettings.Set("TTL", textTTL.Text.Trim());

            _recorder.MulticastSettings = multicastSettings.SaveAsXml();
            _recorder.ServiceConfiguration.MulticastServerAddress = textRecorderAddress.Text;
        }

        /// <summary>
        /// This method checks if data can be saved, and stores the settings if possible.  It returns 
        /// true if the data was validated and stored, false if the data should not be saved.
        /// <para>If validation fails, a message box informs the user why the data will not save.</para>
        /// </summary>
        /// <returns>True if validation of data and save was successful, false if the data should not 
        /// be saved.</returns>
        public override bool ValidateAndSave()
        {
            //check valid multicast IP range
            if (!ValidateMulticastIP(textClientIPAddressStart))
                return false;

            // Both ends are checked against the allowed multicast range before they are parsed
            // below, so the later IPAddress.Parse calls cannot throw.
            if (!ValidateMulticastIP(textClientIPAddressEnd))
                return false;

            // Parse is safe here because ValidateMulticastIP has already accepted both texts.
            IPAddress ipClientRangeStart = IPAddress.Parse(textClientIPAddressStart.Text);
            IPAddress ipClientRangeEnd = IPAddress.Parse(textClientIPAddressEnd.Text);

            //check if protocol is same
            if (ipClientRangeStart.AddressFamily != ipClientRangeEnd.AddressFamily)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMulticastProtocolDifference, this);
                textClientIPAddressEnd.Focus();
                textClientIPAddressEnd.SelectAll();
                return false;
            }

            //check if ip start <= ip end
            if (IPHelper.IPAddressCompare(ipClientRangeStart, ipClientRangeEnd) > 0)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAddressStartLowerThanEnd, this);
                textClientIPAddressStart.Focus();
                textClientIPAddressStart.SelectAll();
                return false;
            }

            //check if the client ip address range is already used by another recorder
            if (chkEnableMulticast.Checked)
            {
                // The overlap check runs only while multicast is enabled. A disabled recorder may
                // keep a range that another recorder uses. All other checks still run whether or
                // not multicast is enabled.
                IPEndPointRange multicastClientRange = new IPEndPointRange(ipClientRangeStart, ipClientRangeEnd);
                string occupyingRecorderName;
                if (IsRangeUsed(multicastClientRange, out occupyingRecorderName))
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxMulticastAddressInUse, occupyingRecorderName), this);
                    textClientIPAddressStart.Focus();
                    textClientIPAddressStart.SelectAll();
                    return false;
                }
            }

            //check port range
            if (!ValidateIntValue(textClientPortRangeStart, 1, 65535))
            {
                return false;
            }

            if (!ValidateIntValue(textClientPortRangeEnd, 1, 65535))
            {
                return false;
            }

            // Both values have already passed ValidateIntValue, so these conversions cannot fail.
            // They use the same trimmed text, so the comparison matches what was checked. For
            // example, start 6000 and end 5000 is rejected.
            if (Convert.ToInt32(textClientPortRangeStart.Text.Trim(), CultureInfo.CurrentCulture) > Convert.ToInt32(textClientPortRangeEnd.Text.Trim(), CultureInfo.CurrentCulture))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxPortStartLowerThanEnd, this);
                textClientPortRangeStart.Focus();
                textClientPortRangeStart.SelectAll();
                return false;
            }

            //check valid recorder server address
            IPAddress ipRecorderAddress;
            // A valid server address is required even when multicast is disabled, so an empty
            // field blocks saving.
            if (!IPAddress.TryParse(textRecorderAddress.Text, out ipRecorderAddress))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxIPAddressIsInvalid, this);
                textRecorderAddress.Focus();
                textRecorderAddress.SelectAll();
                return false;
            }

            //check if protocol is same with client range
            if (ipRecorderAddress.AddressFamily != IPAddress.Parse(textClientIPAddressStart.Text).AddressFamily)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxMulticastProtocolDifference, this);
                textRecorderAddress.Focus();
                textRecorderAddress.SelectAll();
                return false;
            }

            //check MTU range
            if (!ValidateIntValue(textMTU, 100, 65535))
            {
                return false;
            }

            //check TTL range
            if (!ValidateIntValue(textTTL, 0, 255))
            {
                return false;
            }

            // Settings are written only after every check has passed, so a failed validation
            // leaves the recorder unchanged.
            SaveSettings();
            return true;
        }

        /// <summary>
        /// Bounds are inclusive. For example, a TTL of 0 or 255 is accepted and 256 is not. Text is
        /// trimmed before parsing, and SaveSettings stores the trimmed value. Any failure shows one
        /// warning and moves focus to the offending editor.
        /// </summary>
        private bool ValidateIntValue(UltraTextEditor textEditor, int minValue, int maxValue)
        {
            bool valid = true;
            int result;
            if (Int32.TryParse(textEditor.Text.Trim(), out result))
            {
                if (result < minValue || result > maxValue)
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, String.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxValueRangeCheck, minValue, maxValue), this);
                    valid = false;
                }
            }
            else
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxValueInvalid, this);
                valid = false;
            }
            if (!valid)
            {
                textEditor.Focus();
                textEditor.SelectAll();
            }
            return valid;
        }

        /// <summary>
        /// Shows at most one warning and returns false on the first problem: either unparseable
        /// text or an address outside the allowed multicast range for its family.
        /// </summary>
        private bool ValidateMulticastIP(UltraTextEditor ipCtrl)
        {
            bool valid = true;

            IPAddress ipClientRangeAddress;
            if (IPAddress.TryParse(ipCtrl.Text, out ipClientRangeAddress))
            {
                if (!IsAddressWithinRange(ipClientRangeAddress))
                {
                    // The warning quotes the allowed bounds for the family of the entered address,
                    // so an IPv6 entry shows the IPv6 limits.
                    if (ipClientRangeAddress.AddressFamily == AddressFamily.InterNetwork)
                    {
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxAddressRangeCheck, DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeStart.ToString(), DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeEnd.ToString()), this);
                    }
                    else
                    {
                        Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxAddressRangeCheck, DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeStart.ToString(), DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeEnd.ToString()), this);
                    }
                    valid = false;
                }
            }
            else
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxIPAddressIsInvalid, this);
                valid = false;
            }

            if (!valid)
            {
                ipCtrl.Focus();
                ipCtrl.SelectAll();
            }

            return valid;
        }

        /// <summary>
        /// Any address that is not IPv4 is checked against the IPv6 bounds. Both bounds are
        /// inclusive.
        /// </summary>
        private static bool IsAddressWithinRange(IPAddress address)
        {
            bool valid = false;

            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                if (IPHelper.IPAddressCompare(address, DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeStart) >= 0 &&
                    IPHelper.IPAddressCompare(address, DefaultValues.RecordingServerMulticast.IPv4MulticastAllowedRangeEnd) <= 0)
                {
                    valid = true;
                }
            }
            else
            {
                if (IPHelper.IPAddressCompare(address, DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeStart) >= 0 &&
                    IPHelper.IPAddressCompare(address, DefaultValues.RecordingServerMulticast.IPv6MulticastAllowedRangeEnd) <= 0)
                {
                    valid = true;
                }
            }

            return valid;
        }

        /// <summary>
        /// Returns true and the name of the first other recorder whose enabled client range
        /// overlaps the given one. Returns false with an empty name when none does.
        /// </summary>
        private bool IsRangeUsed(IPEndPointRange range, out string occupyingRecorder)
        {
            occupyingRecorder = string.Empty;

            bool isUsed = false;

            Dictionary<IPEndPointRange, string> multicastClientRanges = new Dictionary<IPEndPointRange, string>();

            // Build channel IP collection
            foreach (VideoOS.Common.Integration.Configuration.Recorder recorderItem in ConfigurationManager.Recorders.Values)
            {
                //check all recording servers except the current one
                if (recorderItem.ID != _recorder.ID)
                {
                    // A recorder whose settings cannot be read, or whose addresses do not parse,
                    // is skipped. It is treated as not occupying any range rather than stopping
                    // the check.
                    try
                    {
                        if (!string.IsNullOrEmpty(recorderItem.MulticastSettings))
                        {
                            //Get current client multicast range - only if multicast is enabled
                            Settings multicastSettings = new Settings(recorderItem.MulticastSettings);
                            // Recorders with multicast disabled are left out, so their stored
                            // ranges never count as occupied.
                            if (Boolean.Parse(multicastSettings.Get("MulticastEnabled")))
                            {
                                IPEndPointRange clientRange = new IPEndPointRange(IPAddress.Parse(multicastSettings.Get("ClientIPRangeStart")), IPAddress.Parse(multicastSettings.Get("ClientIPRangeEnd")));
                                multicastClientRanges.Add(clientRange, recorderItem.Name);
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
            }

            foreach (IPEndPointRange recorderRange in multicastClientRanges.Keys)
            {
                if (recorderRange.IsRangeOverlapping(range))
                {
                    isUsed = true;
                    occupyingRecorder = multicastClientRanges[recorderRange];
                    // Only the first overlapping recorder found is reported, even if several
                    // overlap.
                    break;
                }
            }

            return isUsed;
        }

        /// <summary>
        /// Marks the tab as Dirty when a control value changes, unless the data is being loaded.
        /// </summary>
        private void Control_valueChanged(object sender, EventArgs e)
        {
            // Changes made while RefreshData is filling the controls are ignored. Only edits by
            // the user mark the tab dirty.
            if (!_loading)
                SetDirty();
        }

        /// <summary>
        /// This is the ID that corresponds to the specific Admin help topic for this tab.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "Recorder_Multicast";
            }
        }

        private void chkEnableMulticast_CheckedChanged(object sender, EventArgs e)
        {
            // Only enables or disables the groups. Values in disabled fields are still validated
            // and saved.
            groupAddressRange.Enabled = chkEnableMulticast.Checked;
            groupDatagramOptions.Enabled = chkEnableMulticast.Checked;
        }
    }
}
