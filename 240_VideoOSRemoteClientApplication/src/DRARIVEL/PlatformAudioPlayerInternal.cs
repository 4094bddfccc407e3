/*
 * Wraps an AudioPlayer so that one microphone or speaker device, chosen by FQID, can be connected,
 * muted, set in volume, and switched between live and recorded audio to follow the workroom's
 * workspace and playback state. The constructor picks the workroom through PlaybackControllerFQID.
 * Initialize then builds the player and subscribes to player, login token, workspace and browse
 * controller events. Connect needs a device FQID and a player from Initialize. Workspace events go
 * to UpdateAudioPlayer and playback mode events to their own handler, and both read and write
 * _audioPlayerMode to decide what to start or stop. Player meter, connection lost and connect
 * results are passed on through this class's own events.
 */
using System;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.ExtensionPlugins.Audio;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Universal.Utilities.Diagnostics;
using VideoOS.UI.Common.IoC.DoNotUse;
using AudioPlayer = VideoOS.RemoteClient.Application.ExtensionPlugins.Audio.AudioPlayer;
using TimeEventArgs = VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// This class represents an internal implementation class for a smart client AudioPlayerInternal DRARIVEL plugin.
    /// </summary>
    internal class PlatformAudioPlayerInternal : IAudioPlayerInternal
    {
        /// <summary>
        /// The wrapped player is null before Initialize and when Initialize finds audio playback
        /// unsupported, so each use checks for null first.
        /// </summary>
        private AudioPlayer _audioPlayerControl;
        /// <summary>
        /// Kept apart from the player so that a mute set before Initialize can be applied to the
        /// player created there.
        /// </summary>
        private bool _isMuted;
        /// <summary>
        /// The single selected device, microphone or speaker; MicrophoneFQID and SpeakerFQID both
        /// write this one field.
        /// </summary>
        private Platform.FQID _fqid;
        /// <summary>
        /// Taken from the parent of the device FQID in the MicrophoneFQID setter; login token
        /// changes for any other server id are ignored.
        /// </summary>
        private Guid _managementServerId;
        /// <summary>
        /// Set by Connect and cleared by Disconnect and Close; while true, changing the device
        /// reconnects at once and login token changes refresh the device configuration.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// True when a playback controller FQID was given; UpdateAudioPlayer then treats the
        /// workspace state as Setup.
        /// </summary>
        private bool _independentPlaybackController;
        private Platform.FQID _playbackFQID;
        /// <summary>
        /// When true, OnLoadHandle runs Connect once, and the login token handler skips its
        /// configuration refresh.
        /// </summary>
        private bool _connectHasBeenRequested = false;

        /// <summary>Smart Client workroom</summary>
        [NotNull]
        private IWorkroom Workroom { get; set; }

        /// <summary>Smart Client controller manager</summary>
        [NotNull]        
        private IControllerManager ControllerManager => this.Workroom.WindowManager.ControllerManager;

        /// <summary>
        /// Initializes a new instance of the PlatformAudioPlayerInternal class.
        /// Uses the currently selected playback controller 
        /// </summary>
        /// <param name="playbackControllerFQID">
        /// Playback controller to use.
        /// </param>
        public PlatformAudioPlayerInternal(Platform.FQID playbackControllerFQID)
        {
            // Assigning the property rather than the field makes its setter resolve the workroom
            // and subscribe to its browse controller; Workroom is still null here, so the setter
            // skips the unregister step.
            PlaybackControllerFQID = playbackControllerFQID;
        }

        private void OnLoadHandle(object sender, EventArgs e)
        {
            if (_connectHasBeenRequested)
            {
                // The flag is cleared before Connect, so a second load event does not connect
                // again, even if this Connect throws.
                _connectHasBeenRequested = false;
                Connect();
            }
        }

        /// <summary>
        /// Register required events to this class in order to implement functionality as required.
        /// </summary>
        private void RegisterAudioPlayerEvents()
        {
            // Removing the handlers first keeps them from being attached twice when this runs
            // again, because += on an event adds another copy of the same handler.
            UnregisterAudioPlayerEvents();

            if (_audioPlayerControl != null)
            {
                _audioPlayerControl.AudioPlayerConnectionAttemptCompletedEvent += AudioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent;
                _audioPlayerControl.AudioMeterValueChangedEvent += AudioPlayerControl_AudioMeterValueChangedEvent;
                _audioPlayerControl.AudioPlayerComponentOnConnectionLost += AudioPlayerControl_ConnectionLostEvent;
            }

            // This subscription is made even when Initialize dropped the player; the handler then
            // returns at once.
            ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedEvent;
        }

        private void RegisterBrowseControllerEvents(IBrowseController browseController)
        {
            if (browseController != null)
            {
                // Unregistering first keeps a repeated call from doubling the handlers and the
                // device registration.
                UnregisterBrowseControllerEvents(browseController);

                if (MicrophoneFQID != null)
                {
                    // The device object id is passed as both arguments of the registration.
                    browseController.RegisterDeviceInstance(this.MicrophoneFQID.ObjectId, this.MicrophoneFQID.ObjectId);
                }

                var workroom = browseController.Workroom;
                // Any workspace item, state or mode change re-runs UpdateAudioPlayer to choose
                // between live audio and none.
                workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
                workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
                workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
                // Playback mode and browse time changes drive recorded playback rather than live
                // audio.
                browseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
                browseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;
            }
        }

        private void UnregisterAudioPlayerEvents()
        {
            if (_audioPlayerControl != null)
            {
                _audioPlayerControl.AudioPlayerConnectionAttemptCompletedEvent -= AudioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent;
                _audioPlayerControl.AudioMeterValueChangedEvent -= AudioPlayerControl_AudioMeterValueChangedEvent;
                _audioPlayerControl.AudioPlayerComponentOnConnectionLost -= AudioPlayerControl_ConnectionLostEvent;
            }

            ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedEvent;
        }
        private void UnregisterBrowseControllerEvents(IBrowseController browseController)
        {
            if (browseController != null)
            {
                // This uses the current MicrophoneFQID, so the MicrophoneFQID setter calls it
                // before _fqid is replaced.
                if (MicrophoneFQID != null)
                {
                    browseController.UnRegisterDeviceInstance(this.MicrophoneFQID.ObjectId);
                }

                var workroom = browseController.Workroom;
                workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
                browseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
                browseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;
            }
        }

        /// <summary>
        /// Initializes the AudioPlayerInternal plugin.
        /// </summary>
        /// <remarks>
        /// Will continue to work if the specified FQID is null. This way you can have
        /// PlatformAudioPlayerInternal always available, but disconnected. By setting
        /// the MicrophoneFQID you can later automatically connect to that device.
        /// </remarks>
        public void Initialize()
        {
            // Resolve audio player controller
            var audioPlayerController = NotRecommendedIoCUtils.ResolveDependency<AudioPlayerController>(true);

            // ControllerManager reads Workroom.WindowManager, so the workroom chosen by
            // PlaybackControllerFQID must exist before Initialize.
            _audioPlayerControl = new AudioPlayer(ControllerManager, audioPlayerController);
            if (_audioPlayerControl.AudioPlaybackSupported)
            {
                // Volume and Mute set before Initialize are only stored in fields, so they are
                // pushed to the new player here.
                _audioPlayerControl.DesiredVolume = this.Volume;
                _audioPlayerControl.IsMuted = this.Mute;
            }
            else
            {
                // Without playback support the player is dropped; Connect then throws, and the
                // setters and handlers that check for null do nothing to it.
                _audioPlayerControl.Dispose();
                _audioPlayerControl = null;
            }
            // Runs whether or not a player exists, since the browse controller events and device
            // registration do not depend on it.
            RegisterAudioPlayerEvents();
            RegisterBrowseControllerEvents(this.Workroom.BrowseController);
        }

        /// <summary>
        /// Closes plugin resources and disconnect.
        /// </summary>
        public void Close()
        {
            UnregisterAudioPlayerEvents();
            UnregisterBrowseControllerEvents(this.Workroom.BrowseController);

            if (_audioPlayerControl != null)
            {
                _audioPlayerControl.Dispose();
            }

            // Clearing this makes a later device change only re-register events instead of
            // reconnecting.
            _initialized = false;
        }

        /// <summary>
        /// Connect to the device with which this AudioPlayerInternal plugin is associated with.
        /// This is the device specified with the MicrophoneFQID property.
        /// </summary>
        public void Connect()
        {
            // DRARIVELException is thrown if no device is set, or if Initialize found no audio support
            // or has not run.
            if (_fqid == null || _audioPlayerControl == null)
            {
                throw new Platform.DRARIVELException("Device FQID has not been set or no audio devices available");
            }
            // Set before the attempt, so a device change reconnects and login token changes
            // refresh the configuration even if this attempt fails.
            _initialized = true;
            // Each assignment to DeviceConnectionState raises ConnectionStateChangedEvent.
            DeviceConnectionState = ConnectStates.TryingToLogOn;
            // A device of any other kind starts no connection, and the polling loop below then
            // ends in FailedToConnect.
            if (_fqid.Kind == Platform.Kind.Microphone)
            {
                var microphone = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(_fqid.ObjectId);
                _audioPlayerControl.UpdateConfiguration(microphone);
                _audioPlayerControl.Connect(microphone);
            }
            else if (_fqid.Kind == Platform.Kind.Speaker)
            {
                var speaker = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(_fqid.ObjectId);
                _audioPlayerControl.UpdateConfiguration(speaker);
                _audioPlayerControl.Connect(speaker);
            }

            // Polls IsConnected up to ten times, 50 ms apart, blocking the calling thread for up
            // to about 500 ms. Every pass raises a state event: a device that reports connected on
            // the third check raises FailedToConnect twice and then Connected.
            for (int i = 0; i < 10; i++)
            {
                System.Threading.Thread.Sleep(50);
                DeviceConnectionState = _audioPlayerControl.IsConnected ? ConnectStates.Connected : ConnectStates.FailedToConnect;
                if (DeviceConnectionState == ConnectStates.Connected)
                    break;
            }
            if (DeviceConnectionState == ConnectStates.Connected)
            {
                // Call this to refresh the PlayerMode. Will check the Workroom for current status of WorkSpace
                UpdateAudioPlayer(Workroom);
            }
        }

        /// <summary>
        /// Occurs as a response to a Connect call, you should add an event handler to know when connected!
        /// </summary>
        public event ConnectResponseEventHandler ConnectResponseEvent;

        /// <summary>
        /// Triggered event when you have enabled AudioMeterValueChanged.
        /// </summary>
        public event Platform.Client.AudioPlayer.AudioMeterValueChangedHandler AudioMeterValueChangedEvent;

        /// <summary>
        /// Occurs as a result of a connection lost event and you should add an eventhandler to handle whatever is required.
        /// </summary>
        public event EventHandler ConnectionLost;

        /// <summary>
        /// Closes a connection from a network video recorder or video server to the AudioPlayerInternal plugin.
        /// </summary>
        public void Disconnect()
        {
            if (_audioPlayerControl != null)
            {
                _audioPlayerControl.Disconnect();
            }
            // Set even when there is no player, so subscribers still get a NotConnected event.
            DeviceConnectionState = ConnectStates.NotConnected;
            _initialized = false;
        }

        //--------------- Implementation -----------------------------

        private void AudioPlayerControl_AudioPlayerConnectionAttemptCompletedEvent(object sender, AudioPlayer.ConnectionAttemptCompletedEventArgs e)
        {
            // Only results for the selected device are passed on, as code 1 for success and 0 for
            // failure; with no subscribers the mode refresh below is skipped as well.
            if (ConnectResponseEvent != null && _fqid != null && _fqid.ObjectId == e.DeviceId)
            {
                ConnectResponseEvent(this, new ConnectResponseEventEventArgs((short)(e.ConnectionSuccessful ? 1 : 0)));
                if (e.ConnectionSuccessful)
                {
                    // Call this to refresh the PlayerMode. Will check the Workroom for current status of WorkSpace
                    UpdateAudioPlayer(Workroom);
                }
            }
        }

        private void AudioPlayerControl_AudioMeterValueChangedEvent(object sender, Platform.Client.AudioPlayer.AudioMeterValueEventArgs args)
        {
            // The meter value is copied into new event arguments, but the sender stays the player
            // rather than this wrapper.
            AudioMeterValueChangedEvent?.Invoke(sender, new Platform.Client.AudioPlayer.AudioMeterValueEventArgs(args.AudioMeterValue));
        }

        private void AudioPlayerControl_ConnectionLostEvent(object sender, OnDeviceConnectionLostEventArgs args)
        {
            // Subscribers see this wrapper as the sender, not the player.
            ConnectionLost?.Invoke(this, new EventArgs());
        }

        private void ServerCommandController_LoginTokenChangedEvent(object sender, VideoOS.Common.CommandApi.ServerIdEventArgs e)
        {
            if (_audioPlayerControl == null)
            {
                return;
            }
            // The refresh needs a prior Connect, a device, a matching management server id and
            // loaded system information.
            if (_initialized && _fqid != null && e.ServerId == _managementServerId && ControllerManager.ApplicationController.SystemInformation != null)
            {
                if (_connectHasBeenRequested)
                {
                    return;
                }
                // Speakers are handled here and return; any other kind is looked up as a
                // microphone, and either update happens only when the device's own server id
                // matches the event.
                if (_fqid.Kind == Platform.Kind.Speaker)
                {
                    var speaker = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(_fqid.ObjectId);
                    if (speaker != null && e.ServerId == speaker.ServerId)
                    {
                        _audioPlayerControl.UpdateConfiguration(speaker);
                    }
                    return;
                }
                var microphone = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(_fqid.ObjectId);
                if (microphone != null && e.ServerId == microphone.ServerId)
                {
                    _audioPlayerControl.UpdateConfiguration(microphone);
                }
            }
        }

        private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            // The time is stored even without a player, so a later Forward playback starts from
            // the last browse time rather than the startup default.
            _currentPlaybackTime = e.Time;
            _audioPlayerControl?.ReSyncPlayback(_currentPlaybackTime);
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
        {
            if (_audioPlayerControl == null)
            {
                return;
            }
            switch (e.PlaybackMode)
            {
                case PlaybackModeType.Forward:
                    // Forward playback starts the recorded stream, and every other mode
                    // stops it. _audioPlayerMode keeps StartPlayback and StopPlayback from running
                    // twice for the same transition.
                    if (_audioPlayerMode == Platform.Mode.NoMode)
                    {
                        _audioPlayerControl.StartPlayback(_currentPlaybackTime);
                        _audioPlayerMode = Platform.Mode.ClientPlayback;
                    }

                    break;
                default:
                    if (_audioPlayerMode == Platform.Mode.ClientPlayback)
                    {
                        _audioPlayerControl.StopPlayback();
                        _audioPlayerMode = Platform.Mode.NoMode;
                    }

                    break;
            }
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // The sender is expected to be an IWorkSpaceController; the as-cast yields null for
            // any other sender, and reading Workroom from null throws.
            var workSpaceControllerTmp = sender as IWorkSpaceController;
            UpdateAudioPlayer(workSpaceControllerTmp.Workroom);
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            var workSpaceControllerTmp = sender as IWorkSpaceController;
            UpdateAudioPlayer(workSpaceControllerTmp.Workroom);
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            var workSpaceControllerTmp = sender as IWorkSpaceController;
            UpdateAudioPlayer(workSpaceControllerTmp.Workroom);
        }

        /// <summary>
        /// The entire purpose of PlatformAudioPlayerInternal is to have as little to do with this as possible
        /// </summary>
        private void UpdateAudioPlayer(IWorkroom workroom)
        {
            if (_audioPlayerControl == null)
            {
                return;
            }
            // A missing workroom resets the mode without stopping whatever the player is doing.
            if (workroom == null)
            {
                _audioPlayerMode = Platform.Mode.NoMode;
                return;
            }
            WorkSpaceState state = workroom.WorkSpaceController.WorkSpaceState;
            if (_independentPlaybackController)
            {
                // The forced Setup state fails the live test below, and since _playbackFQID is set
                // in this case, the else branch stops live or recorded audio and sets NoMode.
                state = WorkSpaceState.Setup; // to prevent stop operation - we always change to first workspace id
            }
            Guid viewLayoutId = workroom.WorkSpaceItem?.Id ?? Guid.Empty;
            WorkSpaceMode workspaceMode = workroom.WorkSpaceItem?.WorkSpaceMode ?? WorkSpaceMode.Unspecificed;

            // Live audio needs all three at once: a normal (not setup) state, the main workspace view, and a
            // Live workspace item mode. A missing WorkSpaceItem yields Guid.Empty and
            // Unspecificed, which fails this test.
            if (state == WorkSpaceState.Normal && viewLayoutId == WorkSpaceController.WsViewId && workspaceMode == WorkSpaceMode.Live)
            {
                // The mode check keeps repeated workspace events from restarting live audio;
                // recorded playback, if running, is stopped before live starts.
                if (HasSelectedDevice && _audioPlayerMode != Platform.Mode.ClientLive)
                {
                    if (_audioPlayerMode == Platform.Mode.ClientPlayback)
                    {
                        _audioPlayerControl.StopPlayback();
                    }
                    _audioPlayerMode = Platform.Mode.ClientLive;
                    _audioPlayerControl.StartLive();
                }
            }
            else
            {
                // With no playback controller, an item whose id is neither WsViewId nor Guid.Empty
                // starts live audio regardless of state, item mode or selected device.
                if (_playbackFQID == null && viewLayoutId != WorkSpaceController.WsViewId && viewLayoutId != Guid.Empty)
                {
                    _audioPlayerMode = Platform.Mode.ClientLive;
                    _audioPlayerControl.StartLive();
                }
                else
                {
                    // Everything else stops whichever stream the mode records as running, so a
                    // player in NoMode gets no stop call.
                    if (_audioPlayerMode == Platform.Mode.ClientLive)
                    {
                        _audioPlayerControl.StopLive();
                    }
                    else if (_audioPlayerMode == Platform.Mode.ClientPlayback)
                    {
                        _audioPlayerControl.StopPlayback();
                    }
                    _audioPlayerMode = Platform.Mode.NoMode;
                }
            }
        }

        /// <summary>
        /// Gets/sets selected microphone device
        /// </summary>
        public Platform.FQID MicrophoneFQID
        {
            get
            {
                return _fqid;
            }
            set
            {
                // Workroom may be null here, and then the null-conditional skips unregistering.
                UnregisterBrowseControllerEvents(this.Workroom?.BrowseController);
                // Any kind of FQID is accepted, including a speaker.
                _fqid = value;
                // Setting null keeps the previous management server id.
                if (_fqid == null)
                {
                    // Returning here leaves browse events detached and does not disconnect an open
                    // connection.
                    return;
                }
                var parentFQID = _fqid.GetParent();
                // The ParentId of the device's parent FQID becomes the server id that login token
                // events are matched against.
                this._managementServerId = parentFQID.ParentId;
                if (_initialized)
                {
                    // A prior Connect means the new device is connected right away; Connect throws
                    // if Initialize dropped the player.
                    Disconnect();
                    RegisterBrowseControllerEvents(this.Workroom.BrowseController);
                    Connect();
                }
                else
                {
                    RegisterBrowseControllerEvents(this.Workroom.BrowseController);
                }
            }
        }

        /// <summary>
        /// Gets/sets selected speaker device
        /// </summary>
        public Platform.FQID SpeakerFQID
        {
            get
            {
                // Unlike MicrophoneFQID, which returns any kind, this returns the device only when
                // it is a speaker.
                if (_fqid != null && _fqid.Kind == Platform.Kind.Speaker)
                {
                    return _fqid;
                }
                return null;
            }
            set
            {
                // Both properties share _fqid, so setting a speaker replaces the microphone and
                // follows the same reconnect path.
                MicrophoneFQID = value;
            }
        }

        /// <summary>
        /// Mutes sound from the microphone device
        /// </summary>
        public bool Mute
        {
            get
            {
                return _isMuted;
            }
            set
            {
                // Stored first so that Initialize can apply it to a player created later.
                _isMuted = value;
                if (_audioPlayerControl != null)
                {
                    _audioPlayerControl.IsMuted = value;
                }
            }
        }

        /// <summary>
        /// Set to true to get the AudioMeterValueChanged events.
        /// </summary>
        public bool ReportAudioMeterValue
        {
            // Reads false without a player, and a value set before Initialize or without audio
            // support is dropped rather than stored.
            get { return _audioPlayerControl?.ReportAudioMeterValue ?? false; }
            set
            {
                if (_audioPlayerControl != null)
                {
                    _audioPlayerControl.ReportAudioMeterValue = value;
                }
            }
        }

        /// <summary>
        /// Logarithmic microphone volume this value is between 1.0f - 0.0f and don't need to be exact.
        /// </summary>
        public double Volume
        {
            get { return _volume; }
            set
            {
                // Clamps into the range 0 to 1: 1.3 becomes 1.0 and -0.2 becomes 0.0 before being
                // stored.
                value = Math.Min(value, 1.0f);
                value = Math.Max(value, 0.0f);
                _volume = value;
                if (_audioPlayerControl != null)
                {
                    _audioPlayerControl.DesiredVolume = this.Volume;
                }
            }
        }
        /// <summary>
        /// Full volume until a caller sets it.
        /// </summary>
        double _volume = 1.0f;

        /// <summary>
        /// Gets current connection state
        /// </summary>
        public int ConnectionState
        {
            get
            {
                // Exposes the enum's number, so TryingToLogOn reads as 3 and FailedToConnect as 9.
                return (int)DeviceConnectionState;
            }
        }
        /// <summary>
        /// The numbers are not consecutive and reach callers as ints through ConnectionState and
        /// ConnectionStateChangedEvent, so renumbering changes what callers see.
        /// </summary>
        private enum ConnectStates
        {
            Connected = 0,
            NotConnected = 1,
            TryingToLogOn = 3,
            FailedToLogOn = 5,
            FailedToConnect = 9,
        }
        private ConnectStates _deviceConnectionState = ConnectStates.NotConnected;

        private ConnectStates DeviceConnectionState
        {
            get
            {
                return _deviceConnectionState;
            }
            set
            {
                // Every assignment raises the event, even when the state is unchanged.
                _deviceConnectionState = value;
                FireConnectStateChanged(value);
            }
        }

        public event Platform.Client.AudioPlayer.ConnectionStateChangedHandler ConnectionStateChangedEvent;
        private void FireConnectStateChanged(ConnectStates state)
        {
            if (ConnectionStateChangedEvent != null)
            {
                // The Connected flag is true only for Connected; the raw number is passed as well.
                ConnectionStateChangedEvent(this, new ConnectionState(state == ConnectStates.Connected, (int)state));
            }
        }

        public Platform.FQID PlaybackControllerFQID
        {
            get => _playbackFQID;
            set
            {
                var previousPlaybackFQID = _playbackFQID;
                // Workroom is null during the constructor call, so there is nothing to unregister
                // then.
                if (Workroom != null)
                {
                    UnregisterBrowseControllerEvents(this.Workroom.BrowseController);
                }
                this._playbackFQID = value;
                _independentPlaybackController = value != null;
                if (value != null)
                {
                    // The direct cast throws if the client control instance is not an
                    // SCClientControl.
                    var browseController = ((SCClientControl)Platform.ClientControl.Instance).GetBrowseController(_playbackFQID);
                    var controller = browseController?.GetBrowseController();
                    // If no controller is found, no events are registered and the workroom is
                    // set to null.
                    if (controller != null)
                    {
                        RegisterBrowseControllerEvents(controller);
                    }
                    // When no controller is found, the workroom becomes null and no browse events
                    // are registered.
                    Workroom = controller?.Workroom;
                }
                else
                {
                    // With no playback controller, the master workroom of the main workspace view
                    // is used; it may be null, and then the registration below does nothing.
                    Workroom = ((SCEnvironmentManager)Platform.EnvironmentManager.Instance).ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.TryGetMasterWorkroom(WorkSpaceController.WsViewId);
                    RegisterBrowseControllerEvents(Workroom?.BrowseController);
                }

                // Re-evaluates live audio for the new workroom; before Initialize there is no
                // player and this returns at once.
                UpdateAudioPlayer(this.Workroom);
            }
        }

        private bool HasSelectedDevice => _fqid != null; 

        /// <summary>
        /// Shared by UpdateAudioPlayer and the playback mode handler to record whether live audio,
        /// recorded playback or nothing is running, so each start or stop is issued only from the
        /// matching mode.
        /// </summary>
        private Platform.Mode _audioPlayerMode = Platform.Mode.NoMode;
        /// <summary>
        /// Used as the start time if Forward playback begins before any browse time event arrives.
        /// </summary>
        private DateTime _currentPlaybackTime = DateTime.Now;
    }
}
