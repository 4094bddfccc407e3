namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    internal partial class CameraPropertiesControlForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraPropertiesControlForm));
            this.label1 = new System.Windows.Forms.Label();
            this._cameraNameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this._imageQualityComboBox = new System.Windows.Forms.ComboBox();
            this._frameRateComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this._ipixSplitModeComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this._applyToAllbutton = new System.Windows.Forms.Button();
            this._maintainImageAspectRatioCheckBox = new System.Windows.Forms.CheckBox();
            this._updateOnMotionOnlyCheckBox = new System.Windows.Forms.CheckBox();
            this._soundOnEventComboBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this._soundOnMotionComboBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this._keepImageQualityWhenMaximizedCheckBox = new System.Windows.Forms.CheckBox();
            this._showGroupBox = new System.Windows.Forms.GroupBox();
            this._useDefaultDisplaySettingsCheckBox = new System.Windows.Forms.CheckBox();
            this._showLiveIndicatorCheckBox = new System.Windows.Forms.CheckBox();
            this._showTitlebarCheckBox = new System.Windows.Forms.CheckBox();
            this._liveVideoBufferingGroupBox = new System.Windows.Forms.GroupBox();
            this._liveVideoBufferingComboBox = new System.Windows.Forms.ComboBox();
            this._liveVideoBufferingLabel = new System.Windows.Forms.Label();
            this._activateLiveVideoBufferingCheckBox = new System.Windows.Forms.CheckBox();
            this._liveStreamComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this._pointAndClickModeLabel = new System.Windows.Forms.Label();
            this._pointAndClickModeComboBox = new System.Windows.Forms.ComboBox();
            this._selectCameraButton = new System.Windows.Forms.Button();
            this._showGroupBox.SuspendLayout();
            this._liveVideoBufferingGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _cameraNameTextBox
            // 
            resources.ApplyResources(this._cameraNameTextBox, "_cameraNameTextBox");
            this._cameraNameTextBox.Name = "_cameraNameTextBox";
            this._cameraNameTextBox.ReadOnly = true;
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
            this._imageQualityComboBox.SelectedIndexChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // _frameRateComboBox
            // 
            this._frameRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._frameRateComboBox, "_frameRateComboBox");
            this._frameRateComboBox.Name = "_frameRateComboBox";
            this._frameRateComboBox.SelectedIndexChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _ipixSplitModeComboBox
            // 
            this._ipixSplitModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._ipixSplitModeComboBox, "_ipixSplitModeComboBox");
            this._ipixSplitModeComboBox.Name = "_ipixSplitModeComboBox";
            this._ipixSplitModeComboBox.SelectedIndexChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _applyToAllbutton
            // 
            resources.ApplyResources(this._applyToAllbutton, "_applyToAllbutton");
            this._applyToAllbutton.Name = "_applyToAllbutton";
            this._applyToAllbutton.Click += new System.EventHandler(this._applyToAllbutton_Click);
            // 
            // _maintainImageAspectRatioCheckBox
            // 
            resources.ApplyResources(this._maintainImageAspectRatioCheckBox, "_maintainImageAspectRatioCheckBox");
            this._maintainImageAspectRatioCheckBox.Name = "_maintainImageAspectRatioCheckBox";
            this._maintainImageAspectRatioCheckBox.UseVisualStyleBackColor = true;
            this._maintainImageAspectRatioCheckBox.CheckedChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // _updateOnMotionOnlyCheckBox
            // 
            resources.ApplyResources(this._updateOnMotionOnlyCheckBox, "_updateOnMotionOnlyCheckBox");
            this._updateOnMotionOnlyCheckBox.Name = "_updateOnMotionOnlyCheckBox";
            this._updateOnMotionOnlyCheckBox.UseVisualStyleBackColor = true;
            this._updateOnMotionOnlyCheckBox.CheckedChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // _soundOnEventComboBox
            // 
            this._soundOnEventComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._soundOnEventComboBox, "_soundOnEventComboBox");
            this._soundOnEventComboBox.Name = "_soundOnEventComboBox";
            this._soundOnEventComboBox.SelectedIndexChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _soundOnMotionComboBox
            // 
            this._soundOnMotionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._soundOnMotionComboBox, "_soundOnMotionComboBox");
            this._soundOnMotionComboBox.Name = "_soundOnMotionComboBox";
            this._soundOnMotionComboBox.SelectedIndexChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // _keepImageQualityWhenMaximizedCheckBox
            // 
            resources.ApplyResources(this._keepImageQualityWhenMaximizedCheckBox, "_keepImageQualityWhenMaximizedCheckBox");
            this._keepImageQualityWhenMaximizedCheckBox.Name = "_keepImageQualityWhenMaximizedCheckBox";
            this._keepImageQualityWhenMaximizedCheckBox.UseVisualStyleBackColor = true;
            this._keepImageQualityWhenMaximizedCheckBox.CheckedChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // _showGroupBox
            // 
            this._showGroupBox.Controls.Add(this._useDefaultDisplaySettingsCheckBox);
            this._showGroupBox.Controls.Add(this._showLiveIndicatorCheckBox);
            this._showGroupBox.Controls.Add(this._showTitlebarCheckBox);
            resources.ApplyResources(this._showGroupBox, "_showGroupBox");
            this._showGroupBox.Name = "_showGroupBox";
            this._showGroupBox.TabStop = false;
            // 
            // _useDefaultDisplaySettingsCheckBox
            // 
            resources.ApplyResources(this._useDefaultDisplaySettingsCheckBox, "_useDefaultDisplaySettingsCheckBox");
            this._useDefaultDisplaySettingsCheckBox.Name = "_useDefaultDisplaySettingsCheckBox";
            this._useDefaultDisplaySettingsCheckBox.UseVisualStyleBackColor = true;
            this._useDefaultDisplaySettingsCheckBox.CheckedChanged += new System.EventHandler(this._useDefaultDisplaySettingsCheckBox_CheckedChanged);
            // 
            // _showLiveIndicatorCheckBox
            // 
            resources.ApplyResources(this._showLiveIndicatorCheckBox, "_showLiveIndicatorCheckBox");
            this._showLiveIndicatorCheckBox.Name = "_showLiveIndicatorCheckBox";
            this._showLiveIndicatorCheckBox.UseVisualStyleBackColor = true;
            this._showLiveIndicatorCheckBox.CheckedChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // _showTitlebarCheckBox
            // 
            resources.ApplyResources(this._showTitlebarCheckBox, "_showTitlebarCheckBox");
            this._showTitlebarCheckBox.Name = "_showTitlebarCheckBox";
            this._showTitlebarCheckBox.UseVisualStyleBackColor = true;
            this._showTitlebarCheckBox.CheckedChanged += new System.EventHandler(this._showTitlebarCheckBox_CheckedChanged);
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
            this._liveVideoBufferingComboBox.SelectedIndexChanged += new System.EventHandler(this._controlValueChanged);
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
            // _liveStreamComboBox
            // 
            this._liveStreamComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._liveStreamComboBox, "_liveStreamComboBox");
            this._liveStreamComboBox.Name = "_liveStreamComboBox";
            this._liveStreamComboBox.SelectedIndexChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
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
            this._pointAndClickModeComboBox.SelectedIndexChanged += new System.EventHandler(this._controlValueChanged);
            // 
            // _selectCameraButton
            // 
            resources.ApplyResources(this._selectCameraButton, "_selectCameraButton");
            this._selectCameraButton.Name = "_selectCameraButton";
            this._selectCameraButton.Click += new System.EventHandler(this._selectCameraButton_Click);
            // 
            // CameraPropertiesControlForm
            // 
            this.Controls.Add(this._selectCameraButton);
            this.Controls.Add(this._liveStreamComboBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this._pointAndClickModeComboBox);
            this.Controls.Add(this._pointAndClickModeLabel);
            this.Controls.Add(this._liveVideoBufferingGroupBox);
            this.Controls.Add(this._showGroupBox);
            this.Controls.Add(this._keepImageQualityWhenMaximizedCheckBox);
            this.Controls.Add(this._soundOnEventComboBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._soundOnMotionComboBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this._updateOnMotionOnlyCheckBox);
            this.Controls.Add(this._maintainImageAspectRatioCheckBox);
            this.Controls.Add(this._applyToAllbutton);
            this.Controls.Add(this._ipixSplitModeComboBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._frameRateComboBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._imageQualityComboBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this._cameraNameTextBox);
            this.Controls.Add(this.label1);
            this.Name = "CameraPropertiesControlForm";
            resources.ApplyResources(this, "$this");
            this._showGroupBox.ResumeLayout(false);
            this._showGroupBox.PerformLayout();
            this._liveVideoBufferingGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox _cameraNameTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox _imageQualityComboBox;
        private System.Windows.Forms.ComboBox _frameRateComboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox _ipixSplitModeComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button _applyToAllbutton;
        private System.Windows.Forms.CheckBox _maintainImageAspectRatioCheckBox;
        private System.Windows.Forms.CheckBox _updateOnMotionOnlyCheckBox;
        private System.Windows.Forms.ComboBox _soundOnEventComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox _soundOnMotionComboBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox _keepImageQualityWhenMaximizedCheckBox;
        private System.Windows.Forms.GroupBox _showGroupBox;
        private System.Windows.Forms.CheckBox _showLiveIndicatorCheckBox;
        private System.Windows.Forms.CheckBox _showTitlebarCheckBox;
        private System.Windows.Forms.GroupBox _liveVideoBufferingGroupBox;
        private System.Windows.Forms.Label _liveVideoBufferingLabel;
        private System.Windows.Forms.CheckBox _activateLiveVideoBufferingCheckBox;
        private System.Windows.Forms.ComboBox _liveVideoBufferingComboBox;
        private System.Windows.Forms.CheckBox _useDefaultDisplaySettingsCheckBox;
        private System.Windows.Forms.ComboBox _liveStreamComboBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label _pointAndClickModeLabel;
        private System.Windows.Forms.ComboBox _pointAndClickModeComboBox;
        private System.Windows.Forms.Button _selectCameraButton;
    }
}
