/*
 * A modal dialog that collects a new password twice and, for a storage that is already encrypted,
 * the current password, which is checked on the server before the dialog accepts. The
 * current-password box joins the layout only in that case. Whether it has a Parent later decides
 * both whether it is checked and whether PasswordOld is filled. Callers read PasswordNew and
 * PasswordOld after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderAddIn.MediaStorage
{
    /// <summary>
    /// Asks for a recording storage's new encryption password, twice. For a storage that is
    /// already encrypted (edit) the current password is asked too and checked on the server
    /// (ValidateEncryptionPassword). The caller applies the passwords when the storage is saved.
    /// The dialog has no designer: plain controls with literal captions.
    /// </summary>
    public class DialogSetPassword : HelpForm
    {
        private readonly RecordingStorage _recordingStorage;
        private readonly TextBox txtOld = new TextBox { UseSystemPasswordChar = true, Width = 300 };
        private readonly TextBox txtNew = new TextBox { UseSystemPasswordChar = true, Width = 300 };
        private readonly TextBox txtConfirm = new TextBox { UseSystemPasswordChar = true, Width = 300 };

        /// <summary>
        /// Passes on a null storage, so this dialog asks only for the new password and its
        /// confirmation.
        /// </summary>
        public DialogSetPassword(string helpTopic, StorageEncryptionMethod encryptionMethod) : this(helpTopic, (RecordingStorage)null)
        {
        }

        public DialogSetPassword(string helpTopic, RecordingStorage recordingStorage)
        {
            this.helpTopic = helpTopic;
            _recordingStorage = recordingStorage;
            // The current password is asked only when there is a storage and it is already
            // encrypted.
            bool askOld = recordingStorage != null && recordingStorage.Encryption != StorageEncryptionMethod.None;
            Button btnOK = new Button { Text = "OK" };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            if (askOld)
                panel.Controls.AddRange(new Control[] { new Label { Text = "Current password:", AutoSize = true }, txtOld });
            panel.Controls.AddRange(new Control[] { new Label { Text = "New password:", AutoSize = true }, txtNew,
                new Label { Text = "Confirm password:", AutoSize = true }, txtConfirm, btnOK, btnCancel });
            Controls.Add(panel);
            // 50 pixels taller when the extra label and box are shown.
            ClientSize = new Size(330, askOld ? 250 : 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public DialogMode Mode { get; set; }

        public string PasswordNew { get; private set; }

        /// <summary>The current password of an encrypted storage; null when none was asked.</summary>
        public string PasswordOld { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string message = null;
            // txtOld has a Parent only when askOld was true, which needs a storage, so
            // _recordingStorage is not null here. The checks run in order and only the first
            // failure is shown: a wrong current password with mismatched new ones reports only the
            // wrong current password.
            if (txtOld.Parent != null && !_recordingStorage.ValidateEncryptionPassword(txtOld.Text))
                message = AddInResources.MsgBoxSetPasswordOldPasswordsIncorrect;
            else if (txtNew.Text.Length == 0)
                message = AddInResources.MsgBoxSetPasswordEmptyPasswordNotValid;
            else if (txtNew.Text != txtConfirm.Text)
                message = AddInResources.MsgBoxSetPasswordEnteredPasswordsNotIdentical;
            if (message != null)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
                return;
            }
            // Null when the current password was not asked.
            PasswordOld = txtOld.Parent != null ? txtOld.Text : null;
            PasswordNew = txtNew.Text;
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
