/*
 * Wraps an AudioPlayer in a WinForms control that streams audio from exactly one selected
 * microphone or speaker, in live mode or in playback synchronized to a PlaybackController. The
 * caller sets MicrophoneFQID or SpeakerFQID, then calls Initialize once the control has a window
 * handle, then Connect. Connect only starts an attempt; the player's completion event, marshalled
 * to the UI thread, sets the connection state, hooks the playback controller's events and applies
 * the current application mode. Mode-changed and login-token messages from EnvironmentManager,
 * playback controller events and a reconnect timer all drive the same Start and Stop methods,
 * which share the connection state and the player mode fields.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Timers;
using System.Windows.Forms;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Platform;
using VideoOS.Platform.SDK.UI.Audio;
using Timer = System.Timers.Timer;
using AudioPlayer = VideoOS.Platform.SDK.UI.Audio.AudioPlayer;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Platform.SDK.UI
{
    internal class SDKAudioControl : AudioPlayerControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Only one of _selectedMicrophone and _selectedSpeaker is ever set, because each FQID
        /// setter throws when the other device is already chosen; both share the single _fqid
        /// field.
        /// </summary>
        private IMicrophone _selectedMicrophone;
        private Config.Speaker _selectedSpeaker;
        private ConnectStates _deviceConnectionState = ConnectStates.Disconnected;
        private FQID _fqid;
        private bool _mute;
        private double _volume = 1.0;
        /// <summary>
        /// Tracks what the audio player is doing now (live, playback or stopped as ClientSetup), as
        /// opposed to _myMode, which holds the application's requested mode.
        /// </summary>
        private Mode _audioPlayerMode = Mode.ClientSetup;
        private PlaybackControllerBase _playbackController;
        private AudioPlayer _audioPlayerControl;
        private Mode _myMode = Mode.ClientSetup;
        /// <summary>
        /// Receiver token for mode-changed messages, registered in Initialize and released in
        /// Close.
        /// </summary>
        private object _regObj1;
        /// <summary>
        /// Receiver token for login-token messages, registered by the first Connect and released by
        /// Disconnect, so it is non-null only between those calls.
        /// </summary>
        private object _regObj2;

        /// <summary>
        /// Minimum gap of 200 ms between playback re-syncs sent to the player.
        /// </summary>
        private readonly TimeSpan _playbackResyncInterval = new TimeSpan(0, 0, 0, 0, 200);
        /// <summary>
        /// Starts as DateTime.MinValue, so the first re-sync after construction always passes the
        /// interval check.
        /// </summary>
        private DateTime _lastPlaybackResync;
        private Timer _reconnectTimer;


        /// <summary>
        /// Creates a new audio control instance.
        /// </summary>
        public SDKAudioControl(PlaybackController defaultPlaybackController)
        {
            _playbackController = defaultPlaybackController as PlaybackControllerBase;

            InitializeComponent();

            // Starts from the current application mode; later changes arrive through
            // ModeChangingEvent.
            _myMode = EnvironmentManager.Instance.Mode;
        }
        #region Event handlers

        private void AudioPlayerActiveXOnConnectionLost(object sender, EventArgs e)
        {
            DeviceConnectionState = ConnectStates.Disconnected;
        }

        #endregion /Event handlers

        /// <summary>
        /// This method is called after the cotrol has been added to an active control to intialize the audio player
        /// </summary>
        public override void Initialize()
        {
            try
            {
                // Initialize must run after the control has been added to an active parent; any
                // exception here, including this one, is reported through ExceptionDialog instead
                // of reaching the caller.
                if (Handle == IntPtr.Zero)
                {
                    throw new DRARIVELException(
                        "Handle not created. Initialize cannot be called until AudioPlayerControl has been added to an active UserControl");
                }
                base.Initialize();
                if (_audioPlayerControl != null)
                {
                    _audioPlayerControl.Dispose();
                }
                // A repeated Initialize disposes the previous player and starts with a new one, so
                // a connection must be made again with Connect.
                _audioPlayerControl = new AudioPlayer();
                UnregisterEvents();
                RegisterEvents();
                // The timer is created only once, even if Initialize runs several times, and stays
                // disabled until a connection attempt fails.
                if (_reconnectTimer == null)
                {
                    _reconnectTimer = new Timer();
                    _reconnectTimer.Interval = 2000;
                    _reconnectTimer.Enabled = false;
                    _reconnectTimer.Elapsed += ReconnectTimer_Tick;
                }

                _regObj1 = EnvironmentManager.Instance.RegisterReceiver(ModeChangingEvent,
                    new MessageIdFilter(MessageId.System.ModeChangedIndication));
                // Pushes the stored volume and mute values, which may have been set before the
                // player existed.
                _audioPlayerControl.DesiredVolume = Volume;
                _audioPlayerControl.IsMuted = Mute;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionDialog("AudioControl.Initialize", ex);
            }
        }

        private void RegisterEvents()
        {
            if (_audioPlayerControl != null)
            {
               _audioPlayerControl.AudioPlayerConnectionAttemptCompletedEvent += AudioPlayerControlOnAudioPlayerConnectionAttemptCompletedEvent;
            }
        }

        private void UnregisterEvents()
        {
            if (_audioPlayerControl != null)
            {
                _audioPlayerControl.AudioPlayerConnectionAttemptCompletedEvent -= AudioPlayerControlOnAudioPlayerConnectionAttemptCompletedEvent;
            }
        }

        /// <summary>
        /// Connect to a audio stream as defined byu the CameraFQID.
        /// </summary>
        public override void Connect()
        {
            try
            {
                DeviceConnectionState = ConnectStates.TryingToLogOn;
                // A microphone takes precedence when set; otherwise the speaker is used, and with
                // neither set the player receives null.
                IStreamDevice streamDevice = (_selectedMicrophone != null) ? _selectedMicrophone : _selectedSpeaker;
                // This only starts the attempt; the state stays TryingToLogOn until
                // AudioPlayerConnectionAttemptCompletedEvent reports success or failure.
                _audioPlayerControl.Connect(streamDevice);
                // The null check keeps repeated Connect calls, such as those from the reconnect
                // timer, from registering the login-token receiver more than once.
                if (_regObj2 == null)
                {
                    _regObj2 = EnvironmentManager.Instance.RegisterReceiver(ServerCommandController_LoginTokenChangedEvent,
                    new MessageIdFilter(MessageId.System.LoginTokenChangedIndication));
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("AudioControl:Connect", ex);
            }
        }

        /// <summary>
        /// Close and disconnect audio stream as well as releasing resources.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (_regObj1 != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
                _regObj1 = null;
            }
            // The timer is detached and disposed before disconnecting, so no further tick can
            // start a reconnect while the control is being closed.
            if (_reconnectTimer != null)
            {
                _reconnectTimer.Elapsed -= ReconnectTimer_Tick;
                _reconnectTimer.Stop();
                _reconnectTimer.Dispose();
                _reconnectTimer = null;
            }
            Disconnect();
            UnregisterEvents();
            if (_audioPlayerControl != null)
            {
                _audioPlayerControl.Dispose();
            }
        }

        /// <summary>
        /// Disconnect audio stream.
        /// </summary>
        public override void Disconnect()
        {
            // A failed attempt leaves the state Disconnected with the reconnect timer running, so
            // the timer is stopped first, whatever the state.
            if (_reconnectTimer != null)
            {
                _reconnectTimer.Enabled = false;
            }
            // Apart from that, this does nothing when already Disconnected. Close therefore calls
            // it unconditionally, and a repeated call does not unregister or disconnect twice.
            if (DeviceConnectionState != ConnectStates.Disconnected)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_regObj2);
                _regObj2 = null;
                UnInitializePlaybackEvents();
                DeviceConnectionState = ConnectStates.Disconnected;
                _audioPlayerMode = Mode.ClientSetup;
                _audioPlayerControl.Disconnect();
            }
        }

        /// <summary>
        /// FQID of the microphone to access (if not is set, SpeakerId must be set)
        /// </summary>
        public override FQID MicrophoneFQID
        {
            get
            {
                // Returns the shared _fqid only when a microphone was chosen; with a speaker
                // selected this reads null.
                return _selectedMicrophone == null ? null : _fqid;
            }
            set
            {
                if (_selectedSpeaker != null)
                {
                    throw new DRARIVELException("SpeakerFQID already set. Only one of MicrophoneFQID and SpeakerFQID may be set.");
                }
                _fqid = value;
                try
                {

                    // Looks up the device by ObjectId in the configuration of the FQID's server; a
                    // missing server or device ends in the catch, which reports the error and
                    // leaves the microphone unchanged while _fqid keeps the new value.
                    ISystemInfo info = ((SDKConfiguration)_fqid.ServerId.UserContext.Configuration).FindSystemInfo(_fqid.ServerId, false);
                    _selectedMicrophone = info.Microphones[_fqid.ObjectId];
                    // While connected, the device switch takes effect by disconnecting and
                    // starting a new connection attempt.
                    if (DeviceConnectionState == ConnectStates.Connected)
                    {
                        Disconnect();
                        Connect();
                    }

                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("AudioPlayerControl.MicrophoneFQID", ex);
                }
            }
        }

        /// <summary>
        /// FQID of the speaker to access (if not is set, MicrophoneId must be set)
        /// </summary>
        public override FQID SpeakerFQID
        {
            get
            {
                // Returns the shared _fqid only when a speaker was chosen.
                return _selectedSpeaker == null ? null : _fqid;
            }
            set
            {
                if (_selectedMicrophone != null)
                {
                    throw new DRARIVELException("SpeakerFQID already set. Only one of MicrophoneFQID and SpeakerFQID may be set.");
                }
                _fqid = value;
                try
                {
                    // Same lookup as MicrophoneFQID, but in the system's speaker collection.
                    ISystemInfo info = ((SDKConfiguration)_fqid.ServerId.UserContext.Configuration).FindSystemInfo(_fqid.ServerId, false);
                    _selectedSpeaker = info.Speakers[_fqid.ObjectId];
                    if (DeviceConnectionState == ConnectStates.Connected)
                    {
                        Disconnect();
                        Connect();
                    }

                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("AudioPlayerControl.SpeakerFQID", ex);
                }
            }
        }

        /// <summary>
        /// Start browse mode. 
        /// </summary>
        public override void StartBrowse()
        {
            // Browse only applies when connected and not already in playback; a running live
            // stream is stopped first, and UpdatePlaybackState then decides from the playback
            // controller whether audio playback starts.
            if (HasSelectedDevice && DeviceConnectionState == ConnectStates.Connected && _audioPlayerMode != Mode.ClientPlayback)
            {
                if (_audioPlayerMode == Mode.ClientLive)
                {
                    _audioPlayerControl.StopLive();
                    _audioPlayerMode = Mode.ClientSetup;
                }
                UpdatePlaybackState();
            }
        }

        /// <summary>
        /// Start live mode.
        /// </summary>
        public override void StartLive()
        {
            // Does nothing when already live; when leaving playback, the playback stream is
            // stopped before live starts.
            if (HasSelectedDevice && DeviceConnectionState == ConnectStates.Connected && _audioPlayerMode != Mode.ClientLive)
            {
                if (_audioPlayerMode == Mode.ClientPlayback)
                {
                    _audioPlayerControl.StopPlayback();
                }
                _audioPlayerMode = Mode.ClientLive;
                _audioPlayerControl.StartLive();
            }
        }

        /// <summary>
        /// Start SETUP mode.
        /// 
        /// This method places the audio player in setup mode wich is similar to stop. Audio will no longer be played used when in this mode.
        /// </summary>
        public override void StartSetup()
        {
            if (HasSelectedDevice && DeviceConnectionState == ConnectStates.Connected)
            {
                // Stops whichever stream is running; if the player is already in ClientSetup,
                // nothing is sent to the player.
                if (_audioPlayerMode == Mode.ClientLive)
                {
                    _audioPlayerMode = Mode.ClientSetup;
                    _audioPlayerControl.StopLive();
                }
                if (_audioPlayerMode == Mode.ClientPlayback)
                {
                    _audioPlayerMode = Mode.ClientSetup;
                    _audioPlayerControl.StopPlayback();
                }

            }
        }

        /// <summary>
        /// FQID of the PlaybackController that should be used.
        /// </summary>
        public override FQID PlaybackControllerFQID
        {
            get
            {
                PlaybackController controller = _playbackController as PlaybackController;
                if (controller != null)
                {
                    return controller.FQID;
                }
                return null;
            }
            set
            {
                // While connected, the event subscriptions move from the old controller to the new
                // one; while not connected they are made by the next successful connection
                // attempt.
                if (DeviceConnectionState == ConnectStates.Connected)
                {
                    UnInitializePlaybackEvents();
                }
                _playbackController = (ClientControl.Instance.GetPlaybackController(value)) as PlaybackControllerBase;
                if (DeviceConnectionState == ConnectStates.Connected)
                {
                    InitializePlaybackEvents();
                }
            }
        }

        /// <summary>
        /// Gets/sets the volume of the audio stream (0 = muted; 1 = max)
        /// </summary>
        [DefaultValue(1.0d)]
        public override double Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                // Example: 0.5 is stored, while 1.2 or -0.1 throws before anything changes.
                if (value < 0d || value > 1.0d)
                {
                    throw new ArgumentOutOfRangeException("Parameter out of range (0..1)", "Volume");
                }
                _volume = value;

                // When not connected, the value is only stored; the completion handler applies it
                // on the next successful connection.
                if (DeviceConnectionState == ConnectStates.Connected )
                {
                    _audioPlayerControl.DesiredVolume = value;
                }
            }
        }

        /// <summary>
        /// Gets/sets if the audio should be muted
        /// </summary>
        public override bool Mute
        {
            get
            {
                return _mute;
            }
            set
            {
                _mute = value;
                // As with Volume, a change made while not connected is applied when the next
                // connection succeeds.
                if (DeviceConnectionState == ConnectStates.Connected)
                {
                    _audioPlayerControl.IsMuted = value;
                }
            }
        }

        /// <summary>
        /// Holds information regarding the connection status of the device. Refer to VideoOS.Platform.SDK.Config.ConnectStates for possible values.
        /// </summary>
        public override int ConnectionState
        {
            // Exposes the ConnectStates value as an int.
            get { return (int)DeviceConnectionState; }
        }

        /// <summary>
        /// Occurs when a connect has responded.
        /// </summary>
        public override event ConnectResponseEventHandler ConnectResponseEvent;

        private void AudioPlayerControlOnAudioPlayerConnectionAttemptCompletedEvent(object sender, AudioPlayer.ConnectionAttemptCompletedEventArgs e)
        {
            // The player may raise this event on another thread; the handler re-posts itself to
            // the UI thread and returns, so the rest always runs on the control's thread.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate { AudioPlayerControlOnAudioPlayerConnectionAttemptCompletedEvent(sender, e); });
                return;
            }
            if (e.ConnectionSuccessful)
            {
                // On success, playback events are hooked, retrying stops, the current application
                // mode is applied, and the stored mute and volume are sent because the setters
                // skip the player while not connected.
                InitializePlaybackEvents();
                _reconnectTimer.Enabled = false;
                DeviceConnectionState = ConnectStates.Connected;
                HandleApplicationMode(_myMode);
                _audioPlayerControl.IsMuted = _mute;
                _audioPlayerControl.DesiredVolume = _volume;
            }
            else
            {
                // Set the ConnectionState = ConnectionLost
                DeviceConnectionState = ConnectStates.Disconnected;
                // Each failed attempt retries after 2 seconds; the tick handler then raises the
                // interval to 10 seconds, so an attempt that never completes is retried every 10
                // seconds.
                _reconnectTimer.Interval = 2000;
                _reconnectTimer.Enabled = true;
            }
            if (ConnectResponseEvent != null)
            {
                // Listeners receive 1 for a successful attempt and 0 for a failed one.
                ConnectResponseEvent(this, new ConnectResponseEventEventArgs((short)(e.ConnectionSuccessful ? 1 : 0)));
            }
        }

        /// <summary>
        /// Called on each successful connection and paired with UnInitializePlaybackEvents in
        /// Disconnect and in the PlaybackControllerFQID setter.
        /// </summary>
        private void InitializePlaybackEvents()
        {
            if (_playbackController != null)
            {
                _playbackController.PlaybackTimeChangedEvent += PlaybackController_browseTimeChangedEvent;
                _playbackController.PlaybackSpeedChangedEvent += PlaybackController_PlaybackSpeedChangedEvent;
                _playbackController.PlaybackModeChangedEvent += PlaybackController_PlaybackModeChangedEvent;
                _playbackController.BrowseGotoEvent +=PlaybackController_BrowseGotoChangedEvent;
            }
        }

        private void UnInitializePlaybackEvents()
        {
            if (_playbackController != null)
            {
                _playbackController.PlaybackTimeChangedEvent -= PlaybackController_browseTimeChangedEvent;
                _playbackController.PlaybackSpeedChangedEvent -= PlaybackController_PlaybackSpeedChangedEvent;
                _playbackController.PlaybackModeChangedEvent -= PlaybackController_PlaybackModeChangedEvent;
                _playbackController.BrowseGotoEvent -= PlaybackController_BrowseGotoChangedEvent;
            }
        }

        /// <summary>
        /// Mode messages are applied only when they target this control's playback controller, and
        /// only when the mode actually differs from the current _myMode.
        /// </summary>
        private Object ModeChangingEvent(Message message, FQID dest, FQID sender)
        {
            if (DestForMe(sender))
            {
                if (_myMode != (Mode) message.Data)
                {
                    _myMode = (Mode) message.Data;
                    HandleApplicationMode(_myMode);
                }
            }
            return null;
        }

        /// <summary>
        /// A null sender matches only when no playback controller FQID is known; otherwise a match
        /// needs both FQIDs present and equal ObjectIds.
        /// </summary>
        private bool DestForMe(FQID fqid)
        {
            if (fqid == null)
            {
                if (_playbackController == null || _playbackController.FQID == null)
                {
                    return true;
                }
            }
            if (fqid == null || _playbackController == null || _playbackController.FQID == null)
            {
                return false;
            }
            if (fqid.ObjectId == _playbackController.FQID.ObjectId)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Make sure the display is showing live, playback, etc as indicated
        /// </summary>
        /// <param name="applicationMode">The mode to change to</param>
        private void HandleApplicationMode(Mode applicationMode)
        {
            // Without a selected device no mode is applied; modes other than live, playback and
            // setup are ignored.
            if (!HasSelectedDevice)
            {
                return;
            }
            switch (applicationMode)
            {
                case Mode.ClientLive:
                    StartLive();
                    break;
                case Mode.ClientPlayback:
                    StartBrowse();
                    break;
                case Mode.ClientSetup:
                    StartSetup();
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// After a login token change, a connected player gets the device configuration again, and
        /// a disconnected one makes a new connection attempt; errors are only logged.
        /// </summary>
        private Object ServerCommandController_LoginTokenChangedEvent(Message message, FQID dest, FQID sender)
        {
            try
            {
                if (HasSelectedDevice)
                {
                    if (DeviceConnectionState == ConnectStates.Connected)
                    {
                        IStreamDevice streamDevice = (_selectedMicrophone != null) ? _selectedMicrophone : _selectedSpeaker;
                        _audioPlayerControl.UpdateConfiguration(streamDevice);
                    }
                    else
                    {
                        Connect();
                        _audioPlayerControl.IsMuted = Mute;
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "SDKAudioControl", e.Message);
            }
            return null;
        }

        /// <summary>
        /// Time changes matter only while audio playback is running; ResyncPlayback limits how
        /// often they reach the player.
        /// </summary>
        private void PlaybackController_browseTimeChangedEvent(object sender, PlaybackController.TimeEventArgs e)
        {
            if (HasSelectedDevice && _audioPlayerMode == Mode.ClientPlayback)
            {
                ResyncPlayback(e.Time);
            }
        }
        private void PlaybackController_PlaybackSpeedChangedEvent(object sender, PlaybackController.PlaybackSpeedEventArgs e)
        {
            if (HasSelectedDevice)
            {
                UpdatePlaybackState();
            }
        }

        private void PlaybackController_PlaybackModeChangedEvent(object sender, PlaybackController.PlaybackModeEventArgs e)
        {
            if (HasSelectedDevice)
            {
                UpdatePlaybackState();
            }
        }


        private void PlaybackController_BrowseGotoChangedEvent(object sender, PlaybackController.TimeEventArgs e)
        {
        }

        /// <summary>
        /// Uses the application mode _myMode, not _audioPlayerMode, so StartBrowse can move a
        /// stopped player into playback.
        /// </summary>
        private void UpdatePlaybackState()
        {
            Trace.WriteLine("UpdatePlaybackState");

            bool startPlayback = false;
            // Audio plays only forward at normal speed; for example a speed of 2.0 or reverse
            // playback takes the else branch, stops audio playback and sets ClientSetup.
            if (HasSelectedDevice && _myMode == Mode.ClientPlayback && _playbackController.PlaybackMode == PlaybackController.PlaybackModeType.Forward &&
                _playbackController.PlaybackSpeed == 1.0)
            {
                startPlayback = true;
            }

            if (startPlayback)
            {
                // _audioPlayerMode becomes ClientPlayback only when the playback was actually
                // started, that is, while connected.
                if (StartPlayback(_playbackController.PlaybackTime))
                {
                    _audioPlayerMode = Mode.ClientPlayback;
                }
            }
            else
            {
                StopPlayback();
                _audioPlayerMode = Mode.ClientSetup;
            }
        }

        private bool StartPlayback(DateTime startTime)
        {
            if (DeviceConnectionState != ConnectStates.Connected)
            {
                return false; // Can't start playback if not connected!
            }
            _audioPlayerControl.StartPlayback(startTime);
            return true;
        }

        private void ResyncPlayback(DateTime syncTime)
        {
            if (DeviceConnectionState != ConnectStates.Connected)
            {
                return;
            }

            // Only do SKD re-syncs if needed and if enough time has passed
            if (DateTime.Now.Ticks - _lastPlaybackResync.Ticks > _playbackResyncInterval.Ticks)
            {
                // The interval check runs on the calling thread, but the timestamp and the player
                // call run on the UI thread.
                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker)delegate { ResyncPlayback(syncTime); }); return;
                }
                _lastPlaybackResync = DateTime.Now;

                _audioPlayerControl.ReSyncPlayback(syncTime);
            }
        }

        private void StopPlayback()
        {
            // Also sends the stop while the state is TryingToLogOn, not only while connected.
            if (DeviceConnectionState != ConnectStates.Disconnected)
            {
                Trace.WriteLine("Stopping audio playback");
                _audioPlayerControl.StopPlayback();
            }
        }


        /// <summary>
        /// True when a microphone or a speaker has been chosen through its FQID setter.
        /// </summary>
        private bool HasSelectedDevice => _selectedMicrophone != null || _selectedSpeaker != null;

        private ConnectStates DeviceConnectionState
        {
            get
            {
                return _deviceConnectionState;
            }
            set
            {
                // Listeners are notified only on an actual change, so assigning Disconnected twice
                // raises a single event.
                if (_deviceConnectionState != value)
                {
                    _deviceConnectionState = value;
                    FireConnectStateChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets occurs when a the ConnectionState has changed.
        /// </summary>
        public override event ConnectionStateChangedHandler ConnectionStateChangedEvent;

        private void FireConnectStateChanged(ConnectStates state)
        {
            if (ConnectionStateChangedEvent != null)
            {
                // The event reports a connected flag together with the numeric state.
                ConnectionStateChangedEvent(this, new ConnectionState(state == ConnectStates.Connected, (int)state));
            }

        }

        private void ReconnectTimer_Tick(object obj, ElapsedEventArgs e)
        {
            // Each tick raises the interval to 10 seconds; a failed attempt sets it back to 2
            // seconds in the completion handler.
            _reconnectTimer.Interval = 10000;
            // The tick may come after a connection succeeded, so Connect is skipped when already
            // connected.
            if (DeviceConnectionState != ConnectStates.Connected)
            {
                Connect();
            }
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose; the base class is
        /// disposed in every case through the finally block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
