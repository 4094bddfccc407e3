using System;
using System.Drawing;
using System.Windows.Forms;

namespace SELRANO.SmartDesk.Alarm.Config
{
    /// <summary>
    /// Asks for the configuration password before the configuration opens; it closes with OK only
    /// when the password's hash is the one the configuration stored (ConfigAccessHash).
    /// </summary>
    public class ConfigAccessForm : Form
    {
        private readonly string _configAccessHash;
        private readonly TextBox _TxtPassword;
        private readonly Label _LblWrongPassword;

        public ConfigAccessForm(string configAccessHash)
        {
            _configAccessHash = configAccessHash;
            Text = "Configuration access";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 100);

            Label lblPassword = new Label { Text = "Password:", Location = new Point(12, 15), AutoSize = true };
            _TxtPassword = new TextBox { Location = new Point(90, 12), Width = 175, UseSystemPasswordChar = true };
            _LblWrongPassword = new Label { Text = "Wrong password!", ForeColor = Color.DarkRed, Location = new Point(12, 42), AutoSize = true, Visible = false };
            Button btnOk = new Button { Text = "OK", Location = new Point(109, 65) };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(190, 65), DialogResult = DialogResult.Cancel };
            btnOk.Click += _BtnOk_Click;
            Controls.AddRange(new Control[] { lblPassword, _TxtPassword, _LblWrongPassword, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void _BtnOk_Click(object sender, EventArgs e)
        {
            // The configuration stores the password as its hash code (ConfigurationForm.ConfigPassword).
            if (_TxtPassword.Text.GetHashCode().ToString().Equals(_configAccessHash))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                _LblWrongPassword.Visible = true;
            }
        }
    }
}
