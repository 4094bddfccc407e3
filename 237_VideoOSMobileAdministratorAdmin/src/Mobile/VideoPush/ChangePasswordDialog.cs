/*
 * Modal dialog that asks for a video push password twice. On OK it checks that the password is not
 * blank, that both entries match and that it meets the complexity rule. A valid password is stored
 * in Password and the dialog closes with OK. Otherwise the matching error message is shown and the
 * dialog stays open with focus on the first box.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.CommonUtilities;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush
{
    public class ChangePasswordDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Maps each validation failure to its message. Ok has no entry, since it is only looked up
        /// for failed results.
        /// </summary>
        private static Dictionary<VideoPushPasswordErrors, string> ValidationResultErrors =
            new Dictionary<VideoPushPasswordErrors, string>
                {
                    {VideoPushPasswordErrors.RepeatDoesNotMatch, Resources.UpstreamUserControl_ErrorVideoPushPasswordMatch},
                    {VideoPushPasswordErrors.CannotBeEmpty, Resources.UpstreamUserControl_ErrorVideoPushPasswordEmpty},
                    {
                        VideoPushPasswordErrors.ComplexityNotMet,
                        Resources.UpstreamUserControl_ErrorVideoPushPasswordComplexity
                    }
                };

        /// <summary>
        /// Set only when validation succeeds.
        /// </summary>
        public string Password { get; set; }

        public ChangePasswordDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// btnOk has DialogResult OK in the designer, so a click would close the form. Setting None
        /// here cancels that close when validation fails. Any exception closes the dialog with
        /// Cancel and leaves Password unset.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            var password = txtPassword.Text;
            var repeatPassword = txtRepeatPassword.Text;

            try
            {
                var result = ValidatePassword(password, repeatPassword);
                if (result == VideoPushPasswordErrors.Ok)
                {
                    Password = password;
                }
                else
                {
                    MessageBoxHandler.Handle(ValidationResultErrors[result]);
                    txtPassword.Focus();
                    DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }

                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch(Exception)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        
        /// <summary>
        /// Checks run in order, so blank input reports CannotBeEmpty even if the entries differ.
        /// Whitespace-only counts as blank. Complexity is checked with an empty user name and the
        /// password wrapped as a SecureString through NetworkCredential.
        /// </summary>
        private VideoPushPasswordErrors ValidatePassword(string password, string repeatPassword)
        {
            if (string.IsNullOrWhiteSpace(password))
                return VideoPushPasswordErrors.CannotBeEmpty;

            if(!password.Equals(repeatPassword))
                return VideoPushPasswordErrors.RepeatDoesNotMatch;

            if (!VideoOS.Utilities.Security.Password.ValidatePassword(string.Empty, new System.Net.NetworkCredential(string.Empty, password).SecurePassword))
                return VideoPushPasswordErrors.ComplexityNotMet;

            return VideoPushPasswordErrors.Ok;
        }

        #region Components
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        internal System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblRepeatPassword;
        private System.Windows.Forms.TextBox txtRepeatPassword;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets Enter to trigger btnOk, so it also goes through validation, and Escape to trigger
        /// btnCancel. Both password boxes mask their input.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordDialog));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblRepeatPassword = new System.Windows.Forms.Label();
            this.txtRepeatPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lblRepeatPassword
            // 
            resources.ApplyResources(this.lblRepeatPassword, "lblRepeatPassword");
            this.lblRepeatPassword.Name = "lblRepeatPassword";
            // 
            // txtRepeatPassword
            // 
            resources.ApplyResources(this.txtRepeatPassword, "txtRepeatPassword");
            this.txtRepeatPassword.Name = "txtRepeatPassword";
            this.txtRepeatPassword.UseSystemPasswordChar = true;
            // 
            // ChangePasswordDialog
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.txtRepeatPassword);
            this.Controls.Add(this.lblRepeatPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
