using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    /// <summary>
    /// Form for relating a microphone and a speaker to a camera
    /// </summary>
    public partial class SystemSelectSourceForm : Form
    {
        /// <summary>
        /// Panel controller
        /// </summary>
        private ControllerManager _controllerManager;

        /// <summary>
        /// Guid.Empty means "none" in all three fields. SaveConfiguration passes the device ids on
        /// unchanged, so an empty id is saved as no related device.
        /// </summary>
        private Guid _cameraId = Guid.Empty;
        private Guid _selectedMicrophoneId = Guid.Empty;
        private Guid _selectedSpeakerId = Guid.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controllerManager">Panel controller</param>
        public SystemSelectSourceForm(ControllerManager controllerManager)
        {
            // The CameraId setter uses the controller, so it must be non-null before a non-empty
            // camera id is assigned.
            _controllerManager = controllerManager;
            InitializeComponent();
        }

        /// <summary>
        /// The camera to relate devices to
        /// </summary>
        public Guid CameraId
        {
            get
            {
                return _cameraId;
            }
            set
            {
                // Set this before the form loads, because the Load handler reads the camera id and
                // the preselected device ids only once.
                _cameraId = value;

                // reset values to initiate updating
                _selectedMicrophoneId = Guid.Empty;
                _selectedSpeakerId = Guid.Empty;

                // Both ids are cleared first, so a camera with no related devices, or one missing
                // from the configuration, starts with nothing selected.
                if (_cameraId != Guid.Empty)
                {
                    Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
                    if (camera != null)
                    {
                        // If several microphones or speakers are related, the last one in
                        // RelatedDevices wins.
                        foreach (Device device in camera.RelatedDevices)
                        {
                            if (device is VideoOS.Shared.ServerAPI.Microphone)
                            {
                                _selectedMicrophoneId = device.DeviceId;
                            }
                            else if (device is VideoOS.Shared.ServerAPI.Speaker)
                            {
                                _selectedSpeakerId = device.DeviceId;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Updates the camera control
        /// </summary>
        private void UpdateCameraControl()
        {
            // If the camera is not found, the text box keeps the text applied from the resources.
            Camera camera = this._controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraId);
            if (camera != null)
            {
                _cameraSourceTextBox.Text = camera.Name;
            }

            // add tool tip
            this._sourcePathToolTip.SetToolTip(this._cameraSourceTextBox, this._cameraSourceTextBox.Text);
            // The tool tip's Active flag is shared by all three controls, so whichever control
            // updated last decides whether any of the tips show.
            if (this._cameraSourceTextBox.Text.Length > 0)
                this._sourcePathToolTip.Active = true;
            else
                this._sourcePathToolTip.Active = false;
        }

        /// <summary>
        /// Updates the microphone control
        /// </summary>
        private void UpdateMicrophonesControl()
        {
            ArrayList comboBoxItems = new ArrayList();
            if (_controllerManager.ApplicationController.SystemInformation != null && _cameraId != Guid.Empty)
            {
                // get all avaible microphones
                ReadOnlyCollection<VideoOS.Shared.ServerAPI.Microphone> microphones = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMicrophones;

                // add them to the list of available microphones
                foreach (VideoOS.Shared.ServerAPI.Microphone microphone in microphones)
                {
                    // Only microphones the user may browse are offered.
                    if (microphone.MicrophoneAccess.Browse)
                    {
                        comboBoxItems.Add(new TaggedItem(microphone.Name, microphone));
                    }
                }

                // The list is sorted before the placeholder is inserted, so "no microphone
                // selected" always stays at index 0.
                comboBoxItems.Sort(new TaggedItemComparer());
            }

            // add items
            if (comboBoxItems.Count > 0)
            {
                // add no microphone selected
                comboBoxItems.Insert(0, new TaggedItem(SystemPanelControlResources.SelectSourceNoMicrophoneSelected, null));
            }
            else
            {
                // With no microphones, or no camera, the single item says so and the box is
                // disabled. Nothing here enables it again.
                comboBoxItems.Add(new TaggedItem(SystemPanelControlResources.SelectSourceNoMicrophonesAvailable, null));
                _microphoneSourceComboBox.Enabled = false;
            }

            _microphoneSourceComboBox.Items.Clear();
            _microphoneSourceComboBox.Items.AddRange(comboBoxItems.ToArray());

            // Setting SelectedItem or SelectedIndex raises SelectedIndexChanged, which writes
            // _selectedMicrophoneId back. Selecting the placeholder at index 0 leaves it
            // Guid.Empty.
            if (_selectedMicrophoneId != Guid.Empty)
            {
                // select apropriate item
                foreach (TaggedItem item in comboBoxItems)
                {
                    if (item != null && item.Tag is VideoOS.Shared.ServerAPI.Microphone)
                    {
                        VideoOS.Shared.ServerAPI.Microphone microphone = (VideoOS.Shared.ServerAPI.Microphone)item.Tag;

                        // If the related microphone is not in the list, for example because it
                        // lacks browse access, no item is selected and the stored id is kept.
                        if (microphone.DeviceId.Equals(_selectedMicrophoneId))
                        {
                            _microphoneSourceComboBox.SelectedItem = item;
                        }
                    }
                }
            }
            else
            {
                _microphoneSourceComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Updates the speaker control
        /// </summary>
        private void UpdateSpeakersControl()
        {
            ArrayList comboBoxItems = new ArrayList();
            if (_controllerManager.ApplicationController.SystemInformation != null && _cameraId != Guid.Empty)
            {
                // get all avaible speakers
                ReadOnlyCollection<VideoOS.Shared.ServerAPI.Speaker> speakers = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllSpeakers;

                // add them to the list of available speakers
                foreach (VideoOS.Shared.ServerAPI.Speaker speaker in speakers)
                {
                    // The same rules apply as for microphones: only browsable speakers are listed,
                    // and they are sorted before the placeholder goes in at index 0.
                    if (speaker.SpeakerAccess.Browse)
                    {
                        comboBoxItems.Add(new TaggedItem(speaker.Name, speaker));
                    }
                }

                comboBoxItems.Sort(new TaggedItemComparer());
            }

            // add items
            if (comboBoxItems.Count > 0)
            {
                // add no speaker selected
                comboBoxItems.Insert(0, new TaggedItem(SystemPanelControlResources.SelectSourceNoSpeakerSelected, null));
            }
            else
            {
                comboBoxItems.Add(new TaggedItem(SystemPanelControlResources.SelectSourceNoSpeakersAvailable, null));
                _speakerSourceComboBox.Enabled = false;
            }

            _speakerSourceComboBox.Items.Clear();
            _speakerSourceComboBox.Items.AddRange(comboBoxItems.ToArray());

            if (_selectedSpeakerId != Guid.Empty)
            {
                // select apropriate item
                foreach (TaggedItem item in comboBoxItems)
                {
                    if (item != null && item.Tag is VideoOS.Shared.ServerAPI.Speaker)
                    {
                        VideoOS.Shared.ServerAPI.Speaker speaker = (VideoOS.Shared.ServerAPI.Speaker)item.Tag;

                        if (speaker.DeviceId.Equals(_selectedSpeakerId))
                        {
                            _speakerSourceComboBox.SelectedItem = item;
                        }
                    }
                }
            }
            else
            {
                _speakerSourceComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Saves the microphone and speaker mapping for the camera
        /// </summary>
        /// <returns>True if the save association was successful, False if not</returns>
        private bool SaveConfiguration()
        {
            // Without a camera nothing is saved and true is returned, so OK still closes the
            // dialog.
            if (_cameraId != Guid.Empty)
            {
                try
                {
                    _controllerManager.ApplicationController.OfflineManager.UpdateDeviceMapping(_cameraId, _selectedMicrophoneId, _selectedSpeakerId);
                }
                catch
                {
                    // Any exception from the mapping update is swallowed. OK then leaves the
                    // dialog open, and no message is shown here.
                    return false;
                }
            }

            return true;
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

        #region Events and Delegates

        /// <summary>
        /// Event handler for the loading of the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemSelectSourceForm_Load(object sender, EventArgs e)
        {
            // The controls are updated in this order: camera, then microphones, then speakers.
            // Each list update can fire its change handler, which sets the shared tool tip flag
            // again.
            UpdateCameraControl();
            UpdateMicrophonesControl();
            UpdateSpeakersControl();
        }

        /// <summary>
        /// Event handler for the combo box change of the microphone control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _microphoneSourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            TaggedItem taggedItem = (TaggedItem)_microphoneSourceComboBox.SelectedItem;
            if (taggedItem != null && taggedItem.Tag is VideoOS.Shared.ServerAPI.Microphone)
            {
                _selectedMicrophoneId = ((VideoOS.Shared.ServerAPI.Microphone)taggedItem.Tag).DeviceId;
            }
            else
            {
                // Placeholder items carry a null Tag, so choosing one clears the selection.
                _selectedMicrophoneId = Guid.Empty;
            }

            // add tool tip
            this._sourcePathToolTip.SetToolTip(this._microphoneSourceComboBox, this._microphoneSourceComboBox.Text);
            if (this._microphoneSourceComboBox.Text.Length > 0)
                this._sourcePathToolTip.Active = true;
            else
                this._sourcePathToolTip.Active = false;
        }

        /// <summary>
        /// Event handler for the combo box change of the speaker control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _speakerSourceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            TaggedItem taggedItem = (TaggedItem)_speakerSourceComboBox.SelectedItem;
            if (taggedItem != null && taggedItem.Tag is VideoOS.Shared.ServerAPI.Speaker)
            {
                _selectedSpeakerId = ((VideoOS.Shared.ServerAPI.Speaker)taggedItem.Tag).DeviceId;
            }
            else
            {
                _selectedSpeakerId = Guid.Empty;
            }

            // add tool tip
            this._sourcePathToolTip.SetToolTip(this._speakerSourceComboBox, this._speakerSourceComboBox.Text);
            if (this._speakerSourceComboBox.Text.Length > 0)
                this._sourcePathToolTip.Active = true;
            else
                this._sourcePathToolTip.Active = false;
        }

        /// <summary>
        /// Event handler for the button press of the ok control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _okButton_Click(object sender, EventArgs e)
        {
            bool result = SaveConfiguration();
            if (result)
            {
                DialogResult = DialogResult.OK;
                // The dialog closes only after a successful save, so after a failed save the
                // user's choices stay on screen.
                Close();
            }
        }

        /// <summary>
        /// Event handler for the button press of the cancel control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            // The designer also sets this button's DialogResult to Cancel. Assigning DialogResult
            // closes a modally shown form.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        #endregion //Events and Delegates

        #region Comparer classes

        /// <summary>
        /// Encapsulates a comparer class that is specific for sorting a list of TaggedItems.
        /// </summary>
        private class TaggedItemComparer : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                TaggedItem taggedItemX = x as TaggedItem;
                TaggedItem taggedItemY = y as TaggedItem;

                // Items that are not TaggedItem compare as equal. TaggedItem text is compared
                // case-insensitively with the invariant culture, so the order does not depend on
                // the user's locale.
                if (taggedItemX != null && taggedItemY != null)
                {
                    return new CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture).Compare(taggedItemX.ToString(), taggedItemY.ToString());
                }

                return 0;
            }
        }
        #endregion Comparer classes
    }
}
