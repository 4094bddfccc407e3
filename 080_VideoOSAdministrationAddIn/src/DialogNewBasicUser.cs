/*
 * A dialog that creates a new basic user or edits an existing one; the constructor used fixes
 * which of the two it does. The edit constructor fills the fields from the user and records its
 * status and system-lockout flag at open time. Status changes made in the combo are tracked
 * against that starting state. On OK, btnOk_Click validates the input and then either creates the
 * user through the collection built by Initialize or updates the existing user. Known server
 * errors either keep the dialog open for correction (DialogResult.None) or close it (Cancel).
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This dialog is used for creating a new basic user or editing an existing one
    /// </summary>
    public class DialogNewBasicUser : HelpForm
    {
        /// <summary>
        /// Assigned only by Initialize; the Create branch of btnOk_Click calls CreateBasicUser on
        /// it, so Initialize must run before OK is pressed on a new user.
        /// </summary>
        private ClientBasicUserCollection _clientBasicUsers;
        /// <summary>
        /// Chooses the branch in btnOk_Click and whether comboStatus changes are tracked.
        /// </summary>
        private readonly BasicUserOperation _basicUserOperation;
        private UIBasicUserStatus _initialStatus;
        /// <summary>
        /// Set once the combo shows a status other than _initialStatus and never cleared, so
        /// switching back to the original status still counts as a change.
        /// </summary>
        private bool _statusChanged;
        private bool _initiallyLockedBySystem;

        /// <summary>
        /// Constructor for "Create new basic user"
        /// </summary>
        public DialogNewBasicUser() : this(BasicUserOperation.Create)
        {
            Text = BasicUserResources.TitleNewBasicUser;

            // Attached only here, after InitializeComponent has already checked the box, so in
            // edit mode unchecking shows no warning.
            cbForceChangePassword.CheckedChanged += cbForceChangePassword_CheckedChanged;
            // Raises comboStatus_SelectedIndexChanged, which returns at once in create mode.
            comboStatus.SelectedIndex = 0;
        }

        private DialogNewBasicUser(BasicUserOperation basicUserOperation)
        {
            InitializeComponent();
            _basicUserOperation = basicUserOperation;
            // Starts empty so a new user shows no lockout reason.
            lblLockedReason.Text = string.Empty;
        }

        /// <summary>
        /// Constructor for "Edit existing basic user"
        /// </summary>
        public DialogNewBasicUser(App app, IBasicUser basicUser) : this(BasicUserOperation.Edit)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            Text = BasicUserResources.TitleEditBasicUser;

            BasicUser = basicUser ?? throw new ArgumentNullException("basicUser");

            // Both fields must be set before SelectedIndex below: the change event it raises
            // compares against _initialStatus, and equality keeps _statusChanged false.
            _initiallyLockedBySystem = basicUser.LockedOutBySystem;
            _initialStatus = basicUser.Status;
            comboStatus.SelectedIndex = (int) _initialStatus;
            // Users cannot change the status of the account they are logged in with: the user Id
            // string is compared case-insensitively with the logon SID.
            comboStatus.Enabled =
                !basicUser.Id.ToString().Equals(app.LogOnUserIdentity.Sid, StringComparison.OrdinalIgnoreCase);

            // Passes the system flag so a user locked on open shows the login-attempts reason.
            SetLockedOutReason(_initialStatus, _initiallyLockedBySystem);

            txtName.Text = basicUser.Name;
            // The name is the identity being edited, so it cannot change.
            txtName.ReadOnly = true;

            txtDescription.Text = basicUser.Description;
            
            cbForceChangePassword.Checked = basicUser.ForcePasswordChange;
        }

        /// <summary>
        /// Get/set the basic user that this dialog created or edited
        /// </summary>
        public IBasicUser BasicUser { get; private set; }

        /// <summary>
        /// True only when LockedOut is selected and either the admin touched the combo or the lock
        /// was not a system one. Example: a user locked by the system and left untouched gives
        /// false; switching to Enabled and back to LockedOut gives true.
        /// </summary>
        private bool LockedOutByAdmin => 
            comboStatus.SelectedIndex == (int) UIBasicUserStatus.LockedOut
            && (_statusChanged || !_initiallyLockedBySystem);

        /// <summary>
        /// Initialize values on the dialog
        /// </summary>
        public void Initialize()
        {
            _clientBasicUsers = new ClientBasicUserCollection(StaticApp.App.VmoClient.ManagementServer);
        }
        
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Declared outside the try block so the catch handlers can put the name in their
            // messages.
            string name = string.Empty;

            try
            {
                name = txtName.Text.Trim();
                string description = txtDescription.Text;
                string password = txtPassword.Text;
                string repeatPassword = txtRepeatPassword.Text;
                bool forcePasswordChange = cbForceChangePassword.Checked;
                // Used only when creating; the edit branch passes LockedOutByAdmin instead.
                bool lockedOut = comboStatus.SelectedIndex == (int) UIBasicUserStatus.LockedOut;

                switch (_basicUserOperation)
                {
                    case BasicUserOperation.Create:
                        EnumNewBasicUserErrorMessage createErrorEnum;
                        // Creating always validates, so an empty password is rejected here.
                        if (!ClientBasicUserCollection.ValidateBasicUser(name, password, repeatPassword, out createErrorEnum))
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ConvertErrorMessageEnum(createErrorEnum),
                                this);
                            txtPassword.Focus();
                            // btnOk has DialogResult.OK, so without resetting it to None the form
                            // would close despite the error.
                            DialogResult = DialogResult.None;
                            return;
                        }
                        // Each new user gets a fresh Guid as its Id.
                        BasicUser = _clientBasicUsers.CreateBasicUser(Guid.NewGuid(), name, description, password, forcePasswordChange, lockedOut);
                        break;

                    case BasicUserOperation.Edit:
                        // An empty password leaves the current one unchanged; only a typed
                        // password is validated and set, and it is validated before anything is saved.
                        if (!string.IsNullOrEmpty(password))
                        {                            
                            EnumNewBasicUserErrorMessage editErrorEnum;
                            if (!ClientBasicUserCollection.ValidateBasicUser(name, password, repeatPassword, out editErrorEnum))
                            {
                                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ConvertErrorMessageEnum(editErrorEnum),
                                    this);
                                txtPassword.Focus();
                                DialogResult = DialogResult.None;
                                return;
                            }
                        }

                        // Update runs before ChangePassword, so if the password change throws, the
                        // description and flags are already saved.
                        BasicUser.Update(txtDescription.Text, cbForceChangePassword.Checked, LockedOutByAdmin, _statusChanged);
                        if (!string.IsNullOrEmpty(password))
                        {
                            BasicUser.ChangePassword(password);
                        }
                        break;

                    default:
                        throw new InvalidOperationException("Invalid enum value");
                }

                // Reached only when no step above threw.
                DialogResult = DialogResult.OK;
            }
            catch (BasicUserCreationException ex) // Name already exists
            {
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        BasicUserResources.MsgBoxCreateErrorNameAlreadyExist,
                        name),
                    ex,
                    this);

                // Keeps the dialog open so another name can be typed.
                DialogResult = DialogResult.None;
            }
            catch (BasicUserSecureConnectionException ex) // Database connection is not secure
            {
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        BasicUserResources.MsgBoxCreateErrorDatabaseConnectionNotSecure,
                        name),
                    ex,
                    this);
                // The connection problem cannot be fixed in the form, so the dialog closes.
                DialogResult = DialogResult.Cancel;
            }
            catch (BasicUserNotExistException ex) // User does not exist
            {
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        BasicUserResources.MsgBoxCreateErrorUserNotExist,
                        name),
                    ex,
                    this);

                // The edited user is gone, so the dialog closes.
                DialogResult = DialogResult.Cancel;
            }
            catch (BasicUserPasswordException ex)
            {
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        BasicUserResources.MsgBoxCreateErrorUserPassword),
                    ex,
                    this);

                // Keeps the dialog open so a different password can be entered.
                DialogResult = DialogResult.None;
            }
            catch (BasicUserOldPasswordException ex)
            {
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName,
                    string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        BasicUserResources.MsgBoxPasswordIsSameAsOld),
                    ex,
                    this);

                // Keeps the dialog open; the new password matched the old one.
                DialogResult = DialogResult.None;
            }
            catch (VmoException ex)
            {
                // Set before the check so the dialog closes even when the exception is rethrown;
                // throw; keeps the original stack trace.
                DialogResult = DialogResult.Cancel;
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                    throw;
            }
        }

        private void cbForceChangePassword_CheckedChanged(object sender, EventArgs e)
        {
            // Only unchecking asks for confirmation.
            if (cbForceChangePassword.Checked) 
                return;
            
            using (Form f = new DialogForceChangePasswordWarning())
            {
                // Cancel re-checks the box. That raises this handler again, which returns at once
                // because the box is checked. OK leaves the box unchecked.
                if (f.ShowDialog() == DialogResult.Cancel)
                    cbForceChangePassword.Checked = true;
            }
        }

        private void comboStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_basicUserOperation == BasicUserOperation.Create)
                return;

            // The combo item order must match the UIBasicUserStatus values for this cast to hold.
            var status = (UIBasicUserStatus) comboStatus.SelectedIndex;
            if (status != _initialStatus)
            {
                _statusChanged = true;
            }

            // Until the admin changes the status, the reason from open time stays. Afterwards
            // LockedOut shows the administrator reason, because lockedOutBySystem defaults to
            // false.
            if (_statusChanged)
            {
                SetLockedOutReason(status);
            }
        }

        /// <summary>
        /// Status values other than Enabled and LockedOut leave the label unchanged.
        /// </summary>
        private void SetLockedOutReason(UIBasicUserStatus status, bool lockedOutBySystem = false)
        {
            switch (status)
            {
                case UIBasicUserStatus.Enabled:
                    lblLockedReason.Text = string.Empty;
                    break;

                case UIBasicUserStatus.LockedOut:
                    if (lockedOutBySystem)
                    {
                        lblLockedReason.Text = BasicUserResources.BasicUserLockedOutLoginAttempts;
                    }
                    else
                    {
                        lblLockedReason.Text = BasicUserResources.BasicUserLockedOutByAdministrator;
                    }
                    break;
            }
        }

        /// <summary>
        /// An unmapped code throws ArgumentException, which none of the catch blocks in btnOk_Click
        /// handle, so it propagates out of the click handler.
        /// </summary>
        private static string ConvertErrorMessageEnum(EnumNewBasicUserErrorMessage errorMessageEnum)
        {
            switch (errorMessageEnum)
            {
                case EnumNewBasicUserErrorMessage.NameCannotBeEmpty: return BasicUserResources.MsgBoxNameCannotBeEmpty;
                case EnumNewBasicUserErrorMessage.NameTooLong: return BasicUserResources.MsgBoxNameTooLong;
                case EnumNewBasicUserErrorMessage.IllegalCharacters: return BasicUserResources.MsgBoxNameIllegalCharacters;
                case EnumNewBasicUserErrorMessage.PasswordCannotBeEmpty: return BasicUserResources.MsgBoxPasswordCannotBeEmpty;
                case EnumNewBasicUserErrorMessage.PasswordTooLong: return BasicUserResources.MsgBoxPasswordTooLong;
                case EnumNewBasicUserErrorMessage.PasswordsDoNotMatch: return BasicUserResources.MsgBoxPasswordsDoNotMatch;
                default:
                    throw new ArgumentException("Unknown errorMessageEnum");
            }
        }

        #region Dispose

        /// <summary>
        /// <para>Releases the unmanaged resources used by the System.Windows.Forms.Form and
        /// optionally releases the managed resources.</para>
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false
        /// to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the designer container; the base class handles the
            // rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Windows Form Designer Component Code

        /// <summary>
        /// Builds the controls from resources. It defaults the force-password-change box to
        /// checked, adds two status items whose indices are cast to UIBasicUserStatus, and wires
        /// btnOk_Click and comboStatus_SelectedIndexChanged.
        /// </summary>
        [ExcludeFromCodeCoverage]
        /// <summary>
        /// <para>Do not use! This method is part of the Windows Forms Designer support.</para>
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = (new System.ComponentModel.ComponentResourceManager(typeof(DialogNewBasicUser)));
            btnCancel = new Infragistics.Win.Misc.UltraButton();
            btnOk = new Infragistics.Win.Misc.UltraButton();
            lblName = new Label();
            txtName = new TextBox();
            lblDescription = new Label();
            txtDescription = new TextBox();
            lblPassword = new Label();
            txtPassword = new TextBox();
            lblRepeatPassword = new Label();
            txtRepeatPassword = new TextBox();
            cbForceChangePassword = new CheckBox();
            comboStatus = new ComboBox();
            lblStatus = new Label();
            lblLockedReason = new Label();
            SuspendLayout();
            //
            // btnCancel
            //
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            //
            // btnOk
            //
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Name = "btnOk";
            btnOk.Click += btnOk_Click;
            //
            // lblName
            //
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            //
            // txtName
            //
            resources.ApplyResources(txtName, "txtName");
            txtName.Name = "txtName";
            //
            // lblDescription
            //
            resources.ApplyResources(lblDescription, "lblDescription");
            lblDescription.Name = "lblDescription";
            //
            // txtDescription
            //
            txtDescription.AcceptsReturn = true;
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.Name = "txtDescription";
            //
            // lblPassword
            //
            resources.ApplyResources(lblPassword, "lblPassword");
            lblPassword.Name = "lblPassword";
            //
            // txtPassword
            //
            resources.ApplyResources(txtPassword, "txtPassword");
            txtPassword.Name = "txtPassword";
            txtPassword.UseSystemPasswordChar = true;
            //
            // lblRepeatPassword
            //
            resources.ApplyResources(lblRepeatPassword, "lblRepeatPassword");
            lblRepeatPassword.Name = "lblRepeatPassword";
            //
            // txtRepeatPassword
            //
            resources.ApplyResources(txtRepeatPassword, "txtRepeatPassword");
            txtRepeatPassword.Name = "txtRepeatPassword";
            txtRepeatPassword.UseSystemPasswordChar = true;
            //
            // cbForceChangePassword
            //
            resources.ApplyResources(cbForceChangePassword, "cbForceChangePassword");
            cbForceChangePassword.Checked = true;
            cbForceChangePassword.CheckState = System.Windows.Forms.CheckState.Checked;
            cbForceChangePassword.Name = "cbForceChangePassword";
            cbForceChangePassword.UseVisualStyleBackColor = true;
            //
            // comboStatus
            //
            comboStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboStatus.FormattingEnabled = true;
            comboStatus.Items.AddRange(new object[2]
            {
                resources.GetString("comboStatus.Items"),
                resources.GetString("comboStatus.Items1")
            });
            resources.ApplyResources(comboStatus, "comboStatus");
            comboStatus.Name = "comboStatus";
            comboStatus.SelectedIndexChanged += comboStatus_SelectedIndexChanged;
            //
            // lblStatus
            //
            resources.ApplyResources(lblStatus, "lblStatus");
            lblStatus.Name = "lblStatus";
            //
            // lblLockedReason
            //
            resources.ApplyResources(lblLockedReason, "lblLockedReason");
            lblLockedReason.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (143)))), ((int) (((byte) (5)))),
                ((int) (((byte) (5)))));
            lblLockedReason.Name = "lblLockedReason";
            //
            // DialogNewBasicUser
            //
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            resources.ApplyResources(this, "$this");
            Controls.Add(lblLockedReason);
            Controls.Add(lblStatus);
            Controls.Add(comboStatus);
            Controls.Add(cbForceChangePassword);
            Controls.Add(txtRepeatPassword);
            Controls.Add(lblRepeatPassword);
            Controls.Add(txtPassword);
            Controls.Add(lblPassword);
            Controls.Add(txtDescription);
            Controls.Add(lblDescription);
            Controls.Add(txtName);
            Controls.Add(lblName);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogNewBasicUser";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer Component Code

        /// <summary>
        /// Designer container released in Dispose when disposing.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblRepeatPassword;
        private System.Windows.Forms.TextBox txtRepeatPassword;
        /// <summary>
        /// Checked by default; in create mode, unchecking it asks for confirmation through
        /// DialogForceChangePasswordWarning.
        /// </summary>
        private System.Windows.Forms.CheckBox cbForceChangePassword;
        /// <summary>
        /// A drop-down list, so SelectedIndex is always one of its two items once set.
        /// </summary>
        private System.Windows.Forms.ComboBox comboStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblLockedReason;
    }
}
