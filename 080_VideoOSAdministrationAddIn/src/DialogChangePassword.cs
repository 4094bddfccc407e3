/*
 * Shows a modal form for setting a new password for one basic user, whose name appears read-only
 * above two masked password boxes. The caller must pass the user to Initialize before the form
 * loads. Clicking OK validates the two entries, then calls ChangePassword on the user. Each
 * outcome sets DialogResult to decide whether the form stays open for another try or closes with
 * OK or Cancel.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;

using Infragistics.Win.Misc;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Validation;

namespace VideoOS.Administration.AddIn
{
    public class DialogChangePassword : HelpForm
    {
        /// <summary>
        /// Stays null until Initialize runs; the Load handler and the OK handler both dereference
        /// it.
        /// </summary>
        private IBasicUser _basicUser;

        private IContainer components;

        private UltraButton btnCancel;

        private UltraButton btnOk;

        private Label lblName;

        private TextBox txtName;

        private Label lblPassword;

        private TextBox txtPassword;

        private Label lblRepeatPassword;

        private TextBox txtRepeatPassword;

        public DialogChangePassword()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this before the form is shown, because DialogChangePassword_Load reads the user's
        /// name.
        /// </summary>
        public void Initialize(IBasicUser basicUser)
        {
            _basicUser = basicUser;
        }

        /// <summary>
        /// btnOk has DialogResult.OK, so the form would close after this click unless the handler
        /// sets DialogResult to None.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            string password = txtPassword.Text;
            string text = txtRepeatPassword.Text;
            try
            {
                EnumNewBasicUserErrorMessage errorMessageEnum;
                if (!ClientBasicUserCollection.ValidatePassword(password, text, out errorMessageEnum))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ConvertErrorMessageEnum(errorMessageEnum), this);
                    txtPassword.Focus();
                    // None keeps the dialog open so the user can retype, with focus back on the
                    // first password box.
                    base.DialogResult = DialogResult.None;
                    return;
                }

                _basicUser.ChangePassword(password);
                // Reached only when ChangePassword returns without throwing.
                base.DialogResult = DialogResult.OK;
            }
            catch (BasicUserSecureConnectionException exception)
            {
                // Connection and update failures close the dialog with Cancel and put the user's
                // name in the message.
                base.DialogResult = DialogResult.Cancel;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                    string.Format(CultureInfo.CurrentCulture, Properties.BasicUserResources.MsgBoxPasswordErrorDatabaseConnectionNotSecure,
                        _basicUser.Name), exception, this);
            }
            catch (BasicUserUpdateException exception2)
            {
                base.DialogResult = DialogResult.Cancel;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                    string.Format(CultureInfo.CurrentCulture, Properties.BasicUserResources.MsgBoxPasswordErrorUserNotExist, _basicUser.Name),
                    exception2, this);
            }
            catch (BasicUserPasswordException exception3)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                    string.Format(CultureInfo.CurrentCulture, Properties.BasicUserResources.MsgBoxCreateErrorUserPassword), exception3, this);
                // A rejected password keeps the dialog open for another attempt, unlike the other
                // exceptions, which close it.
                base.DialogResult = DialogResult.None;
            }
            catch (VmoException exception4)
            {
                base.DialogResult = DialogResult.Cancel;
                // When the application's check returns true, the bare throw rethrows the original
                // exception with its stack; otherwise the dialog just closes with Cancel.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(exception4)) throw;
            }
        }

        private void DialogChangePassword_Load(object sender, EventArgs e)
        {
            txtName.Text = _basicUser.Name;
        }

        /// <summary>
        /// Maps the three validation codes to resource messages, and throws ArgumentException for
        /// any other value.
        /// </summary>
        private static string ConvertErrorMessageEnum(EnumNewBasicUserErrorMessage errorMessageEnum)
        {
            switch (errorMessageEnum)
            {
                case EnumNewBasicUserErrorMessage.PasswordCannotBeEmpty:
                    return Properties.BasicUserResources.MsgBoxPasswordCannotBeEmpty;
                case EnumNewBasicUserErrorMessage.PasswordTooLong:
                    return Properties.BasicUserResources.MsgBoxPasswordTooLong;
                case EnumNewBasicUserErrorMessage.PasswordsDoNotMatch:
                    return Properties.BasicUserResources.MsgBoxPasswordsDoNotMatch;
                default:
                    throw new ArgumentException("Unknown errorMessageEnum");
            }
        }

        /// <summary>
        /// components can be null here because InitializeComponent never assigns it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setting AcceptButton to btnOk makes Enter run the same validation as clicking OK.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Visual Studio created method")]
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogChangePassword));
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblRepeatPassword = new System.Windows.Forms.Label();
            this.txtRepeatPassword = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.TabStop = false;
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
            // DialogChangePassword
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.txtRepeatPassword);
            this.Controls.Add(this.lblRepeatPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogChangePassword";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogChangePassword_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
