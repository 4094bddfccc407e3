/*
 * A wizard page that collects a decryption password and, when project mode is switched on, an
 * optional new project password typed twice. Load reports the Processing page state. After that,
 * each change to the decryption box reports Succeeded if the box is non-empty and Processing if it
 * is empty. The project controls are hidden at construction and shown by setting
 * DisplayProjectPasswordControls; the checkbox enables their entry boxes. ReadyForNextState checks
 * the new password only while the checkbox is checked. On failure it shows the alert icon and an
 * error text.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Application.Login;
using VideoOS.RemoteClient.Application.UI.Offline.Resources;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    /// <summary>
    /// Interaction logic for PasswordControl.xaml
    /// </summary>
    internal partial class PasswordControl : UserControl, ISelectDatabaseUserControl
    {
        /// <summary>
        /// Alert icon that ReadyForNextState puts beside the error text; setting the image source
        /// to null hides it again.
        /// </summary>
        protected ImageSource _alertImage;

        /// <summary>
        /// Inclusive length bounds for a new project password: lengths 8 through 50 pass, while 7
        /// or 51 fail.
        /// </summary>
        private readonly int MinProjectPasswordLength = 8;
        private readonly int MaxProjectPasswordLength = 50;

        public PasswordControl()
        {
            InitializeComponent();

            // The icon is built once, from a resource embedded in this assembly whose name is the
            // assembly name plus ".resources." plus the file name. The System.Drawing image is
            // then converted into a WPF ImageSource.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string executingAssemblyName = executingAssembly.GetName().Name;
            System.Drawing.Image image =
                System.Drawing.Image.FromStream(
                    executingAssembly.GetManifestResourceStream(executingAssemblyName + ".resources." +
                                                                "Alert or Warning 1 24 n p.png"));
            _alertImage = BitmapConverter.ConvertImageToBitmapSource(image);

            // The project controls start hidden, so the simple decryption-only layout is the
            // default.
            EnableProjectPasswordControls(visible: false);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _decryptionPasswordPasswordBox.Focus();
        }

        public string DecryptionPassword => _decryptionPasswordPasswordBox.Password;

        /// <summary>
        /// Set to true to display The password control for Backup/SaveProject
        /// Default value is false, in which case a simple dialog is displayed to enter decryption password for a backup
        /// </summary>
        public bool DisplayProjectPasswordControls { set => EnableProjectPasswordControls(value); }
        /// <summary>
        /// An unchecked or indeterminate (null) checkbox both read as false.
        /// </summary>
        public bool NewProjectPasswordEntered => _useProjectPasswordCheckBox.IsChecked.GetValueOrDefault();

        public string NewProjectPassword => _projectPasswordPasswordBox.Password;

        public event EventHandler<WizardPageStateUpdateEventArgs> WizardPageStateUpdate;
        private void FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState pageState)
        {
            // The null check makes raising the event do nothing while no handler is attached.
            if (WizardPageStateUpdate != null)
            {
                WizardPageStateUpdate(this, new WizardPageStateUpdateEventArgs(pageState));
            }
        }

        private void _decryptionPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Only the presence of a password is checked here, not whether it is correct. One
            // character is enough to report Succeeded.
            if (_decryptionPasswordPasswordBox.Password.Length > 0)
            {
                FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Succeeded);
            }
            else
            {
                FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Processing);
            }
        }

        private void _useProjectPasswordCheckBox_CheckedChange(object sender, RoutedEventArgs e)
        {
            // Unchecking clears both boxes and any error shown, so stale input is neither checked
            // nor displayed later.
            if (!_useProjectPasswordCheckBox.IsChecked.GetValueOrDefault())
            {
                _projectPasswordPasswordBox.Password = string.Empty;
                _retypeProjectPasswordPasswordBox.Password = string.Empty;

                _errorMessageImage.Source = null;
                _errorMessageTextBlock.Text = string.Empty;
            }

            // This re-reads the checkbox to update the enabled state, and it also makes the
            // project controls visible.
            EnableProjectPasswordControls(visible: true);
        }

        /// <summary>
        /// Hidden is used rather than Collapsed, so the controls keep their layout space. The
        /// enabled state follows the checkbox whether the controls are visible or not.
        /// </summary>
        private void EnableProjectPasswordControls(bool visible)
        {
            _projectPasswordDescriptionTextBlock.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            _useProjectPasswordCheckBox.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            _projectPasswordTextBlock.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            _projectPasswordPasswordBox.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            _retypeProjectPasswordTextBlock.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
            _retypeProjectPasswordPasswordBox.Visibility = visible ? Visibility.Visible : Visibility.Hidden;

            bool bEnableProjectPassword = _useProjectPasswordCheckBox.IsChecked.GetValueOrDefault();
            _projectPasswordTextBlock.IsEnabled = bEnableProjectPassword;
            _projectPasswordPasswordBox.IsEnabled = bEnableProjectPassword;
            _retypeProjectPasswordTextBlock.IsEnabled = bEnableProjectPassword;
            _retypeProjectPasswordPasswordBox.IsEnabled = bEnableProjectPassword;
        }

        #region ISelctDatabaseUserControl Members

        public void Load()
        {
            // The page starts in Processing, so the wizard waits until the decryption-box handler
            // reports Succeeded.
            FireWizardPageStateUpdateEvent(WizardPageStateUpdateEventArgs.PageState.Processing);
        }

        public void Cancel()
        { }

        public bool ReadyForNextState()
        {
            // With the checkbox unchecked, the page always passes and any earlier error is
            // cleared.
            if (_useProjectPasswordCheckBox.IsChecked.GetValueOrDefault())
            {
                // Length is checked before the match: a 5-character password typed identically
                // twice still gets the wrong-length message.
                if ((_projectPasswordPasswordBox.Password.Length < MinProjectPasswordLength) ||
                    (_projectPasswordPasswordBox.Password.Length > MaxProjectPasswordLength))
                {
                    _errorMessageImage.Source = _alertImage;
                    _errorMessageTextBlock.Text = Strings.ProjectPasswordErrorWrongLength;

                    // In both failure cases, focus goes back to the first project password box.
                    _projectPasswordPasswordBox.Focus();
                    return false;
                }
                else if (_projectPasswordPasswordBox.Password != _retypeProjectPasswordPasswordBox.Password)
                {
                    _errorMessageImage.Source = _alertImage;
                    _errorMessageTextBlock.Text = Strings.ProjectPasswordErrorNoMatch;

                    _projectPasswordPasswordBox.Focus();
                    return false;
                }
            }

            // Clears any error left by an earlier failed attempt.
            _errorMessageImage.Source = null;
            _errorMessageTextBlock.Text = string.Empty;
            return true;
        }

        public string WizardBarHeader => resources.Strings.PasswordCtrlWizardBarHeader;
        public string WizardBarInstruction => resources.Strings.PasswordCtrlWizardBarInstruction;

        #endregion
    }
}
