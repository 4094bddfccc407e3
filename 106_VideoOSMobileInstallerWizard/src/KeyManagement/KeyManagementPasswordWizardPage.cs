using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.UI.Framework;
using VideoOS.Mobile.UI.Mobile.Controls.Password;

namespace VideoOS.Mobile.InstallerWizard.KeyManagement
{
    /// <summary>
    /// Key-management password page: the password that protects the mobile server's stored keys,
    /// entered twice, or none. KeyManagementPasswordViewModel checks it; the page leaves only when
    /// that passes, and hands the password on encrypted as KEYMANAGEMENTPASSWORD (empty for none).
    /// </summary>
    public class KeyManagementPasswordWizardPage : WizardPageBase
    {
        private readonly KeyManagementPasswordViewModel _viewModel = new KeyManagementPasswordViewModel();
        private TextBox textBoxPassword;
        private TextBox textBoxConfirmPassword;
        private CheckBox checkBoxDoNotUsePassword;
        private Label labelError;

        public KeyManagementPasswordWizardPage()
        {
            InitializeComponent();
            PageName = WizardPageNames.PageKeyManagementPassword;
            checkBoxDoNotUsePassword.Text = VideoOS.Mobile.UI.Mobile.Resources.Strings.DoNotUsePassword;
        }

        public override bool OnBeforeContinue()
        {
            _viewModel.Password = ToSecureString(textBoxPassword.Text);
            _viewModel.ConfirmPassword = ToSecureString(textBoxConfirmPassword.Text);
            _viewModel.DoNotUsePassword = checkBoxDoNotUsePassword.Checked;
            var valid = _viewModel.Validate();
            labelError.Text = _viewModel.ErrorMessage;
            return valid;
        }

        public override Dictionary<string, string> CollectParameters()
        {
            return new Dictionary<string, string>
            {
                [ParametersKeys.MosKeyManagementPassword] = checkBoxDoNotUsePassword.Checked
                    ? string.Empty
                    : EncryptHelper.EncryptPassword(textBoxPassword.Text, true)
            };
        }

        private static System.Security.SecureString ToSecureString(string text)
        {
            var secure = new System.Security.SecureString();
            foreach (var c in text)
            {
                secure.AppendChar(c);
            }
            return secure;
        }

        private void checkBoxDoNotUsePassword_CheckedChanged(object sender, EventArgs e)
        {
            textBoxPassword.Enabled = !checkBoxDoNotUsePassword.Checked;
            textBoxConfirmPassword.Enabled = !checkBoxDoNotUsePassword.Checked;
            labelError.Text = string.Empty;
        }

        private void InitializeComponent()
        {
            this.textBoxPassword = new TextBox();
            this.textBoxConfirmPassword = new TextBox();
            this.checkBoxDoNotUsePassword = new CheckBox();
            this.labelError = new Label();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            this.textBoxPassword.Location = new System.Drawing.Point(20, 30);
            this.textBoxPassword.Size = new System.Drawing.Size(250, 20);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxConfirmPassword.Location = new System.Drawing.Point(20, 70);
            this.textBoxConfirmPassword.Size = new System.Drawing.Size(250, 20);
            this.textBoxConfirmPassword.Name = "textBoxConfirmPassword";
            this.textBoxConfirmPassword.UseSystemPasswordChar = true;
            this.checkBoxDoNotUsePassword.AutoSize = true;
            this.checkBoxDoNotUsePassword.Location = new System.Drawing.Point(20, 105);
            this.checkBoxDoNotUsePassword.Name = "checkBoxDoNotUsePassword";
            this.checkBoxDoNotUsePassword.CheckedChanged += new EventHandler(this.checkBoxDoNotUsePassword_CheckedChanged);
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(20, 140);
            this.labelError.Size = new System.Drawing.Size(440, 30);
            this.labelError.Name = "labelError";
            this.WizardPage.Controls.Add(this.textBoxPassword);
            this.WizardPage.Controls.Add(this.textBoxConfirmPassword);
            this.WizardPage.Controls.Add(this.checkBoxDoNotUsePassword);
            this.WizardPage.Controls.Add(this.labelError);
            this.WizardPage.Name = "WizardPage";
            this.Name = "KeyManagementPasswordWizardPage";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
