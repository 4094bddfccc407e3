/*
 * A modal dialog that asks for a reason code from a fixed drop-down list plus an optional
 * free-text comment. The constructor fills the list and selects the first code, which raises the
 * selection handler that enables OK. Callers read ReasonCode and Comment after the dialog closes.
 */
using System;
using System.Windows.Forms;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Event.PlatformPlugin.Client.AlarmView;
using System.Collections.Generic;
using System.ComponentModel;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView.Dialogs
{
    /// <summary>
    /// Dialog to input the text followup comments
    /// </summary>
    public class ReasonCodeForm : Form
    {

        /// <summary>
        /// Clean op
        /// </summary>
        /// <param name="disposing">form closed</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;
        private ComboBox _reasonComboBox;
        private Label label1;
        private Label _commentLabel;
        private TextBox _commentTextBox;
        private Button _okButton;
        private Button _cancelButton;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReasonCodeForm));
            this._reasonComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this._commentLabel = new System.Windows.Forms.Label();
            this._commentTextBox = new System.Windows.Forms.TextBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _reasonComboBox
            // 
            resources.ApplyResources(this._reasonComboBox, "_reasonComboBox");
            this._reasonComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._reasonComboBox.FormattingEnabled = true;
            this._reasonComboBox.Name = "_reasonComboBox";
            this._reasonComboBox.SelectedIndexChanged += new System.EventHandler(this._reasonComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _commentLabel
            // 
            resources.ApplyResources(this._commentLabel, "_commentLabel");
            this._commentLabel.Name = "_commentLabel";
            // 
            // _commentTextBox
            // 
            resources.ApplyResources(this._commentTextBox, "_commentTextBox");
            this._commentTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._commentTextBox.Name = "_commentTextBox";
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // ReasonCodeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._commentTextBox);
            this.Controls.Add(this._commentLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._reasonComboBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReasonCodeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Create the dialog with a list of dialogs
        /// </summary>
        /// <param name="codes">List of codes</param>
        public ReasonCodeForm(string[] codes)
        {
            InitializeComponent();
            // With null or empty codes nothing is selected and the handler never runs, so OK keeps
            // its initial state and ReasonCode returns null.
            if (codes != null && codes.Length > 0)
            {
                foreach (string code in codes)
                {
                    _reasonComboBox.Items.Add(code);
                }
                _reasonComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Get back the selected reason code
        /// </summary>
        public string ReasonCode
        {
            // Returns null when no code is selected.
            get { return _reasonComboBox.SelectedItem as string; }
        }
        /// <summary>
        /// Register the text comment
        /// </summary>
        public string Comment
        {
            // Trimmed, so whitespace-only input yields an empty string.
            get { return _commentTextBox.Text.Trim(); }
        }

        private void _reasonComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // OK is disabled when nothing is selected or the chosen code is an empty string.
            if (_reasonComboBox.SelectedItem == null || (_reasonComboBox.SelectedItem as string) == String.Empty)
            {
                _okButton.Enabled = false;
            }
            else
            {
                _okButton.Enabled = true;
            }
        }
    }
}
