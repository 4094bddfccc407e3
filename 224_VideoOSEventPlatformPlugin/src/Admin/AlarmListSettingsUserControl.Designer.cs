using VideoOS.Event.PlatformPlugin.ConfigurationClient;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    partial class AlarmListSettingsUserControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmListSettingsUserControl));
            this._listSettingsSelectedLabel = new System.Windows.Forms.Label();
            this._listSettingsAvailableLabel = new System.Windows.Forms.Label();
            this._listSettingsRemoveButton = new System.Windows.Forms.Button();
            this._listSettingsAddButton = new System.Windows.Forms.Button();
            this._listSettingsSelectedListBox = new System.Windows.Forms.ListBox();
            this._listSettingsAvailableListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // _listSettingsSelectedLabel
            // 
            resources.ApplyResources(this._listSettingsSelectedLabel, "_listSettingsSelectedLabel");
            this._listSettingsSelectedLabel.Name = "_listSettingsSelectedLabel";
            // 
            // _listSettingsAvailableLabel
            // 
            resources.ApplyResources(this._listSettingsAvailableLabel, "_listSettingsAvailableLabel");
            this._listSettingsAvailableLabel.Name = "_listSettingsAvailableLabel";
            // 
            // _listSettingsRemoveButton
            // 
            resources.ApplyResources(this._listSettingsRemoveButton, "_listSettingsRemoveButton");
            this._listSettingsRemoveButton.Name = "_listSettingsRemoveButton";
            this._listSettingsRemoveButton.UseVisualStyleBackColor = true;
            this._listSettingsRemoveButton.Click += new System.EventHandler(this._listSettingsRemoveButton_Click);
            // 
            // _listSettingsAddButton
            // 
            resources.ApplyResources(this._listSettingsAddButton, "_listSettingsAddButton");
            this._listSettingsAddButton.Name = "_listSettingsAddButton";
            this._listSettingsAddButton.UseVisualStyleBackColor = true;
            this._listSettingsAddButton.Click += new System.EventHandler(this._listSettingsAddButton_Click);
            // 
            // _listSettingsSelectedListBox
            // 
            this._listSettingsSelectedListBox.FormattingEnabled = true;
            resources.ApplyResources(this._listSettingsSelectedListBox, "_listSettingsSelectedListBox");
            this._listSettingsSelectedListBox.Name = "_listSettingsSelectedListBox";
            this._listSettingsSelectedListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._listSettingsSelectedListBox.Sorted = true;
            this._listSettingsSelectedListBox.SelectedIndexChanged += new System.EventHandler(this._listSettingsSelectedListBox_SelectedIndexChanged);
            // 
            // _listSettingsAvailableListBox
            // 
            this._listSettingsAvailableListBox.FormattingEnabled = true;
            resources.ApplyResources(this._listSettingsAvailableListBox, "_listSettingsAvailableListBox");
            this._listSettingsAvailableListBox.Name = "_listSettingsAvailableListBox";
            this._listSettingsAvailableListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._listSettingsAvailableListBox.Sorted = true;
            // 
            // AlarmListSettingsUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._listSettingsSelectedLabel);
            this.Controls.Add(this._listSettingsAvailableLabel);
            this.Controls.Add(this._listSettingsRemoveButton);
            this.Controls.Add(this._listSettingsAddButton);
            this.Controls.Add(this._listSettingsSelectedListBox);
            this.Controls.Add(this._listSettingsAvailableListBox);
            this.Name = "AlarmListSettingsUserControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _listSettingsSelectedLabel;
        private System.Windows.Forms.Label _listSettingsAvailableLabel;
        private System.Windows.Forms.Button _listSettingsRemoveButton;
        private System.Windows.Forms.Button _listSettingsAddButton;
        private System.Windows.Forms.ListBox _listSettingsSelectedListBox;
        private System.Windows.Forms.ListBox _listSettingsAvailableListBox;
    }
}
