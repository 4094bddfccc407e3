/*
 * Lets the user pick how the mobile server signs in to the VMS, checks that choice and emits it as
 * parameters. Both radio buttons share one CheckedChanged handler. It clears any error and enables
 * the user and password boxes only for the basic user. OnBeforeContinue holds the wizard on this
 * page while a basic user has a blank name. CollectParameters writes the chosen mode, the trimmed
 * name and the encrypted password, and writes both as empty strings for the service account.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.UI.Framework;

namespace VideoOS.Mobile.InstallerWizard
{
    /// <summary>
    /// VMS account page: the mobile server logs in to the VMS either as its service account or as a
    /// basic user given here (MOSVMSUSEBASICUSER, MOSVMSUSER, MOSVMSPASSWORD encrypted as the service
    /// password is; WizardPageControl reads them back for its login check).
    /// </summary>
    public class WizardPageVmsAccount : WizardPageBase
    {
        private Label labelHeadline;
        private Label labelDescription;
        private RadioButton radioButtonServiceUser;
        private RadioButton radioButtonBasicUser;
        private TextBox textBoxUser;
        private TextBox textBoxPassword;
        private Label labelError;

        public WizardPageVmsAccount()
        {
            InitializeComponent();
            PageName = WizardPageNames.PageVmsAccount;
            labelHeadline.Text = Strings.WizardPageVmsAccount_Headline;
            labelDescription.Text = Strings.WizardPageVmsAccount_Description;
            radioButtonServiceUser.Text = Strings.WizardPageVmsAccount_RadioButton_ServiceUser;
            radioButtonBasicUser.Text = Strings.WizardPageVmsAccount_RadioButton_BasicUser;
            // InitializeComponent sets radioButtonServiceUser checked before it attaches the
            // handler, so without this call the text boxes would stay enabled at first.
            SetControlsState();
        }

        /// <summary>
        /// A basic user needs a user name; the service account needs nothing more here.
        /// </summary>
        public override bool OnBeforeContinue()
        {
            if (radioButtonBasicUser.Checked && string.IsNullOrWhiteSpace(textBoxUser.Text))
            {
                labelError.Text = Strings.INVALIDUSERNAME;
                return false;
            }
            // Clears the message left by an earlier failed attempt once the input passes.
            labelError.Text = string.Empty;
            return true;
        }

        public override Dictionary<string, string> CollectParameters()
        {
            var useBasicUser = radioButtonBasicUser.Checked;
            return new Dictionary<string, string>
            {
                [ParametersKeys.MosVmsUseBasicUser] = useBasicUser.ToString(),
                [ParametersKeys.MosVmsUser] = useBasicUser ? textBoxUser.Text.Trim() : string.Empty,
                [ParametersKeys.MosVmsPassword] = useBasicUser ? EncryptHelper.EncryptPassword(textBoxPassword.Text, true) : string.Empty
            };
        }

        private void SetControlsState()
        {
            textBoxUser.Enabled = radioButtonBasicUser.Checked;
            textBoxPassword.Enabled = radioButtonBasicUser.Checked;
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the button being unchecked as well as the one being
            // checked, so one switch runs this twice; both runs give the same state.
            labelError.Text = string.Empty;
            SetControlsState();
        }

        private void InitializeComponent()
        {
            this.labelHeadline = new Label();
            this.labelDescription = new Label();
            this.radioButtonServiceUser = new RadioButton();
            this.radioButtonBasicUser = new RadioButton();
            this.textBoxUser = new TextBox();
            this.textBoxPassword = new TextBox();
            this.labelError = new Label();
            this.WizardPage.SuspendLayout();
            this.SuspendLayout();
            this.labelHeadline.AutoSize = true;
            this.labelHeadline.Location = new System.Drawing.Point(20, 10);
            this.labelHeadline.Name = "labelHeadline";
            this.labelDescription.Location = new System.Drawing.Point(20, 35);
            this.labelDescription.Size = new System.Drawing.Size(440, 40);
            this.labelDescription.Name = "labelDescription";
            this.radioButtonServiceUser.AutoSize = true;
            this.radioButtonServiceUser.Checked = true;
            this.radioButtonServiceUser.Location = new System.Drawing.Point(20, 80);
            this.radioButtonServiceUser.Name = "radioButtonServiceUser";
            this.radioButtonServiceUser.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
            this.radioButtonBasicUser.AutoSize = true;
            this.radioButtonBasicUser.Location = new System.Drawing.Point(20, 105);
            this.radioButtonBasicUser.Name = "radioButtonBasicUser";
            this.radioButtonBasicUser.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
            this.textBoxUser.Location = new System.Drawing.Point(40, 130);
            this.textBoxUser.Size = new System.Drawing.Size(250, 20);
            this.textBoxUser.Name = "textBoxUser";
            this.textBoxPassword.Location = new System.Drawing.Point(40, 160);
            this.textBoxPassword.Size = new System.Drawing.Size(250, 20);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(20, 195);
            this.labelError.Size = new System.Drawing.Size(440, 30);
            this.labelError.Name = "labelError";
            this.WizardPage.Controls.Add(this.labelHeadline);
            this.WizardPage.Controls.Add(this.labelDescription);
            this.WizardPage.Controls.Add(this.radioButtonServiceUser);
            this.WizardPage.Controls.Add(this.radioButtonBasicUser);
            this.WizardPage.Controls.Add(this.textBoxUser);
            this.WizardPage.Controls.Add(this.textBoxPassword);
            this.WizardPage.Controls.Add(this.labelError);
            this.WizardPage.Name = "WizardPage";
            this.Name = "WizardPageVmsAccount";
            this.WizardPage.ResumeLayout(false);
            this.WizardPage.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
