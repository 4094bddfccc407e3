/*
 * A WinForms base panel that hosts a WPF HeaderControl at its top and keeps it showing server
 * connection status, connection channel type and internet access status. The constructor loads the
 * green, orange and red status images and subscribes to the shared ServerConnector changers for
 * connection state and type. It also paints an initial internet status. InitServerStatus later
 * attaches a ServerStateManager, whose internet-access and version changers drive further header
 * updates; attaching again first removes the handlers from the previous changers and manager.
 * Every change event ends in a Set... method that picks the text and image and hands them to the
 * header control.
 */
using System;
using System.Windows.Media.Imaging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Common
{
    /// <summary>
    /// SetServerConnectionStatus draws Connected green, NotConnected red and Unreachable orange;
    /// NotAvailable has no case there, so it leaves the header unchanged.
    /// </summary>
    public enum ServerConnectionStatus
    {
        NotAvailable,
        Connected,
        NotConnected,
        Unreachable,
    }

    /// <summary>
    /// SetInternetConnectionStatus maps Yes to the green image, No to red and NotAvailable to
    /// orange.
    /// </summary>
    public enum InternetServerAccessStaus
    {
        Yes,
        No,
        NotAvailable,
    }


    /// <summary>
    /// Base control for panels
    /// Contains header and in it the colored icon indicating the connection status
    /// - red: not connected / no internet access
    /// - orange: unreachable / internet access not available
    /// - green: connected
    /// </summary>
    public partial class BasePanelControl : System.Windows.Forms.UserControl
    {
        private const string ImageUnreachableName = "StatusOrange.png";
        private const string ImageConnectedName = "StatusGreen.png";
        private const string ImageDisonnectedName = "StatusRed.png";

        /// <summary>
        /// Pack URI format for images in the admin assembly's Resources folder; {0} takes one of
        /// the file names above, e.g. StatusGreen.png gives
        /// .../component/Resources/StatusGreen.png.
        /// </summary>
        private const string ImageResourcePath = "/VideoOS.Mobile.Administrator.Admin;component/Resources/{0}";

        /// <summary>
        /// Loaded once in the constructor and shared by the connection status and internet status
        /// icons.
        /// </summary>
        private readonly BitmapImage _statusGreenSource;
        private readonly BitmapImage _statusOrangeSource;
        private readonly BitmapImage _statusRedSource;
        
        /// <summary>
        /// Hosted inside elHostHeader; every status update ends in one of its setters.
        /// </summary>
        private readonly HeaderControl _wpfHeaderControl;

        // Changers
        private StateChanger<InternetAccess> _internetStatusChanger;
        /// <summary>
        /// Set through SetServerConnectionStatusChanger; the constructor always supplies
        /// ServerConnector.ServerConnectionState, so ServerConnectionStatus can read it afterwards.
        /// </summary>
        private StateChanger<ServerConnectionStatus> _serverConnectionStatus;
        private StateChanger<ChannelTypes> _serverConnectionType;
        /// <summary>
        /// Taken from the attached ServerStateManager; a non-empty value here replaces
        /// ConnectorMessages.Version as the Connected text.
        /// </summary>
        private StateChanger<string> _versionStatusChanger;

        private ServerStateManager _serverStateManger;

        protected ServerConnectionStatus ServerConnectionStatus
        {
            get { return _serverConnectionStatus.State; }
        }

        protected ServerStateManager ServerStateManager
        {
            get { return _serverStateManger; }
        }

        /// <summary>
        /// Order matters: the header control and the images must exist before the changer setters
        /// run, because those setters paint the header at once with the current state.
        /// </summary>
        public BasePanelControl()
        {
            InitializeComponent();

            _wpfHeaderControl = new HeaderControl();
            _wpfHeaderControl.InitializeComponent();
            elHostHeader.Child = _wpfHeaderControl;

            var connectedUri = new Uri(string.Format(ImageResourcePath, ImageConnectedName), UriKind.Relative);
            _statusGreenSource = new BitmapImage(connectedUri);
            var unreachableUri = new Uri(string.Format(ImageResourcePath, ImageUnreachableName), UriKind.Relative);
            _statusOrangeSource = new BitmapImage(unreachableUri);
            var disconnectedUri = new Uri(string.Format(ImageResourcePath, ImageDisonnectedName), UriKind.Relative);
            _statusRedSource = new BitmapImage(disconnectedUri);

            SetServerConnectionStatusChanger(ServerConnector.ServerConnectionState);
            SetServerConnectionTypeChanger(ServerConnector.ServerConnectionType);

            // Paints an internet status before any ServerStateManager is attached, so the left
            // header group is never blank.
            SetInternetConnectionStatus(new InternetAccess());

            ServerConnector.InitializeMessages();
            ConnectorMessages.Initiliaze();
        }

        /// <summary>
        /// Both branches pass the argument on as is; null only detaches the handlers from the
        /// current manager and changers without subscribing new ones.
        /// </summary>
        public void InitServerStatus(ServerStateManager serverStateManager)
        {
            if (serverStateManager == null)
            {
                SetStatusChanger(null);
                return;
            }
            SetStatusChanger(serverStateManager);
        }

        /// <summary>
        /// Unsubscribing first keeps repeated calls from leaving duplicate handlers attached to the
        /// same changers.
        /// </summary>
        private void SetStatusChanger(ServerStateManager serverStateManager)
        {
            if (_internetStatusChanger != null)
            {
                _internetStatusChanger.OnStateChange -= InternetStatusChangerOnStateChange;
            }

            if (_versionStatusChanger != null)
            {
                _versionStatusChanger.OnStateChange -= VersionStatusChangerOnStateChange;
            }

            if (_serverStateManger != null)
            {
                _serverStateManger.ServerStateUpdate -= ServerStateMangerOnServerStateUpdate;
            }

            if (serverStateManager != null)
            {
                _serverStateManger = serverStateManager;
                _serverStateManger.ServerStateUpdate += ServerStateMangerOnServerStateUpdate;

                // The current internet state is painted before subscribing, so the header is
                // correct even if no change event ever follows.
                _internetStatusChanger = serverStateManager.InternetAccessStateChanger;
                if (_internetStatusChanger != null)
                {
                    SetInternetConnectionStatus(_internetStatusChanger.State);
                    _internetStatusChanger.OnStateChange += InternetStatusChangerOnStateChange;
                }

                // No repaint is done here; a new version string shows at the next version change
                // or connection status event.
                _versionStatusChanger = serverStateManager.VersionChanger;
                if (_versionStatusChanger != null)
                {
                    _versionStatusChanger.OnStateChange += VersionStatusChangerOnStateChange;
                }
            }
        }

        /// <summary>
        /// Empty hook that derived panels override to react to server state updates.
        /// </summary>
        protected virtual void ServerStateMangerOnServerStateUpdate(object sender, ServerStateEventArgs eventArgs)
        {

        }

        private void VersionStatusChangerOnStateChange(object sender, StateEventArgs<string> e)
        {
            // Repainting with the unchanged connection state lets a Connected header pick up the
            // new version text.
            SetServerConnectionStatus(_serverConnectionStatus.State); // we must update if the version string has changed
        }

        /// <summary>
        /// Callable from any thread: off the UI thread it queues itself with BeginInvoke and
        /// returns at once, so the paint happens later on the UI thread.
        /// </summary>
        private void SetInternetConnectionStatus(InternetAccess state)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<InternetAccess>(SetInternetConnectionStatus), state);
                return;
            }

            // DateTime.MinValue marks that no check has happened, and the label then carries no
            // time; otherwise the check time is converted to local time in long time format and
            // inserted into the LastCheck label.
            var lastCheckString = (state.LastCheck != DateTime.MinValue) ? state.LastCheck.ToLocalTime().ToLongTimeString() : string.Empty;
            var label = string.IsNullOrEmpty(lastCheckString)
                ? Properties.Resources.BaseControl_ServerAccessibleThroughInternet
                : string.Format(Properties.Resources.BaseControl_ServerAccessibleThroughInternet_LastCheck, lastCheckString);

            // A Status outside these three cases leaves the internet part of the header as it was.
            switch (state.Status)
            {
                case InternetServerAccessStaus.No:
                    _wpfHeaderControl.SetInternetAccessStatus(label, Properties.Resources.CommonString_No, _statusRedSource);
                    break;

                case InternetServerAccessStaus.Yes:
                    _wpfHeaderControl.SetInternetAccessStatus(label, Properties.Resources.CommonString_Yes, _statusGreenSource);
                    break;

                case InternetServerAccessStaus.NotAvailable:
                    _wpfHeaderControl.SetInternetAccessStatus(label, Properties.Resources.CommonString_NA, _statusOrangeSource);
                    break;
            }
        }

        private void InternetStatusChangerOnStateChange(object sender, StateEventArgs<InternetAccess> stateEventArgs)
        {
            if (stateEventArgs != null && _internetStatusChanger != null)
            {
                // The state is read from the stored changer, not from the event arguments.
                SetInternetConnectionStatus(_internetStatusChanger.State);
            }
        }

        /// <summary>
        /// The argument must not be null, since its State is read right after subscribing to paint
        /// the current status.
        /// </summary>
        public void SetServerConnectionStatusChanger(StateChanger<ServerConnectionStatus> serverConnectioStatus)
        {
            _serverConnectionStatus = serverConnectioStatus;
            _serverConnectionStatus.OnStateChange += OnServerConnectionStatusChange;

            SetServerConnectionStatus(serverConnectioStatus.State);
        }

        private void SetServerConnectionStatus(ServerConnectionStatus state)
        {
            switch (state)
            {
                case ServerConnectionStatus.Connected:
                    // Connected normally shows ConnectorMessages.Version; a non-empty version from
                    // the version changer takes its place, e.g. a string with digits such as 2.1
                    // makes HeaderControl format it into the connection label.
                    var versionString = ConnectorMessages.Version;
                    if (_versionStatusChanger != null && !string.IsNullOrEmpty(_versionStatusChanger.State))
                    {
                        versionString = _versionStatusChanger.State;
                    }
                    _wpfHeaderControl.SetStatus(versionString, _statusGreenSource);
                    break;

                case ServerConnectionStatus.NotConnected:
                    _wpfHeaderControl.SetStatus(ConnectorMessages.NotConnected, _statusRedSource);
                    break;

                case ServerConnectionStatus.Unreachable:
                    _wpfHeaderControl.SetStatus(ConnectorMessages.Unreachable, _statusOrangeSource);
                    break;
            }
        }

        /// <summary>
        /// Virtual so derived panels can react; an override that does not call the base stops the
        /// header from following status changes.
        /// </summary>
        protected virtual void OnServerConnectionStatusChange(object sender, StateEventArgs<ServerConnectionStatus> stateEventArgs)
        {
            if (stateEventArgs != null)
            {
                SetServerConnectionStatus(stateEventArgs.State);
            }
        }

        /// <summary>
        /// Same pattern as the status changer: store it, subscribe, then paint the current channel
        /// type immediately.
        /// </summary>
        public void SetServerConnectionTypeChanger(StateChanger<ChannelTypes> serverConnectionType)
        {
            _serverConnectionType = serverConnectionType;
            _serverConnectionType.OnStateChange += OnServerConnectionTypeChange;

            SetServerConnectionType(serverConnectionType.State);
        }

        private void SetServerConnectionType(ChannelTypes chanelType)
        {
            _wpfHeaderControl.SetConncetionType(chanelType);
        }

        protected virtual void OnServerConnectionTypeChange(object sender, StateEventArgs<ChannelTypes> stateEventArgs)
        {
            if (stateEventArgs != null)
            {
                SetServerConnectionType(stateEventArgs.State);
            }
        }
    }
}
