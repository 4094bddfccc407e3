/*
 * Runs the device settings page of a hardware editor. On load it pulls the device's network
 * settings and its user list at the same time behind a cancellable wait dialog, then fills the
 * network labels and the user combo box. Selecting a user, generating a password or editing the
 * embedded password box raises OnSettingsChanged, and the host can then call HasPendingChanges.
 * Save checks the password locally and asks for confirmation. Inside the confirm action,
 * ApplyChangeCredentials polls the credentials change task and leaves any failure text in
 * _responseErrorMessage for Save to report.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.AddIn.RecorderAddIn.ChangeHardwarePassword;
using VideoOS.Administration.AddIn.RecorderAddIn.EditHardware;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    public partial class UserControlEditDeviceSettings : UserControl
    {
        /// <summary>
        /// These codes are matched against the error code of a failed credentials change task in
        /// GetErrorMessage; any code not listed falls through to the generic unknown-error text.
        /// </summary>
        private const int HardwareCredentials_PasswordTooLong = 66000;
        private const int HardwareCredentials_PasswordTooWeak = 66001;
        private const int HardwareCredentials_UnsupportedCharacters = 66002;
        private const int HardwareCredentials_OperationUnsupported = 66003;
        private const int HardwareCredentials_HardwareNotStarted = 66005;
        private const int HardwareCredentials_HardwareNotEnabled = 66006;
        private const int HardwareCredentials_HardwareBlocked = 66007;
        private const int HardwareCredentials_HardwareReadOnly = 66008;
        private const int HardwareCredentials_DatabaseError = 66009;
        private const int BackendDeviceOperationNotAllowed = 66014;
        private const int HardwareRecorderCredentialsChange_NoAccess = 66016;
        private const int BackendDeviceAnonymousOperationNotAllowed = 66017;
        private const int HardwareRecorderCredentialsChange_UnknownUser = 66018;
        private const int HardwareRecorderCredentialsChange_NotAllowedWhileUsingIt = 66020;

        /// <summary>
        /// Produces the password for the Generate button from MinPasswordLength, MaxPasswordLength
        /// and PasswordRequirements.
        /// </summary>
        private readonly PasswordGenerator _passwordGenerator = new PasswordGenerator();
        /// <summary>
        /// This flag and the next are only forwarded to the embedded password box when the control
        /// loads; this class does not test them itself.
        /// </summary>
        private readonly bool _hasViewPasswordPermission;
        private readonly bool _isChangePasswordFeatureLicensed;
        private readonly VmoClient _vmoClient;
        /// <summary>
        /// Null until Load creates it. It is then handed to the network dialog and pulled again
        /// after a network change, which is why the change handler checks for null.
        /// </summary>
        private HardwareNetworkSettingsHandler _networkSettingsHandler;
        private HardwareGetUsersHandler _getUsersHandler;
        /// <summary>
        /// Bound to the combo box and passed to the add and delete dialogs. Load replaces it with a
        /// sorted list once users are retrieved, and an added user is appended here so the bound
        /// combo box shows it.
        /// </summary>
        private BindingList<HardwareUser> _hardwareUsers = new BindingList<HardwareUser>();
        /// <summary>
        /// Built in Load rather than in the constructor, so it picks up HardwareId and AllowEdit as
        /// the host set them after construction. Save, HasPendingChanges and
        /// EnableUserHandlingControls all assume Load has already created it.
        /// </summary>
        private UserControlPasswordBoxWithShow _ucPasswordBoxWithShow;
        /// <summary>
        /// Written by ApplyChangeCredentials on failure and read by Save after the confirm dialog
        /// closes. Save clears it first so an earlier failure is not reported again.
        /// </summary>
        private string _responseErrorMessage = "";

        /// <summary>
        /// The user whose password the VMS holds for this device. Its stored password is shown
        /// instead of reading one from the device, and it is replaced after a successful
        /// credentials change or after a user is added.
        /// </summary>
        public HardwareUser CurrentUser { get; set; }

        /// <summary>
        /// Matches on UserName because that is the combo box's ValueMember. Yields null when
        /// nothing is selected or no entry matches, and the first entry wins if two share a name.
        /// </summary>
        private HardwareUser SelectedUser => _hardwareUsers.FirstOrDefault(x => x.UserName == (string)cmbUserName.SelectedValue);

        public bool AllowEdit { get; set; }
        public Guid HardwareId { get; set; }
        public Guid RecorderId { get; set; }
        public int MinPasswordLength { get; set; }
        public int MaxPasswordLength { get; set; }
        public PasswordRequirements PasswordRequirements { get; set; }
        public Uri HardwareUrl { get; set; }

        /// <summary>
        /// Passed on to the add-user and network dialogs, and invoked after a successful
        /// credentials change with the user name and password.
        /// </summary>
        public EditHardware.SaveChangesCallback SaveChanges { get; set; }

        public EditHardware.ReloadChangesCallback ReloadChanges { get; set; }

        /// <summary>
        /// Raised with EventArgs.Empty for plain edits. A new or changed user is carried in
        /// HardwareSettingsChangedEventArgs, and the network dialog's own args are forwarded when
        /// the device host changes.
        /// </summary>
        public event EventHandler OnSettingsChanged;

        /// <summary>
        /// Registered on the load token, so it runs when the wait dialog's cancel action cancels
        /// that token.
        /// </summary>
        public Action LoadCanceled { get; set; }

        /// <summary>
        /// Only stores its dependencies; device data is fetched later in Load.
        /// </summary>
        public UserControlEditDeviceSettings(VmoClient vmoClient, bool isChangePasswordFeatureLicensed, bool hasViewPasswordPermission)
        {
            _vmoClient = vmoClient;
            _isChangePasswordFeatureLicensed = isChangePasswordFeatureLicensed;
            _hasViewPasswordPermission = hasViewPasswordPermission;
            InitializeComponent();
        }

        private void UserControlEditDeviceSettings_Load(object sender, EventArgs e)
        {
            // The password box must exist before EnableUserHandlingControls runs below, because
            // that method sets its Enabled state.
            _ucPasswordBoxWithShow = new UserControlPasswordBoxWithShow(_hasViewPasswordPermission, _isChangePasswordFeatureLicensed, HardwareId, _vmoClient);
            _ucPasswordBoxWithShow.AllowEdit = AllowEdit;
            _ucPasswordBoxWithShow.OnPasswordChanged += _ucPasswordBoxWithShow_OnPasswordChanged;
            this.panelPasswordBox.Controls.Add(_ucPasswordBoxWithShow);

            cmbUserName.DisplayMember = "UserNameAndUserLevel";
            cmbUserName.ValueMember = "UserName";

            // Both sections start disabled. Each is enabled again only when its own pull succeeds,
            // so a failed pull leaves that section inactive.
            btnConfigure.Enabled = false;
            EnableUserHandlingControls(false);

            _networkSettingsHandler = new HardwareNetworkSettingsHandler(HardwareId, StaticApp.App.ServerCommandResponse);
            _getUsersHandler = new HardwareGetUsersHandler(HardwareId, StaticApp.App.ServerCommandResponse);
            using (var cancellationSource = new CancellationTokenSource())
            {
                cancellationSource.Token.Register(LoadCanceled);

                // Both pulls start before the dialog is shown, so they run side by side. The wait
                // form's work delegate blocks until both tasks have finished.
                var networkSettingsResult = _networkSettingsHandler.PullAsync(cancellationSource.Token);
                var getUsersResult = _getUsersHandler.PullAsync(cancellationSource.Token);
                using (var f = new EditHardwareWaitForm(() => { Task.WhenAll(networkSettingsResult, getUsersResult).Wait(); }))
                {
                    f.HeaderText = EditHardwareResources.WaitDialogHeaderRetrievingData;
                    f.CancelAction = () =>
                    {
                        cancellationSource.Cancel();
                    };
                    // On cancel the method returns at once, leaving both sections disabled and the
                    // pull results unread.
                    if (f.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // If both pulls fail, one error is shown; if only one fails, a warning names that
                // part. Whichever part succeeded is still displayed below.
                if (!networkSettingsResult.Result.Success && !getUsersResult.Result.Success)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, EditHardwareResources.GetAllFailed, this);
                }
                else if (!networkSettingsResult.Result.Success)
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, EditHardwareResources.GetNetworkSettingsError, this);
                }
                else if (!getUsersResult.Result.Success)
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, EditHardwareResources.GetUsersFailed, this);
                }

                if (networkSettingsResult.Result.Success)
                {
                    UpdateNetworkSettingsDataLabels();
                    btnConfigure.Enabled = true;
                }

                if (getUsersResult.Result.Success)
                {
                    // Sorts by level string and then by name. For example, users (B, "x"), (A,
                    // "x") and (C, "a") end up ordered C, A, B.
                    _hardwareUsers = new BindingList<HardwareUser>(_getUsersHandler.HardwareUsers.OrderBy(x => x.UserLevelString).ThenBy(x => x.UserName).ToList());
                    // Gives each user the localized label text that its combo box display text
                    // uses.
                    _hardwareUsers.ForEach(x => x.UserLevelLabel = EditHardwareResources.UserLevelLabel);
                    cmbUserName.DataSource = _hardwareUsers;
                    // The current user is preselected with its stored password only when the
                    // device reports that name; otherwise the combo box keeps whatever selection
                    // binding gave it.
                    if (_hardwareUsers.FirstOrDefault(x => x.UserName == CurrentUser.UserName) != null)
                    {
                        cmbUserName.SelectedValue = CurrentUser.UserName;
                        _ucPasswordBoxWithShow.Password = CurrentUser.UserPassword;
                    }

                    EnableUserHandlingControls(true);
                }
            }
        }

        private void _ucPasswordBoxWithShow_OnPasswordChanged(object sender, EventArgs e)
        {
            OnSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Overwrites the password box with a new password built to the same length limits and
        /// requirements that Save checks.
        /// </summary>
        private void btnGeneratePassword_Click(object sender, EventArgs e)
        {
            var pass = _passwordGenerator.GeneratePassword(MinPasswordLength, MaxPasswordLength, PasswordRequirements);
            _ucPasswordBoxWithShow.Password = pass;
        }

        private void llblDeleteUsers_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hides any inline password error before the dialog opens.
            ResetErrorStates();
            using (var dialog = new DialogDeleteUsers(_hardwareUsers))
            {
                dialog.HardwareId = HardwareId;
                dialog.CurrentUserName = CurrentUser.UserName;
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Any result other than OK leaves everything here unchanged. On OK the new user is
        /// appended, selected and made CurrentUser, and the host is told through the event args.
        /// </summary>
        private void llblAddUser_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ResetErrorStates();
            using (var dialog = new DialogAddHardwareUser(_hardwareUsers))
            {
                dialog.HardwareId = HardwareId;
                dialog.CurrentUserName = CurrentUser.UserName;
                dialog.MinPasswordLength = MinPasswordLength;
                dialog.MaxPasswordLength = MaxPasswordLength;
                dialog.PasswordRequirements = PasswordRequirements;
                dialog.SaveChanges = SaveChanges;
                dialog.ReloadChanges = ReloadChanges;

                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The user must be in the bound list before the next line can select it by value.
                _hardwareUsers.Add(dialog.NewUser);
                cmbUserName.SelectedValue = dialog.NewUser.UserName;
                _ucPasswordBoxWithShow.Password = dialog.NewUser.UserPassword;
                // CurrentUser changes only after the selection. While the selection change is
                // handled, the new name still differs from the old CurrentUser, so the box is
                // emptied; the line above then puts the new password back.
                CurrentUser = dialog.NewUser;
                var args = new HardwareSettingsChangedEventArgs();
                args.NewUser = new HardwareUser(CurrentUser);
                OnSettingsChanged?.Invoke(this, args);
            }
        }

        private void btnConfigure_Click(object sender, EventArgs e)
        {
            // The dialog shares this control's handler and reports applied changes through
            // NetworkSettingsChanged.
            using (var dialog = new DialogNetworkSettings(_networkSettingsHandler))
            {
                dialog.RecorderId = RecorderId;
                dialog.HardwareId = HardwareId;
                dialog.HardwareUrl = HardwareUrl;
                dialog.SaveChanges = SaveChanges;
                dialog.NetworkSettingsChanged += DialogNetworkSettings_OnNetworkSettingsChanged;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Runs as an async event handler. It tells the host when the device address moved, then
        /// pulls the settings again to refresh the labels.
        /// </summary>
        private async void DialogNetworkSettings_OnNetworkSettingsChanged(object sender, HardwareSettingsChangedEventArgs e)
        {
            // If the IP-address has changed, it cannot be read again from the recorder until the user has provided credentials for a valid user to the device.
            if (e.NewHardwareUri != null && HardwareUrl.Host != e.NewHardwareUri.Host)
            {
                OnSettingsChanged?.Invoke(this, e);
            }

            if (_networkSettingsHandler == null)
            {
                return;
            }

            // This token source is never cancelled, so the pull runs until it completes.
            using (var cancellationSource = new CancellationTokenSource())
            {
                var result = await _networkSettingsHandler.PullAsync(cancellationSource.Token);

                // Dialog may have been closed while waiting for pull
                if (IsDisposed)
                {
                    return;
                }

                if (result.Success)
                {
                    UpdateNetworkSettingsDataLabels();
                }
                else
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, EditHardwareResources.GetNetworkSettingsError, this);
                }
            }
        }

        /// <summary>
        /// Runs on every selection change, including the ones made from code in Load and after
        /// adding a user.
        /// </summary>
        private void cmbUserName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedUser.UserName == CurrentUser.UserName)
            {
                // We don't read the password from the device. Instead the password from the VMS is presented for the current user.
                _ucPasswordBoxWithShow.Password = CurrentUser.UserPassword;
            }
            else
            {
                _ucPasswordBoxWithShow.Password = string.Empty;
            }

            // Updates the warning for the newly selected user before telling the host.
            ShowHideWarning();
            OnSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns true only when the password passes the local checks, the user confirms, and
        /// ApplyChangeCredentials recorded no error.
        /// </summary>
        public bool Save()
        {
            // Checks the password against the length limits and requirements before the device is
            // contacted; any problem is shown inline rather than in a dialog.
            var errorMessage = ChangeHardwarePasswordHelper.GetPasswordError(_ucPasswordBoxWithShow.Password, MinPasswordLength, MaxPasswordLength, PasswordRequirements);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                ShowPasswordInlineError(errorMessage);
                return false;
            }

            ResetErrorStates();
            _responseErrorMessage = "";

            using (var dialog = new DialogUserOperationConfirm())
            {
                // The credentials change runs inside the confirm dialog's action. Its bool result
                // is dropped, so Save detects failure only through _responseErrorMessage.
                dialog.ActionOnConfirm = () =>
                {
                    ApplyChangeCredentials(SelectedUser.UserName, _ucPasswordBoxWithShow.Password);
                };
                dialog.ConfirmationMessage = EditHardwareResources.ApplyHardwareUserWarningMessage;
                dialog.ConfirmButtonText = EditHardwareResources.ContinueButtonText;
                dialog.Text = EditHardwareResources.ApplyHardwareUserDialogsHeader;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(_responseErrorMessage))
                {
                    Utils.ShowMessageAsError(EditHardwareResources.ApplyHardwareUserDialogsHeader, _responseErrorMessage, this);
                    return false;
                }
            }

            Utils.ShowMessageAsInformation(EditHardwareResources.ApplyHardwareUserDialogsHeader, EditHardwareResources.ApplyHardwareUserSuccessMessage, this);
            return true;
        }

        /// <summary>
        /// Three messages carry extra text: unknown user inserts the new user name,
        /// not-allowed-while-using-it inserts the current user name, and a database error inserts
        /// the short application name. Two backend codes share the no-access message.
        /// </summary>
        private static string GetErrorMessage(int errorCode, string currentUserName, string newUserName)
        {
            // Handle known errors and return known and localized error messages
            switch (errorCode)
            {
                case HardwareCredentials_PasswordTooLong:
                    return EditHardwareResources.ErrorPasswordTooLong;
                case HardwareCredentials_PasswordTooWeak:
                    return EditHardwareResources.ErrorPasswordTooWeak;
                case HardwareCredentials_UnsupportedCharacters:
                    return EditHardwareResources.InlineErrorUnsupportedCharacter;
                case HardwareCredentials_OperationUnsupported:
                    return EditHardwareResources.ErrorOperationUnsupported;
                case HardwareCredentials_HardwareNotStarted:
                    return EditHardwareResources.ErrorHardwareNotStarted;
                case HardwareCredentials_HardwareReadOnly:
                    return EditHardwareResources.ErrorHardwareReadOnly;
                case HardwareCredentials_HardwareBlocked:
                    return EditHardwareResources.ErrorHardwareBlocked;
                case HardwareCredentials_HardwareNotEnabled:
                    return EditHardwareResources.ErrorHardwareNotEnabled;
                case HardwareCredentials_DatabaseError:
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.SaveUserSettingsinVMSError, OemResources.Instance.Manager.ApplicationNameShort);
                case BackendDeviceOperationNotAllowed:
                case HardwareRecorderCredentialsChange_NoAccess:
                    return EditHardwareResources.ErrorNoHardwareAccess;
                case BackendDeviceAnonymousOperationNotAllowed:
                    return EditHardwareResources.ErrorAnonymousUser;
                case HardwareRecorderCredentialsChange_UnknownUser:
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.ErrorUserNameNotRecognized, newUserName);
                case HardwareRecorderCredentialsChange_NotAllowedWhileUsingIt:
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.ErrorAccessDenied, currentUserName);
                default:
                    return EditHardwareResources.ErrorUnknownError;
            }
        }

        /// <summary>
        /// Starts the change on the Hardware object fetched by HardwareId, then blocks the calling
        /// thread and polls the task every 250 ms until it reaches a final status or an exception
        /// is caught.
        /// </summary>
        public bool ApplyChangeCredentials(string userName, string password)
        {
            var hardware = _vmoClient.Repositories.GetObjectById<Hardware>(HardwareId, true);
            var task = hardware.HardwareCredentialsChange(userName, password);
            // Inactive and InProgress only break out of the switch, which leads to the sleep and
            // another poll; every other status returns.
            while (true) // Will be breaked/returned in this method
            {
                try
                {
                    task.Refresh();
                    switch (task.Status)
                    {
                        case AsyncTaskStatus.Succeeded:
                            // The selected entry becomes CurrentUser and takes the new password,
                            // so a later HasPendingChanges sees no change for this user and
                            // password.
                            CurrentUser = SelectedUser;
                            CurrentUser.UserPassword = password;

                            OnSettingsChanged?.Invoke(this, new HardwareSettingsChangedEventArgs { NewUser = new HardwareUser(CurrentUser) });
                            this.Invoke((EditHardware.ReloadChangesCallback)ReloadChanges);  // Reload and refresh before saving
                            // Invoke runs both callbacks on the control's UI thread. SaveChanges
                            // gets two nulls followed by the user name and the password.
                            this.Invoke(SaveChanges, null, null, userName, password);
                            return true;
                        case AsyncTaskStatus.Failed:
                            // Wraps the mapped code message in the update-failed header. The
                            // hardware's stored user name is passed as the current user for the
                            // access-denied text.
                            _responseErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.HeaderUpdateCredentialsError, GetErrorMessage(task.ErrorResult.ErrorCode, hardware.UserName, userName));
                            return false;
                        default:
                            // Any status not listed, other than the two polling states, is
                            // reported as an unknown error.
                            _responseErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.HeaderUpdateCredentialsError, EditHardwareResources.ErrorUnknownError);
                            return false;
                        case AsyncTaskStatus.Inactive:
                        case AsyncTaskStatus.InProgress:
                            break; // Continue pulling task
                    }
                }
                catch (VmoException exception)
                {
                    App.Logger.LogError($"{nameof(ApplyChangeCredentials)} failed: {{0}}", exception);
                    _responseErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.HeaderUpdateCredentialsError, EditHardwareResources.ErrorUnknownError);
                    return false;
                }
                catch (NotSupportedException exception)
                {
                    App.Logger.LogError($"{nameof(ApplyChangeCredentials)} failed: {{0}}", exception);
                    _responseErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.HeaderUpdateCredentialsError, EditHardwareResources.ErrorUnknownError);
                    return false;
                }
                catch (InvalidOperationException exception)
                {
                    App.Logger.LogError($"{nameof(ApplyChangeCredentials)} failed: {{0}}", exception);
                    _responseErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, EditHardwareResources.HeaderUpdateCredentialsError, EditHardwareResources.ErrorUnknownError);
                    return false;
                }

                System.Threading.Thread.Sleep(250);
            }
        }

        /// <summary>
        /// For example, choosing a user other than CurrentUser empties the password box, so this
        /// stays false until a password is entered.
        /// </summary>
        public bool HasPendingChanges()
        {
            var selectedHardwareUser = SelectedUser;

            if (selectedHardwareUser == null)
            {
                return false;
            }
            else if (string.IsNullOrWhiteSpace(_ucPasswordBoxWithShow.Password) || string.IsNullOrWhiteSpace(selectedHardwareUser.UserName))
            {
                return false;
            }
            else if (selectedHardwareUser.UserName == CurrentUser.UserName && _ucPasswordBoxWithShow.Password == CurrentUser.UserPassword)
            {
                return false;
            }

            return true;
        }

        private void ShowHideWarning()
        {
            // Only a selected user with level 0 hides the warning; no selection or any other level
            // shows it.
            if (SelectedUser == null || SelectedUser.UserLevel != 0)
            {
                this.imgWarning.Visible = true;
                this.lblUserEditWarning.Visible = true;
            }
            else
            {
                this.imgWarning.Visible = false;
                this.lblUserEditWarning.Visible = false;
            }
        }

        private void ShowPasswordInlineError(string errorMessage)
        {
            this.inlinePasswordErrorLabel.Visible = true;
            this.inlinePasswordErrorLabel.Text = errorMessage;
        }

        /// <summary>
        /// Only hides the label; its text stays until the next inline error replaces it.
        /// </summary>
        private void ResetErrorStates()
        {
            this.inlinePasswordErrorLabel.Visible = false;
        }

        /// <summary>
        /// Reads whatever the handler's last successful pull stored, so it is called only after a
        /// successful pull.
        /// </summary>
        private void UpdateNetworkSettingsDataLabels()
        {
            lblIpAddressData.Text = _networkSettingsHandler.HardwareSettings.IP;
            lblMaskData.Text = _networkSettingsHandler.HardwareSettings.SubnetMask;
            lblGatewayData.Text = _networkSettingsHandler.HardwareSettings.DefaultGateway;
        }

        /// <summary>
        /// Toggles every user-editing control together. The password box must already exist, so
        /// this can only run once Load has created it.
        /// </summary>
        private void EnableUserHandlingControls(bool enable)
        {
            cmbUserName.Enabled = enable;
            btnGeneratePassword.Enabled = enable;
            _ucPasswordBoxWithShow.Enabled = enable;
            llblAddUser.Enabled = enable;
            llblDeleteUsers.Enabled = enable;
        }
    }
}
