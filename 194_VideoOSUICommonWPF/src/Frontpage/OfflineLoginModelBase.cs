using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Frontpage.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// This is the base class for the Open project model for the front page
    /// </summary>
    public abstract class OfflineLoginModelBase : ISubViewModel, IDisposable
    {
        /// <summary>
        /// Only one worker is kept. Connect disposes the previous one and replaces it.
        /// </summary>
        private LoginWorker<IOfflineConnectionInfo> _loginWorker;
        private bool _isConnecting;
        private IOfflineConnectionInfo _projectInfo;
        /// <summary>
        /// The button starts as "Close" because nothing is running yet, and Cancel then requests
        /// closing.
        /// </summary>
        private string _cancelButtonText = Strings.Close;

        /// <summary>
        /// Gets whether auto login is enabled or not
        /// </summary>
        public abstract bool AutoLogin { get; }

        /// <summary>
        /// Gets the view
        /// </summary>
        public abstract UserControl View { get; }

        /// <summary>
        /// Fires when a PropertyChanged event occurs
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires when the StatusChanged event occurs
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChanged;

        /// <summary>
        /// Fires when the onnect completed event occurs
        /// </summary>
        public event EventHandler<ConnectEventArgs> ConnectCompleted;

        /// <summary>
        /// Fires when the Completed event occurs
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Fires when the CancelR=Requested event occurs
        /// </summary>
        public event EventHandler CancelRequested;

        /// <summary>
        /// Fires when the CloseRequested event occurs
        /// </summary>
        public event EventHandler CloseRequested;

        /// <summary>
        /// Gets the help tag id
        /// </summary>
        public int HelpTagId => -1;

        /// <summary>
        /// Gets a bool that tells you whether the connecrion has been canceled.
        /// </summary>
        public bool IsCanceling => _loginWorker != null && _loginWorker.IsCanceled;

        /// <summary>
        /// Gets whether the progress bar is visible or not
        /// </summary>
        public bool ProgressbarVisible => true;


        /// <summary>
        /// Gets whether the close X button is visible or not
        /// </summary>
        public bool CloseXButtonVisible => true;

        /// <summary>
        /// Gets whether the powered-by logo is visible or not
        /// </summary>
        public bool PoweredByCalbeviaVisible => false;

        /// <summary>
        /// The connect command
        /// </summary>
        public ICommand ConnectCommand { get; set; }

        /// <summary>
        /// The cancel command
        /// </summary>
        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Create a new instance of the OfflineLoginModelBase class.
        /// </summary>
        /// <param name="projectInfo"></param>
        protected OfflineLoginModelBase(IOfflineConnectionInfo projectInfo)
        {
            // The commands call the virtual methods, so subclass overrides of Connect and Cancel
            // apply to button presses as well.
            ConnectCommand = new DelegateCommand(_ => Connect());
            CancelCommand = new DelegateCommand(_ => Cancel());
            _projectInfo = projectInfo;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~OfflineLoginModelBase()
        {
            // The finalizer passes false, so the worker is released only through an explicit
            // Dispose().
            Dispose(false);
        }

        /// <summary>
        /// Gets a bool thet tells if the connection is taking place
        /// </summary>
        protected bool IsConnecting
        {
            get => _isConnecting;
            set => _isConnecting = value;
        }

        /// <summary>
        /// Gets or set the project intormation
        /// </summary>
        protected IOfflineConnectionInfo ProjectInfo
        {
            get => _projectInfo;
            set => _projectInfo = value;
        }

        /// <summary>
        /// Gets the project name
        /// </summary>
        public string ProjectName => _projectInfo.ProjectName;

        /// <summary>
        /// Gets the cancel button text
        /// </summary>
        public string CancelButtonText
        {
            get => _cancelButtonText;
            set
            {
                if (_cancelButtonText != value)
                {
                    _cancelButtonText = value;
                    FirePropertyChanged("CancelButtonText");
                }
            }
        }

        /// <summary>
        /// Starts a connection
        /// </summary>
        public virtual void Connect()
        {
            // Modify close button and disable the possibility to close dialog without cancelling
            CancelButtonText = Strings.Cancel;

            // This is set before the worker starts, so a Cancel during connecting cancels the
            // worker rather than closing.
            IsConnecting = true;
            // The UI culture is read on the calling thread and handed to the worker.
            CultureInfo cultureInfo = CultureInfo.CurrentUICulture;
            if (_loginWorker != null)
            {
                _loginWorker.Dispose();
            }
            _loginWorker = new LoginWorker<IOfflineConnectionInfo>(_projectInfo.AsyncLoginCallback,
                _projectInfo,
                cultureInfo);
            // The handlers are attached before OpenConnection so that no result event is missed.
            _loginWorker.Connect += LoginConnectedCompleted;
            _loginWorker.Cancel += LoginCancelledBase;
            _loginWorker.Error += LoginErrorOccurredBase;
            _loginWorker.OpenConnection();
        }

        /// <summary>
        /// Cancels a connection
        /// </summary>
        public virtual void Cancel()
        {
            if (IsConnecting)
            {
                // The button text goes back to "Close" only when the worker reports the cancel, in
                // LoginCancelledBase.
                _loginWorker.CancelConnection();
            }
            else
            {
                FireClosedEvent();
            }
            // Progress is cleared whether this cancels or closes.
            UpdateProgress(0, string.Empty);
        }

        /// <summary>
        /// Clears the password
        /// </summary>
        public virtual void ClearPassword()
        {

        }

        /// <summary>
        /// The worker events reach these through the private *Base handlers, which reset the button
        /// text first.
        /// </summary>
        internal abstract void LoginConnectedCompleted(object sender, ConnectEventArgs e);
        internal abstract void LoginCancelledCompleted(object sender, EventArgs e);
        internal abstract void LoginErrorOccurred(object sender, ConnectionErrorEventArgs e);

        /// <summary>
        /// Fires the CloseRequested event
        /// </summary>
        protected void FireClosedEvent()
        {
            CloseRequested?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Fires the ConnectCompleted event
        /// </summary>
        /// <param name="e">The ConnectEventArgs object</param>
        protected void FireConnectedCompletedEvent(ConnectEventArgs e)
        {
            ConnectCompleted?.Invoke(this, e);
        }

        /// <summary>
        /// Fires the PropertyChanged event with the specified name
        /// </summary>
        /// <param name="propertyName">The paramater name</param>
        protected void FirePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void LoginCancelledBase(object sender, EventArgs e)
        {
            UpdateProgress(0, string.Empty);
            CancelButtonText = Strings.Close;
            // Progress and button text are reset before the subclass handler runs, so the subclass
            // may overwrite them.
            LoginCancelledCompleted(sender, e);
        }

        private void LoginErrorOccurredBase(object sender, ConnectionErrorEventArgs e)
        {
            CancelButtonText = Strings.Close;
            LoginErrorOccurred(sender, e);

            // This runs after the subclass handler, so its error dialog and status are shown
            // first. Only an OpenProjectFailedException with IsRecoverable false closes; any other
            // exception leaves the view open for a retry.
            OpenProjectFailedException openProjectFailedException = e.Exception as OpenProjectFailedException;
            if (openProjectFailedException != null && openProjectFailedException.IsRecoverable == false)
            {
                FireClosedEvent();
                return;
            }
        }

        /// <summary>
        /// Show the project error dialod.
        /// </summary>
        /// <param name="openProjectResult">The open projet result </param>
        protected void ShowProjectErrorDialog(OpenProjectResult openProjectResult)
        {
            // The dialog is a WPF window and must be created through the application dispatcher.
            Application.Current.Dispatcher.InvokeOrCall(() =>
            {
                OpenProjectErrorMsg openProjectErrorMsg = new OpenProjectErrorMsg(openProjectResult.DatabaseErrors);
                var helper = new System.Windows.Interop.WindowInteropHelper(openProjectErrorMsg);
                
                // The owner is set by window handle, which needs Application.Current.MainWindow to
                // be set. The dialog is then modal over it.
                helper.Owner = new System.Windows.Interop.WindowInteropHelper(Application.Current.MainWindow).Handle;

                // ShowDialog returns only when the user closes the error window.
                openProjectErrorMsg.ShowDialog();
            });               
        }

        /// <summary>
        /// Update the progress
        /// </summary>
        /// <param name="progress">The progress value</param>
        /// <param name="text">Message text</param>
        public void UpdateProgress(double progress, string text)
        {
            UpdateProgress(progress, text, StatusMessageType.None);
        }

        /// <summary>
        /// Progress is nullable here, but the public overload always passes a value and
        /// StatusMessageType.None.
        /// </summary>
        private void UpdateProgress(double? progress, string text, StatusMessageType messageType)
        {
            StatusChanged?.Invoke(this, new LoginStatusEventArgs
            {
                Progress = progress,
                Message = text,
                StatusMessageType = messageType
            });
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        /// <param name="disposing">If the object should be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_loginWorker != null)
                {
                    _loginWorker.Dispose();
                    // Setting the worker to null makes IsCanceling false and makes a repeated
                    // Dispose do nothing.
                    _loginWorker = null;
                }
            }
        }
    }
}
