namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    partial class SystemSelectSourceForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.ToolTip _sourcePathToolTip;
        private System.Windows.Forms.GroupBox _relateToGroupBox;
        private System.Windows.Forms.ComboBox _speakerSourceComboBox;
        private System.Windows.Forms.ComboBox _microphoneSourceComboBox;
        private System.Windows.Forms.Label _speakerSourceLabel;
        private System.Windows.Forms.Label _microphoneSourceLabel;
        private System.Windows.Forms.Label _cameraSourceLabel;
        private System.Windows.Forms.TextBox _cameraSourceTextBox;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemSelectSourceForm));
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._sourcePathToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._relateToGroupBox = new System.Windows.Forms.GroupBox();
            this._speakerSourceComboBox = new System.Windows.Forms.ComboBox();
            this._microphoneSourceComboBox = new System.Windows.Forms.ComboBox();
            this._speakerSourceLabel = new System.Windows.Forms.Label();
            this._microphoneSourceLabel = new System.Windows.Forms.Label();
            this._cameraSourceLabel = new System.Windows.Forms.Label();
            this._cameraSourceTextBox = new System.Windows.Forms.TextBox();
            this._relateToGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this._okButton_Click);
            // 
            // _relateToGroupBox
            // 
            this._relateToGroupBox.Controls.Add(this._speakerSourceComboBox);
            this._relateToGroupBox.Controls.Add(this._microphoneSourceComboBox);
            this._relateToGroupBox.Controls.Add(this._speakerSourceLabel);
            this._relateToGroupBox.Controls.Add(this._microphoneSourceLabel);
            resources.ApplyResources(this._relateToGroupBox, "_relateToGroupBox");
            this._relateToGroupBox.Name = "_relateToGroupBox";
            this._relateToGroupBox.TabStop = false;
            // 
            // _speakerSourceComboBox
            // 
            this._speakerSourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._speakerSourceComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._speakerSourceComboBox, "_speakerSourceComboBox");
            this._speakerSourceComboBox.Name = "_speakerSourceComboBox";
            this._speakerSourceComboBox.SelectedIndexChanged += new System.EventHandler(this._speakerSourceComboBox_SelectedIndexChanged);
            // 
            // _microphoneSourceComboBox
            // 
            this._microphoneSourceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._microphoneSourceComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._microphoneSourceComboBox, "_microphoneSourceComboBox");
            this._microphoneSourceComboBox.Name = "_microphoneSourceComboBox";
            this._microphoneSourceComboBox.SelectedIndexChanged += new System.EventHandler(this._microphoneSourceComboBox_SelectedIndexChanged);
            // 
            // _speakerSourceLabel
            // 
            resources.ApplyResources(this._speakerSourceLabel, "_speakerSourceLabel");
            this._speakerSourceLabel.Name = "_speakerSourceLabel";
            // 
            // _microphoneSourceLabel
            // 
            resources.ApplyResources(this._microphoneSourceLabel, "_microphoneSourceLabel");
            this._microphoneSourceLabel.Name = "_microphoneSourceLabel";
            // 
            // _cameraSourceLabel
            // 
            resources.ApplyResources(this._cameraSourceLabel, "_cameraSourceLabel");
            this._cameraSourceLabel.Name = "_cameraSourceLabel";
            // 
            // _cameraSourceTextBox
            // 
            resources.ApplyResources(this._cameraSourceTextBox, "_cameraSourceTextBox");
            this._cameraSourceTextBox.Name = "_cameraSourceTextBox";
            this._cameraSourceTextBox.ReadOnly = true;
            this._cameraSourceTextBox.TabStop = false;
            // 
            // SystemSelectSourceForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this._cancelButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._cameraSourceLabel);
            this.Controls.Add(this._relateToGroupBox);
            this.Controls.Add(this._cameraSourceTextBox);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SystemSelectSourceForm";
            this.Load += new System.EventHandler(this.SystemSelectSourceForm_Load);
            this._relateToGroupBox.ResumeLayout(false);
            this._relateToGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
