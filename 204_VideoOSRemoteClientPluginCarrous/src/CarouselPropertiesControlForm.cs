/*
 * Edits the display settings of one carousel view item and tells the host when they change. The
 * host fills the combo boxes through the Set...Options methods and pushes current values through
 * the properties. Each value setter raises _controlValueChangedFromCode around the change, so the
 * handlers it triggers do not fire SettingsChangedEvent; only user edits do. Handlers for image
 * quality, frame rate, aspect ratio and the setup dialog also write into ViewItem before firing,
 * while the others only fire and leave the host to read the properties. ViewItem must be set,
 * through the two-argument constructor or the property, before any of those handlers runs.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;


namespace VideoOS.RemoteClient.Plugin.Carrousel
{
	internal class CarouselPropertiesControlForm : Application.Data.ContentTypes.ContentPropertiesControlFormBase
	{
		#region Forms designer variables

		private IContainer components;

		private CarrouselViewItem _viewItem;

		private System.Windows.Forms.Button _carouselSetupButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox _imageQualityComboBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox _frameRateComboBox;
		private System.Windows.Forms.CheckBox _keepImageQualityWhenMaximizedCheckBox;
		private System.Windows.Forms.CheckBox _maintainImageAspectRatioCheckBox;

		/// <summary>
		/// Set while a property setter changes a control, so that control's change handler does not
		/// raise SettingsChangedEvent. It is a plain bool, not a counter: each setter ends by
		/// clearing it, so setters must not call one another.
		/// </summary>
		private bool _controlValueChangedFromCode;
		/// <summary>
		/// Mirrors the buffering group box's visibility, so SetLiveVideoBufferingVisibleState
		/// resizes the form only on a real change.
		/// </summary>
		private bool _liveVideoBufferingVisible;
		private System.Windows.Forms.GroupBox _showGroupBox;
		private System.Windows.Forms.CheckBox _showLiveIndicatorCheckBox;
		private System.Windows.Forms.CheckBox _showTitlebarCheckBox;
		private System.Windows.Forms.CheckBox _useDefaultDisplaySettingsCheckBox;
		private System.Windows.Forms.GroupBox _liveVideoBufferingGroupBox;
		private System.Windows.Forms.ComboBox _liveVideoBufferingComboBox;
		private System.Windows.Forms.Label _liveVideoBufferingLabel;
		private System.Windows.Forms.CheckBox _activateLiveVideoBufferingCheckBox;

        private Dictionary<string, string> _pluginConfigurationAttributes;

        private Application.Controllers.ControllerManager _controllerManager;

		#endregion

		// Constructors
		public CarouselPropertiesControlForm() : base(new ResourceManager(string.Format("{0}.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name), System.Reflection.Assembly.GetExecutingAssembly()))
        {
            InitializeComponent();
            // Captures the designer's initial visibility of the buffering group, so the first
            // SetLiveVideoBufferingVisibleState call has a state to compare against.
            _liveVideoBufferingVisible = _liveVideoBufferingGroupBox.Visible;
        }

		/// <summary>
		/// Supplies the view item the handlers write into and the controller manager the setup
		/// button needs for SetupForm and theming; the parameterless constructor leaves both null.
		/// </summary>
		public CarouselPropertiesControlForm(CarrouselViewItem viewItem, Application.Controllers.ControllerManager controllerManager) : this()
		{
			_viewItem = viewItem;
			_controllerManager = controllerManager;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if(this.components != null)
					this.components.Dispose();

			base.Dispose(disposing);
		}

		#region Events

		public enum TreeNodeImageIndexes
		{
			Engine = 0,
			Camera
		}

		/// <summary>
		/// Tells the host whether to force serialization; in this form only the setup dialog's OK
		/// path sends true.
		/// </summary>
		public class ForceSerializeEventArgs
		{
			public bool ForceSerialize { get; set; }

			public ForceSerializeEventArgs(bool forceSerialize)
			{
				ForceSerialize = forceSerialize;
			}
		}

		public delegate void SettingsChangedEventHandler(object sender, ForceSerializeEventArgs e);
		public event SettingsChangedEventHandler SettingsChangedEvent;
		/// <summary>
		/// Drops the event while a property setter is writing a control, so values pushed from code
		/// do not come back as user changes.
		/// </summary>
		protected virtual void FireSettingsChangedEvent(bool forceSerialize)
		{
			if (SettingsChangedEvent != null && !_controlValueChangedFromCode)
				SettingsChangedEvent(this, new ForceSerializeEventArgs(forceSerialize));
		}

		public event EventHandler LiveVideoBufferingEnabledEvent;
		/// <summary>
		/// Not guarded by _controlValueChangedFromCode here; the checkbox handler checks the flag
		/// itself before calling.
		/// </summary>
		protected virtual void FireLiveVideoBufferingEnabledEvent()
		{
			if (LiveVideoBufferingEnabledEvent != null)
				LiveVideoBufferingEnabledEvent(this, new EventArgs());
		}

		#endregion

		#region Properties

		public object CurrentImageQuality
		{
			get { return _imageQualityComboBox.SelectedItem; }
			set 
			{
                // The flag only suppresses the event. SelectedIndexChanged still runs the image
                // quality handler, which copies the new value into ViewItem.ImageQuality if it
                // differs.
                _controlValueChangedFromCode = true;
				_imageQualityComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
			}
		}

		public object CurrentFrameRate
		{
			get { return _frameRateComboBox.SelectedItem; }
			set { 
                _controlValueChangedFromCode = true;
                _frameRateComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false; 
            }
		}

		public CarrouselViewItem ViewItem
		{
			get { return _viewItem; }
			set { _viewItem = value; }
		}

		/// <summary>
		/// Changing Enabled does not raise CheckedChanged, so no suppression flag is needed here.
		/// </summary>
		public bool MaintainAspectRatioEnabled
		{ 
			get { return _maintainImageAspectRatioCheckBox.Enabled; }
			set { _maintainImageAspectRatioCheckBox.Enabled = value; }
		}
		public bool MaintainAspectRatioCheckState
		{
			get { return _maintainImageAspectRatioCheckBox.Checked; }
			set { 
                _controlValueChangedFromCode = true;
                // The aspect ratio handler still runs and updates
                // ViewItem.MainTainImageAspectRatio when the value differs; only the event is held
                // back.
                _maintainImageAspectRatioCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
		}
		public bool KeepImageQualityWhenMaximizedCheckState
		{
			get { return _keepImageQualityWhenMaximizedCheckBox.Checked; }
			set { 
                _controlValueChangedFromCode = true;
                _keepImageQualityWhenMaximizedCheckBox.Checked = value;
                _controlValueChangedFromCode = false;
            }
		}

		public bool UseDefaultDisplaySettingsCheckState
		{
			get { return _useDefaultDisplaySettingsCheckBox.Checked; }
			// Keeps the enable rule of the Show group: the title bar box is enabled only without
			// default settings, and the live indicator only without defaults and with the title
			// bar checked. For example, defaults off with the title bar checked enables both
			// boxes, while defaults on disables both whatever their check marks.
			set
			{
                _controlValueChangedFromCode = true;
				_useDefaultDisplaySettingsCheckBox.Checked = value;
				_showTitlebarCheckBox.Enabled = !value;
                _showLiveIndicatorCheckBox.Enabled = (!value && _showTitlebarCheckBox.Checked);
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
				// Same rule written as a conditional: with default display settings on, the
				// indicator stays disabled even when value is true.
				_showLiveIndicatorCheckBox.Enabled = (_useDefaultDisplaySettingsCheckBox.Checked ? false : value);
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

		public Dictionary<string, string> PluginConfigurationAttributes
		{
			set { _pluginConfigurationAttributes = value; }
		}

		/// <summary>
		/// A checked box means default buffering is used, so the priority combo and its label are
		/// enabled only when it is unchecked. The handler this triggers skips
		/// LiveVideoBufferingEnabledEvent because the flag is set.
		/// </summary>
		public bool UseDefaultLiveVideoBufferingCheckState
		{
			get { return _activateLiveVideoBufferingCheckBox.Checked; }
			set
			{
                _controlValueChangedFromCode = true;

				_activateLiveVideoBufferingCheckBox.Checked = value;
                SetLiveVideoBufferingEnabledState(!value);

                _controlValueChangedFromCode = false;
			}
		}

		public object CurrentLiveVideoBufferingPriority
		{
			get { return _liveVideoBufferingComboBox.SelectedItem; }
			set 
            {
                _controlValueChangedFromCode = true;
				_liveVideoBufferingComboBox.SelectedItem = value;
                _controlValueChangedFromCode = false;
             }
		}

        //
        // PointAndClick Settings
        //

        private System.Windows.Forms.Label _pointAndClickModeLabel;
        private System.Windows.Forms.ComboBox _pointAndClickModeComboBox;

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
        /// Enables the combo box and its label together; no selection changes, so no event follows.
        /// </summary>
        public bool PointAndClickModeEnabled
        {
            get { return _pointAndClickModeComboBox.Enabled; }
            set 
            {
                _pointAndClickModeComboBox.Enabled = value;
                _pointAndClickModeLabel.Enabled = value;
            }
        }
		#endregion

		#region Event Handlers

		/// <summary>
		/// Runs on SelectedIndexChanged, for user picks and code-side sets alike. The selected item
		/// must be a TaggedItem whose Tag is a boxed int, because the cast unboxes it directly. The
		/// event fires only when the value differs from ViewItem's.
		/// </summary>
		private void _imageQualityComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			VideoOS.RemoteClient.Application.UI.Common.TaggedItem item = _imageQualityComboBox.SelectedItem as Application.UI.Common.TaggedItem;
			int imageQuality = (int)item.Tag;

            if (ViewItem.ImageQuality != imageQuality)
            {
                ViewItem.ImageQuality = imageQuality;

                FireSettingsChangedEvent(false);
            }
		}

		/// <summary>
		/// Same pattern as the image quality handler, applied to ViewItem.FrameRate.
		/// </summary>
		private void _frameRateComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			VideoOS.RemoteClient.Application.UI.Common.TaggedItem item = _frameRateComboBox.SelectedItem as Application.UI.Common.TaggedItem;
			int frameRate = (int)item.Tag;

            if (ViewItem.FrameRate != frameRate)
            {
                ViewItem.FrameRate = frameRate;

                FireSettingsChangedEvent(false);
            }
		}

		private void _maintainImageAspectRatioCheckBox_CheckedChanged(object sender, EventArgs e)
		{
            if (ViewItem.MainTainImageAspectRatio != _maintainImageAspectRatioCheckBox.Checked)
            {
                ViewItem.MainTainImageAspectRatio = _maintainImageAspectRatioCheckBox.Checked;

                FireSettingsChangedEvent(false);
            }
		}

		/// <summary>
		/// When the user unchecks the box, leaving default buffering,
		/// LiveVideoBufferingEnabledEvent is raised first and then SettingsChangedEvent; both are
		/// skipped for changes made through UseDefaultLiveVideoBufferingCheckState. Either way, the
		/// enable state of the priority controls follows the new check mark.
		/// </summary>
		private void _activateLiveVideoBufferingCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!_controlValueChangedFromCode && !_activateLiveVideoBufferingCheckBox.Checked)
				FireLiveVideoBufferingEnabledEvent();

			FireSettingsChangedEvent(false);

			SetLiveVideoBufferingEnabledState(!_activateLiveVideoBufferingCheckBox.Checked);
		}

        /// <summary>
        /// Opens the carousel setup dialog, themed like the client and prefilled with the view
        /// item's default time and items. Only OK copies both back and fires with forceSerialize
        /// true; cancel leaves ViewItem untouched. The dialog is disposed in both cases.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            var setupDialog = new SetupForm(_pluginConfigurationAttributes, _controllerManager);
            _controllerManager.ThemeController.AddWinFormControl(setupDialog);

            setupDialog.DefaultTime = ViewItem.DefaultTime;
            setupDialog.Items = ViewItem.Items;

            if (setupDialog.ShowDialog() == DialogResult.OK)
            {
                ViewItem.DefaultTime = setupDialog.DefaultTime;
                ViewItem.Items = setupDialog.Items;
                FireSettingsChangedEvent(true);
            }
            setupDialog.Dispose();
        }

		private void _keepImageQualityWhenMaximizedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
            FireSettingsChangedEvent(false);
		}

		/// <summary>
		/// Fires before updating the enable states, but applies the same rule as the
		/// UseDefaultDisplaySettingsCheckState setter.
		/// </summary>
		private void _useDefaultDisplaySettingsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			FireSettingsChangedEvent(false);

			_showTitlebarCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked;
			_showLiveIndicatorCheckBox.Enabled = (!_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked);
		}

		private void _showTitlebarCheckBox_CheckedChanged(object sender, EventArgs e)
		{
            FireSettingsChangedEvent(false);

			_showLiveIndicatorCheckBox.Enabled = (!_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked);
		}

		private void _showLiveIndicatorCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			FireSettingsChangedEvent(false);
		}

		private void _liveVideoBufferingComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			FireSettingsChangedEvent(false);
		}

        private void _pointAndClickModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            FireSettingsChangedEvent(false);
        }
		#endregion

		#region Methods

		/// <summary>
		/// Replaces all items, which clears the current selection, so CurrentImageQuality must be
		/// set again after new options are loaded.
		/// </summary>
		public void SetImageQualityOptions(object[] imageQualities)
		{
			_imageQualityComboBox.Items.Clear();
			foreach (object option in imageQualities)
				_imageQualityComboBox.Items.Add(option);
		}

		public void SetFrameRateOptions(object[] frameRates)
		{
			_frameRateComboBox.Items.Clear();
			foreach (object option in frameRates)
				_frameRateComboBox.Items.Add(option);
		}

		public void SetLiveVideoBufferingOptions(object[] liveVideoBufferingOptions)
		{
			_liveVideoBufferingComboBox.Items.Clear();
			_liveVideoBufferingComboBox.Items.AddRange(liveVideoBufferingOptions);
		}

		/// <summary>
		/// Acts only on a change of state, so the height shifts once per switch. For example, with
		/// a 300 pixel form and an 80 pixel group, hiding gives 220 and showing again gives back
		/// 300.
		/// </summary>
		public void SetLiveVideoBufferingVisibleState(bool visible)
		{
			if (_liveVideoBufferingVisible != visible)
			{
				_liveVideoBufferingVisible = visible;
				_liveVideoBufferingGroupBox.Visible = visible;

				if (visible)
					this.Height += _liveVideoBufferingGroupBox.Height;
				else
					this.Height -= _liveVideoBufferingGroupBox.Height;
			}
		}

        public void SetPointAndClickModeOptions(object[] modeOptions)
        {
            _pointAndClickModeComboBox.Items.Clear();
            foreach (object option in modeOptions)
                _pointAndClickModeComboBox.Items.Add(option);
        }

		/// <summary>
		/// Enables or disables the priority combo and its label together; callers pass the inverse
		/// of the default-buffering check mark.
		/// </summary>
		protected void SetLiveVideoBufferingEnabledState(bool enabled)
		{
			_liveVideoBufferingComboBox.Enabled = enabled;
			_liveVideoBufferingLabel.Enabled = enabled;
		}

		#endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CarouselPropertiesControlForm));
			this._activateLiveVideoBufferingCheckBox = new System.Windows.Forms.CheckBox();
            this._carouselSetupButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this._imageQualityComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this._frameRateComboBox = new System.Windows.Forms.ComboBox();
            this._maintainImageAspectRatioCheckBox = new System.Windows.Forms.CheckBox();
            this._keepImageQualityWhenMaximizedCheckBox = new System.Windows.Forms.CheckBox();
            this._showGroupBox = new System.Windows.Forms.GroupBox();
            this._showLiveIndicatorCheckBox = new System.Windows.Forms.CheckBox();
            this._showTitlebarCheckBox = new System.Windows.Forms.CheckBox();
            this._useDefaultDisplaySettingsCheckBox = new System.Windows.Forms.CheckBox();
            this._liveVideoBufferingGroupBox = new System.Windows.Forms.GroupBox();
            this._liveVideoBufferingComboBox = new System.Windows.Forms.ComboBox();
            this._liveVideoBufferingLabel = new System.Windows.Forms.Label();
            this._pointAndClickModeLabel = new System.Windows.Forms.Label();
            this._pointAndClickModeComboBox = new System.Windows.Forms.ComboBox();
            this._showGroupBox.SuspendLayout();
            this._liveVideoBufferingGroupBox.SuspendLayout();
            this.SuspendLayout();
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
            // _carouselSetupButton
            // 
            resources.ApplyResources(this._carouselSetupButton, "_carouselSetupButton");
            this._carouselSetupButton.Name = "_carouselSetupButton";
            this._carouselSetupButton.UseVisualStyleBackColor = true;
            this._carouselSetupButton.Click += new System.EventHandler(this.button1_Click);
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
            this._imageQualityComboBox.SelectedIndexChanged += new System.EventHandler(this._imageQualityComboBox_SelectionChangeCommitted);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _frameRateComboBox
            // 
            this._frameRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._frameRateComboBox, "_frameRateComboBox");
            this._frameRateComboBox.Name = "_frameRateComboBox";
            this._frameRateComboBox.SelectedIndexChanged += new System.EventHandler(this._frameRateComboBox_SelectionChangeCommitted);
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
            // _pointAndClickModeLabel
            // 
            this._pointAndClickModeLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._pointAndClickModeLabel, "_pointAndClickModeLabel");
            this._pointAndClickModeLabel.Name = "_pointAndClickModeLabel";
            // 
            // _pointAndClickModeComboBox
            // 
            this._pointAndClickModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._pointAndClickModeComboBox, "_pointAndClickModeComboBox");
            this._pointAndClickModeComboBox.FormattingEnabled = true;
            this._pointAndClickModeComboBox.Name = "_pointAndClickModeComboBox";
            this._pointAndClickModeComboBox.SelectedIndexChanged += new System.EventHandler(this._pointAndClickModeComboBox_SelectedIndexChanged);
            // 
            // CarouselPropertiesControlForm
            // 
            this.Controls.Add(this._pointAndClickModeLabel);
            this.Controls.Add(this._pointAndClickModeComboBox);
            this.Controls.Add(this._liveVideoBufferingGroupBox);
            this.Controls.Add(this._showGroupBox);
            this.Controls.Add(this._keepImageQualityWhenMaximizedCheckBox);
            this.Controls.Add(this._carouselSetupButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._imageQualityComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._frameRateComboBox);
            this.Controls.Add(this._maintainImageAspectRatioCheckBox);
            this.Name = "CarouselPropertiesControlForm";
            resources.ApplyResources(this, "$this");
            this._showGroupBox.ResumeLayout(false);
            this._showGroupBox.PerformLayout();
            this._liveVideoBufferingGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
