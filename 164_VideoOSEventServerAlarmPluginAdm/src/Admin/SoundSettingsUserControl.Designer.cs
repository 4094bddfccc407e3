using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    partial class SoundSettingsUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundSettingsUserControl));
            this._soundLabel = new System.Windows.Forms.Label();
            this._soundListBox = new System.Windows.Forms.ListBox();
            this._addButton = new System.Windows.Forms.Button();
            this._removeButton = new System.Windows.Forms.Button();
            this._testButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _soundLabel
            // 
            resources.ApplyResources(this._soundLabel, "_soundLabel");
            this._soundLabel.Name = "_soundLabel";
            // 
            // _soundListBox
            // 
            this._soundListBox.FormattingEnabled = true;
            resources.ApplyResources(this._soundListBox, "_soundListBox");
            this._soundListBox.Name = "_soundListBox";
            this._soundListBox.SelectedValueChanged += new System.EventHandler(this._listBox_SelectedValueChanged);
            // 
            // _addButton
            // 
            resources.ApplyResources(this._addButton, "_addButton");
            this._addButton.Name = "_addButton";
            this._addButton.UseVisualStyleBackColor = true;
            this._addButton.Click += new System.EventHandler(this._addButton_Click);
            // 
            // _removeButton
            // 
            resources.ApplyResources(this._removeButton, "_removeButton");
            this._removeButton.Name = "_removeButton";
            this._removeButton.UseVisualStyleBackColor = true;
            this._removeButton.Click += new System.EventHandler(this._removeButton_Click);
            // 
            // _testButton
            // 
            resources.ApplyResources(this._testButton, "_testButton");
            this._testButton.Name = "_testButton";
            this._testButton.UseVisualStyleBackColor = true;
            this._testButton.Click += new System.EventHandler(this._testButton_Click);
            // 
            // SoundSettingsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._testButton);
            this.Controls.Add(this._removeButton);
            this.Controls.Add(this._addButton);
            this.Controls.Add(this._soundListBox);
            this.Controls.Add(this._soundLabel);
            this.Name = "SoundSettingsUserControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _soundLabel;
        private System.Windows.Forms.ListBox _soundListBox;
        private System.Windows.Forms.Button _addButton;
        private System.Windows.Forms.Button _removeButton;
        private System.Windows.Forms.Button _testButton;
    }
}
