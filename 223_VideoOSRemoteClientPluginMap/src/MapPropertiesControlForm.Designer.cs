namespace VideoOS.RemoteClient.Plugin.Map
{
	partial class MapPropertiesControlForm 
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapPropertiesControlForm));
            this._homeMapTextBox = new System.Windows.Forms.TextBox();
            this._homeMapButton = new System.Windows.Forms.Button();
            this._nameOnNewElementCheckBox = new System.Windows.Forms.CheckBox();
            this._iconSizeComboBox = new System.Windows.Forms.ComboBox();
            this._iconSizeLable = new System.Windows.Forms.Label();
            this._useDefaultDisplaySettingsCheckBox = new System.Windows.Forms.CheckBox();
            this._statusDetailsCheckBox = new System.Windows.Forms.CheckBox();
            this._newElementGroupBox = new System.Windows.Forms.GroupBox();
            this._zoomGroupBox = new System.Windows.Forms.GroupBox();
            this._timeoutSecondNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this._allowZoomCheckBox = new System.Windows.Forms.CheckBox();
            this._secondsLabel = new System.Windows.Forms.Label();
            this._autoMaximizeCheckBox = new System.Windows.Forms.CheckBox();
            this._timeoutLabel = new System.Windows.Forms.Label();
            this._videoPreviewGroupBox = new System.Windows.Forms.GroupBox();
            this._showLiveIndicatorCheckBox = new System.Windows.Forms.CheckBox();
            this._showTitlebarCheckBox = new System.Windows.Forms.CheckBox();
            this._onMouseOverCheckBox = new System.Windows.Forms.CheckBox();
            this._statusGroupBox = new System.Windows.Forms.GroupBox();
            this._statusCheckBox = new System.Windows.Forms.CheckBox();
            this._mapNametext = new System.Windows.Forms.Label();
            this._homeMapGroupBox = new System.Windows.Forms.GroupBox();
            this._changeBackgroundButton = new System.Windows.Forms.Button();
            this._currentMapGroupBox = new System.Windows.Forms.GroupBox();
            this._changeMapNameButton = new System.Windows.Forms.Button();
            this._alarmGroupBox = new System.Windows.Forms.GroupBox();
            this._alarmAutoChangeCheckBox = new System.Windows.Forms.CheckBox();
            this._showViewZonesOnHover = new System.Windows.Forms.CheckBox();
            this._viewzonesAndPresetsGroupbox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._newElementGroupBox.SuspendLayout();
            this._zoomGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._timeoutSecondNumericUpDown)).BeginInit();
            this._videoPreviewGroupBox.SuspendLayout();
            this._statusGroupBox.SuspendLayout();
            this._homeMapGroupBox.SuspendLayout();
            this._currentMapGroupBox.SuspendLayout();
            this._alarmGroupBox.SuspendLayout();
            this._viewzonesAndPresetsGroupbox.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _homeMapTextBox
            // 
            this._homeMapTextBox.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._homeMapTextBox, "_homeMapTextBox");
            this._homeMapTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this._homeMapTextBox.Name = "_homeMapTextBox";
            this._homeMapTextBox.ReadOnly = true;
            // 
            // _homeMapButton
            // 
            resources.ApplyResources(this._homeMapButton, "_homeMapButton");
            this._homeMapButton.Name = "_homeMapButton";
            this._homeMapButton.UseVisualStyleBackColor = true;
            this._homeMapButton.Click += new System.EventHandler(this._mapSetupButton_Click);
            // 
            // _nameOnNewElementCheckBox
            // 
            resources.ApplyResources(this._nameOnNewElementCheckBox, "_nameOnNewElementCheckBox");
            this._nameOnNewElementCheckBox.Name = "_nameOnNewElementCheckBox";
            this._nameOnNewElementCheckBox.UseVisualStyleBackColor = true;
            this._nameOnNewElementCheckBox.CheckedChanged += new System.EventHandler(this._nameOnNewElementCheckBox_CheckedChanged);
            // 
            // _iconSizeComboBox
            // 
            this._iconSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._iconSizeComboBox.FormattingEnabled = true;
            this._iconSizeComboBox.Items.AddRange(new object[] {
            resources.GetString("_iconSizeComboBox.Items"),
            resources.GetString("_iconSizeComboBox.Items1"),
            resources.GetString("_iconSizeComboBox.Items2"),
            resources.GetString("_iconSizeComboBox.Items3"),
            resources.GetString("_iconSizeComboBox.Items4"),
            resources.GetString("_iconSizeComboBox.Items5")});
            resources.ApplyResources(this._iconSizeComboBox, "_iconSizeComboBox");
            this._iconSizeComboBox.Name = "_iconSizeComboBox";
            this._iconSizeComboBox.SelectedIndexChanged += new System.EventHandler(this._iconSizeCombobox_SelectionChanged);
            // 
            // _iconSizeLable
            // 
            resources.ApplyResources(this._iconSizeLable, "_iconSizeLable");
            this._iconSizeLable.Name = "_iconSizeLable";
            // 
            // _useDefaultDisplaySettingsCheckBox
            // 
            resources.ApplyResources(this._useDefaultDisplaySettingsCheckBox, "_useDefaultDisplaySettingsCheckBox");
            this._useDefaultDisplaySettingsCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this._useDefaultDisplaySettingsCheckBox.Name = "_useDefaultDisplaySettingsCheckBox";
            this._useDefaultDisplaySettingsCheckBox.UseVisualStyleBackColor = true;
            this._useDefaultDisplaySettingsCheckBox.CheckedChanged += new System.EventHandler(this._useDefaultDisplaySettingsCheckBox_CheckedChanged);
            // 
            // _statusDetailsCheckBox
            // 
            resources.ApplyResources(this._statusDetailsCheckBox, "_statusDetailsCheckBox");
            this._statusDetailsCheckBox.Name = "_statusDetailsCheckBox";
            this._statusDetailsCheckBox.UseVisualStyleBackColor = true;
            this._statusDetailsCheckBox.CheckedChanged += new System.EventHandler(this._statusDetailsCheckBox_CheckedChanged);
            // 
            // _newElementGroupBox
            // 
            this._newElementGroupBox.Controls.Add(this._iconSizeComboBox);
            this._newElementGroupBox.Controls.Add(this._nameOnNewElementCheckBox);
            this._newElementGroupBox.Controls.Add(this._iconSizeLable);
            resources.ApplyResources(this._newElementGroupBox, "_newElementGroupBox");
            this._newElementGroupBox.Name = "_newElementGroupBox";
            this._newElementGroupBox.TabStop = false;
            // 
            // _zoomGroupBox
            // 
            this._zoomGroupBox.Controls.Add(this._timeoutSecondNumericUpDown);
            this._zoomGroupBox.Controls.Add(this._allowZoomCheckBox);
            this._zoomGroupBox.Controls.Add(this._secondsLabel);
            this._zoomGroupBox.Controls.Add(this._autoMaximizeCheckBox);
            this._zoomGroupBox.Controls.Add(this._timeoutLabel);
            resources.ApplyResources(this._zoomGroupBox, "_zoomGroupBox");
            this._zoomGroupBox.Name = "_zoomGroupBox";
            this._zoomGroupBox.TabStop = false;
            // 
            // _timeoutSecondNumericUpDown
            // 
            resources.ApplyResources(this._timeoutSecondNumericUpDown, "_timeoutSecondNumericUpDown");
            this._timeoutSecondNumericUpDown.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this._timeoutSecondNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._timeoutSecondNumericUpDown.Name = "_timeoutSecondNumericUpDown";
            this._timeoutSecondNumericUpDown.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this._timeoutSecondNumericUpDown.ValueChanged += new System.EventHandler(this._timeoutSecondNumericUpDown_ValueChanged);
            this._timeoutSecondNumericUpDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this._timeoutSecondNumericUpDown_KeyUp);
            this._timeoutSecondNumericUpDown.Leave += new System.EventHandler(this._timeoutSecondNumericUpDown_Leave);
            // 
            // _allowZoomCheckBox
            // 
            resources.ApplyResources(this._allowZoomCheckBox, "_allowZoomCheckBox");
            this._allowZoomCheckBox.Name = "_allowZoomCheckBox";
            this._allowZoomCheckBox.UseMnemonic = false;
            this._allowZoomCheckBox.UseVisualStyleBackColor = true;
            this._allowZoomCheckBox.CheckedChanged += new System.EventHandler(this._allowZoomCheckBox_CheckedChanged);
            // 
            // _secondsLabel
            // 
            resources.ApplyResources(this._secondsLabel, "_secondsLabel");
            this._secondsLabel.Name = "_secondsLabel";
            // 
            // _autoMaximizeCheckBox
            // 
            resources.ApplyResources(this._autoMaximizeCheckBox, "_autoMaximizeCheckBox");
            this._autoMaximizeCheckBox.Name = "_autoMaximizeCheckBox";
            this._autoMaximizeCheckBox.UseVisualStyleBackColor = true;
            this._autoMaximizeCheckBox.CheckedChanged += new System.EventHandler(this._autoMaximizeCheckBox_CheckedChanged);
            // 
            // _timeoutLabel
            // 
            resources.ApplyResources(this._timeoutLabel, "_timeoutLabel");
            this._timeoutLabel.Name = "_timeoutLabel";
            // 
            // _videoPreviewGroupBox
            // 
            this._videoPreviewGroupBox.Controls.Add(this._showLiveIndicatorCheckBox);
            this._videoPreviewGroupBox.Controls.Add(this._showTitlebarCheckBox);
            this._videoPreviewGroupBox.Controls.Add(this._onMouseOverCheckBox);
            this._videoPreviewGroupBox.Controls.Add(this._useDefaultDisplaySettingsCheckBox);
            resources.ApplyResources(this._videoPreviewGroupBox, "_videoPreviewGroupBox");
            this._videoPreviewGroupBox.Name = "_videoPreviewGroupBox";
            this._videoPreviewGroupBox.TabStop = false;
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
            // _onMouseOverCheckBox
            // 
            resources.ApplyResources(this._onMouseOverCheckBox, "_onMouseOverCheckBox");
            this._onMouseOverCheckBox.Name = "_onMouseOverCheckBox";
            this._onMouseOverCheckBox.UseVisualStyleBackColor = true;
            this._onMouseOverCheckBox.CheckedChanged += new System.EventHandler(this._onMouseOverCheckBox_CheckedChanged);
            // 
            // _statusGroupBox
            // 
            this._statusGroupBox.Controls.Add(this._statusCheckBox);
            this._statusGroupBox.Controls.Add(this._statusDetailsCheckBox);
            resources.ApplyResources(this._statusGroupBox, "_statusGroupBox");
            this._statusGroupBox.Name = "_statusGroupBox";
            this._statusGroupBox.TabStop = false;
            // 
            // _statusCheckBox
            // 
            resources.ApplyResources(this._statusCheckBox, "_statusCheckBox");
            this._statusCheckBox.Name = "_statusCheckBox";
            this._statusCheckBox.UseVisualStyleBackColor = true;
            this._statusCheckBox.CheckedChanged += new System.EventHandler(this._statusCheckBox_CheckedChanged);
            // 
            // _mapNametext
            // 
            resources.ApplyResources(this._mapNametext, "_mapNametext");
            this._mapNametext.BackColor = System.Drawing.Color.White;
            this._mapNametext.Name = "_mapNametext";
            // 
            // _homeMapGroupBox
            // 
            this._homeMapGroupBox.Controls.Add(this._homeMapButton);
            this._homeMapGroupBox.Controls.Add(this._homeMapTextBox);
            resources.ApplyResources(this._homeMapGroupBox, "_homeMapGroupBox");
            this._homeMapGroupBox.Name = "_homeMapGroupBox";
            this._homeMapGroupBox.TabStop = false;
            // 
            // _changeBackgroundButton
            // 
            resources.ApplyResources(this._changeBackgroundButton, "_changeBackgroundButton");
            this._changeBackgroundButton.Name = "_changeBackgroundButton";
            this._changeBackgroundButton.UseVisualStyleBackColor = true;
            this._changeBackgroundButton.Click += new System.EventHandler(this.ChangeMap_Click);
            // 
            // _currentMapGroupBox
            // 
            this._currentMapGroupBox.Controls.Add(this._changeMapNameButton);
            this._currentMapGroupBox.Controls.Add(this._changeBackgroundButton);
            resources.ApplyResources(this._currentMapGroupBox, "_currentMapGroupBox");
            this._currentMapGroupBox.Name = "_currentMapGroupBox";
            this._currentMapGroupBox.TabStop = false;
            // 
            // _changeMapNameButton
            // 
            resources.ApplyResources(this._changeMapNameButton, "_changeMapNameButton");
            this._changeMapNameButton.Name = "_changeMapNameButton";
            this._changeMapNameButton.UseVisualStyleBackColor = true;
            this._changeMapNameButton.Click += new System.EventHandler(this.ChangeMapName_Click);
            // 
            // _alarmGroupBox
            // 
            this._alarmGroupBox.Controls.Add(this._alarmAutoChangeCheckBox);
            resources.ApplyResources(this._alarmGroupBox, "_alarmGroupBox");
            this._alarmGroupBox.Name = "_alarmGroupBox";
            this._alarmGroupBox.TabStop = false;
            // 
            // _alarmAutoChangeCheckBox
            // 
            resources.ApplyResources(this._alarmAutoChangeCheckBox, "_alarmAutoChangeCheckBox");
            this._alarmAutoChangeCheckBox.Name = "_alarmAutoChangeCheckBox";
            this._alarmAutoChangeCheckBox.UseVisualStyleBackColor = true;
            this._alarmAutoChangeCheckBox.CheckedChanged += new System.EventHandler(this._alarmAutoChangeCheckBox_CheckedChanged);
            // 
            // _showViewZonesOnHover
            // 
            resources.ApplyResources(this._showViewZonesOnHover, "_showViewZonesOnHover");
            this._showViewZonesOnHover.Name = "_showViewZonesOnHover";
            this._showViewZonesOnHover.UseMnemonic = false;
            this._showViewZonesOnHover.UseVisualStyleBackColor = true;
            this._showViewZonesOnHover.CheckedChanged += new System.EventHandler(this._showViewZonesOnHover_CheckedChanged);
            // 
            // _viewzonesAndPresetsGroupbox
            // 
            this._viewzonesAndPresetsGroupbox.Controls.Add(this._showViewZonesOnHover);
            resources.ApplyResources(this._viewzonesAndPresetsGroupbox, "_viewzonesAndPresetsGroupbox");
            this._viewzonesAndPresetsGroupbox.Name = "_viewzonesAndPresetsGroupbox";
            this._viewzonesAndPresetsGroupbox.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this._homeMapGroupBox);
            this.flowLayoutPanel1.Controls.Add(this._currentMapGroupBox);
            this.flowLayoutPanel1.Controls.Add(this._newElementGroupBox);
            this.flowLayoutPanel1.Controls.Add(this._zoomGroupBox);
            this.flowLayoutPanel1.Controls.Add(this._videoPreviewGroupBox);
            this.flowLayoutPanel1.Controls.Add(this._statusGroupBox);
            this.flowLayoutPanel1.Controls.Add(this._alarmGroupBox);
            this.flowLayoutPanel1.Controls.Add(this._viewzonesAndPresetsGroupbox);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // MapPropertiesControlForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this._mapNametext);
            this.Name = "MapPropertiesControlForm";
            resources.ApplyResources(this, "$this");
            this._newElementGroupBox.ResumeLayout(false);
            this._newElementGroupBox.PerformLayout();
            this._zoomGroupBox.ResumeLayout(false);
            this._zoomGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._timeoutSecondNumericUpDown)).EndInit();
            this._videoPreviewGroupBox.ResumeLayout(false);
            this._videoPreviewGroupBox.PerformLayout();
            this._statusGroupBox.ResumeLayout(false);
            this._statusGroupBox.PerformLayout();
            this._homeMapGroupBox.ResumeLayout(false);
            this._homeMapGroupBox.PerformLayout();
            this._currentMapGroupBox.ResumeLayout(false);
            this._alarmGroupBox.ResumeLayout(false);
            this._viewzonesAndPresetsGroupbox.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion


		private System.Windows.Forms.TextBox _homeMapTextBox;
		private System.Windows.Forms.Button _homeMapButton;
		private System.Windows.Forms.CheckBox _nameOnNewElementCheckBox;
		private System.Windows.Forms.ComboBox _iconSizeComboBox;
		private System.Windows.Forms.Label _iconSizeLable;
		private System.Windows.Forms.CheckBox _useDefaultDisplaySettingsCheckBox;
		private System.Windows.Forms.CheckBox _statusDetailsCheckBox;
		private System.Windows.Forms.GroupBox _newElementGroupBox;
		private System.Windows.Forms.GroupBox _zoomGroupBox;
		private System.Windows.Forms.GroupBox _videoPreviewGroupBox;
		private System.Windows.Forms.GroupBox _statusGroupBox;
		private System.Windows.Forms.Label _timeoutLabel;
		private System.Windows.Forms.Label _secondsLabel;
		private System.Windows.Forms.CheckBox _autoMaximizeCheckBox;
		private System.Windows.Forms.CheckBox _onMouseOverCheckBox;
		private System.Windows.Forms.CheckBox _allowZoomCheckBox;
		private System.Windows.Forms.CheckBox _statusCheckBox;
		private System.Windows.Forms.Label _mapNametext;
		private System.Windows.Forms.NumericUpDown _timeoutSecondNumericUpDown;
		private System.Windows.Forms.GroupBox _homeMapGroupBox;
		private System.Windows.Forms.CheckBox _showTitlebarCheckBox;
        private System.Windows.Forms.CheckBox _showLiveIndicatorCheckBox;
        private System.Windows.Forms.Button _changeBackgroundButton;
		private System.Windows.Forms.GroupBox _currentMapGroupBox;
		private System.Windows.Forms.Button _changeMapNameButton;
		private System.Windows.Forms.GroupBox _alarmGroupBox;
		private System.Windows.Forms.CheckBox _alarmAutoChangeCheckBox;
		private System.Windows.Forms.CheckBox _showViewZonesOnHover;
		private System.Windows.Forms.GroupBox _viewzonesAndPresetsGroupbox;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
