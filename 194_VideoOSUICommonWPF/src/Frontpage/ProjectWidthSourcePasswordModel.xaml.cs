using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using VideoOS.Common;
using VideoOS.Common.Login;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// This is the model object for the front page view that is used when opening a project
    /// with password sources specified
    /// </summary>
    public class ProjectWidthSourcePasswordModel : OfflineLoginModelBase
    {
        private IList<OfflinePasswordSourceInfo> _passwordSourceInfoList;
        private bool _passwordListIsEnabled = true;
        private bool _connectEnabled = true;
        private bool _cancelEnabled = true;

        /// <summary>
        /// Initializes a new instance of the ProjectWidthSourcePasswordModel class.
        /// </summary>
        public ProjectWidthSourcePasswordModel(IOfflineConnectionInfo projectInfo)
            : base(projectInfo)
        {
            // The list is kept by reference from projectInfo, and PasswordSourceInfoList wraps it
            // without copying.
            _passwordSourceInfoList = projectInfo.PasswordSourceInfos;
        }

        /// <summary>
        /// Get whether auto login is enabled or not
        /// </summary>
        public override bool AutoLogin => false;

        /// <summary>
        /// Gets the view
        /// </summary>
        public override UserControl View => new ProjectWidthSourcePasswordControl
        {
            DataContext = this
        };


        /// <summary>
        /// AutoLogin is false for this model, so this runs only after the user presses Connect.
        /// </summary>
        internal override void LoginConnectedCompleted(object sender, ConnectEventArgs e)
        {
            IsConnecting = false;
            var openProjectResult = e.DialogLoginResult as OpenProjectResult;

            if (openProjectResult != null && openProjectResult.DatabaseErrors.Count > 0)
            {
                ShowProjectErrorDialog(openProjectResult);
            }
            FireConnectedCompletedEvent(e);
        }

        internal override void LoginCancelledCompleted(object sender, System.EventArgs e)
        {
            IsConnecting = false;
            // Controls disabled by Connect and Cancel are turned back on so the user can edit
            // passwords and retry.
            EnableControls();
        }

        internal override void LoginErrorOccurred(object sender, ConnectionErrorEventArgs e)
        {
            IsConnecting = false;
            if (e.DialogLoginResult is OpenProjectResult &&
                (e.DialogLoginResult as OpenProjectResult).DatabaseErrors.Count > 0)
            {
                ShowProjectErrorDialog(e.DialogLoginResult as OpenProjectResult);

                new ConnectionErrorEventArgs(null, null);
            }
            // Controls are re-enabled after any error so other passwords can be tried. Unlike
            // ProjectWithoutPasswordModel, the error message is not shown as status.
            EnableControls();
            UpdateProgress(0f, string.Empty);
        }

        /// <summary>
        /// Gets a bool that tells you if the password list is enabled
        /// </summary>
        public bool PasswordListIsEnabled
        {
            get => _passwordListIsEnabled;
            set
            {
                if (_passwordListIsEnabled != value)
                {
                    _passwordListIsEnabled = value;
                    FirePropertyChanged("PasswordListIsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets a read-only list of password source info
        /// </summary>
        public ReadOnlyCollection<OfflinePasswordSourceInfo> PasswordSourceInfoList =>
            new ReadOnlyCollection<OfflinePasswordSourceInfo>(_passwordSourceInfoList);

        /// <summary>
        /// Gets a bool that tells you if the connect is enabled
        /// </summary>
        public bool ConnectEnabled
        {
            get => _connectEnabled;
            set
            {
                if (_connectEnabled != value)
                {
                    _connectEnabled = value;
                    FirePropertyChanged("ConnectEnabled");
                }
            }
        }

        /// <summary>
        /// Gets a bool that tells you if the cancel is enabled
        /// </summary>
        public bool CancelEnabled
        {
            get => _cancelEnabled;
            set
            {
                if (_cancelEnabled != value)
                {
                    _cancelEnabled = value;
                    FirePropertyChanged("CancelEnabled");
                }
            }
        }

        /// <summary>
        /// Connects
        /// </summary>
        public override void Connect()
        {
            // The password list and Connect are locked before the worker starts, so passwords
            // cannot change during the attempt.
            DisableControls();
            base.Connect();
        }

        /// <summary>
        /// Cancels
        /// </summary>
        public override void Cancel()
        {
            if (IsConnecting)
            {
                // Cancel is disabled while a cancel is pending so it cannot be requested twice.
                // EnableControls turns it back on when the cancel completes.
                CancelEnabled = false;
            }
            base.Cancel();
        }

        private void EnableControls()
        {
            PasswordListIsEnabled = true;
            ConnectEnabled = true;
            CancelEnabled = true;
        }

        /// <summary>
        /// Cancel stays enabled so a running connection can still be cancelled.
        /// </summary>
        private void DisableControls()
        {
            PasswordListIsEnabled = false;
            ConnectEnabled = false;
        }
    }
}
