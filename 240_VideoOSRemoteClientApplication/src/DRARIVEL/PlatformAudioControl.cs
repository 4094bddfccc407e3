/*
 * Wraps an audio player for one microphone or speaker device and keeps its live or playback state
 * matched to the Smart Client workroom and a browse controller. The constructor picks a workroom.
 * Initialize creates the player, picks a browse controller and subscribes to events. Setting
 * MicrophoneFQID or SpeakerFQID chooses the device, and Connect resolves its configuration and
 * connects it. From then on, workspace and browse events drive UpdateAudioPlayer and the playback
 * mode switch, which start and stop live or playback audio. Initialize must run before Connect,
 * because Connect throws while no player exists; Close unsubscribes and disposes.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.ExtensionPlugins.Audio;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Shared.ServerAPI;
using VideoOS.Common.CommandApi;
using VideoOS.UI.Common.IoC.DoNotUse;
using AudioPlayer = VideoOS.RemoteClient.Application.ExtensionPlugins.Audio.AudioPlayer;
using TimeEventArgs = VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs;
using AudioPlayerControl = VideoOS.Platform.Client.AudioPlayerControl;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    internal class PlatformAudioControl : AudioPlayerControl
    {
        /// <summary>
        /// Null before Initialize and whenever audio playback is unsupported, so every use of it is
        /// null-checked.
        /// </summary>
        private AudioPlayer _audioPlayerControl;
        /// <summary>
        /// Mute and volume are cached here so values set before Initialize can be applied when the
        /// player is created.
        /// </summary>
        private bool _isMuted;
        /// <summary>
        /// The one selected device, microphone or speaker; both FQID properties read and write this
        /// field.
        /// </summary>
        private FQID _fqid;
        /// <summary>
        /// Taken from the device parent's ParentId and used to ignore login token changes from
        /// other servers.
        /// </summary>
        private Guid _managementServerId;
        /// <summary>
        /// Set by Connect and cleared by Close and Disconnect; it decides whether a device change
        /// reconnects and whether token changes refresh configuration.
        /// </summary>
        private bool _initialized;
        private PlatformWindowInformation _platformWindowInformation;

        /// <summary>
        /// Tracks what the player is doing: ClientSetup means idle, ClientLive and ClientPlayback
        /// mean audio is running. Each transition stops the current activity before starting the
        /// next.
        /// </summary>
        private Mode _audioPlayerMode = Mode.ClientSetup;
        /// <summary>
        /// True only after PlaybackControllerFQID is set to a non-null value; UpdateAudioPlayer
        /// then treats the workspace as Setup so it never starts live audio.
        /// </summary>
        private bool _independentPlaybackController;
        private FQID _playbackFQID;
        [CanBeNull]
        private IBrowseController _browseController;
        /// <summary>
        /// Set when Connect is called before the window handle exists, so OnLoadHandle can finish
        /// the connection later.
        /// </summary>
        private bool _connectHasBeenRequested;
        /// <summary>
        /// Written through DeviceConnectionState so that every change raises
        /// ConnectionStateChangedEvent.
        /// </summary>
        private ConnectStates _deviceConnectionState = ConnectStates.NotConnected;
        /// <summary>
        /// Starts at construction time and is updated by browse time events; StartPlayback begins
        /// from this position.
        /// </summary>
        private DateTime _currentPlaybackTime = DateTime.Now;
        private double _volume = 1;

        [NotNull] private IWorkroom Workroom { get; }

        /// <summary>
        /// Resolved through Workroom on every access rather than stored.
        /// </summary>
        [NotNull] private IControllerManager ControllerManager => Workroom.WindowManager.ControllerManager;

        /// <summary>
        /// With no window information, the constructor falls back to the selected workroom of the
        /// globally selected window manager.
        /// </summary>
        public PlatformAudioControl() : this(null)
        {
        }

        public PlatformAudioControl(WindowInformation windowInformation)
        {
            // Any WindowInformation that is not a PlatformWindowInformation becomes null here and
            // takes the global workroom path.
            _platformWindowInformation = windowInformation as PlatformWindowInformation;
            if (_platformWindowInformation != null)
            {
                Workroom = _platformWindowInformation.Workroom;
            }
            else
                Workroom = ((SCEnvironmentManager) EnvironmentManager.Instance).ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom;

            // The control shows nothing itself, so it is given zero size.
            Size = new System.Drawing.Size(0, 0);
            
            // Load runs once the handle exists, which lets a deferred Connect complete.
            Load += OnLoadHandle;
        }

        private void OnLoadHandle(object sender, EventArgs e)
        {
            if (_connectHasBeenRequested)
            {
                // The flag is cleared before calling Connect so Connect starts fresh; Connect sets
                // it again only if the handle is still missing.
                _connectHasBeenRequested = false;
                Connect();
            }
        }

        private void RegisterEvents(IBrowseController browseController)
        {
            if (_audioPlayerControl != null)
            {
                _audioPlayerControl.AudioPlayerConnectionAttemptCompletedEvent += AudioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent;
            }
            // This subscription is made even when no audio player exists, so the token handler
            // checks for a null player itself.
            ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedEvent;

            if (browseController != null)
            {
                RegisterBrowseControllerEvents(browseController);
            }
        }

        private void RegisterBrowseControllerEvents(IBrowseController browseController)
        {
            if (browseController != null)
            {
                // The device's ObjectId is passed as both arguments; a speaker is stored in
                // MicrophoneFQID too, so speakers are registered here as well.
                if (MicrophoneFQID != null)
                {
                    // BrowseController must have access to microphone and speaker devices to sync up the play positions
                    browseController.RegisterDeviceInstance(MicrophoneFQID.ObjectId, MicrophoneFQID.ObjectId);
                }

                // Subscribes to the browse controller's own workroom, which can differ from this
                // control's Workroom when a separate playback controller is used.
                IWorkroom workroom = browseController.Workroom;
                workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
                workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
                workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;

                browseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
                browseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;

            }
        }

        /// <summary>
        /// Must receive the same browse controller that was registered; otherwise the handlers stay
        /// attached to it.
        /// </summary>
        private void UnregisterEvents(IBrowseController browseController)
        {
            if (_audioPlayerControl != null)
            {
                _audioPlayerControl.AudioPlayerConnectionAttemptCompletedEvent -= AudioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent;
            }
            ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedEvent;

            if (browseController != null)
            {
                UnregisterBrowseControllerEvents(browseController);
            }
        }

        private void UnregisterBrowseControllerEvents(IBrowseController browseController)
        {
            if (browseController != null)
            {
                if (MicrophoneFQID != null)
                {
                    // Uses the current _fqid, so the MicrophoneFQID setter unregisters before it
                    // replaces the field.
                    browseController.UnRegisterDeviceInstance(MicrophoneFQID.ObjectId);
                }

                IWorkroom workroom = browseController.Workroom;
                workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;

                browseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
                browseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;
            }
        }
        public override void Initialize()
        {
            // The controller comes from the IoC container and is shared with the new AudioPlayer.
            AudioPlayerController audioPlayerController = NotRecommendedIoCUtils.ResolveDependency<AudioPlayerController>(true);
            _audioPlayerControl = new AudioPlayer(ControllerManager, audioPlayerController);

            if (_audioPlayerControl.AudioPlaybackSupported)
            {
                // Applies Volume and Mute values that may have been set before Initialize.
                _audioPlayerControl.DesiredVolume = Volume;
                _audioPlayerControl.IsMuted = Mute;
            }
            else
            {
                // Without playback support the player is dropped, and a later Connect throws.
                _audioPlayerControl.Dispose();
                _audioPlayerControl = null;
            }

            // Unsubscribing first keeps repeated Initialize calls from attaching the handlers
            // twice.
            UnregisterEvents(_browseController);

            // A controller chosen through PlaybackControllerFQID is kept; only without one does
            // the window's playback controller, or else the workroom's, get used.
            if (_playbackFQID == null)
            {
                _browseController = Workroom.BrowseController;
                if (_platformWindowInformation != null)
                {
                    _playbackFQID = ClientControl.Instance.GetPlaybackController(_platformWindowInformation);
                    if (_playbackFQID != null)
                    {
                        SCPlaybackController browsecontroller = ((SCClientControl)ClientControl.Instance).GetBrowseController(_playbackFQID);
                        _browseController = browsecontroller.GetBrowseController();
                    }
                }
            }

            RegisterEvents(_browseController);
        }

        public override void Close()
        {
            // Uses the same _browseController that was registered, so Close must come before that
            // field is replaced.
            UnregisterEvents(_browseController);

            _audioPlayerControl?.Dispose();
            _initialized = false;
        }

        public override void Connect()
        {
            // Throws when no device has been set or Initialize found no audio support.
            if (_fqid == null || _audioPlayerControl == null)
            {
                throw new DRARIVELException("Device FQID has not been set or no audio devices available");
            }
            
            // Set before the handle check so a deferred connect still counts as initialized.
            _initialized = true;

            // Without a window handle the connection is deferred to the Load event.
            if (!IsHandleCreated)
            {
                _connectHasBeenRequested = true;
                return;
            }

            DeviceConnectionState = ConnectStates.TryingToLogOn;
            // Kinds other than microphone and speaker are not connected, so polling below ends in
            // FailedToConnect.
            if (_fqid.Kind == Kind.Microphone)
            {
                Microphone mic = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(_fqid.ObjectId);
                _audioPlayerControl.UpdateConfiguration(mic);
                _audioPlayerControl.Connect(mic);
            }
            else if (_fqid.Kind == Kind.Speaker)
            {
                Speaker speaker = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(_fqid.ObjectId);
                _audioPlayerControl.UpdateConfiguration(speaker);
                _audioPlayerControl.Connect(speaker);
            }

            // Blocks the caller for up to 10 × 50 ms = 500 ms. Each poll that is not connected
            // raises a FailedToConnect state event. For example, if the player connects after 120
            // ms, polls at 50 and 100 ms report FailedToConnect and the poll at 150 ms reports
            // Connected.
            for (int i = 0; i < 10; i++)
            {
                System.Threading.Thread.Sleep(50);
                DeviceConnectionState = _audioPlayerControl.IsConnected ? ConnectStates.Connected : ConnectStates.FailedToConnect;
                if (DeviceConnectionState == ConnectStates.Connected)
                    break;
            }

            // When polling times out, the connection-completed event can still sync the player
            // mode later.
            if (DeviceConnectionState == ConnectStates.Connected)
                UpdateAudioPlayer(_browseController?.Workroom);
        }

        public override event ConnectResponseEventHandler ConnectResponseEvent;

        public override void Disconnect()
        {
            // Does not unsubscribe events; Close does that.
            _audioPlayerControl?.Disconnect();
            DeviceConnectionState = ConnectStates.NotConnected;
            _initialized = false;
        }

        public override void StartBrowse()
        {
            // Mode is driven only by workspace and browse events, so these explicit mode calls
            // always throw.
            throw new DRARIVELException("The PlatformAudioControl always follows the mode of the Smart Client, so StartBrowse, StartLive and StartSetup methods are not supported");
        }

        public override void StartLive()
        {
            throw new DRARIVELException("The PlatformAudioControl always follows the mode of the Smart Client, so StartBrowse, StartLive and StartSetup methods are not supported");
        }

        public override void StartSetup()
        {
            throw new DRARIVELException("The PlatformAudioControl always follows the mode of the Smart Client, so StartBrowse, StartLive and StartSetup methods are not supported");
        }

        private void AudioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent(object sender, AudioPlayer.ConnectionAttemptCompletedEventArgs e)
        {
            // Only results for the current device are forwarded; the response code is 1 for
            // success and 0 for failure.
            if (ConnectResponseEvent != null && _fqid != null && _fqid.ObjectId == e.DeviceId)
            {
                ConnectResponseEvent(this, new ConnectResponseEventEventArgs((short)(e.ConnectionSuccessful ? 1 : 0)));

                if (e.ConnectionSuccessful)
                    UpdateAudioPlayer(_browseController?.Workroom);
            }
        }

        private void ServerCommandController_LoginTokenChangedEvent(object sender, ServerIdEventArgs e)
        {
            if (_audioPlayerControl == null)
            {
                return;
            }

            // Skipped while a deferred connect is pending, since Connect will load fresh
            // configuration itself.
            if (_initialized && _fqid != null && e.ServerId == _managementServerId && ControllerManager.ApplicationController.SystemInformation != null && !_connectHasBeenRequested)
            {
                if (_fqid.Kind == Kind.Speaker)
                {
                    Speaker speaker = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(_fqid.ObjectId);
                    if (speaker != null && e.ServerId == speaker.ServerId)
                    {
                        _audioPlayerControl.UpdateConfiguration(speaker);
                    }
                    // A speaker device returns here so the microphone lookup below runs only for
                    // microphones.
                    return;
                }
                Microphone mic = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(_fqid.ObjectId);
                // The token change must belong to the same server as the device, not just the
                // management server derived from the device's parent.
                if (mic != null && e.ServerId == mic.ServerId)
                {
                    _audioPlayerControl.UpdateConfiguration(mic);
                }
            }
        }

        private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            // Storing the time lets a later Forward start playback at the current browse position.
            _currentPlaybackTime = e.Time;
            _audioPlayerControl?.ReSyncPlayback(_currentPlaybackTime);
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
        {
            if (_audioPlayerControl == null)
            {
                return;
            }
            // Only a Setup-to-Playback change starts playback, and only Playback-to-Setup stops
            // it. Repeated Forward events while playing are ignored.
            switch (e.PlaybackMode)
            {
                case PlaybackModeType.Forward:
                    if (_audioPlayerMode == Mode.ClientSetup)
                    {
                        _audioPlayerControl.StartPlayback(_currentPlaybackTime);
                        _audioPlayerMode = Mode.ClientPlayback;
                    }
                    break;
                default:
                    if (_audioPlayerMode == Mode.ClientPlayback)
                    {
                        _audioPlayerControl.StopPlayback();
                        _audioPlayerMode = Mode.ClientSetup;
                    }
                    break;
            }
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // All three workspace handlers rely on the sender being the workspace controller and
            // simply re-evaluate the player mode for its workroom.
            IWorkSpaceController src = sender as IWorkSpaceController;

            UpdateAudioPlayer(src.Workroom);
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            IWorkSpaceController src = sender as IWorkSpaceController;

            UpdateAudioPlayer(src.Workroom);
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            IWorkSpaceController src = sender as IWorkSpaceController;

            UpdateAudioPlayer(src.Workroom);
        }

        /// <summary>
        /// Decides between live, playback-driven and idle states from the workroom's state, current
        /// view item and mode.
        /// </summary>
        private void UpdateAudioPlayer(IWorkroom workroom)
        {
            if (_audioPlayerControl == null)
                return;

            if (workroom == null)
            {
                // Only the mode field is reset; no Stop call is made here.
                _audioPlayerMode = Mode.ClientSetup;
                return;
            }

            WorkSpaceState state = workroom.WorkSpaceController.WorkSpaceState;
            if (_independentPlaybackController)
            {
                // With an independent playback controller, the workspace is treated as Setup, so
                // live mode is never chosen.
                state = WorkSpaceState.Setup;
            }

            // With no current item, the view id becomes Guid.Empty and the mode Unspecificed,
            // which leads to the idle path.
            Guid viewItem = (workroom.WorkSpaceItem == null) ? Guid.Empty : workroom.WorkSpaceItem.Id;
            WorkSpaceMode mode = (workroom.WorkSpaceItem == null) ? WorkSpaceMode.Unspecificed : workroom.WorkSpaceItem.WorkSpaceMode;
            
            // Live audio needs all three: Normal state, the workspace view item, and Live mode. In
            // Live mode without a device, nothing changes.
            if (state == WorkSpaceState.Normal && viewItem == WorkSpaceController.WsViewId)
            {
                // Live mode
                if (mode == WorkSpaceMode.Live)
                {
                    if (HasSelectedDevice)
                    {
                        // Does nothing if live is already running; running playback is stopped
                        // first.
                        if (_audioPlayerMode != Mode.ClientLive)
                        {
                            if (_audioPlayerMode == Mode.ClientPlayback)
                            {
                                _audioPlayerControl.StopPlayback();
                            }

                            _audioPlayerMode = Mode.ClientLive;
                            _audioPlayerControl.StartLive();
                        }
                    }
                    return;
                }
            }

            // Playback
            if (_playbackFQID == null && viewItem != WorkSpaceController.WsViewId && viewItem != Guid.Empty) // Hack until correct WorkspaceState is returned.
            {
                // Without a playback controller, any other non-empty view item starts live audio,
                // even if live is already running.
                _audioPlayerMode = Mode.ClientLive;
                _audioPlayerControl.StartLive();
                return;
            }
            // Every other case stops whatever is running and returns to idle.
            if (_audioPlayerMode == Mode.ClientLive)
            {
                _audioPlayerControl.StopLive();
            }
            else if (_audioPlayerMode == Mode.ClientPlayback)
            {
                _audioPlayerControl.StopPlayback();
            }

            _audioPlayerMode = Mode.ClientSetup;
        }

        public override FQID MicrophoneFQID
        {
            get { return _fqid; }
            set
            {
                // Unregisters before the field changes, because device registration uses the old
                // device's id.
                if (_browseController != null)
                {
                    UnregisterBrowseControllerEvents(_browseController);
                }
                _fqid = value;
                if (_fqid == null)
                {
                    // A null device leaves the browse events unregistered and keeps the old
                    // management server id.
                    return;
                }

                FQID parent = _fqid.GetParent();
                // The parent's ParentId is taken as the management server id for token filtering.
                _managementServerId = parent.ParentId;

                // If a connection exists, it is dropped and remade for the new device, with events
                // re-registered in between.
                if (_initialized)
                {
                    Disconnect();
                    if (_browseController != null)
                    {
                        RegisterBrowseControllerEvents(_browseController);
                    }
                    Connect();
                }
                else
                {
                    if (_browseController != null)
                    {
                        RegisterBrowseControllerEvents(_browseController);
                    }
                }
            }
        }
        public override FQID SpeakerFQID { 
            get
            {
                // Returns null when the device is a microphone, although MicrophoneFQID returns a
                // speaker device as well.
                if (_fqid != null && _fqid.Kind == Kind.Speaker)
                {
                    return _fqid;
                }

                return null;
            }
            // Speakers share storage with microphones, so setting this replaces any microphone.
            set { MicrophoneFQID = value; }
        }

        public override bool Mute
        {
            get
            {
                return _isMuted;
            }
            set
            {
                // Applied immediately if a player exists; otherwise Initialize applies it.
                _isMuted = value;
                if (_audioPlayerControl != null)
                    _audioPlayerControl.IsMuted = value;
            }
        }

        public override double Volume
        {
            get { return _volume; }
            set
            {
                // Clamped to 0..1; for example 1.5 becomes 1 and -0.2 becomes 0.
                value = Math.Min(value, 1);
                value = Math.Max(value, 0);
                _volume = value;
                if (_audioPlayerControl != null)
                    _audioPlayerControl.DesiredVolume = Volume;
            }
        }
        /// <summary>
        /// Exposes the raw enum value, for example 0 for Connected and 9 for FailedToConnect.
        /// </summary>
        public override int ConnectionState { get { return (int)DeviceConnectionState; } }
        public override event ConnectionStateChangedHandler ConnectionStateChangedEvent;

        private void FireConnectStateChanged(ConnectStates state)
        {
            if (ConnectionStateChangedEvent != null)
            {
                // Sends both a connected flag and the numeric state code.
                ConnectionStateChangedEvent(this, new ConnectionState(state == ConnectStates.Connected, (int)state));
            }
        }

        public override FQID PlaybackControllerFQID
        {
            get { return _playbackFQID; }
            set
            {
                _playbackFQID = value;
                // The flag follows the passed value; in the null branch below _playbackFQID may be
                // set again from the window, while the flag stays false.
                _independentPlaybackController = value != null;
                if (_browseController != null)
                {
                    UnregisterBrowseControllerEvents(_browseController);
                }
                // Cleared first so a lookup that fails leaves no browse controller at all.
                _browseController = null;

                if (value == null)
                {
                    _browseController = Workroom.BrowseController;
                    if (_platformWindowInformation != null)
                    {
                        _playbackFQID = ClientControl.Instance.GetPlaybackController(_platformWindowInformation);
                        if (_playbackFQID != null)
                        {
                            SCPlaybackController browsecontroller = ((SCClientControl)ClientControl.Instance).GetBrowseController(_playbackFQID);
                            _browseController = browsecontroller.GetBrowseController();
                        }
                    }
                }
                else
                {
                    // If no browse controller is found for the value, _browseController stays null
                    // and UpdateAudioPlayer(null) resets the mode to ClientSetup.
                    SCPlaybackController browsecontroller = ((SCClientControl)ClientControl.Instance).GetBrowseController(value);
                    if (browsecontroller != null)
                    {
                        _browseController = browsecontroller.GetBrowseController();
                    }
                }

                if (_browseController != null)
                {
                    RegisterBrowseControllerEvents(_browseController);
                }

                // Re-evaluates the mode immediately against the newly chosen controller's
                // workroom.
                UpdateAudioPlayer(_browseController?.Workroom);
            }
        }

        private bool HasSelectedDevice
        {
            get { return _fqid != null; }
        }

        private ConnectStates DeviceConnectionState
        {
            get { return _deviceConnectionState; }
            // Every assignment raises the change event, even when the value is unchanged.
            set
            {
                _deviceConnectionState = value;
                FireConnectStateChanged(value);
            }
        }

        /// <summary>
        /// The values are not consecutive; callers see them as integers through ConnectionState.
        /// </summary>
        private enum ConnectStates
        {
            Connected = 0,
            NotConnected = 1,
            TryingToLogOn = 3,
            FailedToLogOn = 5,
            FailedToConnect = 9,
        }
    }
}
