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
    /// Asks for the current encryption password of an encrypted recording storage before its
    /// encryption method is changed or turned off; the password is checked on the server
    /// (ValidateEncryptionPassword). The dialog has no designer: plain controls with literal
    /// captions.
    /// </summary>
    public class DialogChangeEncryptionMethod : HelpForm
    {
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true, Width = 300 };

        public DialogChangeEncryptionMethod(string helpTopic)
        {
            this.helpTopic = helpTopic;
            Button btnOK = new Button { Text = "OK" };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            panel.Controls.AddRange(new Control[] { new Label { Text = "Current password:", AutoSize = true }, txtPassword, btnOK, btnCancel });
            Controls.Add(panel);
            ClientSize = new Size(330, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public RecordingStorage RecordingStorage { get; set; }

        public string Password { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!RecordingStorage.ValidateEncryptionPassword(txtPassword.Text))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxSetPasswordOldPasswordsIncorrect, this);
                return;
            }
            Password = txtPassword.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
