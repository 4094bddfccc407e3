/*
 * A settings panel for camera navigation views, made of drop-down lists and check boxes grouped
 * into main camera, preview camera and home map sections. The host fills each drop-down through a
 * Set...Options method, then pushes current values in through the properties. Each property setter
 * raises _controlValueChangedFromCode for the duration of the assignment, so only user edits reach
 * SettingsChangedEvent. Check box handlers keep the enabled states of dependent controls
 * consistent. The live video buffering controls can be shown or hidden, which also grows or
 * shrinks the main group box and the panel itself.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    internal class CameraNavigationPropertiesControlForm : ContentPropertiesControlFormBase
    {
        private Label label2;
        private ComboBox _imageQualityComboBox;
        private ComboBox _frameRateComboBox;
        private Label label3;
        private CheckBox _maintainImageAspectRatioCheckBox;
        private CheckBox _keepImageQualityWhenMaximizedCheckBox;
		private System.ComponentModel.IContainer components;
        private CheckBox _showLiveIndicatorCheckBox;
        private CheckBox _showTitlebarCheckBox;
        private CheckBox _useDefaultDisplaySettingsCheckBox;
        private Button _homeMapButton;
        private TextBox _homeMapAndCameraTextBox;
        private GroupBox _mainCameraGroupBox;
        private Label label5;
        private ComboBox _cameraIndicatorOrientationComboBox;
        private Label label4;
        private ComboBox _maxCameraIndicatorsComboBox;
        private GroupBox groupBox2;
        /// <summary>
        /// Created with the field, given ShowAlways in the constructor, and released by Close
        /// rather than through the components container.
        /// </summary>
        private ToolTip _mapCameraTooltip = new ToolTip();
        private Label label8;
        private ComboBox _previewFrameRateComboBox;
        private CheckBox _previewMaintainImageAspectRatioCheckBox;
        private Label label7;
        private ComboBox _previewImageQualityComboBox;
        private Label label6;
        private ComboBox _maxPreviewCamerasComboBox;
        private ComboBox _liveVideoBufferingComboBox;
        private Label _liveVideoBufferingLabel;
        private CheckBox _activateLiveVideoBufferingCheckBox;
        private Panel _liveVideoBufferingPanel;
        /// <summary>
        /// True only while a property setter assigns a control value. Check box CheckedChanged
        /// fires for programmatic changes as well as user clicks, so FireSettingsChangedEvent reads
        /// this flag to avoid echoing values the host just pushed in.
        /// </summary>
        private bool _controlValueChangedFromCode;
        /// <summary>
        /// Requested visible state of the buffering controls, kept separately because Visible reads
        /// false while the control has no visible parent.
        /// </summary>
        private bool _liveVideoBufferingVisible;
        private GroupBox groupBox1;
        private ComboBox _pointAndClickModeComboBox;
        private Label _pointAndClickModeLabel;

        /// <summary>
        /// The resource manager's base name is built from the executing assembly's simple name: an
        /// assembly named "Nav" gives "Nav.resources.Strings", looked up in that same assembly.
        /// </summary>
        public CameraNavigationPropertiesControlForm()
            :
            base(new ResourceManager(string.Format("{0}.resources.Strings", Assembly.GetExecutingAssembly().GetName().Name),
                                         Assembly.GetExecutingAssembly()))
        {
            InitializeComponent();
            // Seeds the cached visibility from the panel as read right after layout is built.
            // SetLiveVideoBufferingVisibleState compares against this cache, so a call only
            // resizes anything when the requested state differs from it.
            _liveVideoBufferingVisible = _liveVideoBufferingPanel.Visible;
            _mapCameraTooltip.ShowAlways = true;
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here; the tooltip is released
            // separately in Close.
            if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraNavigationPropertiesControlForm));
            this.label2 = new System.Windows.Forms.Label();
            this._imageQualityComboBox = new System.Windows.Forms.ComboBox();
            this._frameRateComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this._maintainImageAspectRatioCheckBox = new System.Windows.Forms.CheckBox();
            this._keepImageQualityWhenMaximizedCheckBox = new System.Windows.Forms.CheckBox();
            this._showLiveIndicatorCheckBox = new System.Windows.Forms.CheckBox();
            this._showTitlebarCheckBox = new System.Windows.Forms.CheckBox();
            this._useDefaultDisplaySettingsCheckBox = new System.Windows.Forms.CheckBox();
            this._homeMapButton = new System.Windows.Forms.Button();
            this._homeMapAndCameraTextBox = new System.Windows.Forms.TextBox();
            this._mainCameraGroupBox = new System.Windows.Forms.GroupBox();
            this._pointAndClickModeComboBox = new System.Windows.Forms.ComboBox();
            this._pointAndClickModeLabel = new System.Windows.Forms.Label();
            this._activateLiveVideoBufferingCheckBox = new System.Windows.Forms.CheckBox();
            this._liveVideoBufferingComboBox = new System.Windows.Forms.ComboBox();
            this._liveVideoBufferingLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this._cameraIndicatorOrientationComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this._maxCameraIndicatorsComboBox = new System.Windows.Forms.ComboBox();
            this._liveVideoBufferingPanel = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this._previewFrameRateComboBox = new System.Windows.Forms.ComboBox();
            this._previewMaintainImageAspectRatioCheckBox = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this._previewImageQualityComboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this._maxPreviewCamerasComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._mainCameraGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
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
            // _homeMapButton
            // 
            resources.ApplyResources(this._homeMapButton, "_homeMapButton");
            this._homeMapButton.Name = "_homeMapButton";
            this._homeMapButton.UseVisualStyleBackColor = true;
            this._homeMapButton.Click += new System.EventHandler(this._homeMapButton_Click);
            // 
            // _homeMapAndCameraTextBox
            // 
            resources.ApplyResources(this._homeMapAndCameraTextBox, "_homeMapAndCameraTextBox");
            this._homeMapAndCameraTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this._homeMapAndCameraTextBox.Name = "_homeMapAndCameraTextBox";
            this._homeMapAndCameraTextBox.ReadOnly = true;
            // 
            // _mainCameraGroupBox
            // 
            this._mainCameraGroupBox.Controls.Add(this._pointAndClickModeComboBox);
            this._mainCameraGroupBox.Controls.Add(this._pointAndClickModeLabel);
            this._mainCameraGroupBox.Controls.Add(this._activateLiveVideoBufferingCheckBox);
            this._mainCameraGroupBox.Controls.Add(this._liveVideoBufferingComboBox);
            this._mainCameraGroupBox.Controls.Add(this._liveVideoBufferingLabel);
            this._mainCameraGroupBox.Controls.Add(this.label5);
            this._mainCameraGroupBox.Controls.Add(this._cameraIndicatorOrientationComboBox);
            this._mainCameraGroupBox.Controls.Add(this.label4);
            this._mainCameraGroupBox.Controls.Add(this._maxCameraIndicatorsComboBox);
            this._mainCameraGroupBox.Controls.Add(this.label2);
            this._mainCameraGroupBox.Controls.Add(this._showLiveIndicatorCheckBox);
            this._mainCameraGroupBox.Controls.Add(this._imageQualityComboBox);
            this._mainCameraGroupBox.Controls.Add(this._keepImageQualityWhenMaximizedCheckBox);
            this._mainCameraGroupBox.Controls.Add(this._showTitlebarCheckBox);
            this._mainCameraGroupBox.Controls.Add(this.label3);
            this._mainCameraGroupBox.Controls.Add(this._frameRateComboBox);
            this._mainCameraGroupBox.Controls.Add(this._useDefaultDisplaySettingsCheckBox);
            this._mainCameraGroupBox.Controls.Add(this._maintainImageAspectRatioCheckBox);
            this._mainCameraGroupBox.Controls.Add(this._liveVideoBufferingPanel);
            resources.ApplyResources(this._mainCameraGroupBox, "_mainCameraGroupBox");
            this._mainCameraGroupBox.Name = "_mainCameraGroupBox";
            this._mainCameraGroupBox.TabStop = false;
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
            // _activateLiveVideoBufferingCheckBox
            // 
            this._activateLiveVideoBufferingCheckBox.Checked = true;
            this._activateLiveVideoBufferingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._activateLiveVideoBufferingCheckBox, "_activateLiveVideoBufferingCheckBox");
            this._activateLiveVideoBufferingCheckBox.Name = "_activateLiveVideoBufferingCheckBox";
            this._activateLiveVideoBufferingCheckBox.UseVisualStyleBackColor = true;
            this._activateLiveVideoBufferingCheckBox.CheckedChanged += new System.EventHandler(this._activateLiveVideoBufferingCheckBox_CheckedChanged_1);
            // 
            // _liveVideoBufferingComboBox
            // 
            this._liveVideoBufferingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._liveVideoBufferingComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._liveVideoBufferingComboBox, "_liveVideoBufferingComboBox");
            this._liveVideoBufferingComboBox.Name = "_liveVideoBufferingComboBox";
            this._liveVideoBufferingComboBox.SelectionChangeCommitted += new System.EventHandler(this._liveVideoBufferingComboBox_SelectionChangeCommitted);
            // 
            // _liveVideoBufferingLabel
            // 
            resources.ApplyResources(this._liveVideoBufferingLabel, "_liveVideoBufferingLabel");
            this._liveVideoBufferingLabel.Name = "_liveVideoBufferingLabel";
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _cameraIndicatorOrientationComboBox
            // 
            this._cameraIndicatorOrientationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cameraIndicatorOrientationComboBox, "_cameraIndicatorOrientationComboBox");
            this._cameraIndicatorOrientationComboBox.Name = "_cameraIndicatorOrientationComboBox";
            this._cameraIndicatorOrientationComboBox.SelectionChangeCommitted += new System.EventHandler(this._cameraIndicatorOrientationComboBox_SelectionChangeCommitted);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _maxCameraIndicatorsComboBox
            // 
            this._maxCameraIndicatorsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._maxCameraIndicatorsComboBox, "_maxCameraIndicatorsComboBox");
            this._maxCameraIndicatorsComboBox.Name = "_maxCameraIndicatorsComboBox";
            this._maxCameraIndicatorsComboBox.SelectionChangeCommitted += new System.EventHandler(this._maxCameraIndicatorsComboBox_SelectionChangeCommitted);
            // 
            // _liveVideoBufferingPanel
            // 
            resources.ApplyResources(this._liveVideoBufferingPanel, "_liveVideoBufferingPanel");
            this._liveVideoBufferingPanel.Name = "_liveVideoBufferingPanel";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this._previewFrameRateComboBox);
            this.groupBox2.Controls.Add(this._previewMaintainImageAspectRatioCheckBox);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this._previewImageQualityComboBox);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this._maxPreviewCamerasComboBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // _previewFrameRateComboBox
            // 
            this._previewFrameRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._previewFrameRateComboBox, "_previewFrameRateComboBox");
            this._previewFrameRateComboBox.Name = "_previewFrameRateComboBox";
            this._previewFrameRateComboBox.SelectionChangeCommitted += new System.EventHandler(this._previewFrameRateComboBox_SelectionChangeCommitted);
            // 
            // _previewMaintainImageAspectRatioCheckBox
            // 
            resources.ApplyResources(this._previewMaintainImageAspectRatioCheckBox, "_previewMaintainImageAspectRatioCheckBox");
            this._previewMaintainImageAspectRatioCheckBox.Name = "_previewMaintainImageAspectRatioCheckBox";
            this._previewMaintainImageAspectRatioCheckBox.UseVisualStyleBackColor = true;
            this._previewMaintainImageAspectRatioCheckBox.CheckedChanged += new System.EventHandler(this._previewMaintainImageAspectRatioCheckBox_CheckedChanged);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // _previewImageQualityComboBox
            // 
            this._previewImageQualityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._previewImageQualityComboBox, "_previewImageQualityComboBox");
            this._previewImageQualityComboBox.Name = "_previewImageQualityComboBox";
            this._previewImageQualityComboBox.SelectionChangeCommitted += new System.EventHandler(this._previewImageQualityComboBox_SelectionChangeCommitted);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // _maxPreviewCamerasComboBox
            // 
            this._maxPreviewCamerasComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._maxPreviewCamerasComboBox, "_maxPreviewCamerasComboBox");
            this._maxPreviewCamerasComboBox.Name = "_maxPreviewCamerasComboBox";
            this._maxPreviewCamerasComboBox.SelectionChangeCommitted += new System.EventHandler(this._maxPreviewCamerasComboBox_SelectionChangeCommitted);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._homeMapAndCameraTextBox);
            this.groupBox1.Controls.Add(this._homeMapButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // CameraNavigationPropertiesControlForm
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this._mainCameraGroupBox);
            this.Name = "CameraNavigationPropertiesControlForm";
            resources.ApplyResources(this, "$this");
            this._mainCameraGroupBox.ResumeLayout(false);
            this._mainCameraGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public event EventHandler SettingsChangedEvent;
        /// <summary>
        /// The only event raiser that honours _controlValueChangedFromCode; every user-facing
        /// change handler routes through it.
        /// </summary>
        protected virtual void FireSettingsChangedEvent()
        {
            if (SettingsChangedEvent != null && !_controlValueChangedFromCode)
            {
                SettingsChangedEvent(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Raised when the user unchecks the default buffering box, i.e. switches to custom
        /// buffering; the caller checks the code-change flag itself.
        /// </summary>
        public event EventHandler LiveVideoBufferingEnabledEvent;
        protected virtual void FireLiveVideoBufferingEnabledEvent()
        {
            if (LiveVideoBufferingEnabledEvent != null)
            {
                LiveVideoBufferingEnabledEvent(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Raised from the home map button; the form only reports the click, and the host is
        /// expected to write the result back through HomeMapAndCameraText.
        /// </summary>
        public event EventHandler ChangeHomeMapAndCameraButtonClickedEvent;
        protected virtual void FireChangeHomeMapAndCameraButtonClickedEvent()
        {
            if (ChangeHomeMapAndCameraButtonClickedEvent != null)
            {
                ChangeHomeMapAndCameraButtonClickedEvent(this, new System.EventArgs());
            }
        }

        public string HomeMapAndCameraText
        {
            get { return _homeMapAndCameraTextBox.Text; }
            // When called off the UI thread, Invoke runs the assignment synchronously on the
            // control's thread. The tooltip always mirrors the text so the full value can be read
            // in the read-only box.
            set
            {
                if (_homeMapAndCameraTextBox.InvokeRequired)
                {
                    _homeMapAndCameraTextBox.Invoke((ThreadStart)delegate
                        { _homeMapAndCameraTextBox.Text = value; _mapCameraTooltip.SetToolTip(_homeMapAndCameraTextBox, value); });
                }
                else
                {
                    _homeMapAndCameraTextBox.Text = value;
                    _mapCameraTooltip.SetToolTip(_homeMapAndCameraTextBox, value);
                }
            }
        }

        /// <summary>
        /// SelectedItem is null when nothing is selected. Item equality decides which entry is
        /// picked, so the value must match an object previously supplied through
        /// SetMaxCameraIndicatorsOptions.
        /// </summary>
        public object MaxCameraIndicators
        {
            get { return _maxCameraIndicatorsComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _maxCameraIndicatorsComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        public object CameraIndicatorOrientation
        {
            get { return _cameraIndicatorOrientationComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _cameraIndicatorOrientationComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        public object ImageQuality
        {
            get { return _imageQualityComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _imageQualityComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        public object FrameRate
        {
            get { return _frameRateComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _frameRateComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Touches only Enabled, which raises no change handler here, so no code-change flag is
        /// needed.
        /// </summary>
        public bool MaintainAspectRatioEnabled
        {
            get { return _maintainImageAspectRatioCheckBox.Enabled; }
            set { _maintainImageAspectRatioCheckBox.Enabled = value; }
        }

        public bool MaintainAspectRatioCheckState
        {
            get { return _maintainImageAspectRatioCheckBox.Checked; }
            set
            {
                _controlValueChangedFromCode = true;
                _maintainImageAspectRatioCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        public bool KeepImageQualityWhenMaximizedCheckState
        {
            get { return _keepImageQualityWhenMaximizedCheckBox.Checked; }
            set
            {
                _controlValueChangedFromCode = true;
                _keepImageQualityWhenMaximizedCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        public bool UseDefaultDisplaySettingsCheckState 
        {
            get { return _useDefaultDisplaySettingsCheckBox.Checked; }
            // The enabled states are recomputed here as well because CheckedChanged does not fire
            // when the value is unchanged. Rule: titlebar is enabled only without defaults; live
            // indicator only without defaults and with titlebar checked. Example: value false with
            // titlebar checked enables both; value true disables both.
            set
            {
                _controlValueChangedFromCode = true;
                _useDefaultDisplaySettingsCheckBox.Checked = value;
                _showTitlebarCheckBox.Enabled = !value;
                _showLiveIndicatorCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked;
                _controlValueChangedFromCode = false;
            }
        }

        public bool ShowTitlebarCheckState
        {
            get { return _showTitlebarCheckBox.Checked; }
            set
            {
                _controlValueChangedFromCode = true;
                _showTitlebarCheckBox.Checked = value;
                // Same rule as the default display setter, written as a ternary: with defaults on,
                // the live indicator stays disabled whatever value is passed.
                _showLiveIndicatorCheckBox.Enabled = _useDefaultDisplaySettingsCheckBox.Checked ? false : value;
                _controlValueChangedFromCode = false;
            }
        }

        public bool ShowLiveIndicatorCheckState
        {
            get { return _showLiveIndicatorCheckBox.Checked; }
            set
            {
                _controlValueChangedFromCode = true;
                _showLiveIndicatorCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        public bool UseDefaultLiveVideoBufferingCheckState
        {
            get { return _activateLiveVideoBufferingCheckBox.Checked; }
            // A checked box means default buffering, so the priority drop-down and label are
            // enabled only when value is false. The CheckedChanged handler also runs with the flag
            // set, so it does not raise LiveVideoBufferingEnabledEvent from here.
            set
            {
                _controlValueChangedFromCode = true;
                _activateLiveVideoBufferingCheckBox.Checked = value;
                SetLiveVideoBufferingEnabledState(!value);
                _controlValueChangedFromCode = false;
            }
        }

        public object LiveVideoBufferingPriority
        {
            get { return _liveVideoBufferingComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _liveVideoBufferingComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        public object MaxPreviewCameras
        {
            get { return _maxPreviewCamerasComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _maxPreviewCamerasComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        public object PreviewImageQuality
        {
            get { return _previewImageQualityComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _previewImageQualityComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        public object PreviewFrameRate
        {
            get { return _previewFrameRateComboBox.SelectedItem; }
            set
            {
                _controlValueChangedFromCode = true;
                _previewFrameRateComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
            }
        }

        public bool PreviewMaintainAspectRatioCheckState
        {
            get { return _previewMaintainImageAspectRatioCheckBox.Checked; }
            set
            {
                _controlValueChangedFromCode = true;
                _previewMaintainImageAspectRatioCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
        }

        /// <summary>
        /// Follows the same pattern as the other drop-down values; the item must be one supplied
        /// through SetPointAndClickModeOptions.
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
        /// Enabled only; changing it does not alter the selection or raise any event.
        /// </summary>
        public bool PointAndClickModeEnabled
        {
            get { return _pointAndClickModeComboBox.Enabled; }
            set
            {
                _pointAndClickModeComboBox.Enabled = value;
            }
        }

        /// <summary>
        /// SelectionChangeCommitted fires only for user selection, so drop-down handlers would not
        /// echo programmatic SelectedItem assignments even without the flag.
        /// </summary>
        private void _imageQualityComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _frameRateComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _maintainImageAspectRatioCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _keepImageQualityWhenMaximizedCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _maxCameraIndicatorsComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _cameraIndicatorOrientationComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _maxPreviewCamerasComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Raises the change first, then applies the enable rule from
        /// UseDefaultDisplaySettingsCheckState, reading the box's new Checked value.
        /// </summary>
        private void _useDefaultDisplaySettingsCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
            _showTitlebarCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked;
            _showLiveIndicatorCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked;
        }

        /// <summary>
        /// Only the live indicator depends on the titlebar box; with defaults on it stays disabled
        /// whichever way the titlebar is set.
        /// </summary>
        private void _showTitlebarCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
            _showLiveIndicatorCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked;
        }

        private void _showLiveIndicatorCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// LiveVideoBufferingEnabledEvent goes out only for a user uncheck, never for a check or a
        /// code-driven change. The buffering drop-down and label end up enabled exactly when the
        /// box is unchecked.
        /// </summary>
        private void _activateLiveVideoBufferingCheckBox_CheckedChanged_1(object sender, EventArgs e)
        {
            if (!_controlValueChangedFromCode && !_activateLiveVideoBufferingCheckBox.Checked)
            {
                FireLiveVideoBufferingEnabledEvent();
            }
            FireSettingsChangedEvent();
            SetLiveVideoBufferingEnabledState(!_activateLiveVideoBufferingCheckBox.Checked);
        }

        private void _liveVideoBufferingComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _previewImageQualityComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _previewFrameRateComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _previewMaintainImageAspectRatioCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        private void _homeMapButton_Click(object sender, System.EventArgs e)
        {
            FireChangeHomeMapAndCameraButtonClickedEvent();
        }
        private void _pointAndClickModeComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            FireSettingsChangedEvent();
        }

        /// <summary>
        /// Replaces the whole list, so any earlier selection is lost; set the value afterwards. An
        /// empty array leaves no choices, and a null array throws when the foreach starts.
        /// </summary>
        public void SetMaxCameraIndicatorsOptions(object[] maxCameraIndicators)
        {
            _maxCameraIndicatorsComboBox.Items.Clear();
            foreach (var item in maxCameraIndicators)
            {
                _maxCameraIndicatorsComboBox.Items.Add(item);
            }
        }

        public void SetCameraIndicatorOrientationOptions(object[] cameraIndicatorOrientations)
        {
            _cameraIndicatorOrientationComboBox.Items.Clear();
            foreach (var item in cameraIndicatorOrientations)
            {
                _cameraIndicatorOrientationComboBox.Items.Add(item);
            }
        }

        /// <summary>
        /// AddRange gives the same result as the per-item loops in the other option setters.
        /// </summary>
        public void SetLiveVideoBufferingOptions(object[] liveVideoBufferingOptions)
        {
            _liveVideoBufferingComboBox.Items.Clear();
            _liveVideoBufferingComboBox.Items.AddRange(liveVideoBufferingOptions);
        }

        /// <summary>
        /// Takes the requested state from the argument and the cache rather than from the controls.
        /// </summary>
        public void SetLiveVideoBufferingVisibleState(bool visible)
        {
            // Only change the visible state if it is changed
            if(_liveVideoBufferingVisible != visible)
            {
                // The cache is updated before the resize so a repeated call with the same value is
                // a no-op and cannot add or subtract the height twice.
                _liveVideoBufferingVisible = visible;
                _liveVideoBufferingPanel.Visible = visible;
                _activateLiveVideoBufferingCheckBox.Visible = visible;
                _liveVideoBufferingLabel.Visible = visible;
                _liveVideoBufferingComboBox.Visible = visible;

                // The resize direction follows the argument, since Visible reports false while
                // the control has no visible parent.
                if(visible)
                {
                    // Example: panel height 40, group box 200 and panel 500 become 240 and 540
                    // when shown, and return to 200 and 500 when hidden again.
                    _mainCameraGroupBox.Height += _liveVideoBufferingPanel.Height;
                    Height += _liveVideoBufferingPanel.Height;
                }
                else
                {
                    _mainCameraGroupBox.Height -= _liveVideoBufferingPanel.Height;
                    Height -= _liveVideoBufferingPanel.Height;
                }
            }
        }

        public void SetMaxPreviewCamerasOptions(object[] maxPreviewCameras)
        {
            _maxPreviewCamerasComboBox.Items.Clear();
            foreach (var item in maxPreviewCameras)
            {
                _maxPreviewCamerasComboBox.Items.Add(item);
            }
        }

        public void SetImageQualityOptions(object[] imageQualities)
        {
            _imageQualityComboBox.Items.Clear();
            foreach (var item in imageQualities)
            {
                _imageQualityComboBox.Items.Add(item);
            }
        }

        public void SetFrameRateOptions(object[] frameRates)
        {
            _frameRateComboBox.Items.Clear();
            foreach (var item in frameRates)
            {
                _frameRateComboBox.Items.Add(item);
            }
        }

        public void SetPreviewImageQualityOptions(object[] imageQualities)
        {
            _previewImageQualityComboBox.Items.Clear();
            foreach (var item in imageQualities)
            {
                _previewImageQualityComboBox.Items.Add(item);
            }
        }

        public void SetPreviewFrameRateOptions(object[] frameRates)
        {
            _previewFrameRateComboBox.Items.Clear();
            foreach (var item in frameRates)
            {
                _previewFrameRateComboBox.Items.Add(item);
            }
        }

        public void SetPointAndClickModeOptions(object[] modeOptions)
        {
            _pointAndClickModeComboBox.Items.Clear();
            foreach (var item in modeOptions)
            {
                _pointAndClickModeComboBox.Items.Add(item);
            }
        }
        /// <summary>
        /// Removes every tooltip association and disposes the tooltip; the form's own controls are
        /// left to Dispose.
        /// </summary>
        public void Close()
        {
            _mapCameraTooltip.RemoveAll();
            _mapCameraTooltip.Dispose();
        }

        /// <summary>
        /// Leaves the activate check box enabled in both states so the user can always switch back
        /// between default and custom buffering.
        /// </summary>
        protected void SetLiveVideoBufferingEnabledState(bool enabled)
        {
            _liveVideoBufferingComboBox.Enabled = enabled;
            _liveVideoBufferingLabel.Enabled = enabled;
        }
    }
}
