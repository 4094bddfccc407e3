/*
 * A modal dialog for editing a message text that refuses OK while the trimmed text is longer than
 * MaximumNumberOfCharacters, which is 1000 unless set.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using VideoOS.Common.Controls;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    public class DialogEditMessage : Form
    {
        private int _maxNumberOfChars = 1000;
        public DialogEditMessage()
        {
            InitializeComponent();
        }

        public string Message
        {
            get
            {
                return txtMessage.Text;
            }
            set
            {
                txtMessage.Text = value;
            }
        }

        public int MaximumNumberOfCharacters
        {
            get { return _maxNumberOfChars; }
            set
            {
                _maxNumberOfChars = value;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Only the trimmed length counts: with the limit at 1000, a text of 1005 characters
            // ending in 10 spaces passes.
            if (txtMessage.Text.Trim().Length > _maxNumberOfChars)
            {
                // Returning without setting DialogResult keeps the dialog open so the text can be
                // shortened.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ClientProfileResources.ErrorVersionMessageToLarge, this);
                // Leave
                return;
            }

            // Close the form
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel closes the form through its own DialogResult, while OK has none, so cmdOK_Click
        /// alone decides whether the dialog closes.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogEditMessage));
            cmdCancel = new Infragistics.Win.Misc.UltraButton();
            cmdOK = new Infragistics.Win.Misc.UltraButton();
            txtMessage = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            SuspendLayout();

            resources.ApplyResources(cmdCancel, "cmdCancel");
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Name = "cmdCancel";

            resources.ApplyResources(cmdOK, "cmdOK");
            cmdOK.Name = "cmdOK";
            cmdOK.Click += this.cmdOK_Click;

            resources.ApplyResources(txtMessage, "txtMessage");
            txtMessage.Name = "txtMessage";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(txtMessage);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);

            Name = "DialogEditMessage";
            ShowIcon = false;
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor txtMessage;
    }
}
