/*
 * Code-behind for a WPF dialog that either sets a new offline project password or changes an
 * existing one, depending on the mode passed to the constructor. The constructor sets titles,
 * labels and initial focus, and in create mode it hides the old-password row. OK runs
 * ValidatePassword, which checks the old password through the offline manager in change mode, then
 * the new password's length, then that both entries match. The first failure shows the alert image
 * and a message and stops. Only after success is NewProjectPassword filled and the dialog closed
 * with a true result; any edit in a password box clears the shown error.
 */
using System.Windows;
using System.Windows.Media;
using Managers = VideoOS.RemoteClient.Application.Managers;
using Visibility = System.Windows.Visibility;
using Image = System.Drawing.Image;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Application.UI.Offline
{
    public partial class ProjectPasswordEdit
    {
        #region Public enumerations

        public enum ProjectPasswordMode
        {
            CreatePassword,
            ChangePassword,
        }

        #endregion

        #region Protected properties

        // Dialog modes
        protected ProjectPasswordMode _projectPasswordMode;

        // Passwords 
        protected Managers.OfflineManager _offlineManager;
        /// <summary>
        /// Stays empty unless OK passes validation, so callers should read NewProjectPassword only
        /// after a true dialog result.
        /// </summary>
        protected string _newProjectPassword = string.Empty;

        // Password contolls
        private readonly int MinProjectPasswordLength = 8;
        /// <summary>
        /// Both limits are inclusive: lengths 8 through 50 pass, while 7 or 51 characters fail the
        /// length check.
        /// </summary>
        private readonly int MaxProjectPasswordLength = 50;

        // Images
        protected ImageSource _alertImage;

        #endregion

        public ProjectPasswordEdit(ProjectPasswordMode projectPasswordMode, Managers.OfflineManager offlineManager)
        {
            _projectPasswordMode = projectPasswordMode;
            _offlineManager = offlineManager;

            InitializeComponent();

            FlowDirection = LanguageControl.SelectedFlowDirection;


            // Images
            Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = executingAssembly.GetName().Name;
            // The alert icon is loaded from a manifest resource whose name is built from the
            // assembly name, so renaming the assembly or the resource breaks this lookup.
            Image image = Image.FromStream(executingAssembly.GetManifestResourceStream(string.Concat(assemblyName, ".resources.", "Alert or Warning 1 24 n p.png")));
            if (image != null)
            {
                // Converted once here and reused for every error message, because the WPF Image
                // control needs an ImageSource rather than a System.Drawing image.
                _alertImage = image.ConvertImageToBitmapSource();
            }

            // Inititalize control states
            if (_projectPasswordMode == ProjectPasswordMode.CreatePassword)
            {
                Title = Offline.Resources.Strings.ProjectPasswordCreateTitle;
                _headerTextBlock.Text = Offline.Resources.Strings.ProjectPasswordCreateHeader;

                // Hidden rather than collapsed, so the layout keeps the old-password row's space
                // in create mode.
                _oldPasswordTextBlock.Visibility = Visibility.Hidden;
                _oldPasswordPasswordBox.Visibility = Visibility.Hidden;
                _passwordTextBlock.Text = Offline.Resources.Strings.ProjectPasswordPassword;
                _retypePasswordTextBlock.Text = Offline.Resources.Strings.ProjectPasswordRetypePassword;

                _passwordPasswordBox.Focus();
            }
            else
            {
                Title = Offline.Resources.Strings.ProjectPasswordChangeTitle;
                _headerTextBlock.Text = Offline.Resources.Strings.ProjectPasswordChangeHeader;

                _oldPasswordTextBlock.Text = Offline.Resources.Strings.ProjectPasswordOldPassword;
                _passwordTextBlock.Text = Offline.Resources.Strings.ProjectPasswordNewPassword;
                _retypePasswordTextBlock.Text = Offline.Resources.Strings.ProjectPasswordRetypeNewPassword;

                _oldPasswordPasswordBox.Focus();
            }
        }

        /// <summary>
        /// Read-only for callers; only the OK handler sets the backing field.
        /// </summary>
        internal string NewProjectPassword
        {
            get { return _newProjectPassword; }
        }

        #region Event handlers

        private void _oldPasswordPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ClearErrorMessage();
        }

        private void _passwordPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ClearErrorMessage();
        }

        private void _retypePasswordPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ClearErrorMessage();
        }

        private void CommandBinding_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ShowHelp();
        }

        private void _helpButton_Click(object sender, RoutedEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ShowHelp(RemoteClient.Application.Common.HelpTopicId.ProjectPasswordEdit);
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            // A failed validation leaves the dialog open, with the error shown and the offending
            // box focused.
            if (ValidatePassword())
            {
                _newProjectPassword = _passwordPasswordBox.Password;
                DialogResult = true;
                Close();
            }
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        #endregion

        #region Protected methods

        protected bool ValidatePassword()
        {
            // Without an offline manager validation always fails, so OK does nothing and only
            // Cancel can close the dialog.
            if (_offlineManager == null)
            {
                return false;
            }

            // Clear error
            ClearErrorMessage();

            // Validate old password for ChangePassword mode
            if (_projectPasswordMode == ProjectPasswordMode.ChangePassword)
            {
                // Checked first, so a wrong old password is reported even when the new password is
                // also invalid.
                if (! _offlineManager.IsProjectPasswordValid(_oldPasswordPasswordBox.Password))
                {
                    _errorMessageImage.Source = _alertImage;
                    _errorMessageTextBlock.Text = Offline.Resources.Strings.ProjectPasswordErrorOldPwdIncorrect;
                    _oldPasswordPasswordBox.Focus();
                    return false;
                }
            }

            // Validate new password length
            if (_passwordPasswordBox.Password.Length < MinProjectPasswordLength || _passwordPasswordBox.Password.Length > MaxProjectPasswordLength)
            {
                // The length check comes before the match check, so entering "abc" and "abd" shows
                // the length message, not the mismatch one.
                _errorMessageImage.Source = _alertImage;
                _errorMessageTextBlock.Text = Offline.Resources.Strings.ProjectPasswordErrorWrongLength;
                _passwordPasswordBox.Focus();
                return false;
            }

            // Validate that two new passwords match
            if (_passwordPasswordBox.Password != _retypePasswordPasswordBox.Password)
            {
                _errorMessageImage.Source = _alertImage;
                _errorMessageTextBlock.Text = Offline.Resources.Strings.ProjectPasswordErrorNoMatch;
                _passwordPasswordBox.Focus();
                return false;
            }

            return true;
        }

        protected void ClearErrorMessage()
        {
            // Clearing the source hides the alert icon together with the text.
            _errorMessageImage.Source = null;
            _errorMessageTextBlock.Text = string.Empty;
        }

        #endregion
    }
}
