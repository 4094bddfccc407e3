/*
 * Shows and edits the client settings of one or more selected cameras: which microphone and
 * speaker each camera is linked to, which metadata devices are linked, a numeric shortcut, and
 * whether multicast is on. AcceptControls stores the selection, Activate resets the controls and
 * calls RefreshData, which reads the device links and merges the values of all selected cameras
 * into a shared display or a "settings differ" marker. The select and clear buttons change only
 * the controls, the metadata list and the three selection-changed flags. ValidateAndSave later
 * uses those flags and the Guid kept in each audio text box's Tag to remove stale links and add
 * new ones.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Client settings tab for cameras: linked microphone, speaker and metadata devices, shortcut and multicast.
    /// User control, not visible until selected.
    /// One instance can be reused many times when user select different list member.
    /// </summary>
    public class UserControlClient : TabPluginUserControlRecorder
    {
        /// <summary>
        /// True while Activate fills the controls, so that the TextChanged and ValueChanged events
        /// raised by that filling do not reach SetDirty through control_ValueChanged.
        /// </summary>
        bool _loading = false;
        /// <summary>
        /// Set by the microphone buttons and read by ValidateAndSave. Audio-in links are rewritten
        /// only when this is true, so cameras whose links differ keep them until the user picks or
        /// clears a value.
        /// </summary>
        bool _audioInSelectionChanged = false;
        /// <summary>
        /// Same role as the audio-in flag, for the speaker links.
        /// </summary>
        bool _audioOutSelectionChanged = false;
        /// <summary>
        /// Set when the metadata list is picked or cleared. ValidateAndSave then replaces each
        /// selected camera's metadata links with _linkedMetadataDevices.
        /// </summary>
        bool _metadataSelectionChanged = false;

        /// <summary>
        /// Returned by ID and passed to the management client profile's IsElementVisible check in
        /// AcceptControls.
        /// </summary>
        private const string id = "CamerasClient";

        private IContainer components;

        /// <summary>
        /// Gets the plugin id
        /// </summary>
        public override string ID
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Metadata devices shared by all selected cameras. Null means the cameras have different
        /// metadata links, and the display shows the "settings differ" text. An empty list means
        /// none are linked, or that the user cleared them.
        /// </summary>
        private IList<Device> _linkedMetadataDevices = new List<Device>();

        /// <summary>
        /// Initializes a new instance of the UserControlClient class.
        /// </summary>
        public UserControlClient()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Function checking if device types are acceptable and if acceptable make a copy of all relevant configuration data to be able to detect changes for OK/Save.
        /// </summary>
        /// <param name="devices">Selected devices in Client/Tree (null if different types).</param> 
        /// <param name="hardware">Selected hardware in Recording Servers/Hardware (null if different types).</param> 
        /// <param name="recorders">Selected Recorders in Recording Servers (null if different types).</param> 
        /// <param name="deviceGroups">Selected device groups in Client/Views/Tree (null if different types).</param> 
        /// <returns>true if acceptable.</returns>
        public override bool AcceptControls(Device[] devices, IPHardware[] hardware, VideoOS.Common.Integration.Configuration.Recorder[] recorders, DeviceGroup[] deviceGroups)
        {
            // Accepts only a device selection, with no hardware or recorders. Only the first
            // device's type is tested, so a selection is taken as cameras when devices[0] is a
            // camera.
            if ((devices != null) && (hardware == null) && (recorders == null) && (devices.Length >= 1))
            { //Cameras selected
                Device d = devices[0];
                if (!RegisteredDeviceType.IsCamera(d.DeviceType))
                    return false;

                // The tab is also rejected when the active management client profile hides this
                // element id.
                if (!StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID))
                    return false;

                // The stored array is what Activate, RefreshData and ValidateAndSave later
                // iterate.
                Devices = devices;
                return true;
            }
            //Unexpected, return false
            return false;
        }

        /// <summary>
        /// Activate the display for the selected items
        /// </summary>
        public override void Activate()
        {
            // Text assignments below raise TextChanged. With _loading set, control_ValueChanged
            // returns early, so loading the tab does not mark it dirty.
            _loading = true;
            txtAudioInLink.Text = string.Empty;
            // The Tag is reset to a boxed Guid because later code unboxes it with (Guid). A null
            // Tag would throw there.
            txtAudioInLink.Tag = Guid.Empty;
            txtAudioOutLink.Text = string.Empty;
            txtAudioOutLink.Tag = Guid.Empty;
            lblAudioInLink.Visible = true;
            txtAudioInLink.Visible = true;
            lblAudioOutLink.Visible = true;
            txtAudioOutLink.Visible = true;
            btnSelectSpeaker.Visible = true;
            btnDeselectSpeaker.Visible = true;
            btnSelectMicrophone.Visible = true;
            btnDeselectMicrophone.Visible = true;

            // The shortcut applies only to a single device. RefreshShortCut sets these
            // visibilities again for both the single and the multiple case.
            if (Devices.Length == 1)
            {
                lblShortcut.Visible = true;
                txtShortcut.Visible = true;
            }

            // The multicast checkbox is shown only when the "Multicast" feature is licensed. Both
            // SSL warnings start hidden and are recomputed by UpdateMulticastAndSslWarning at the
            // end of RefreshData.
            var multicastFeatureLicensed = StaticApp.App.FeatureManager.IsFeatureLicensed("Multicast");
            this.chkEnableMulticast.Visible = multicastFeatureLicensed;
            lblMulticastSslWarning1.Visible = false;
            lblMulticastSslWarningMany.Visible = false;

            RefreshData();
            _loading = false;
        }

        /// <summary>
        /// Called when ok/save.
        /// Writes the changed settings to the selected devices.
        /// </summary>
        public override bool ValidateAndSave()
        {
            foreach (var currentDevice in Devices)
            {
                // Indeterminate means the cameras had mixed values and the user did not pick one.
                // Skipping the write then leaves each camera's own multicast setting unchanged.
                if (chkEnableMulticast.CheckState != CheckState.Indeterminate)
                {
                    if (chkEnableMulticast.Checked != currentDevice.MulticastEnabled)
                    {
                        currentDevice.MulticastEnabled = chkEnableMulticast.Checked;
                    }
                    // Once a definite value is saved, the checkbox stops offering the
                    // indeterminate state.
                    chkEnableMulticast.ThreeState = false;
                }
            }

            // Links are touched only when a selection actually changed. The flags are cleared
            // afterwards, so a second save does not redo the work.
            if (_audioInSelectionChanged || _audioOutSelectionChanged || _metadataSelectionChanged)
            {
                // Collects every link that starts at one of the selected cameras into a separate
                // list. Links can then be removed from ConfigurationManager.DeviceLinks while this
                // copy is enumerated.
                var allDevsFilter = new List<DeviceLink>();
                IEnumerable<Guid> selectedDevsMap = Devices.Select(d => d.ID);
                foreach (var ll in ConfigurationManager.DeviceLinks)
                {
                    if (selectedDevsMap.Contains(ll.IDDevice))
                        allDevsFilter.Add(ll);
                }

                foreach (Device selectedDevice in Devices)
                {
                    foreach (var dl in allDevsFilter)
                    {
                        // Skips rows already marked Deleted, such as links removed earlier in this
                        // save, and links belonging to another selected camera.
                        if (dl.DataRow.RowState == DataRowState.Deleted || dl.IDDevice != selectedDevice.ID)
                            continue;

                        var linkedDevice = ConfigurationManager.FindDeviceByDeviceId(dl.IDDeviceLink);
                        // A linked device that is not found (logged in to two servers) is skipped.
                        if (linkedDevice == null)
                            continue;
                        // Removes an audio-in link whose target is not the chosen microphone. For
                        // example, if the camera links to M1 and the Tag holds M2, link M1 is
                        // removed here and M2 is added below. With Guid.Empty from Deselect, every
                        // audio-in link of the camera is removed.
                        if (_audioInSelectionChanged && RegisteredDeviceType.IsAudioInput(linkedDevice.DeviceType) && (Guid)txtAudioInLink.Tag != dl.IDDeviceLink)
                        { // Audio In relations, not the same one any more
                            ConfigurationManager.DeviceLinks.Remove(selectedDevice.ID, dl.IDDeviceLink);
                        }
                        if (_audioOutSelectionChanged && RegisteredDeviceType.IsAudioOutput(linkedDevice.DeviceType) && (Guid)txtAudioOutLink.Tag != dl.IDDeviceLink)
                        { // Audio Out relations, not the same one any more
                            ConfigurationManager.DeviceLinks.Remove(selectedDevice.ID, dl.IDDeviceLink);
                        }
                        // A metadata link survives only if its target is still in
                        // _linkedMetadataDevices. That list is never null here, because the flag
                        // is only set together with a non-null list.
                        if (_metadataSelectionChanged && RegisteredDeviceType.IsMetadata(linkedDevice.DeviceType))
                        { // Metadata relations, not the same one any more
                            if (!_linkedMetadataDevices.Select(d => d.ID).Contains(dl.IDDeviceLink))
                            {
                                ConfigurationManager.DeviceLinks.Remove(selectedDevice.ID, dl.IDDeviceLink);
                            }
                        }
                    }

                    if (_audioInSelectionChanged)
                    {
                        Guid newAudioInID = (Guid)txtAudioInLink.Tag;
                        // Guid.Empty means no microphone is chosen, so nothing is added. The
                        // Contains check keeps an existing link from being added twice.
                        if (newAudioInID != Guid.Empty && !ConfigurationManager.DeviceLinks.Contains(selectedDevice.ID, newAudioInID))
                        { // add selected relation
                            ConfigurationManager.DeviceLinks.Add(selectedDevice.ID, newAudioInID);
                        }
                    }
                    if (_audioOutSelectionChanged)
                    {
                        Guid newAudioOutID = (Guid)txtAudioOutLink.Tag;
                        if (newAudioOutID != Guid.Empty && !ConfigurationManager.DeviceLinks.Contains(selectedDevice.ID, newAudioOutID))
                        { // add selected relation
                            ConfigurationManager.DeviceLinks.Add(selectedDevice.ID, newAudioOutID);
                        }
                    }
                    if (_metadataSelectionChanged)
                    {
                        // Adds a link for each chosen metadata device the camera lacks. Together
                        // with the removal above, each camera ends up linked to exactly the chosen
                        // set.
                        foreach (Device d in _linkedMetadataDevices)
                        {
                            if (!ConfigurationManager.DeviceLinks.Contains(selectedDevice.ID, d.ID))
                            { // add selected relation
                                ConfigurationManager.DeviceLinks.Add(selectedDevice.ID, d.ID);
                            }
                        }
                    }
                }

                _audioInSelectionChanged = false;
                _audioOutSelectionChanged = false;
                _metadataSelectionChanged = false;
            }

            // The shortcut text box holds a nullable number. A value is stored as its string form,
            // and an emptied box clears a shortcut that was set.
            if (Devices.Length == 1)
            {
                if (txtShortcut.Value != null)
                {
                    string newShortCut = txtShortcut.Value.ToString();
                    if (Devices[0].Shortcut != newShortCut)
                    {
                        Devices[0].Shortcut = newShortCut;
                    }
                }
                else if(!string.IsNullOrEmpty(Devices[0].Shortcut))
                {
                    Devices[0].Shortcut = string.Empty;
                }
            }

            return true;
        }

        /// <summary>
        /// Merges boolean values from several devices into one checkbox state. The first value sets
        /// Checked or Unchecked, and a later opposite value turns it Indeterminate, where it stays.
        /// For example, true, false, true gives Checked, Indeterminate, Indeterminate. With no
        /// values, IsInitialized stays false and CheckState keeps its default, Unchecked.
        /// </summary>
        private class TriState
        {
            public bool IsInitialized;
            public CheckState CheckState;

            public void Add(bool isChecked)
            {
                if (isChecked)
                {
                    AddChecked();
                }
                else
                {
                    AddUnchecked();
                }
            }

            public void AddChecked()
            {
                if (IsInitialized == false)
                {
                    IsInitialized = true;
                    CheckState = CheckState.Checked;
                }
                else
                {
                    if (CheckState == CheckState.Unchecked)
                    {
                        CheckState = CheckState.Indeterminate;
                    }
                }
            }

            public void AddUnchecked()
            {
                if (IsInitialized == false)
                {
                    IsInitialized = true;
                    CheckState = CheckState.Unchecked;
                }
                else
                {
                    if (CheckState == CheckState.Checked)
                    {
                        CheckState = CheckState.Indeterminate;
                    }
                }
            }
        }

        /// <summary>
        /// Cancel any pending changes or loads
        /// </summary>
        public override void RefreshData()
        {
            // Merges the values of all selected cameras. Each audio direction tracks the first
            // linked target, whether all cameras agree on it (the Same flag), and whether any
            // camera has one at all (NoneValue false).
            var multicast = new TriState();

            Guid AudioInLink = Guid.Empty;
            var AudioInSame = true;
            var AudioInNoneValue = true;
            string AudioInName = string.Empty;
            _audioInSelectionChanged = false;

            Guid AudioOutLink = Guid.Empty;
            var AudioOutSame = true;
            var AudioOutNoneValue = true;
            string AudioOutName = string.Empty;
            _audioOutSelectionChanged = false;

            var MetadataSame = true;
            IList<Device> commonLinkedMetadataDevices = null;
            _metadataSelectionChanged = false;

            // For example, with camera A linked to mic M1 and camera B with no mic, B leaves
            // carAudioIn false. AudioInSame becomes false while AudioInNoneValue is false, so the
            // box shows the "settings differ" text with an empty Tag.
            foreach (Device currentDevice in Devices)
            {
                // Non-camera devices in the selection are ignored and do not affect any merged
                // value.
                if (!RegisteredDeviceType.IsCamera(currentDevice.DeviceType))
                    continue;

                multicast.Add(currentDevice.MulticastEnabled);

                bool carAudioIn = false;
                bool carAudioOut = false;
                IList<Device> linkedMetadataForCurrentDevice = new List<Device>();
                foreach (var ll in ConfigurationManager.DeviceLinks)
                {
                    if (ll.IDDevice != currentDevice.ID)
                        continue;

                    // A link whose target cannot be resolved is skipped, whether lookup returns
                    // null or throws ConfigurationItemNotFoundException.
                    try
                    {
                        var linkedToDevice = ConfigurationManager.FindDeviceByDeviceId(ll.IDDeviceLink);
                        if (linkedToDevice == null)
                            continue;
                        if (RegisteredDeviceType.IsAudioInput(linkedToDevice.DeviceType))
                        {
                            if (AudioInSame == false)
                            {
                                // Nothing to do
                            }
                            else
                            {
                                if (AudioInLink == Guid.Empty)
                                { // First entry
                                    AudioInLink = ll.IDDeviceLink;
                                    AudioInName = linkedToDevice.Name;
                                }
                                else
                                {
                                    // A second, different audio-in target, whether on the same
                                    // camera or on another one, also marks the values as
                                    // differing.
                                    if (AudioInLink != ll.IDDeviceLink)
                                    {  // Different values
                                        AudioInSame = false;
                                    }
                                }
                            }
                            carAudioIn = true;
                            AudioInNoneValue = false;
                        }
                        if (RegisteredDeviceType.IsAudioOutput(linkedToDevice.DeviceType))
                        {
                            if (AudioOutSame == false)
                            {
                                // Nothing to do
                            }
                            else
                            {
                                if (AudioOutLink == Guid.Empty)
                                { // First entry
                                    AudioOutLink = ll.IDDeviceLink;
                                    AudioOutName = linkedToDevice.Name;
                                }
                                else
                                {
                                    if (AudioOutLink != ll.IDDeviceLink)
                                    {  // Different values
                                        AudioOutSame = false;
                                    }
                                }
                            }
                            carAudioOut = true;
                            AudioOutNoneValue = false;
                        }
                        if (RegisteredDeviceType.IsMetadata(linkedToDevice.DeviceType))
                        {
                            linkedMetadataForCurrentDevice.Add(linkedToDevice);
                        }
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                        // Could happen if login to two servers, ignore
                    }
                }
                // A camera without a microphone breaks agreement, even when every other camera
                // links to the same one.
                if (carAudioIn == false)
                    AudioInSame = false;
                if (carAudioOut == false)
                    AudioOutSame = false;

                // After the first difference, the && short-circuits and the comparison is no
                // longer called.
                MetadataSame = MetadataSame && AreLinkedMetadataDevicesAllEqual(linkedMetadataForCurrentDevice, ref commonLinkedMetadataDevices);
            }
            // The checkbox allows the indeterminate state only when the cameras disagree, so the
            // user can still leave mixed values untouched.
            chkEnableMulticast.ThreeState = (multicast.CheckState == CheckState.Indeterminate);
            chkEnableMulticast.CheckState = multicast.CheckState;

            if (AudioInSame)
            {
                txtAudioInLink.Tag = AudioInLink;
                txtAudioInLink.Text = AudioInName;
            }
            else
            {
                // With differing values, the Tag is set to Guid.Empty. If no camera has a link,
                // the box shows empty; otherwise it shows the "settings differ" resource text.
                AudioInLink = Guid.Empty;
                txtAudioInLink.Tag = AudioInLink;
                txtAudioInLink.Text = AudioInNoneValue ? string.Empty : AddInResources.GroupSettingsDiffer;
            }
            if (AudioOutSame)
            {
                txtAudioOutLink.Tag = AudioOutLink;
                txtAudioOutLink.Text = AudioOutName;
            }
            else
            {
                AudioOutLink = Guid.Empty;
                txtAudioOutLink.Tag = AudioOutLink;
                txtAudioOutLink.Text = AudioOutNoneValue ? string.Empty : AddInResources.GroupSettingsDiffer;
            }

            // Null records that the metadata links differ. UpdateButtons and
            // btnSelectMetadata_Click both handle that case.
            _linkedMetadataDevices = MetadataSame ? commonLinkedMetadataDevices : null;
            DisplayMetadataDevices();

            RefreshShortCut();
            UpdateButtons();
            UpdateMulticastAndSslWarning();
        }

        private void RefreshShortCut()
        {
            if (Devices.Length == 1)
            {
                if (!string.IsNullOrEmpty(Devices[0].Shortcut))
                {
                    // The stored shortcut string is parsed as an integer with the invariant
                    // culture. An empty string clears the editor instead.
                    txtShortcut.Value = int.Parse(Devices[0].Shortcut, CultureInfo.InvariantCulture);
                }
                else
                {
                    txtShortcut.Value = null;
                }
                lblShortcut.Visible = true;
                txtShortcut.Visible = true;
            }
            else
            {
                lblShortcut.Visible = false;
                txtShortcut.Visible = false;
            }
        }

        /// <summary>
        /// The first call copies the first camera's list as the common set and returns true. Later
        /// calls compare the sets in both directions with Except, by Device's default equality, so
        /// order and duplicates do not matter. For example, common {M1, M2} against {M2, M1} is
        /// equal, while against {M1}, M2 is left over and the result is false.
        /// </summary>
        private static bool AreLinkedMetadataDevicesAllEqual(IList<Device> linkedMetadataForCurrentDevice, ref IList<Device> commonLinkedMetadataDevices)
        {
            if (commonLinkedMetadataDevices == null)
            {
                commonLinkedMetadataDevices = new List<Device>(linkedMetadataForCurrentDevice);
                return true;
            }

            if (commonLinkedMetadataDevices.Except(linkedMetadataForCurrentDevice).Any())
                return false;

            if (linkedMetadataForCurrentDevice.Except(commonLinkedMetadataDevices).Any())
                return false;

            return true;
        }

        /// <summary>
        /// Shared handler for the audio and metadata text boxes, the multicast checkbox and the
        /// shortcut editor. It marks the tab dirty only for user changes, not while Activate loads
        /// the controls.
        /// </summary>
        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;

            SetDirty();
        }

        /// <summary>
        /// Gets the help topic.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "Camera_Client";
            }
        }

        #region selection buttons
        private void btnSelectMicrophone_Click(object sender, System.EventArgs e)
        {
            // Opens a device picker limited to audio inputs. A different device replaces the shown
            // name and the Guid in the Tag and sets the audio-in flag, and a Cancel changes
            // nothing.
            using (DialogSelectDevice deviceSelect = new DialogSelectDevice(ConfigurationManager, MasterImageList))
            {
                deviceSelect.AllowedDeviceTypes.Add("AudioInput");
                if (deviceSelect.ShowDialog(this) == DialogResult.OK)
                {
                    if ((Guid)txtAudioInLink.Tag != deviceSelect.Device.ID)
                    {
                        // Clearing first makes TextChanged fire, and so marks the tab dirty, even
                        // when the new device's name equals the text already shown. Assigning an
                        // equal string to Text raises no event.
                        txtAudioInLink.Text = string.Empty;
                        txtAudioInLink.Text = deviceSelect.Device.Name;
                        txtAudioInLink.Tag = deviceSelect.Device.ID;
                        _audioInSelectionChanged = true;
                    }
                }
            }
            UpdateButtons();
        }

        private void btnDeselectMicrophone_Click(object sender, System.EventArgs e)
        {
            // Clearing sets Guid.Empty. ValidateAndSave then removes every audio-in link of the
            // selected cameras.
            txtAudioInLink.Text = string.Empty;
            txtAudioInLink.Tag = Guid.Empty;
            _audioInSelectionChanged = true;
            UpdateButtons();
        }

        private void btnSelectSpeaker_Click(object sender, System.EventArgs e)
        {
            // Same flow as the microphone picker, limited to audio outputs and writing to the
            // speaker box and flag.
            using (DialogSelectDevice deviceSelect = new DialogSelectDevice(ConfigurationManager, MasterImageList))
            {
                deviceSelect.AllowedDeviceTypes.Add("AudioOutput");
                if (deviceSelect.ShowDialog(this) == DialogResult.OK)
                {
                    if ((Guid)txtAudioOutLink.Tag != deviceSelect.Device.ID)
                    {
                        txtAudioOutLink.Text = string.Empty;
                        txtAudioOutLink.Text = deviceSelect.Device.Name;
                        txtAudioOutLink.Tag = deviceSelect.Device.ID;
                        _audioOutSelectionChanged = true;
                    }
                }
            }
            UpdateButtons();
        }

        private void btnDeselectSpeaker_Click(object sender, System.EventArgs e)
        {
            txtAudioOutLink.Text = string.Empty;
            txtAudioOutLink.Tag = Guid.Empty;
            _audioOutSelectionChanged = true;
            UpdateButtons();
        }

        /// <summary>
        /// The deselect buttons are enabled whenever their box shows text, including the "settings
        /// differ" text, so mixed links can be cleared. Clear metadata is enabled when the metadata
        /// differs (null) or the list has entries.
        /// </summary>
        private void UpdateButtons()
        {
            btnDeselectMicrophone.Enabled = !string.IsNullOrEmpty(txtAudioInLink.Text);
            btnDeselectSpeaker.Enabled = !string.IsNullOrEmpty(txtAudioOutLink.Text);
            btnClearMetadata.Enabled = _linkedMetadataDevices == null || _linkedMetadataDevices.Any();

            // Above AdminConfig.GetMaxNoDevicesInCommonDisplay selected devices, the select
            // buttons are disabled, while the deselect and clear buttons follow only the rules
            // above.
            if (Devices.Length > AdminConfig.GetMaxNoDevicesInCommonDisplay)
            {
                btnSelectMicrophone.Enabled = false;
                btnSelectSpeaker.Enabled = false;
                btnSelectMetadata.Enabled = false;
            }
            else
            {
                btnSelectMicrophone.Enabled = true;
                btnSelectSpeaker.Enabled = true;
                btnSelectMetadata.Enabled = true;
            }
        }
        #endregion

        #region metadata linking
        private void btnSelectMetadata_Click(object sender, EventArgs e)
        {
            // The member editor is preloaded with the current common metadata devices, or starts
            // empty when they differ. On OK its list is copied into a new list, so later changes
            // to the dialog do not affect this control.
            using (var deviceSelect = new DialogDeviceGroupEditMembers())
            {
                deviceSelect.UseDeviceGroups = false;
                deviceSelect.ConfigurationManager = ConfigurationManager;
                deviceSelect.ImageList = MasterImageList;
                deviceSelect.DialogContext = DialogDeviceGroupEditMembers.Context.DeviceSelection;
                deviceSelect.DeviceTypes.Add("Metadata");
                if (_linkedMetadataDevices != null)
                    deviceSelect.DevicesInGroup.AddRange(_linkedMetadataDevices);
                if (deviceSelect.ShowDialog() == DialogResult.OK)
                {
                    _linkedMetadataDevices = new List<Device>(deviceSelect.DevicesInGroup);
                    _metadataSelectionChanged = true;

                    DisplayMetadataDevices();
                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// Stores an empty list rather than null, which the display shows as no links and which
        /// ValidateAndSave treats as "remove all metadata links".
        /// </summary>
        private void btnClearMetadata_Click(object sender, EventArgs e)
        {
            _metadataSelectionChanged = true;
            _linkedMetadataDevices = new List<Device>();
            DisplayMetadataDevices();
            UpdateButtons();
        }

        /// <summary>
        /// Shows one device name per line. Setting the text raises TextChanged, which marks the tab
        /// dirty unless Activate is loading.
        /// </summary>
        private void DisplayMetadataDevices()
        {
            if (_linkedMetadataDevices == null)
            {
                txtMetadataLink.Text = AddInResources.GroupSettingsDiffer;
                return;
            }
            if (_linkedMetadataDevices.Count == 0)
            {
                txtMetadataLink.Text = string.Empty;
                return;
            }

            IList<string> fullnames = new List<string>();
            foreach (var d in _linkedMetadataDevices)
            {
                fullnames.Add(d.Name);
            }
            txtMetadataLink.Lines = fullnames.ToArray();
        }
        #endregion

        private void chkEnableMulticast_CheckStateChanged(object sender, EventArgs e)
        { 
            UpdateMulticastAndSslWarning();
        }

        /// <summary>
        /// With one camera, the warning shows when multicast is checked and that camera's recording
        /// server has a certificate configured. With several cameras, an indeterminate box warns if
        /// any camera already has multicast enabled on such a server, and a checked box warns if
        /// any camera's server has one.
        /// </summary>
        private void UpdateMulticastAndSslWarning()
        {
            try
            {
                if (Devices.Length == 1)
                {
                    this.lblMulticastSslWarningMany.Visible = false;
                    if (this.chkEnableMulticast.Checked)
                        this.lblMulticastSslWarning1.Visible = this.Devices[0].IPHardware.Recorder.MasterService.CertificateConfigured;
                    else
                        this.lblMulticastSslWarning1.Visible = false;
                }
                else
                {
                    this.lblMulticastSslWarning1.Visible = false;
                    if (this.chkEnableMulticast.CheckState == CheckState.Indeterminate)
                        this.lblMulticastSslWarningMany.Visible = this.Devices.Any((d) => d.MulticastEnabled && d.IPHardware.Recorder.MasterService.CertificateConfigured);
                    else if (this.chkEnableMulticast.Checked)
                        this.lblMulticastSslWarningMany.Visible = this.Devices.Any((d) => d.IPHardware.Recorder.MasterService.CertificateConfigured);
                    else
                        this.lblMulticastSslWarningMany.Visible = false;
                }
            }
            catch (ConfigurationItemNotFoundException)
            {
                this.lblMulticastSslWarning1.Visible = false;
                this.lblMulticastSslWarningMany.Visible = false;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when it exists, then lets the base class
            // release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires all value events to control_ValueChanged. The
        /// shortcut editor accepts up to six digits, has a minimum of 0 and is nullable, so an
        /// empty box yields a null Value in ValidateAndSave.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlClient));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            tableLayoutPanel = new TableLayoutPanel();
            txtAudioOutLink = new TextBox();
            btnDeselectMicrophone = new Button();
            lblMulticastSslWarning1 = new Label();
            chkEnableMulticast = new UltraCheckEditor();
            txtMetadataLink = new TextBox();
            txtShortcut = new UltraNumericEditor();
            btnClearMetadata = new Button();
            btnSelectMicrophone = new Button();
            btnSelectMetadata = new Button();
            lblMetadata = new Label();
            btnSelectSpeaker = new Button();
            btnDeselectSpeaker = new Button();
            lblMulticastSslWarningMany = new Label();
            lblShortcut = new Label();
            lblAudioOutLink = new Label();
            lblAudioInLink = new Label();
            txtAudioInLink = new TextBox();
            grpDeviceInfo = new GroupBox();
            tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(chkEnableMulticast)).BeginInit();
            ((ISupportInitialize)(txtShortcut)).BeginInit();
            grpDeviceInfo.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(txtAudioOutLink, 0, 3);
            tableLayoutPanel.Controls.Add(btnDeselectMicrophone, 2, 1);
            tableLayoutPanel.Controls.Add(lblMulticastSslWarning1, 0, 14);
            tableLayoutPanel.Controls.Add(chkEnableMulticast, 0, 12);
            tableLayoutPanel.Controls.Add(txtMetadataLink, 0, 7);
            tableLayoutPanel.Controls.Add(txtShortcut, 0, 10);
            tableLayoutPanel.Controls.Add(btnClearMetadata, 2, 7);
            tableLayoutPanel.Controls.Add(btnSelectMicrophone, 1, 1);
            tableLayoutPanel.Controls.Add(btnSelectMetadata, 1, 7);
            tableLayoutPanel.Controls.Add(lblMetadata, 0, 6);
            tableLayoutPanel.Controls.Add(btnSelectSpeaker, 1, 4);
            tableLayoutPanel.Controls.Add(btnDeselectSpeaker, 2, 4);
            tableLayoutPanel.Controls.Add(lblMulticastSslWarningMany, 0, 15);
            tableLayoutPanel.Controls.Add(lblShortcut, 0, 9);
            tableLayoutPanel.Controls.Add(lblAudioOutLink, 0, 3);
            tableLayoutPanel.Controls.Add(lblAudioInLink, 0, 0);
            tableLayoutPanel.Controls.Add(txtAudioInLink, 0, 1);
            tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // txtAudioOutLink
            // 
            resources.ApplyResources(txtAudioOutLink, "txtAudioOutLink");
            txtAudioOutLink.Name = "txtAudioOutLink";
            txtAudioOutLink.ReadOnly = true;
            txtAudioOutLink.TabStop = false;
            txtAudioOutLink.TextChanged += new EventHandler(control_ValueChanged);
            // 
            // btnDeselectMicrophone
            // 
            resources.ApplyResources(btnDeselectMicrophone, "btnDeselectMicrophone");
            btnDeselectMicrophone.Name = "btnDeselectMicrophone";
            btnDeselectMicrophone.Click += new EventHandler(btnDeselectMicrophone_Click);
            // 
            // lblMulticastSslWarning1
            // 
            resources.ApplyResources(lblMulticastSslWarning1, "lblMulticastSslWarning1");
            tableLayoutPanel.SetColumnSpan(lblMulticastSslWarning1, 3);
            lblMulticastSslWarning1.ForeColor = Color.Red;
            lblMulticastSslWarning1.Name = "lblMulticastSslWarning1";
            // 
            // chkEnableMulticast
            // 
            resources.ApplyResources(chkEnableMulticast, "chkEnableMulticast");
            tableLayoutPanel.SetColumnSpan(chkEnableMulticast, 3);
            this.chkEnableMulticast.Name = "chkEnableMulticast";
            this.chkEnableMulticast.CheckedChanged += new System.EventHandler(this.control_ValueChanged);
            this.chkEnableMulticast.CheckStateChanged += new System.EventHandler(this.chkEnableMulticast_CheckStateChanged);
            // 
            // txtMetadataLink
            // 
            resources.ApplyResources(txtMetadataLink, "txtMetadataLink");
            txtMetadataLink.Name = "txtMetadataLink";
            txtMetadataLink.ReadOnly = true;
            txtMetadataLink.TabStop = false;
            txtMetadataLink.TextChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // txtShortcut
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            txtShortcut.Appearance = appearance1;
            resources.ApplyResources(txtShortcut, "txtShortcut");
            txtShortcut.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            txtShortcut.MaskInput = "nnnnnn";
            txtShortcut.MinValue = 0;
            this.txtShortcut.Name = "txtShortcut";
            this.txtShortcut.Nullable = true;
            this.txtShortcut.PromptChar = ' ';
            txtShortcut.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.txtShortcut.ValueChanged += new System.EventHandler(this.control_ValueChanged);
            // 
            // btnClearMetadata
            // 
            resources.ApplyResources(btnClearMetadata, "btnClearMetadata");
            btnClearMetadata.Name = "btnClearMetadata";
            btnClearMetadata.UseVisualStyleBackColor = true;
            btnClearMetadata.Click += new System.EventHandler(this.btnClearMetadata_Click);
            // 
            // btnSelectMicrophone
            // 
            resources.ApplyResources(btnSelectMicrophone, "btnSelectMicrophone");
            btnSelectMicrophone.Name = "btnSelectMicrophone";
            btnSelectMicrophone.Click += new System.EventHandler(this.btnSelectMicrophone_Click);
            // 
            // btnSelectMetadata
            // 
            resources.ApplyResources(btnSelectMetadata, "btnSelectMetadata");
            btnSelectMetadata.Name = "btnSelectMetadata";
            btnSelectMetadata.UseVisualStyleBackColor = true;
            btnSelectMetadata.Click += new System.EventHandler(this.btnSelectMetadata_Click);
            // 
            // lblMetadata
            // 
            resources.ApplyResources(lblMetadata, "lblMetadata");
            tableLayoutPanel.SetColumnSpan(lblMetadata, 3);
            this.lblMetadata.Name = "lblMetadata";
            // 
            // btnSelectSpeaker
            // 
            resources.ApplyResources(btnSelectSpeaker, "btnSelectSpeaker");
            btnSelectSpeaker.Name = "btnSelectSpeaker";
            btnSelectSpeaker.Click += new System.EventHandler(this.btnSelectSpeaker_Click);
            // 
            // btnDeselectSpeaker
            // 
            resources.ApplyResources(btnDeselectSpeaker, "btnDeselectSpeaker");
            btnDeselectSpeaker.Name = "btnDeselectSpeaker";
            btnDeselectSpeaker.Click += new System.EventHandler(this.btnDeselectSpeaker_Click);
            // 
            // lblMulticastSslWarningMany
            // 
            resources.ApplyResources(lblMulticastSslWarningMany, "lblMulticastSslWarningMany");
            tableLayoutPanel.SetColumnSpan(lblMulticastSslWarningMany, 3);
            lblMulticastSslWarningMany.ForeColor = Color.Red;
            lblMulticastSslWarningMany.Name = "lblMulticastSslWarningMany";
            // 
            // lblShortcut
            // 
            resources.ApplyResources(lblShortcut, "lblShortcut");
            tableLayoutPanel.SetColumnSpan(lblShortcut, 3);
            this.lblShortcut.Name = "lblShortcut";
            // 
            // lblAudioOutLink
            // 
            resources.ApplyResources(lblAudioOutLink, "lblAudioOutLink");
            tableLayoutPanel.SetColumnSpan(lblAudioOutLink, 3);
            this.lblAudioOutLink.Name = "lblAudioOutLink";
            // 
            // lblAudioInLink
            // 
            resources.ApplyResources(lblAudioInLink, "lblAudioInLink");
            tableLayoutPanel.SetColumnSpan(lblAudioInLink, 3);
            this.lblAudioInLink.Name = "lblAudioInLink";
            // 
            // txtAudioInLink
            // 
            resources.ApplyResources(txtAudioInLink, "txtAudioInLink");
            txtAudioInLink.Name = "txtAudioInLink";
            txtAudioInLink.ReadOnly = true;
            txtAudioInLink.TabStop = false;
            txtAudioInLink.TextChanged += new EventHandler(this.control_ValueChanged);
            // 
            // grpDeviceInfo
            // 
            this.grpDeviceInfo.Controls.Add(tableLayoutPanel);
            resources.ApplyResources(grpDeviceInfo, "grpDeviceInfo");
            grpDeviceInfo.Name = "grpDeviceInfo";
            grpDeviceInfo.TabStop = false;
            // 
            // UserControlClient
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(grpDeviceInfo);
            this.Name = "UserControlClient";
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(chkEnableMulticast)).EndInit();
            ((ISupportInitialize)(txtShortcut)).EndInit();
            grpDeviceInfo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Designer-created controls. The code above reads and writes them directly and treats the
        /// Tag of the two audio text boxes as a boxed Guid.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtShortcut;
        private UltraCheckEditor chkEnableMulticast;
        private Button btnSelectMicrophone;
        private Button btnSelectSpeaker;
        private Button btnDeselectMicrophone;
        private Button btnDeselectSpeaker;
        private Button btnClearMetadata;
        private Button btnSelectMetadata;
        private TextBox txtMetadataLink;
        private Label lblMetadata;
        private TableLayoutPanel tableLayoutPanel;
        private Label lblMulticastSslWarning1;
        private Label lblMulticastSslWarningMany;
        private Label lblShortcut;
        private Label lblAudioOutLink;
        private Label lblAudioInLink;
        private GroupBox grpDeviceInfo;
        private TextBox txtAudioOutLink;
        private TextBox txtAudioInLink;
    }
}
