/*
 * A password text box with an eye button that switches between masked and plain display,
 * optionally loading the stored password from the management server the first time it is revealed.
 * Three flags track the box state. The first text change after a fill counts as the fill itself,
 * later changes mark the box as edited, and the first key press after a fill clears the box. The
 * constructor and InitializePasswordAndBooleans reset these flags; setting the Password property
 * alone does not. The eye is shown and reacts to clicks only when the change-password feature is
 * licensed.
 */
using System;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    public partial class UserControlPasswordBoxWithShow : UserControl
    {
        /// <summary>
        /// When true, revealing a box that has not been edited replaces its text with the password
        /// read from the server.
        /// </summary>
        private bool _getPassFromServerOnView;
        private readonly bool _isChangePasswordFeatureLicensed;
        private readonly Guid _hardwareId;
        private VmoClient _vmoClient;
        /// <summary>
        /// Stays true until a text change that follows the fill's own change; while it is true, a
        /// reveal may still read the server password.
        /// </summary>
        private bool _passwordBoxUntouched;
        /// <summary>
        /// Absorbs the TextChanged raised by the fill itself, so that change does not count as a
        /// user edit.
        /// </summary>
        private bool _firstTouchOfPasswordBox;
        private bool _keyPressFirst;

        public string Password
        {
            get { return txtPassword.Text; }
            set
            {
                txtPassword.Text = value;
            }
        }
        public bool AllowEdit
        {
            get { return txtPassword.Enabled; }
            set
            {
                txtPassword.Enabled = value;
            }
        }

        public event EventHandler OnPasswordChanged;

        public UserControlPasswordBoxWithShow(bool getPassFromServerOnView, bool isChangePasswordFeatureLicensed, Guid hardwareId, VmoClient vmoClient)
        {
            _getPassFromServerOnView = getPassFromServerOnView;
            _isChangePasswordFeatureLicensed = isChangePasswordFeatureLicensed;
            _hardwareId = hardwareId;
            _vmoClient = vmoClient;
            _passwordBoxUntouched = true;
            _firstTouchOfPasswordBox = true;
            _keyPressFirst = true;
            InitializeComponent();
        }

        /// <summary>
        /// Resets all three flags before assigning, so the TextChanged raised by this assignment is
        /// taken up by _firstTouchOfPasswordBox. If the new text equals the current text, no
        /// TextChanged fires, and the next change is taken as the fill instead.
        /// </summary>
        public void InitializePasswordAndBooleans(string password)
        {
            _passwordBoxUntouched = true;
            _firstTouchOfPasswordBox = true;
            _keyPressFirst = true;
            Password = password;
        }

        private void UserControlPasswordBoxWithShow_Load(object sender, EventArgs e)
        {
            Dock = DockStyle.Fill;

            if (_isChangePasswordFeatureLicensed)
            {
                imgViewPassword.Visible = true;
                imgViewPassword.Image = Resources.eye_16_x_16;
            }
            else
            {
                imgViewPassword.Visible = false;
            }
        }

        private static void SeeHidePassword(TextBox textBox, PictureBox pictureBox)
        {
            // PasswordChar '*' masks the text and (char)0 shows it plainly; any other mask
            // character counts as shown and is switched to '*'.
            if (textBox.PasswordChar == '*')
            {
                textBox.PasswordChar = (char)0;
                pictureBox.Image = Resources.eye_16_x_16_hide;
            }
            else
            {
                textBox.PasswordChar = '*';
                pictureBox.Image = Resources.eye_16_x_16;
            }
        }

        private string GetPasswordFromServer()
        {
            // Looks up the hardware object by _hardwareId through the management server connection
            // and reads its password.
            return _vmoClient.ManagementServer.Repositories.GetObjectById<Hardware>(_hardwareId, true).ReadPassword();
        }

        private void imgViewPassword_Click(object sender, EventArgs e)
        {
            if (!_isChangePasswordFeatureLicensed) return;

            // If the fetched text differs from the current text, the TextChanged it raises marks
            // the box as touched. Later clicks then only toggle masking, without another server
            // read.
            if (_getPassFromServerOnView && _passwordBoxUntouched)
            {
                try
                {
                    string passwordFromServer = GetPasswordFromServer();
                    txtPassword.Text = passwordFromServer;
                }
                catch (VmoUnauthorizedAccessException)
                {
                    // On missing permission the error is shown and logged, and the method returns
                    // before toggling, so the masking state is unchanged.
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, this);
                    Client.App.Logger.LogError(AddInResources.MsgBoxAccountMissingPermissions);
                    return;
                }
            }

            SeeHidePassword(txtPassword, imgViewPassword);
        }

        /// <summary>
        /// Wraps the entry in an AuditLogCommand and sends it over the application-wide command
        /// channel without waiting for a reply.
        /// </summary>
        private static void DoAuditLog(LogEntryAudit logEntry)
        {
            AuditLogCommand auditLogCommand = new AuditLogCommand(logEntry);
            Client.StaticApp.App.ServerCommandResponse.SendCommand(auditLogCommand);
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            // Subscribers are notified of every change, including programmatic fills and the
            // server read.
            OnPasswordChanged?.Invoke(this, EventArgs.Empty);
            if (_firstTouchOfPasswordBox)
            {
                _firstTouchOfPasswordBox = false;
            }
            else
            {
                _passwordBoxUntouched = false;
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // _keyPressFirst is set in the constructor and in InitializePasswordAndBooleans. So only
            // the first key press after each fill clears the box, and that keystroke replaces the
            // prefilled text instead of appending to it.
            if (_keyPressFirst)
            {
                (sender as TextBox).Text = string.Empty;
                _keyPressFirst = false;
            }
        }
    }
}
