/*
 * A modal dialog that collects a user name, password and user level for a new account on one
 * hardware device, checks them locally, asks for confirmation, and then sends an add-user command
 * to the server. addButton_Click drives the sequence: it validates, builds NewUser, and opens a
 * confirmation dialog whose confirm action runs AddUser. AddUser sends the command, waits for the
 * reply whose token matches, and lets HandleAddResponse turn any failure into text. The shared
 * field responseErrorMessage carries the outcome back to addButton_Click, and ResetErrorStates
 * clears it at the start of each attempt. On success the caller's ReloadChanges and SaveChanges
 * callbacks run on the UI thread, and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.RecorderAddIn.ChangeHardwarePassword;
using VideoOS.Administration.AddIn.RecorderAddIn.EditHardware;
using StaticApp = VideoOS.Administration.Client.StaticApp;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Definition;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    public class DialogAddHardwareUser : Form
    {
        public VmoClient VmoClient { get; set; }

        public Guid HardwareId { get; set; }

        public string HardwareName { get; set; }

        public string CurrentUserName { get; set; }

        /// <summary>
        /// Holds the user from the last add attempt. It is set to null again when the user cancels
        /// the confirmation or any error occurs, so after DialogResult.OK the caller can read it as
        /// the added account.
        /// </summary>
        public HardwareUser NewUser { get; private set; }

        /// <summary>
        /// The length limits and PasswordRequirements are used both to validate a typed password
        /// and to generate one.
        /// </summary>
        public int MinPasswordLength { get; set; }

        public int MaxPasswordLength { get; set; }

        public PasswordRequirements PasswordRequirements { get; set; }

        /// <summary>
        /// Called through Invoke after the server accepts the user; it returns a bool, and false is
        /// reported as a save error.
        /// </summary>
        public EditHardware.SaveChangesCallback SaveChanges { get; set; }

        public EditHardware.ReloadChangesCallback ReloadChanges { get; set; }

        /// <summary>
        /// The users already on the device, passed to the constructor and used only for the name
        /// clash check.
        /// </summary>
        private IEnumerable<HardwareUser> UsersOnCamera { get; }

        /// <summary>
        /// Applied to the trimmed name, so surrounding spaces do not count toward the 32
        /// characters.
        /// </summary>
        private const int maxUserNameLength = 32;
        /// <summary>
        /// Allows ASCII letters, digits and underscore only. The * would also match an empty
        /// string, but GetUserNameError rejects empty names before this pattern is used.
        /// </summary>
        private string userNameRequirements = @"^[a-zA-Z0-9_]*$";
        /// <summary>
        /// Empty means the last add attempt succeeded. HandleAddResponse, a timeout or a failed
        /// SaveChanges call fill it, and addButton_Click reads it after the confirmation dialog
        /// returns.
        /// </summary>
        private string responseErrorMessage = "";
        private UserControlPasswordBoxWithShow passwordBox;
        private readonly PasswordGenerator _passwordGenerator = new PasswordGenerator();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label topLabel;
        private System.Windows.Forms.Label userNameLabel;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox userNameTextBox;
        private System.Windows.Forms.Panel passwordPanel;
        private System.Windows.Forms.Label userLevelLabel;
        private System.Windows.Forms.Label inlinePasswordErrorLabel;
        private System.Windows.Forms.ComboBox userLevelDropdown;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Panel warningPanel;
        private System.Windows.Forms.PictureBox imgWarning;
        private System.Windows.Forms.Label userLevelWarningLabel;
        private System.Windows.Forms.Label inlineUserNameErrorLabel;
        private System.Windows.Forms.Button btnGeneratePassword;
        private System.Windows.Forms.ToolTip generateButtonTooltip;

        public DialogAddHardwareUser(ICollection<HardwareUser> users)
        {
            InitializeComponent();
            // The Add button stays disabled until both fields contain non-blank text; the two
            // change handlers re-evaluate this.
            addButton.Enabled = false;

            passwordBox = new UserControlPasswordBoxWithShow(false, true, HardwareId, VmoClient)
            {
                AllowEdit = true
            };
            passwordPanel.Controls.Add(passwordBox);
            // Keeps the Add button state in step with password edits, including passwords set by
            // the generate button.
            passwordBox.OnPasswordChanged += PasswordChanged;
            
            UsersOnCamera = users;
            
            PopulateUserLevelDropdown();
            ResetErrorStates();
        }

        private void PopulateUserLevelDropdown()
        {
            // Items are inserted in enum order 0, 1, 2, so the selected index can be cast straight
            // back to HardwareUserLevel when NewUser is built.
            userLevelDropdown.Items.Insert(0, ((HardwareUserLevel)0).ToString().ToLowerInvariant());
            userLevelDropdown.Items.Insert(1, ((HardwareUserLevel)1).ToString().ToLowerInvariant());
            userLevelDropdown.Items.Insert(2, ((HardwareUserLevel)2).ToString().ToLowerInvariant());
            // Selecting index 0 raises SelectedIndexChanged, which hides the warning panel for the
            // default level.
            userLevelDropdown.SelectedIndex = 0;
        }

        private void ResetErrorStates()
        {
            responseErrorMessage = string.Empty;
            inlineUserNameErrorLabel.Visible = false;
            inlinePasswordErrorLabel.Visible = false;
        }       

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            // Clears inline errors and any server message left from an earlier attempt, so only
            // this attempt's results are shown.
            ResetErrorStates();

            // Both checks always run, so a bad name and a bad password can be reported together.
            if (!UserNameAndPasswordAreValid(out var userNameError, out var passwordError))
            {
                if (!string.IsNullOrEmpty(userNameError))
                {
                    ShowUserNameInlineError(userNameError);
                }

                if (!string.IsNullOrEmpty(passwordError))
                {
                    ShowPasswordInlineError(passwordError);
                }
                
                return;
            }

            // Step 1: Show a confirmation dialog to proceed
            using (var confirmAddHardwareUserDialog = new DialogUserOperationConfirm())
            {
                // NewUser is built before the confirmation dialog opens so the confirm action can
                // capture it. UserLevel depends on the dropdown order set in
                // PopulateUserLevelDropdown.
                NewUser = new HardwareUser
                {
                    UserName = userNameTextBox.Text.Trim(),
                    UserLevel = (HardwareUserLevel)userLevelDropdown.SelectedIndex,
                    UserLevelString = userLevelDropdown.SelectedItem.ToString(),
                    UserPassword = passwordBox.Password,
                    UserLevelLabel = EditHardwareResources.UserLevelLabel
                };

                // AddUser runs from inside the confirmation dialog when the user confirms. When
                // ShowDialog returns, responseErrorMessage already holds the result.
                confirmAddHardwareUserDialog.ActionOnConfirm = () => { AddUser(NewUser); };
                confirmAddHardwareUserDialog.ConfirmationMessage = EditHardwareResources.AddHardwareUserWarningMessage;
                confirmAddHardwareUserDialog.ConfirmButtonText = EditHardwareResources.ContinueButtonText;
                confirmAddHardwareUserDialog.Text = EditHardwareResources.AddHardwareUserDialogsHeader;

                // Step 2: Send command if confirmation OK 
                if (confirmAddHardwareUserDialog.ShowDialog(this) != DialogResult.OK)
                {
                    // Cancelling leaves no pending user for the caller.
                    NewUser = null;

                    return;
                }

                // Step 3: Display error if any
                if (!string.IsNullOrWhiteSpace(responseErrorMessage))
                {
                    // The message may come from the server reply, from a timeout or from a failed
                    // save; in every case the dialog stays open so the user can retry.
                    NewUser = null;
                    Utils.ShowMessageAsError(EditHardwareResources.AddHardwareUserDialogsHeader, responseErrorMessage, this);

                    return;
                }
            }

            // Step 4: Inform the user that the user has been added and close
            Utils.ShowMessageAsInformation(EditHardwareResources.AddHardwareUserDialogsHeader, 
                string.Format(CultureInfo.CurrentCulture, EditHardwareResources.AddHardwareUserSuccessMessage, NewUser.UserName),
                this);
            // OK tells the caller that NewUser now exists on the device.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private bool UserNameAndPasswordAreValid(out string userNameError, out string passwordError)
        {
            passwordError = ChangeHardwarePasswordHelper.GetPasswordError(passwordBox.Password, MinPasswordLength, MaxPasswordLength, PasswordRequirements);
            bool passwordIsValid = string.IsNullOrEmpty(passwordError);
            
            // The name is trimmed here exactly as when NewUser is built, so the name that is
            // checked is the name that is sent.
            userNameError = GetUserNameError(userNameTextBox.Text.Trim());
            return string.IsNullOrEmpty(userNameError) && passwordIsValid;
        }

        private string GetUserNameError(string userName)
        {
            // Length is tested before emptiness. A name made only of spaces is trimmed to "" and
            // so gets the empty-name error.
            if (userName.Length > maxUserNameLength)
            {
                return EditHardwareResources.ErrorUserNameTooLong;
            }
            
            if (string.IsNullOrEmpty(userName))
            {
                return EditHardwareResources.InlineErrorUserNameCannotBeEmpty;
            }
            
            // The comparison is ordinal and case-sensitive: "Admin" clashes with "Admin" but not
            // with "admin".
            if (UsersOnCamera.Select(user => user.UserName)
                    .Contains(userName, StringComparer.Ordinal))
            {
                return EditHardwareResources.InlineErrorUserNameClash;
            }
            
            // For example, "cam_user1" passes this test, while "cam-user" or "usér" fail it.
            if (!Regex.IsMatch(userName, userNameRequirements))
            {
                return EditHardwareResources.InlineErrorUnsupportedCharacter;
            }
            
            return null;
        }

        private void AddUser(HardwareUser newUser)
        {
            AddHardwareUserCommand command = new AddHardwareUserCommand(HardwareId, newUser);
            // ResponseReceived is shared by all server commands, so only the reply carrying this
            // command's token is handled.
            EventHandler<ResponseReceivedEventArgs> responseHandler = (s, args) =>
            {
                if(args.Response?.Token == command.Token)
                {
                    HandleAddResponse(args.Response);
                }
            };

            // The handler is subscribed before sending so that a fast reply is not missed.
            StaticApp.App.ServerCommandResponse.ResponseReceived += responseHandler;
            StaticApp.App.ServerCommandResponse.SendCommand(command);
            // Waits up to 65 seconds for the token. A false result means no reply arrived, and
            // that is reported as a timeout.
            if (!StaticApp.App.ServerCommandResponse.WaitForServerResponse(command.Token, TimeSpan.FromSeconds(65)))
            {
                responseErrorMessage = EditHardwareResources.ErrorTimeout;
            }
            // Unsubscribing stops later replies from reaching this dialog.
            StaticApp.App.ServerCommandResponse.ResponseReceived -= responseHandler;

            // Hardware users have been updated on the server and now they need to be refreshed in the UI as well as save the settings on service if need be.
            if (string.IsNullOrEmpty(responseErrorMessage))
            {
                // Invoke runs the callbacks on the UI thread. ReloadChanges refreshes the user
                // list before SaveChanges stores the new user's name and password.
                this.Invoke(ReloadChanges);
                var success = (bool)this.Invoke(SaveChanges, HardwareName, null, newUser.UserName, newUser.UserPassword);
                if (!success)
                {
                    // The save error message includes the product's short application name.
                    responseErrorMessage = string.Format(CultureInfo.CurrentCulture, EditHardwareResources.SaveUserSettingsinVMSError, OemResources.Instance.Manager.ApplicationNameShort);
                }
            }
        }

        private void HandleAddResponse(ResponseBase response)
        {
            // A success reply leaves responseErrorMessage empty, which AddUser treats as success.
            if (response is SuccessResponse)
                return;
            
            string errorMessage;
            if (response is ErrorResponse errorResponse)
            {
                responseErrorMessage = errorResponse.Message;
                // Maps the numeric error code to localized text. Codes without a case fall through
                // to the unknown-error text.
                switch ((UserHandlingError)errorResponse.ErrorCode)
                {
                    case UserHandlingError.HardwareNotEnabled:
                        errorMessage = EditHardwareResources.ErrorHardwareNotEnabled;
                        break;
                    case UserHandlingError.HardwareBlocked:
                        errorMessage = EditHardwareResources.ErrorHardwareBlocked;
                        break;
                    case UserHandlingError.HardwareReadOnly:
                        errorMessage = EditHardwareResources.ErrorHardwareReadOnly;
                        break;
                    case UserHandlingError.HardwareNotStarted:
                        errorMessage = EditHardwareResources.ErrorHardwareNotStarted;
                        break;
                    case UserHandlingError.TooManyUsers:
                        errorMessage = EditHardwareResources.ErrorTooManyUsers;
                        break;
                    case UserHandlingError.AccessDenied:
                        // This message includes the name of the user running the tool.
                        errorMessage = string.Format(CultureInfo.CurrentCulture, EditHardwareResources.ErrorAccessDenied, CurrentUserName);
                        break;
                    case UserHandlingError.OperationUnsupported:
                        errorMessage = EditHardwareResources.ErrorOperationUnsupported;
                        break;
                    case UserHandlingError.NoHardwareAccess:
                        errorMessage = EditHardwareResources.ErrorNoHardwareAccess;
                        break;
                    case UserHandlingError.UserNameClashError:
                        // This message includes the rejected user name.
                        errorMessage = string.Format(CultureInfo.CurrentCulture, EditHardwareResources.ErrorUserNameClash, NewUser.UserName);
                        break;
                    case UserHandlingError.PasswordTooWeak:
                        errorMessage = EditHardwareResources.ErrorPasswordTooWeak;
                        break;
                    case UserHandlingError.PasswordTooLong:
                        errorMessage = EditHardwareResources.ErrorPasswordTooLong;
                        break;
                    case UserHandlingError.UserNameTooLong:
                        errorMessage = EditHardwareResources.UserNameTooLongError;
                        break;
                    case UserHandlingError.UserNameTooShort:
                        errorMessage = EditHardwareResources.UserNameTooShortError;
                        break;
                    default:
                        errorMessage = EditHardwareResources.ErrorUnknownError;
                        break;
                }
            }
            else if (response is ExceptionResponse exceptionResponse)
            {
                // The exception text is shown as it is.
                errorMessage = exceptionResponse.Exception.Message;
            }
            else
            {
                errorMessage = EditHardwareResources.ErrorUnknownError;
            }

            // Every failure path ends here, so the detail is always wrapped in the add-user error
            // header.
            responseErrorMessage = String.Format(CultureInfo.CurrentCulture,
                EditHardwareResources.HeaderAddHardwareUserErrorText,
                errorMessage);
        }

        private void ShowUserNameInlineError(string errorMessage)
        {
            inlineUserNameErrorLabel.Visible = true;
            inlineUserNameErrorLabel.Text = errorMessage;
        }
        
        private void ShowPasswordInlineError(string errorMessage)
        {
            inlinePasswordErrorLabel.Visible = true;
            inlinePasswordErrorLabel.Text = errorMessage;
        }

        private void userLevelDropdown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first level hides the warning; the two higher indices show it.
            if (userLevelDropdown.SelectedIndex == 0)
                warningPanel.Visible = false;
            else
                warningPanel.Visible = true;
        }

        private void btnGeneratePassword_Click(object sender, EventArgs e)
        {
            // The generated password uses the same length limits and requirements that validation
            // applies.
            string password = _passwordGenerator.GeneratePassword(MinPasswordLength, MaxPasswordLength, PasswordRequirements);
            passwordBox.Password = password;
        }

        private static bool AllDataIsFilled(string username, string password)
        {
            // Whitespace-only input counts as empty. This is only a quick gate for the button;
            // full rules are applied on click.
            return !string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password);
        }

        private void userNameTextBox_TextChanged(object sender, EventArgs e)
        {
            addButton.Enabled = AllDataIsFilled(userNameTextBox.Text, passwordBox.Password);
        }
        
        private void PasswordChanged(object sender, EventArgs e)
        {
            addButton.Enabled = AllDataIsFilled(userNameTextBox.Text, passwordBox.Password);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components such as the tooltip together with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies localized layout and text from the form's resources, and
        /// wires the event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddHardwareUser));
            this.topLabel = new System.Windows.Forms.Label();
            this.userNameLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.passwordPanel = new System.Windows.Forms.Panel();
            this.userLevelLabel = new System.Windows.Forms.Label();
            this.inlinePasswordErrorLabel = new System.Windows.Forms.Label();
            this.userLevelDropdown = new System.Windows.Forms.ComboBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.warningPanel = new System.Windows.Forms.Panel();
            this.imgWarning = new System.Windows.Forms.PictureBox();
            this.userLevelWarningLabel = new System.Windows.Forms.Label();
            this.inlineUserNameErrorLabel = new System.Windows.Forms.Label();
            this.btnGeneratePassword = new System.Windows.Forms.Button();
            this.generateButtonTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.warningPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // topLabel
            // 
            resources.ApplyResources(this.topLabel, "topLabel");
            this.topLabel.Name = "topLabel";
            // 
            // userNameLabel
            // 
            resources.ApplyResources(this.userNameLabel, "userNameLabel");
            this.userNameLabel.Name = "userNameLabel";
            // 
            // passwordLabel
            // 
            resources.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            // 
            // userNameTextBox
            // 
            resources.ApplyResources(this.userNameTextBox, "userNameTextBox");
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.TextChanged += new System.EventHandler(this.userNameTextBox_TextChanged);
            // 
            // passwordPanel
            // 
            resources.ApplyResources(this.passwordPanel, "passwordPanel");
            this.passwordPanel.Name = "passwordPanel";
            // 
            // userLevelLabel
            // 
            resources.ApplyResources(this.userLevelLabel, "userLevelLabel");
            this.userLevelLabel.Name = "userLevelLabel";
            // 
            // inlinePasswordErrorLabel
            // 
            this.inlinePasswordErrorLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.inlinePasswordErrorLabel, "inlinePasswordErrorLabel");
            this.inlinePasswordErrorLabel.Name = "inlinePasswordErrorLabel";
            // 
            // userLevelDropdown
            // 
            this.userLevelDropdown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userLevelDropdown.FormattingEnabled = true;
            resources.ApplyResources(this.userLevelDropdown, "userLevelDropdown");
            this.userLevelDropdown.Name = "userLevelDropdown";
            this.userLevelDropdown.SelectedIndexChanged += new System.EventHandler(this.userLevelDropdown_SelectedIndexChanged);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // addButton
            // 
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // warningPanel
            // 
            this.warningPanel.Controls.Add(this.imgWarning);
            this.warningPanel.Controls.Add(this.userLevelWarningLabel);
            resources.ApplyResources(this.warningPanel, "warningPanel");
            this.warningPanel.Name = "warningPanel";
            // 
            // imgWarning
            // 
            resources.ApplyResources(this.imgWarning, "imgWarning");
            this.imgWarning.Name = "imgWarning";
            this.imgWarning.TabStop = false;
            // 
            // userLevelWarningLabel
            // 
            resources.ApplyResources(this.userLevelWarningLabel, "userLevelWarningLabel");
            this.userLevelWarningLabel.Name = "userLevelWarningLabel";
            // 
            // inlineUserNameErrorLabel
            // 
            this.inlineUserNameErrorLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.inlineUserNameErrorLabel, "inlineUserNameErrorLabel");
            this.inlineUserNameErrorLabel.Name = "inlineUserNameErrorLabel";
            // 
            // btnGeneratePassword
            // 
            resources.ApplyResources(this.btnGeneratePassword, "btnGeneratePassword");
            this.btnGeneratePassword.Name = "btnGeneratePassword";
            this.generateButtonTooltip.SetToolTip(this.btnGeneratePassword, resources.GetString("btnGeneratePassword.ToolTip"));
            this.btnGeneratePassword.UseVisualStyleBackColor = true;
            this.btnGeneratePassword.Click += new System.EventHandler(this.btnGeneratePassword_Click);
            // 
            // DialogAddHardwareUser
            // 
            this.AcceptButton = this.addButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.userLevelLabel);
            this.Controls.Add(this.btnGeneratePassword);
            this.Controls.Add(this.inlineUserNameErrorLabel);
            this.Controls.Add(this.warningPanel);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.userLevelDropdown);
            this.Controls.Add(this.inlinePasswordErrorLabel);
            this.Controls.Add(this.passwordPanel);
            this.Controls.Add(this.userNameTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.topLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogAddHardwareUser";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.warningPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
