/*
 * Builds the property panel for a hotspot view item: drop-down lists for image quality, frame
 * rate, point-and-click mode and live video buffering priority, plus check boxes for display and
 * buffering options. The host first fills the lists with the Set...Options methods, then pushes
 * current values in through the properties and reads them back through the same properties. User
 * edits reach the host as SettingsChangedEvent. The shared _controlValueChangedFromCode flag mutes
 * that event for the span of each property setter, so loading stored values does not look like a
 * user edit. Dependent controls are enabled or disabled both in the setters and in the change
 * handlers, so the panel stays consistent whichever path changed a value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Reflection;

using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application;

namespace VideoOS.RemoteClient.Plugin.Hotspot
{
	internal class HotspotPropertiesControlForm : ContentPropertiesControlFormBase
    {
        private Label label2;
        private ComboBox _imageQualityComboBox;
        private ComboBox _frameRateComboBox;
        private Label label3;
        private CheckBox _maintainImageAspectRatioCheckBox;
        private CheckBox _keepImageQualityWhenMaximizedCheckBox;
        private IContainer components;
        private GroupBox _showGroupBox;
        private CheckBox _showLiveIndicatorCheckBox;
        private CheckBox _showTitlebarCheckBox;
        private CheckBox _useDefaultDisplaySettingsCheckBox;
        private GroupBox _liveVideoBufferingGroupBox;
        private ComboBox _liveVideoBufferingComboBox;
        private Label _liveVideoBufferingLabel;
        private CheckBox _activateLiveVideoBufferingCheckBox;
        private ComboBox _pointAndClickModeComboBox;
        private Label _pointAndClickModeLabel;
        private CheckBox _globalHotspotCheckBox;
        /// <summary>
        /// True only while a property setter is writing to a control. Change handlers still run
        /// during that time and keep updating enabled states; only the notifications to the host
        /// are held back.
        /// </summary>
        private bool _controlValueChangedFromCode = false;
        /// <summary>
        /// Requested visibility of the buffering group, kept apart from Visible, which also
        /// depends on whether the parent is shown.
        /// </summary>
        private bool _liveVideoBufferingVisible;

        /// <summary>
        /// The string resources come from the executing assembly's "&lt;assembly
        /// name&gt;.resources.Strings" table and are handed to the base class.
        /// </summary>
        public HotspotPropertiesControlForm()
            : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", Assembly.GetExecutingAssembly()))
            {
                InitializeComponent();
                // Read after InitializeComponent because the designer resources may set the group
                // box's Visible value, and this field must start out matching it.
                _liveVideoBufferingVisible = _liveVideoBufferingGroupBox.Visible;
            }

        #region Dispose

        /// <summary>
        /// Clean up any used resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed designer components are released here, and only when called from
            // Dispose rather than from a finalizer; the base class still runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HotspotPropertiesControlForm));
            this.label2 = new System.Windows.Forms.Label();
            this._imageQualityComboBox = new System.Windows.Forms.ComboBox();
            this._frameRateComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this._maintainImageAspectRatioCheckBox = new System.Windows.Forms.CheckBox();
            this._keepImageQualityWhenMaximizedCheckBox = new System.Windows.Forms.CheckBox();
            this._showGroupBox = new System.Windows.Forms.GroupBox();
            this._showLiveIndicatorCheckBox = new System.Windows.Forms.CheckBox();
            this._showTitlebarCheckBox = new System.Windows.Forms.CheckBox();
            this._useDefaultDisplaySettingsCheckBox = new System.Windows.Forms.CheckBox();
            this._liveVideoBufferingGroupBox = new System.Windows.Forms.GroupBox();
            this._liveVideoBufferingComboBox = new System.Windows.Forms.ComboBox();
            this._liveVideoBufferingLabel = new System.Windows.Forms.Label();
            this._activateLiveVideoBufferingCheckBox = new System.Windows.Forms.CheckBox();
            this._pointAndClickModeComboBox = new System.Windows.Forms.ComboBox();
            this._pointAndClickModeLabel = new System.Windows.Forms.Label();
            this._globalHotspotCheckBox = new System.Windows.Forms.CheckBox();
            this._showGroupBox.SuspendLayout();
            this._liveVideoBufferingGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _imageQualityComboBox
            // 
            this._imageQualityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._imageQualityComboBox, "_imageQualityComboBox");
            this._imageQualityComboBox.Name = "_imageQualityComboBox";
            this._imageQualityComboBox.SelectionChangeCommitted += new System.EventHandler(this._imageQualityComboBox_SelectionChangeCommitted);
            // 
            // _frameRateComboBox
            // 
            this._frameRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._frameRateComboBox, "_frameRateComboBox");
            this._frameRateComboBox.Name = "_frameRateComboBox";
            this._frameRateComboBox.SelectionChangeCommitted += new System.EventHandler(this._frameRateComboBox_SelectionChangeCommitted);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _maintainImageAspectRatioCheckBox
            // 
            resources.ApplyResources(this._maintainImageAspectRatioCheckBox, "_maintainImageAspectRatioCheckBox");
            this._maintainImageAspectRatioCheckBox.Name = "_maintainImageAspectRatioCheckBox";
            this._maintainImageAspectRatioCheckBox.UseVisualStyleBackColor = true;
            this._maintainImageAspectRatioCheckBox.CheckedChanged += new System.EventHandler(this._maintainImageAspectRatioCheckBox_CheckedChanged);
            // 
            // _keepImageQualityWhenMaximizedCheckBox
            // 
            resources.ApplyResources(this._keepImageQualityWhenMaximizedCheckBox, "_keepImageQualityWhenMaximizedCheckBox");
            this._keepImageQualityWhenMaximizedCheckBox.Name = "_keepImageQualityWhenMaximizedCheckBox";
            this._keepImageQualityWhenMaximizedCheckBox.UseVisualStyleBackColor = true;
            this._keepImageQualityWhenMaximizedCheckBox.CheckedChanged += new System.EventHandler(this._keepImageQualityWhenMaximizedCheckBox_CheckedChanged);
            // 
            // _showGroupBox
            // 
            this._showGroupBox.Controls.Add(this._showLiveIndicatorCheckBox);
            this._showGroupBox.Controls.Add(this._showTitlebarCheckBox);
            this._showGroupBox.Controls.Add(this._useDefaultDisplaySettingsCheckBox);
            resources.ApplyResources(this._showGroupBox, "_showGroupBox");
            this._showGroupBox.Name = "_showGroupBox";
            this._showGroupBox.TabStop = false;
            // 
            // _showLiveIndicatorCheckBox
            // 
            resources.ApplyResources(this._showLiveIndicatorCheckBox, "_showLiveIndicatorCheckBox");
            this._showLiveIndicatorCheckBox.Name = "_showLiveIndicatorCheckBox";
            this._showLiveIndicatorCheckBox.UseVisualStyleBackColor = true;
            this._showLiveIndicatorCheckBox.CheckedChanged += new System.EventHandler(this._showLiveIndicatorCheckBox_CheckedChanged);
            // 
            // _showTitlebarCheckBox
            // 
            resources.ApplyResources(this._showTitlebarCheckBox, "_showTitlebarCheckBox");
            this._showTitlebarCheckBox.Name = "_showTitlebarCheckBox";
            this._showTitlebarCheckBox.UseVisualStyleBackColor = true;
            this._showTitlebarCheckBox.CheckedChanged += new System.EventHandler(this._showTitlebarCheckBox_CheckedChanged);
            // 
            // _useDefaultDisplaySettingsCheckBox
            // 
            resources.ApplyResources(this._useDefaultDisplaySettingsCheckBox, "_useDefaultDisplaySettingsCheckBox");
            this._useDefaultDisplaySettingsCheckBox.Name = "_useDefaultDisplaySettingsCheckBox";
            this._useDefaultDisplaySettingsCheckBox.UseVisualStyleBackColor = true;
            this._useDefaultDisplaySettingsCheckBox.CheckedChanged += new System.EventHandler(this._useDefaultDisplaySettingsCheckBox_CheckedChanged);
            // 
            // _liveVideoBufferingGroupBox
            // 
            this._liveVideoBufferingGroupBox.Controls.Add(this._liveVideoBufferingComboBox);
            this._liveVideoBufferingGroupBox.Controls.Add(this._liveVideoBufferingLabel);
            this._liveVideoBufferingGroupBox.Controls.Add(this._activateLiveVideoBufferingCheckBox);
            resources.ApplyResources(this._liveVideoBufferingGroupBox, "_liveVideoBufferingGroupBox");
            this._liveVideoBufferingGroupBox.Name = "_liveVideoBufferingGroupBox";
            this._liveVideoBufferingGroupBox.TabStop = false;
            // 
            // _liveVideoBufferingComboBox
            // 
            this._liveVideoBufferingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._liveVideoBufferingComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._liveVideoBufferingComboBox, "_liveVideoBufferingComboBox");
            this._liveVideoBufferingComboBox.Name = "_liveVideoBufferingComboBox";
            this._liveVideoBufferingComboBox.SelectedIndexChanged += new System.EventHandler(this._liveVideoBufferingComboBox_SelectedIndexChanged);
            // 
            // _liveVideoBufferingLabel
            // 
            resources.ApplyResources(this._liveVideoBufferingLabel, "_liveVideoBufferingLabel");
            this._liveVideoBufferingLabel.Name = "_liveVideoBufferingLabel";
            // 
            // _activateLiveVideoBufferingCheckBox
            // 
            this._activateLiveVideoBufferingCheckBox.Checked = true;
            this._activateLiveVideoBufferingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._activateLiveVideoBufferingCheckBox, "_activateLiveVideoBufferingCheckBox");
            this._activateLiveVideoBufferingCheckBox.Name = "_activateLiveVideoBufferingCheckBox";
            this._activateLiveVideoBufferingCheckBox.UseVisualStyleBackColor = true;
            this._activateLiveVideoBufferingCheckBox.CheckedChanged += new System.EventHandler(this._activateLiveVideoBufferingCheckBox_CheckedChanged);
            // 
            // _pointAndClickModeComboBox
            // 
            this._pointAndClickModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._pointAndClickModeComboBox, "_pointAndClickModeComboBox");
            this._pointAndClickModeComboBox.FormattingEnabled = true;
            this._pointAndClickModeComboBox.Name = "_pointAndClickModeComboBox";
            this._pointAndClickModeComboBox.SelectionChangeCommitted += new System.EventHandler(this._pointAndClickModeComboBox_SelectionChangeCommitted);
            // 
            // _pointAndClickModeLabel
            // 
            this._pointAndClickModeLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._pointAndClickModeLabel, "_pointAndClickModeLabel");
            this._pointAndClickModeLabel.Name = "_pointAndClickModeLabel";
            // 
            // _globalHotspotCheckBox
            // 
            this._globalHotspotCheckBox.Checked = true;
            this._globalHotspotCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._globalHotspotCheckBox, "_globalHotspotCheckBox");
            this._globalHotspotCheckBox.Name = "_globalHotspotCheckBox";
            this._globalHotspotCheckBox.UseVisualStyleBackColor = true;
            this._globalHotspotCheckBox.CheckedChanged += new System.EventHandler(this._globalHotspotCheckBox_CheckedChanged);
            // 
            // HotspotPropertiesControlForm
            // 
            this.Controls.Add(this._globalHotspotCheckBox);
            this.Controls.Add(this._pointAndClickModeComboBox);
            this.Controls.Add(this._liveVideoBufferingGroupBox);
            this.Controls.Add(this._pointAndClickModeLabel);
            this.Controls.Add(this._showGroupBox);
            this.Controls.Add(this._keepImageQualityWhenMaximizedCheckBox);
            this.Controls.Add(this._maintainImageAspectRatioCheckBox);
            this.Controls.Add(this._frameRateComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._imageQualityComboBox);
            this.Controls.Add(this.label2);
            this.Name = "HotspotPropertiesControlForm";
            resources.ApplyResources(this, "$this");
            this._showGroupBox.ResumeLayout(false);
            this._showGroupBox.PerformLayout();
            this._liveVideoBufferingGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Public Events

        /// <summary>
        /// Fired when user changes a setting
        /// </summary>
        public event System.EventHandler SettingsChangedEvent;

        /// <summary>
        /// Fire the SettingsChanged event
        /// </summary>
        protected virtual void FireSettingsChangedEvent()
        {
            // Both checks are needed: with no subscriber there is nothing to raise, and while a
            // setter is running the change came from code, not from the user.
            if (SettingsChangedEvent != null && !_controlValueChangedFromCode)
            {
                SettingsChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Fired when user applies the settings to all
        /// </summary>
        public event System.EventHandler ApplyToAllEvent;

        /// <summary>
        /// Fire the ApplyToAll event
        /// </summary>
        protected virtual void FireApplyToAllEvent()
        {
            if (ApplyToAllEvent != null)
            {
                ApplyToAllEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Fire when user enables/disables Live Video buffering
        /// </summary>
        public event EventHandler LiveVideoBufferingEnabledEvent;

        /// <summary>
        /// Fire the LiveVideoBufferingEnabled event
        /// </summary>
        protected virtual void FireLiveVideoBufferingEnabledEvent()
        {
            // Unlike the settings event, this method does not check _controlValueChangedFromCode
            // itself; its only caller makes that check before calling it.
            if (LiveVideoBufferingEnabledEvent != null)
            {
                LiveVideoBufferingEnabledEvent(this, new EventArgs());
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Return or set current image quality
        /// </summary>
        public object CurrentImageQuality
        {
            get
            {
                // Returns null when nothing is selected, for example right after
                // SetImageQualityOptions has cleared the list.
                return _imageQualityComboBox.SelectedItem;
            }
            set
            {
                // SelectionChangeCommitted does not fire for a programmatic change, so the flag
                // matters less here than for the check boxes. It is still set so that every setter
                // follows the same pattern.
                _controlValueChangedFromCode = true;
                _imageQualityComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set current frame rate
        /// </summary>
        public object CurrentFrameRate
        {
            get
            {
                return _frameRateComboBox.SelectedItem;
            }
            set
            {
                _controlValueChangedFromCode = true;
                _frameRateComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set maintain aspect ratio enabled state
        /// </summary>
        public bool MaintainAspectRatioEnabled
        {
            get
            {
                // Only the Enabled state is set here. Changing Enabled does not raise
                // CheckedChanged, so no muting flag is needed.
                return _maintainImageAspectRatioCheckBox.Enabled;
            }
            set
            {
                _maintainImageAspectRatioCheckBox.Enabled = value;
            }
        }

        /// <summary>
        /// Return or set maintain aspect ratio check state
        /// </summary>
        public bool MaintainAspectRatioCheckState
        {
            get
            {
                return _maintainImageAspectRatioCheckBox.Checked;
            }
            set
            {
                // Setting Checked raises CheckedChanged when the value differs, which would
                // otherwise report a user edit through
                // _maintainImageAspectRatioCheckBox_CheckedChanged.
                _controlValueChangedFromCode = true;
                _maintainImageAspectRatioCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set global hotspot check state
        /// </summary>
        public bool IsGlobalHotspotCheckState
        {
            get
            {
                return _globalHotspotCheckBox.Checked;
            }
            set
            {
                _controlValueChangedFromCode = true;
                _globalHotspotCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set keep image quality when maximized check state
        /// </summary>
        public bool KeepImageQualityWhenMaximizedCheckState
        {
            get
            {
                return _keepImageQualityWhenMaximizedCheckBox.Checked;
            }
            set
            {
                _controlValueChangedFromCode = true;
                _keepImageQualityWhenMaximizedCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set Use Default Display Settings checkbox state
        /// </summary>
        public bool UseDefaultDisplaySettingsCheckState
        {
            get
            {
                return _useDefaultDisplaySettingsCheckBox.Checked;
            }
            set
            {
                // The enabled states are recomputed here and not left to the CheckedChanged
                // handler, because that handler does not run when the new value equals the current
                // one.
                _controlValueChangedFromCode = true;
                _useDefaultDisplaySettingsCheckBox.Checked = value;
                _showTitlebarCheckBox.Enabled = !value;
                // The live indicator depends on both boxes. For example, with value false and the
                // titlebar checked the indicator is enabled; with value false and the titlebar
                // unchecked, or with value true, it is disabled.
                _showLiveIndicatorCheckBox.Enabled = !value && _showTitlebarCheckBox.Checked;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set Show Titlebar checkbox state
        /// </summary>
        public bool ShowTitlebarCheckState
        {
            get
            {
                return _showTitlebarCheckBox.Checked;
            }
            set
            {
                _controlValueChangedFromCode = true;
                _showTitlebarCheckBox.Checked = value;
                // Same rule as in the handlers, written as a conditional: when default display
                // settings are in use, the indicator stays disabled whatever the titlebar value
                // is.
                _showLiveIndicatorCheckBox.Enabled = _useDefaultDisplaySettingsCheckBox.Checked ? false : value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set Show Live Indicator checkbox state
        /// </summary>
        public bool ShowLiveIndicatorCheckState
        {
            get
            {
                return _showLiveIndicatorCheckBox.Checked;
            }
            set
            {
                _controlValueChangedFromCode = true;
                _showLiveIndicatorCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set whether Default Live Video buffering should be used
        /// </summary>
        public bool UseDefaultLiveVideoBufferingCheckState
        {
            get
            {
                // Checked means the default buffering is in use, so the priority list and its
                // label are only usable when this box is unchecked.
                return _activateLiveVideoBufferingCheckBox.Checked;
            }
            set
            {
                _controlValueChangedFromCode = true;
                _activateLiveVideoBufferingCheckBox.Checked = value;
                // Called directly so the enabled state is right even when Checked keeps its value
                // and CheckedChanged does not fire.
                SetLiveVideoBufferingEnabledState(!value);
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set Live Video buffering priority
        /// </summary>
        public object CurrentLiveVideoBufferingPriority
        {
            get
            {
                return _liveVideoBufferingComboBox.SelectedItem;
            }
            set
            {
                _controlValueChangedFromCode = true;
                // This list is wired to SelectedIndexChanged, which fires for programmatic changes
                // too. Without the flag, every load of this value would be reported as a user
                // edit.
                _liveVideoBufferingComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set current Point and Click Mode
        /// </summary>
        public object CurrentPointAndClickMode
        {
            get
            {
                return _pointAndClickModeComboBox.SelectedItem;
            }
            set
            {
                _controlValueChangedFromCode = true;
                _pointAndClickModeComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Return or set enabled state of Point And Click Mode combo box
        /// </summary>
        public bool PointAndClickModeEnabled
        {
            get
            {
                return _pointAndClickModeComboBox.Enabled;
            }
            set
            {
                // Like MaintainAspectRatioEnabled, this changes only whether the control is
                // enabled, so no change event needs muting.
                _pointAndClickModeComboBox.Enabled = value;
            }
        }
        #endregion

        #region Eventhandlers

        /// <summary>
        /// Handle when Image Qaulity selection has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _imageQualityComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only when the user commits a choice, so this is never
            // triggered by the CurrentImageQuality setter.
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Handle when Frame rate selection has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _frameRateComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Handle when Point And Click Mode selection has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _pointAndClickModeComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Handle when IPIX Split Mode selection has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _ipixSplitModeComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Handles when Maintain aspect ratio check box has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _maintainImageAspectRatioCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // This also runs when MaintainAspectRatioCheckState changes the box; the flag then
            // stops the event from reaching the host.
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Handles when Global Hotspot check box has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _globalHotspotCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Handle clicking the Apply To All button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _applyToAllbutton_Click(object sender, EventArgs e)
        {
            FireApplyToAllEvent();
        }

        /// <summary>
        /// Handles when Keep image quality when maximized check box has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _keepImageQualityWhenMaximizedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Handles when Use Default Display Settings check box has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _useDefaultDisplaySettingsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The event is raised before the dependent boxes change. Their Enabled changes raise
            // no CheckedChanged, so this handler leads to no further events.
            FireSettingsChangedEvent();

            // Enable/disable controls for showing the titlebar and live indicator
            _showTitlebarCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked;
            _showLiveIndicatorCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked;
        }

        /// <summary>
        /// Handles when Show Titlebar check box has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _showTitlebarCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();

            // Recomputed on every titlebar change so that unchecking the titlebar disables the
            // live indicator at once. Its own Checked value is left as it is.
            _showLiveIndicatorCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked;
        }

        /// <summary>
        /// Handles when Show Live Indicator check box has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _showLiveIndicatorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Handles when Activate Live Video buffering check box has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _activateLiveVideoBufferingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Raised only when the user unchecks the box, which switches from the default
            // buffering to a custom priority. Re-checking the box, or any change made through
            // UseDefaultLiveVideoBufferingCheckState, does not raise it.
            if (!_controlValueChangedFromCode && !_activateLiveVideoBufferingCheckBox.Checked)
            {
                FireLiveVideoBufferingEnabledEvent();
            }

            // Raised on every user change in either direction, in addition to the buffering event
            // above.
            FireSettingsChangedEvent();

            // The result is inverted: an unchecked box (no default) enables the priority list and
            // its label.
            SetLiveVideoBufferingEnabledState(!_activateLiveVideoBufferingCheckBox.Checked);
        }

        /// <summary>
        /// Handles when Live Video buffering combo box selection has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _liveVideoBufferingComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler also runs when the selection changes from code. The muting flag in
            // FireSettingsChangedEvent is what keeps setter calls from reaching the host.
            FireSettingsChangedEvent();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Defines the image quality options
        /// </summary>
        /// <param name="imageQualities"></param>
        public void SetImageQualityOptions(object[] imageQualities)
        {
            // Replaces all existing entries, so the previous selection is lost. The host should
            // set CurrentImageQuality again after calling this. A null array throws in the
            // foreach.
            _imageQualityComboBox.Items.Clear();

            foreach (object imageQuality in imageQualities)
            {
                _imageQualityComboBox.Items.Add(imageQuality);
            }
        }

        /// <summary>
        /// Defines the frame rate options
        /// </summary>
        /// <param name="frameRates"></param>
        public void SetFrameRateOptions(object[] frameRates)
        {
            // Same replace-then-fill pattern as the image quality list; the current frame rate
            // must be set again afterwards.
            _frameRateComboBox.Items.Clear();

            foreach (object frameRate in frameRates)
            {
                _frameRateComboBox.Items.Add(frameRate);
            }
        }

        /// <summary>
        /// Defines the Live Video buffering options
        /// </summary>
        /// <param name="liveVideoBufferingOptions"></param>
        public void SetLiveVideoBufferingOptions(object[] liveVideoBufferingOptions)
        {
            // AddRange adds the whole array in one call; a null array is rejected by the
            // collection.
            _liveVideoBufferingComboBox.Items.Clear();
            _liveVideoBufferingComboBox.Items.AddRange(liveVideoBufferingOptions);
        }

        /// <summary>
        /// Defines whether to show Live Video buffering options or not
        /// </summary>
        /// <param name="visible"></param>
        public void SetLiveVideoBufferingVisibleState(bool visible)
        {
            // Compared against the stored flag rather than Visible, so repeated calls with the
            // same value leave Height alone. For example, with Height 300 and a group 80 high,
            // hiding gives 220, hiding again stays at 220, and showing restores 300.
            if (_liveVideoBufferingVisible != visible)
            {
                _liveVideoBufferingVisible = visible;
                _liveVideoBufferingGroupBox.Visible = visible;
                if (visible)
                {
                    // The panel grows or shrinks by exactly the group's height, so the other
                    // controls keep their layout while the form's size tracks whether the group is
                    // shown.
                    Height = Height + _liveVideoBufferingGroupBox.Height;
                }
                else
                {
                    Height = Height - _liveVideoBufferingGroupBox.Height;
                }
            }
        }

        /// <summary>
        /// Defines the Point And Click mode options
        /// </summary>
        /// <param name="modeOptions"></param>
        public void SetPointAndClickModeOptions(object[] modeOptions)
        {
            // Same replace-then-fill pattern as the other lists; the current mode must be set
            // again through CurrentPointAndClickMode.
            _pointAndClickModeComboBox.Items.Clear();

            foreach (object modeOption in modeOptions)
            {
                _pointAndClickModeComboBox.Items.Add(modeOption);
            }
        }

        /// <summary>
        /// Sets control enabled state, based on whether Live Video buffering is enabled or not
        /// </summary>
        /// <param name="enabled"></param>
        protected void SetLiveVideoBufferingEnabledState(bool enabled)
        {
            // Only the priority list and its label are toggled. The activate check box stays
            // enabled so the user can always switch back to the default buffering.
            _liveVideoBufferingComboBox.Enabled = enabled;
            _liveVideoBufferingLabel.Enabled = enabled;
        }
        #endregion
    }
}
