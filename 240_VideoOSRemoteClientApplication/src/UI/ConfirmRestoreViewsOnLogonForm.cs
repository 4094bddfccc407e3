/*
 * Asks at logon whether to restore the main view and the detached views, and exposes both
 * checkboxes, their enabled state and a do-not-show-again checkbox to the caller. When
 * AutoCloseTimeout is positive, Load starts a one-second timer that counts down in a label and
 * closes the dialog with Yes at zero. Changing either view checkbox stops the countdown and leaves
 * the choice to the Yes and No buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

using VideoOS.RemoteClient.Application.UI.Common;

using VideoOS.UI.Common.Forms;

namespace VideoOS.RemoteClient.Application.UI
{
    public class ConfirmRestoreViewsOnLogonForm : RemoteClientDialogFormBase
    {
        private System.Resources.ResourceManager _stringResourceManager;
        /// <summary>
        /// Remaining seconds of the countdown; a value of zero or less at Load means no countdown
        /// is shown.
        /// </summary>
        private int _autoCloseTimeout = 0;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button _yesButton;
        private System.Windows.Forms.Button _noButton;
        private System.Windows.Forms.CheckBox _mainViewCheckBox;
        private System.Windows.Forms.CheckBox _detachedViewsCheckBox;
        private System.Windows.Forms.Label _autoCloseInfoLabel;
        private System.Windows.Forms.Timer _autoCloseTimer;
        private System.Windows.Forms.CheckBox _doNotShowThisAgain;
        private System.Windows.Forms.Panel panel1;

        public ConfirmRestoreViewsOnLogonForm()
        {
            // Adding this to handle ResourceManager load from different Assemblies.
            Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            string name = thisExe.GetName().Name;
            // The resource base name is built from the executing assembly's own name, so string
            // lookups use this assembly's Strings table.
            _stringResourceManager = new ResourceManager(name + ".resources.Strings", thisExe);

            InitializeComponent();
        }

        public bool MainViewCheckBoxChecked
        {
            get { return _mainViewCheckBox.Checked; }
            set { _mainViewCheckBox.Checked = value; }
        }

        public bool DetachedViewsCheckBoxChecked
        {
            get { return _detachedViewsCheckBox.Checked; }
            set { _detachedViewsCheckBox.Checked = value; }
        }

        public bool DoNotShowThisAgainChecked
        {
            get { return _doNotShowThisAgain.Checked; }
        }

        public bool MainViewCheckBoxEnabled
        {
            get { return _mainViewCheckBox.Enabled; }
            set { _mainViewCheckBox.Enabled = value; }
        }

        public bool DetachedViewsCheckBoxEnabled
        {
            get { return _detachedViewsCheckBox.Enabled; }
            set { _detachedViewsCheckBox.Enabled = value; }
        }

        public bool DoNotShowThisAgainCheckBoxEnabled
        {
            get { return _doNotShowThisAgain.Enabled; }
            set { _doNotShowThisAgain.Enabled = value; }
        }

        public int AutoCloseTimeout
        {
            // Only Load reads this value, so it must be set before the dialog is shown to have any
            // effect.
            set { _autoCloseTimeout = value; }
        }

        private void _yesButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void _noButton_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel, which the button applies
            // before raising Click. This handler then overrides it with No, and Escape through
            // CancelButton takes the same path.
            DialogResult = DialogResult.No;
            Close();
        }

        private void ConfirmRestoreViewsOnLogonForm_Load(object sender, EventArgs e)
        {
            if (_autoCloseTimeout > 0)
            {
                _autoCloseTimer.Enabled = true;
                _autoCloseInfoLabel.Text = String.Format(_stringResourceManager.GetString("ConfirmRestoreViewsAutoCloseText"), _autoCloseTimeout);
            }
        }

        /// <summary>
        /// Runs once per second, because the timer interval is 1000 ms. With a timeout of 3, the
        /// label reads 3 at Load, then 2 and 1 after the first two ticks. The third tick reaches 0
        /// and closes the dialog as Yes.
        /// </summary>
        private void _autoCloseTimer_Tick(object sender, EventArgs e)
        {
            _autoCloseTimeout--;
            if (_autoCloseTimeout > 0)
            {
                _autoCloseInfoLabel.Text = String.Format(_stringResourceManager.GetString("ConfirmRestoreViewsAutoCloseText"), _autoCloseTimeout);
            }
            else
            {
                DialogResult = DialogResult.Yes;
                Close();
            }
        }

        private void _mainViewCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only the first checkbox change acts; after it the timer stays off and the label
            // stays empty. Checkbox values set by the caller before Load do not stop the
            // countdown, since the timer is not yet running then.
            if (_autoCloseTimer.Enabled)
            {
                _autoCloseTimer.Enabled = false;
                _autoCloseInfoLabel.Text = "";
            }
        }

        private void _detachedViewsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_autoCloseTimer.Enabled)
            {
                _autoCloseTimer.Enabled = false;
                _autoCloseInfoLabel.Text = "";
            }
        }

        private void ConfirmRestoreViewsOnLogonForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            OnlineHelp.ShowHelp(366, this, VideoOS.RemoteClient.Application.Common.LanguageControl.SelectedLanguage.Name);
            // Marking the event handled keeps it from being passed on to parent controls after the
            // help topic is shown.
            hlpevent.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmRestoreViewsOnLogonForm));
            this.label1 = new System.Windows.Forms.Label();
            this._yesButton = new System.Windows.Forms.Button();
            this._noButton = new System.Windows.Forms.Button();
            this._mainViewCheckBox = new System.Windows.Forms.CheckBox();
            this._detachedViewsCheckBox = new System.Windows.Forms.CheckBox();
            this._autoCloseInfoLabel = new System.Windows.Forms.Label();
            this._autoCloseTimer = new System.Windows.Forms.Timer(this.components);
            this._doNotShowThisAgain = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _yesButton
            // 
            resources.ApplyResources(this._yesButton, "_yesButton");
            this._yesButton.Name = "_yesButton";
            this._yesButton.UseVisualStyleBackColor = true;
            this._yesButton.Click += new System.EventHandler(this._yesButton_Click);
            // 
            // _noButton
            // 
            resources.ApplyResources(this._noButton, "_noButton");
            this._noButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._noButton.Name = "_noButton";
            this._noButton.UseVisualStyleBackColor = true;
            this._noButton.Click += new System.EventHandler(this._noButton_Click);
            // 
            // _mainViewCheckBox
            // 
            resources.ApplyResources(this._mainViewCheckBox, "_mainViewCheckBox");
            this._mainViewCheckBox.Name = "_mainViewCheckBox";
            this._mainViewCheckBox.UseVisualStyleBackColor = true;
            this._mainViewCheckBox.CheckedChanged += new System.EventHandler(this._mainViewCheckBox_CheckedChanged);
            // 
            // _detachedViewsCheckBox
            // 
            resources.ApplyResources(this._detachedViewsCheckBox, "_detachedViewsCheckBox");
            this._detachedViewsCheckBox.Name = "_detachedViewsCheckBox";
            this._detachedViewsCheckBox.UseVisualStyleBackColor = true;
            this._detachedViewsCheckBox.CheckedChanged += new System.EventHandler(this._detachedViewsCheckBox_CheckedChanged);
            // 
            // _autoCloseInfoLabel
            // 
            resources.ApplyResources(this._autoCloseInfoLabel, "_autoCloseInfoLabel");
            this._autoCloseInfoLabel.Name = "_autoCloseInfoLabel";
            // 
            // _autoCloseTimer
            // 
            this._autoCloseTimer.Interval = 1000;
            this._autoCloseTimer.Tick += new System.EventHandler(this._autoCloseTimer_Tick);
            // 
            // _doNotShowThisAgain
            // 
            resources.ApplyResources(this._doNotShowThisAgain, "_doNotShowThisAgain");
            this._doNotShowThisAgain.Name = "_doNotShowThisAgain";
            this._doNotShowThisAgain.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // ConfirmRestoreViewsOnLogonForm
            // 
            this.AcceptButton = this._yesButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._noButton;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._doNotShowThisAgain);
            this.Controls.Add(this._autoCloseInfoLabel);
            this.Controls.Add(this._detachedViewsCheckBox);
            this.Controls.Add(this._mainViewCheckBox);
            this.Controls.Add(this._noButton);
            this.Controls.Add(this._yesButton);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmRestoreViewsOnLogonForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ConfirmRestoreViewsOnLogonForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ConfirmRestoreViewsOnLogonForm_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Windows Form Designer generated code
    }
}
