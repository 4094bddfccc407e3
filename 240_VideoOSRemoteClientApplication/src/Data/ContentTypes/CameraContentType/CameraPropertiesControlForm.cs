using System;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// The form for editing camera properties in the Client Properties window.
    /// </summary>
    internal partial class CameraPropertiesControlForm : ContentPropertiesControlFormBase
    {
        /// <summary>
        /// Set by every value setter around its assignment so that the resulting
        /// SelectedIndexChanged or CheckedChanged raises no SettingsChangedEvent; only user edits
        /// should reach listeners. Keep each set-true/set-false pair around the whole assignment.
        /// </summary>
        private bool _controlValueChangedFromCode = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraPropertiesControlForm"/> class.
        /// </summary>
        public CameraPropertiesControlForm()
            : base(new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Data.ContentTypes.CameraContentType.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly()))
        {
            // The designer sets the buffering checkbox to checked before subscribing its
            // CheckedChanged handler, so building the form fires no events.
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when the user wants to select a new camera.
        /// </summary>
        public event EventHandler SelectCameraEvent;
        /// <summary>
        /// Fires the select camera event.
        /// </summary>
        protected virtual void FireSelectCameraEvent()
        {
            // With no subscribers nothing happens. The same holds for the other Fire methods.
            if (SelectCameraEvent != null)
                SelectCameraEvent(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when the user changed a camera property.
        /// </summary>
        public event EventHandler SettingsChangedEvent;
        /// <summary>
        /// Fires the settings changed event.
        /// </summary>
        protected virtual void FireSettingsChangedEvent()
        {
            // This is the single place where the flag is checked, so every handler that calls this
            // method is silenced while code is writing a value.
            if (SettingsChangedEvent != null && !_controlValueChangedFromCode)
                SettingsChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when the user wants to apply the changed values to all cameras.
        /// </summary>
        public event EventHandler ApplyToAllEvent;
        /// <summary>
        /// Fires the apply to all event.
        /// </summary>
        protected virtual void FireApplyToAllEvent()
        {
            if (ApplyToAllEvent != null)
                ApplyToAllEvent(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when the user wants to turn off live video buffering for this camera.
        /// </summary>
        public event EventHandler LiveVideoBufferingEnabledEvent;
        /// <summary>
        /// Fires the live video buffering enabled state changed event.
        /// </summary>
        protected virtual void FireLiveVideoBufferingEnabledEvent()
        {
            if (LiveVideoBufferingEnabledEvent != null)
                LiveVideoBufferingEnabledEvent(this, new EventArgs());
        }

        /// <summary>
        /// The text box is read-only and has no change handler, so this setter does not touch the
        /// suppression flag.
        /// </summary>
        public string CurrentCameraName
        {
            get { return _cameraNameTextBox.Text; }
            set { _cameraNameTextBox.Text = value; }
        }

        /// <summary>
        /// Sets or gets the live stream name of the live stream combobox.
        /// </summary>
        /// <value>The live stream name.</value>
        public object CurrentLiveStream
        {
            get { return _liveStreamComboBox.SelectedItem; }
            set 
            {
                _controlValueChangedFromCode = true;
                // Items are matched against the objects passed to SetLiveStreamOptions, so fill
                // the options before setting the current value.
                _liveStreamComboBox.SelectedItem = value; _controlValueChangedFromCode = false; 
            }
        }

        /// <summary>
        /// Sets or gets the image quality name of the image quality combobox.
        /// </summary>
        /// <value>The image quality name.</value>
        public object CurrentImageQuality
        {
            get { return _imageQualityComboBox.SelectedItem; }
            set 
            {
                _controlValueChangedFromCode = true;
                _imageQualityComboBox.SelectedItem = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the frame rate name of the frame rate combobox.
        /// </summary>
        /// <value>The frame rate name.</value>
        public object CurrentFrameRate
        {
            get { return _frameRateComboBox.SelectedItem; }
            set 
            {
                _controlValueChangedFromCode = true;
                _frameRateComboBox.SelectedItem = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the IPIX split mode name of the IPIX split mode combobox.
        /// </summary>
        /// <value>The IPIX split mode name.</value>
        public object CurrentIpixSplitMode
        {
            get { return _ipixSplitModeComboBox.SelectedItem; }
            set 
            {
                _controlValueChangedFromCode = true;
                _ipixSplitModeComboBox.SelectedItem = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the enabled state of the IPIX split mode combobox.
        /// </summary>
        public bool IpixSplitModeEnabled
        {
            get { return _ipixSplitModeComboBox.Enabled; }
            // Changing Enabled raises no settings event, so the enabled-state properties do not
            // set the suppression flag.
            set { _ipixSplitModeComboBox.Enabled = value; }
        }

        /// <summary>
        /// Sets or gets the enabled state of the maintain image aspect ratio checkbox.
        /// </summary>
        public bool MaintainAspectRatioEnabled
        {
            get { return _maintainImageAspectRatioCheckBox.Enabled; }
            set { _maintainImageAspectRatioCheckBox.Enabled = value; }
        }

        /// <summary>
        /// Sets or gets the check state of the maintain image aspect ratio checkbox.
        /// </summary>
        public bool MaintainAspectRatioCheckState
        {
            get { return _maintainImageAspectRatioCheckBox.Checked; }
            set 
            {
                _controlValueChangedFromCode = true;
                _maintainImageAspectRatioCheckBox.Checked = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the check state of the use default display settings checkbox.
        /// </summary>
        public bool UseDefaultDisplaySettingsCheckState
        {
            get { return _useDefaultDisplaySettingsCheckBox.Checked; }
            set
            {
                _controlValueChangedFromCode = true;
                // When the value differs, this raises
                // _useDefaultDisplaySettingsCheckBox_CheckedChanged, which fires nothing because
                // the flag is set, and which updates the same enabled states. The two lines below
                // cover the case where the value does not change.
                _useDefaultDisplaySettingsCheckBox.Checked = value;

                _showTitlebarCheckBox.Enabled = !value;
                // The live indicator can be edited only when defaults are off and the titlebar is
                // shown. For example, defaults off with the titlebar hidden gives a disabled
                // indicator box.
                _showLiveIndicatorCheckBox.Enabled = !value && _showTitlebarCheckBox.Checked;

                _controlValueChangedFromCode = false;
            }
        }


        /// <summary>
        /// Sets or gets the check state of the show titlebar checkbox.
        /// </summary>
        public bool ShowTitlebarCheckState
        {
            get { return _showTitlebarCheckBox.Checked; }
            set
            {
                _controlValueChangedFromCode = true;
                _showTitlebarCheckBox.Checked = value;

                // The same rule as in UseDefaultDisplaySettingsCheckState. Its checked value is
                // kept while it is disabled.
                _showLiveIndicatorCheckBox.Enabled = _useDefaultDisplaySettingsCheckBox.Checked ? false : value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Sets or gets the check state of the show LIVE indicator checkbox.
        /// </summary>
        public bool ShowLiveIndicatorCheckState
        {
            get { return _showLiveIndicatorCheckBox.Checked; }
            set 
            {
                _controlValueChangedFromCode = true;
                _showLiveIndicatorCheckBox.Checked = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the check state of the keep image quality when maximized checkbox.
        /// </summary>
        public bool KeepImageQualityWhenMaximizedCheckState
        {
            get { return _keepImageQualityWhenMaximizedCheckBox.Checked; }
            set 
            {
                _controlValueChangedFromCode = true;
                _keepImageQualityWhenMaximizedCheckBox.Checked = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the update on motion only check state of the update on motion only checkbox.
        /// </summary>
        public bool UpdateOnMotionOnlyCheckState
        {
            get { return _updateOnMotionOnlyCheckBox.Checked; }
            set 
            {
                _controlValueChangedFromCode = true;
                _updateOnMotionOnlyCheckBox.Checked = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the sound on motion name of the sound on motion combobox.
        /// </summary>
        /// <value>The sound on motion name.</value>
        public object CurrentSoundOnMotion
        {
            get { return _soundOnMotionComboBox.SelectedItem; }
            set 
            {
                _controlValueChangedFromCode = true;
                _soundOnMotionComboBox.SelectedItem = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the sound on event name of the sound on event combobox.
        /// </summary>
        /// <value>The sound on event name.</value>
        public object CurrentSoundOnEvent
        {
            get { return _soundOnEventComboBox.SelectedItem; }
            set 
            {
                _controlValueChangedFromCode = true;
                _soundOnEventComboBox.SelectedItem = value; _controlValueChangedFromCode = false; 
            }

        }

        /// <summary>
        /// Sets or gets the check state of the buffer live video checkbox.
        /// </summary>
        public bool UseDefaultLiveVideoBufferingCheckState
        {
            get { return _activateLiveVideoBufferingCheckBox.Checked; }
            set 
            {
                _controlValueChangedFromCode = true;
                _activateLiveVideoBufferingCheckBox.Checked = value;

                // Setting Checked to the value it already has raises no CheckedChanged, so the
                // handler would not update the combobox. This line keeps the enabled state right
                // in that case.
                SetLiveVideoBufferingEnabledState(!value);

                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Sets or gets the live video buffering priority name in the live video buffering priority combobox.
        /// </summary>
        public object CurrentLiveVideoBufferingPriority
        {
            get { return _liveVideoBufferingComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _liveVideoBufferingComboBox.SelectedItem = value; _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Sets or gets the point & click mode name of the point & click mode combobox.
        /// </summary>
        public object CurrentPointAndClickMode
        {
            get { return _pointAndClickModeComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _pointAndClickModeComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Sets or gets the enabled state of the point & click mode combobox.
        /// </summary>
        public bool PointAndClickModeEnabled
        {
            get { return _pointAndClickModeComboBox.Enabled; }
            set
            {
                _pointAndClickModeComboBox.Enabled = value;
                // The label is disabled together with the combobox so the whole row looks
                // unavailable.
                _pointAndClickModeLabel.Enabled = value;
            }
        }

        private void _selectCameraButton_Click(object sender, EventArgs e)
        {
            FireSelectCameraEvent();
        }

        /// <summary>
        /// This is the shared handler for every control whose change has no side effects on other
        /// controls. Controls that change others' enabled state have their own handlers.
        /// </summary>
        private void _controlValueChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _applyToAllbutton_Click(object sender, EventArgs e)
        {
            FireApplyToAllEvent();
        }

        private void _useDefaultDisplaySettingsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
            _showTitlebarCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked;
            // This must stay the same as the rule in the two setters above, or user edits and
            // code-set values would leave different enabled states.
            _showLiveIndicatorCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked;
        }

        private void _showTitlebarCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The event fires before the indicator's enabled state is updated, so a listener that
            // reads Enabled during the event sees the old state.
            FireSettingsChangedEvent();
            _showLiveIndicatorCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked;
        }

        private void _activateLiveVideoBufferingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The buffering event is raised only when the user unchecks the box. Checking it
            // again, or any change made through UseDefaultLiveVideoBufferingCheckState, raises no
            // buffering event.
            if (_controlValueChangedFromCode == false && _activateLiveVideoBufferingCheckBox.Checked == false)
                FireLiveVideoBufferingEnabledEvent();
            FireSettingsChangedEvent();

            // Enabled only while the box is unchecked. This repeats the rule in
            // UseDefaultLiveVideoBufferingCheckState so that user and code changes leave the same
            // state.
            SetLiveVideoBufferingEnabledState(!_activateLiveVideoBufferingCheckBox.Checked);
        }

        /// <summary>
        /// Sets the live stream options to the ones in the array passed
        /// </summary>
        public void SetLiveStreamOptions(object[] liveStreams)
        {
            // Clearing drops the current selection, so the current value must be set again after
            // the options are refilled. A null array throws here.
            _liveStreamComboBox.Items.Clear();
            foreach (object o in liveStreams)
                _liveStreamComboBox.Items.Add(o);
        }

        /// <summary>
        /// Sets the image quality options to the ones in the array passed
        /// </summary>
        public void SetImageQualityOptions(object[] imageQualities)
        {
            _imageQualityComboBox.Items.Clear();
            foreach (object o in imageQualities)
                _imageQualityComboBox.Items.Add(o);
        }

        /// <summary>
        /// Sets the frame rate options to the ones in the array passed
        /// </summary>
        public void SetFrameRateOptions(object[] frameRates)
        {
            _frameRateComboBox.Items.Clear();
            foreach (object o in frameRates)
                _frameRateComboBox.Items.Add(o);
        }

        /// <summary>
        /// Sets the IPIX split mode options to the ones in the array passed
        /// </summary>
        public void SetIpixSplitModeOptions(object[] ipixSplitModes)
        {
            _ipixSplitModeComboBox.Items.Clear();
            foreach (object o in ipixSplitModes)
                _ipixSplitModeComboBox.Items.Add(o);
        }

        /// <summary>
        /// Sets the sound on motion options to the ones in the array passed
        /// </summary>
        public void SetSoundOnMotionOptions(object[] soundOnMotionOptions)
        {
            _soundOnMotionComboBox.Items.Clear();
            foreach (object o in soundOnMotionOptions)
                _soundOnMotionComboBox.Items.Add(o);
        }

        /// <summary>
        /// Sets the sound on event options to the ones in the array passed
        /// </summary>
        public void SetSoundOnEventOptions(object[] soundOnEventOptions)
        {
            _soundOnEventComboBox.Items.Clear();
            foreach (object o in soundOnEventOptions)
                _soundOnEventComboBox.Items.Add(o);
        }

        /// <summary>
        /// Sets the live video buffering options to the ones in the array passed.
        /// </summary>
        public void SetLiveVideoBufferingOptions(object[] liveVideoBufferingOptions)
        {
            _liveVideoBufferingComboBox.Items.Clear();
            // A null array throws here, just as the foreach in the other option setters would.
            _liveVideoBufferingComboBox.Items.AddRange(liveVideoBufferingOptions);
        }

        /// <summary>
        /// Sets the visible state of the live video buffering group box.
        /// </summary>
        public void SetLiveVideoBufferingVisibleState(bool visible)
        {
            // The height changes only on a real toggle. Without this guard, showing the box twice
            // would add its height twice. For example, a height of 400 with an 80-pixel group box
            // becomes 480 when shown and returns to 400 when hidden.
            if (_liveVideoBufferingGroupBox.Visible != visible)
            {
                _liveVideoBufferingGroupBox.Visible = visible;
                if (_liveVideoBufferingGroupBox.Visible)
                    Height += _liveVideoBufferingGroupBox.Height;
                else
                    Height -= _liveVideoBufferingGroupBox.Height;
            }
        }

        /// <summary>
        /// Sets the enabled state of the image quality combobox and the 'keep image quality when maximized' checkbox.
        /// </summary>
        public void SetImageQualityEnabledState(bool enabled)
        {
            _imageQualityComboBox.Enabled = enabled;
            // The keep-quality option only matters when quality is editable, so both controls are
            // enabled and disabled together.
            _keepImageQualityWhenMaximizedCheckBox.Enabled = enabled;
        }

        /// <summary>
        /// Sets the enabled state of the frame rate combobox.
        /// </summary>
        public void SetFrameRateEnabledState(bool enabled)
        {
            _frameRateComboBox.Enabled = enabled;
        }

        /// <summary>
        /// Sets the point & click mode options to the ones in the array passed
        /// </summary>
        public void SetPointAndClickModeOptions(object[] modeOptions)
        {
            _pointAndClickModeComboBox.Items.Clear();
            foreach (object o in modeOptions)
                _pointAndClickModeComboBox.Items.Add(o);
        }

        /// <summary>
        /// Sets the enabled state of the live video buffering combobox and label.
        /// </summary>
        protected void SetLiveVideoBufferingEnabledState(bool enabled)
        {
            _liveVideoBufferingComboBox.Enabled = enabled;
            _liveVideoBufferingLabel.Enabled = enabled;
        }
    }
}
