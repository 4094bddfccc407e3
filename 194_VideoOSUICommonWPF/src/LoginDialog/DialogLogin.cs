/*
 * Backs a modal login dialog as its bindable view model. A constructor picks the sub view model: a
 * server login model, or one of three project-opening models chosen by password mode. Show creates
 * a DialogLoginWindow owned by the application's main window, lets an optional handler adjust it,
 * starts connecting at once if the sub view model asks for auto login, and then blocks until the
 * window closes. Connect and Cancel disable their buttons and hand off to the sub view model, and
 * the window re-enables them when it hears back. A static flag lets the restart warning appear
 * only for the first server-login dialog built in the process.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.Common;
using VideoOS.Common.Definition;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.LoginDialog.resources;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.UI.Common.WPF.LoginDialog
{
    /// <summary>
    /// Carries a failed connect's exception and result to the window, which shows the exception
    /// message only when it is not null.
    /// </summary>
    public sealed class ConnectionErrorEventArgs : EventArgs
    {
        private Exception _exception;
        public Exception Exception
        {
            get { return _exception; }
        }
        public VideoOS.Common.DialogLoginResult DialogLoginResult
        {
            get;
            private set;
        }

        internal ConnectionErrorEventArgs(Exception ex, VideoOS.Common.DialogLoginResult dialogResult)
        {
            _exception = ex;
            DialogLoginResult = dialogResult;
        }
    }

    /// <summary>
    /// ShowMessage is true only for a non-empty message, so the parameterless constructor means the
    /// window closes without a message box.
    /// </summary>
    public sealed class ConnectEventArgs : EventArgs
    {
        private string _message;
        private WpfMessageBoxImage _icon;

        public bool ShowMessage { get { return !string.IsNullOrEmpty(_message); } }
        public string Message { get { return _message; } }
        public WpfMessageBoxImage MessageBoxIcon { get { return _icon; } }

        internal ConnectEventArgs() { }
        internal ConnectEventArgs(string message, WpfMessageBoxImage icon)
        {
            _message = message;
            _icon = icon;
        }
    }

    /// <summary>
    /// The dialog calls Connect and Cancel, and the window subscribes to all four events to update
    /// progress, buttons and the dialog result.
    /// </summary>
    public interface ISubViewModel
    {
        event EventHandler<ConnectEventArgs> ConnectCompleted;
        event EventHandler<ConnectionErrorEventArgs> ErrorOccurred;
        event EventHandler<CancelingEventArgs> Canceling;
        event EventHandler CancelCompleted;
        Visibility ConnectButtonVisibility { get; }
        bool IsCanceling { get; }
        bool AutoLogin { get; }
        string DialogTitle { get; }
        void Connect();
        void Cancel();
    }

    public enum ShowRestartWarningMode
    {
        NoWarning,
        RestartedAfterUserInactivity,
        RestartedByTimeProfile
    }

    public enum OpenProjectPasswordMode
    {
        NoPassword,
        ProjectPassword,
        SourcePasswords
    }

    public enum ResultType
    {
        Success,
        Error,
        WrongProjectPassword,
    }

    public class DialogLogin : INotifyPropertyChanged
    {
    

        private DialogLoginWindow _loginWindow;
        private double _progress;
        private string _progressText;
        private ImageSource _bannerImage;
        private IPreConfigureDialogHandler _preConfigureDialogHandler;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<HelpRequestedEventArgs> HelpRequestEvent;

        /// <summary>
        /// Passed on in HelpRequestedEventArgs so help can be looked up for the dialog's language
        /// directory.
        /// </summary>
        private string LangDir
        {
            get;
            set;

        }

        /// <summary>
        /// Progress update
        /// </summary>
        public double Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                // Raises PropertyChanged on every set, even when the value is unchanged, so the
                // bound progress bar always refreshes.
                _progress = value;
                FirePropertyChanged("Progress");
            }
        }

        /// <summary>
        /// Progress text update
        /// </summary>
        public string ProgressText
        {
            get
            {
                return _progressText;
            }
            set
            {
                _progressText = value;
                FirePropertyChanged("ProgressText");
            }
        }

        /// <summary>
        /// System was automatically restarted by inactivity or a time profile
        /// </summary>
        public string RestartedText
        {
            get
            {
                // NoWarning gives an empty string, which matches RestartedWarningVisible returning
                // Collapsed for the same mode.
                switch (ShowRestartedWarning)
                {
                    case ShowRestartWarningMode.RestartedAfterUserInactivity:
                        return Strings.RestartedAfterInactivityWarning;
                    case ShowRestartWarningMode.RestartedByTimeProfile:
                        return Strings.RestartedAfterTimeProfileWarning;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// This controls the visibility of the restarted warnings.
        /// </summary>
        public Visibility RestartedWarningVisible
        {
            get
            {
                switch (ShowRestartedWarning)
                {
                    case ShowRestartWarningMode.RestartedAfterUserInactivity:
                    case ShowRestartWarningMode.RestartedByTimeProfile:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Starts true so the button is usable. Connect sets it false, and the window sets it back
        /// to true after an error or a completed cancel.
        /// </summary>
        private bool _connectEnabled = true;
        public bool ConnectEnabled
        {
            get
            {
                return _connectEnabled;
            }
            set
            {
                _connectEnabled = value;
                FirePropertyChanged("ConnectEnabled");
            }
        }

        private bool _cancelEnabled = true;
        public bool CancelEnabled
        {
            get
            {
                return _cancelEnabled;
            }
            set
            {
                _cancelEnabled = value;
                FirePropertyChanged("CancelEnabled");
            }
        }


        /// <summary>
        /// Neither this nor RestartedText or RestartedWarningVisible raises PropertyChanged, so the
        /// constructor's value is what the window reads when it binds.
        /// </summary>
        public ShowRestartWarningMode ShowRestartedWarning
        {
            get;
            set;
        }


        /// <summary>
        /// Title icon to the dialog
        /// </summary>
        public ImageSource TitleIcon
        {
            get;
            set;
        }

        /// <summary>
        /// Banner image to the dialog
        /// </summary>
        public ImageSource BannerImage
        {
            get
            {
                return _bannerImage;
            }
            set
            {
                _bannerImage = value;
                FirePropertyChanged("BannerImage");
            }
        }

        /// <summary>
        /// The model to be shown in the dialog
        /// </summary>
        public ISubViewModel SubViewModel
        {
            get;
            set;
        }


        /// <summary>
        /// Forwards to the sub view model, which a constructor must have set before this is read.
        /// </summary>
        public bool IsCanceling
        {
            get
            {
                return SubViewModel.IsCanceling;
            }
        }

        public DialogLogin(UIConnectionInfo uiConnectionInfo, string langDir)
            : this(uiConnectionInfo, langDir, false, ShowRestartWarningMode.NoWarning, null)
        {
        }

        public DialogLogin(UIConnectionInfo uiConnectionInfo, string langDir, bool ensureDomain, ShowRestartWarningMode showRestartWarningMode,
                            IPreConfigureDialogHandler preConfigureDialogHandler)
        {
            // On a new instance the banner is still null here, so the connection info's logo
            // becomes the banner.
            if (BannerImage == null)
            {
                BannerImage = uiConnectionInfo.LogoImage;
            }
            // The mode must be stored before HandleShowRestartedWarningMode, which may reset it
            // and clear AutoLogin on the same connection info that the ServerLoginModel is then
            // built from.
            ShowRestartedWarning = showRestartWarningMode;
            HandleShowRestartedWarningMode(uiConnectionInfo);
            SubViewModel = new ServerLoginModel(uiConnectionInfo) { EnsureDomain = ensureDomain };
            LangDir = langDir;
            _preConfigureDialogHandler = preConfigureDialogHandler;
        }


        /// <summary>
        /// Project dialogs get no banner and no restart warning. A mode value outside the three
        /// listed cases leaves SubViewModel null.
        /// </summary>
        public DialogLogin(OpenProjectPasswordMode projectMode,
                            OfflineConnectionInfo projectInfo, string langDir, IPreConfigureDialogHandler preConfigureDialogHandler)
        {
            LangDir = langDir;
            _preConfigureDialogHandler = preConfigureDialogHandler;
            switch (projectMode)
            {
                case OpenProjectPasswordMode.NoPassword:
                    SubViewModel = new ProjectWithoutPasswordModel(projectInfo);
                    break;
                case OpenProjectPasswordMode.ProjectPassword:
                    SubViewModel = new ProjectWithPasswordModel(projectInfo);
                    break;
                case OpenProjectPasswordMode.SourcePasswords:
                    SubViewModel = new ProjectWidthSourcePasswordModel(projectInfo, _preConfigureDialogHandler);
                    break;
            }
        }

        public void UpdateProgress(double progress, string text)
        {
            Progress = progress;
            ProgressText = text;
        }

        /// <summary>
        /// Returns true only when the window closes with DialogResult true, which the
        /// connect-completed handler sets. A false or null result, such as closing the window,
        /// gives false.
        /// </summary>
        public bool Show()
        {
            var owner = Application.Current.MainWindow;
            _loginWindow = new DialogLoginWindow(this) { Owner = owner };

            // The pre-configure handler runs before any auto login, so its changes to the window
            // are in place before connecting starts.
            if (_preConfigureDialogHandler != null)
            {
                _preConfigureDialogHandler.PreConfigureDialog(_loginWindow);
            }           

            // Auto login starts connecting before ShowDialog, so progress can already be running
            // when the window appears.
            if (SubViewModel.AutoLogin)
            {
                Connect();
            }

            var result = _loginWindow.ShowDialog();
            if (result.HasValue && result.Value)
                return true;
            else
                return false;
		}

        /// <summary>
        /// Static, so every DialogLogin in the process shares it. Only the server-login constructor
        /// reads or clears it.
        /// </summary>
        private static bool _isFirstLogin = true;
        private void HandleShowRestartedWarningMode(UIConnectionInfo uiConnectionInfo)
        {
            // For example, a second server dialog built with RestartedByTimeProfile is forced to
            // NoWarning, so RestartedWarningVisible returns Collapsed.
            if (!_isFirstLogin)
            {
                ShowRestartedWarning = ShowRestartWarningMode.NoWarning;
            }

            if (ShowRestartedWarning == ShowRestartWarningMode.RestartedAfterUserInactivity
                || ShowRestartedWarning == ShowRestartWarningMode.RestartedByTimeProfile)
            {
                // While a warning is shown, AutoLogin is turned off on the connection info, so
                // login is not started automatically from it.
                uiConnectionInfo.AutoLogin = false;
            }
            _isFirstLogin = false;
        }

        private void FirePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void FireHelpRequested()
        {
            var handler = HelpRequestEvent;
            if (handler != null)
            {
                // The help arguments carry the login window as the control and LangDir, and this
                // is a no-op until Show has created the window.
                handler(this, new HelpRequestedEventArgs(366, (Control)_loginWindow, LangDir));
            }
        }

        internal void Connect()
        {
            // The button is disabled before the sub view model starts, so a second click cannot
            // start a second connect. The window's error or cancel-completed handlers re-enable
            // it.
            ConnectEnabled = false;
            SubViewModel.Connect();
        }

        internal void Cancel()
        {
            // The sub view model is asked to cancel first, and the cancel button is disabled
            // afterwards until the window re-enables it on error or cancel completion.
            SubViewModel.Cancel();
            CancelEnabled = false;
        }
    }
}
