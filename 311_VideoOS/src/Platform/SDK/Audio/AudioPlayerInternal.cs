/*
 * Plays audio from one selected microphone or speaker by wrapping a NonUIAudioPlayer and switching
 * it between live, recorded playback and an idle setup state. The switch follows the application
 * mode and a playback controller. Initialize must run first: it creates the player, hooks its
 * events, creates the reconnect timer and subscribes to mode-change messages. Connect then starts
 * a connection attempt whose result arrives in the connection-attempt handler. On success that
 * handler hooks the playback controller's events, stops the timer, applies the current mode and
 * reapplies volume and mute; on failure it arms the timer, which calls Connect again until an
 * attempt succeeds. The private DeviceConnectionState setter is where the connection state is
 * changed, and it raises ConnectionStateChangedEvent on each real change; Close undoes Initialize
 * and Connect before the object is discarded.
 */
using System;
using System.ComponentModel;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.Platform;
using System.Timers;
using System.Diagnostics;
using VideoOS.Platform.SDK.Config;
using ConnectResponseEventEventArgs = VideoOS.Platform.Client.ConnectResponseEventEventArgs;

namespace VideoOS.Platform.SDK.Audio
{
    /// <summary>
    /// The AudioPlayer encapsulates the functionality needed to playback audio 
    /// from either live streaming or recordings, and from a Microphone or a Speaker.
    /// </summary>
    internal class AudioPlayerInternal : IAudioPlayerInternal
    {
        /// <summary>
        /// Only one of the microphone and speaker can be selected, because each FQID setter throws
        /// when the other is already set; Connect uses whichever one is non-null, and the
        /// microphone wins if both are.
        /// </summary>
        IMicrophone _selectedMicrophone;
        Speaker _selectedSpeaker;

        ConnectStates _deviceConnectionState = ConnectStates.NotConnected;
        /// <summary>
        /// One FQID is shared by both device properties; each getter returns it only when its own
        /// device was resolved.
        /// </summary>
        FQID _fqid = null;
        bool _mute = false;
        double _volume = 1.0;
        PlaybackControllerBase _playbackController = null;
        NonUIAudioPlayer _nonUIAudioPlayer;
        /// <summary>
        /// _myMode is the application mode, read at construction and then updated by
        /// ModeChangedIndication messages; _audioPlayerMode is what the player is actually doing
        /// and drops back to ClientSetup on Disconnect.
        /// </summary>
        Mode _myMode;
        Mode _audioPlayerMode = Mode.ClientSetup;
        /// <summary>
        /// Registration handles kept for unregistering: _regObj1 is for mode-change messages and
        /// _regObj2 is for login-token-change messages.
        /// </summary>
        object _regObj1, _regObj2;
        DateTime _lastPlaybackResync;
        Timer _reconnectTimer = null;
        /// <summary>
        /// Minimum gap of 200 ms between resync requests passed on to the player.
        /// </summary>
        readonly TimeSpan _playbackResyncInterval = new TimeSpan(0, 0, 0, 0, 200);

        public AudioPlayerInternal(PlaybackController defaultPlaybackController)
        {
            // The as cast yields null for a controller that is not a PlaybackControllerBase; then
            // no playback events are hooked, and DestForMe accepts only mode messages whose sender
            // is null.
            _playbackController = defaultPlaybackController as PlaybackControllerBase;

            _myMode = EnvironmentManager.Instance.Mode;
        }

        private void AudioPlayerActiveXOnConnectionLost(object sender, EventArgs e)
        {
            DeviceConnectionState = ConnectStates.NotConnected;
        }

        /// <summary>
        /// Initializes the audio player.
        /// To be called once after constructing, and when the hosting form mode changes.
        /// Should normally also be done when the form is activated.
        /// </summary>
		public void Initialize()
        {
            try
            {
                // Disposing the previous player before creating a new one lets Initialize be
                // called again, for example when the hosting form's mode changes.
                if (_nonUIAudioPlayer != null)
                {
                    _nonUIAudioPlayer.Dispose();
                }

                _nonUIAudioPlayer = new NonUIAudioPlayer();

                // This pair acts on the newly created player and leaves exactly one subscription
                // of each handler on it.
                UnregisterEvents();
                RegisterEvents();

                // The timer is created once and stays disabled until a connection attempt fails;
                // as a System.Timers.Timer, it raises Elapsed on a thread-pool thread.
                if (_reconnectTimer == null)
                {
                    _reconnectTimer = new Timer();
                    _reconnectTimer.Interval = 2000;
                    _reconnectTimer.Enabled = false;
                    _reconnectTimer.Elapsed += ReconnectTimer_Tick;
                }

                // Subscribes ModeChangingEvent to mode-change indications; Close releases the
                // handle.
                _regObj1 = EnvironmentManager.Instance.RegisterReceiver(
                                                    ModeChangingEvent, new MessageIdFilter(MessageId.System.ModeChangedIndication));

                // The volume and mute setters only reach the player while connected, so the stored
                // values are pushed to the fresh player here.
                _nonUIAudioPlayer.DesiredVolume = this.Volume;
                _nonUIAudioPlayer.IsMuted = this.Mute;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionDialog("AudioControl.Initialize", ex);
            }
        }

        private void RegisterEvents()
        {
            if (_nonUIAudioPlayer != null)
            {
                _nonUIAudioPlayer.AudioPlayerConnectionAttemptCompletedEvent += AudioPlayerControlOnAudioPlayerConnectionAttemptCompletedEvent;
                _nonUIAudioPlayer.AudioMeterValueChangedEvent += AudioPlayerControl_AudioMeterValueChangedEvent;
                _nonUIAudioPlayer.ConnectionLost += AudioPlayerComponent_ConnectionLost;
            }
        }

        private void UnregisterEvents()
        {
            if (_nonUIAudioPlayer != null)
            {
                _nonUIAudioPlayer.AudioPlayerConnectionAttemptCompletedEvent -= AudioPlayerControlOnAudioPlayerConnectionAttemptCompletedEvent;
                _nonUIAudioPlayer.AudioMeterValueChangedEvent -= AudioPlayerControl_AudioMeterValueChangedEvent;
                _nonUIAudioPlayer.ConnectionLost -= AudioPlayerComponent_ConnectionLost;
            }
        }

        /// <summary>
        /// Connect the AudioPlayer to the Recording Server
        /// </summary>
        public void Connect()
        {
            try
            {
                // Set before the attempt so that listeners see TryingToLogOn; the outcome arrives
                // through AudioPlayerControlOnAudioPlayerConnectionAttemptCompletedEvent.
                DeviceConnectionState = ConnectStates.TryingToLogOn;

                // If no device is selected, null is passed; NonUIAudioPlayer.Connect then does
                // nothing and raises no event, so the state stays TryingToLogOn.
                IStreamDevice connectToDevice = _selectedMicrophone as IStreamDevice ?? _selectedSpeaker;
                _nonUIAudioPlayer.Connect(connectToDevice);

                // The login-token receiver is registered once per connection; Disconnect clears
                // the handle, so a retry from the timer does not add a second receiver.
                if (_regObj2 == null)
                {
                    _regObj2 = EnvironmentManager.Instance.RegisterReceiver(
                                                ServerCommandController_LoginTokenChangedEvent,
                                                new MessageIdFilter(MessageId.System.LoginTokenChangedIndication));
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("AudioControl:Connect", ex);
            }
        }

        /// <summary>
        /// Close down the AudioPlayer until next Connect call.
        /// Needs to be called before destruction, to close down background threads before UI closes.
        /// </summary>
        public void Close()
        {
            // Mode messages and the reconnect timer are stopped first, so neither can start a new
            // Connect during teardown; after that the player is disconnected, unhooked and
            // disposed.
            if (_regObj1 != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
                _regObj1 = null;
            }

            if (_reconnectTimer != null)
            {
                // The Elapsed handler is detached before Stop, so a tick that is already queued
                // finds no handler.
                _reconnectTimer.Elapsed -= ReconnectTimer_Tick;
                _reconnectTimer.Stop();
                _reconnectTimer.Dispose();
                _reconnectTimer = null;
            }

            Disconnect();
            UnregisterEvents();

            if (_nonUIAudioPlayer != null)
            {
                _nonUIAudioPlayer.Dispose();
            }
        }

        /// <summary>
        /// Disconnect the AudioPlayer
        /// </summary>
        public void Disconnect()
        {
            // Does nothing when the state is already NotConnected, so repeated calls are harmless;
            // TryingToLogOn and FailedToConnect pass this check, so a pending retry is cancelled
            // by disabling the timer.
            if (DeviceConnectionState != ConnectStates.NotConnected)
            {
                if (_reconnectTimer != null)
                {
                    _reconnectTimer.Enabled = false;
                }
                EnvironmentManager.Instance.UnRegisterReceiver(_regObj2);
                _regObj2 = null;

                // Playback controller events are dropped here and hooked again by the next
                // successful connection, which keeps them from being attached twice.
                UnInitializePlaybackEvents();

                DeviceConnectionState = ConnectStates.NotConnected;
                // The mode is reset so that HandleApplicationMode starts from setup after the next
                // connection.
                _audioPlayerMode = Mode.ClientSetup;

                _nonUIAudioPlayer.Disconnect();
            }
        }

        /// <summary>
        /// The setter looks up the microphone by ObjectId in the system info of the FQID's server.
        /// Setting null assigns _fqid, and the lookup then throws; ExceptionHandler receives the
        /// exception, and the previous microphone stays selected.
        /// </summary>
        public FQID MicrophoneFQID
        {
            get
            {
                if (_selectedMicrophone == null)
                {
                    // Microphone may not be set despite SpeakerFQID being set.
                    return null;
                }

                return _fqid;
            }

            set
            {
                // Only the opposite device is checked, so setting this property again to switch to
                // another microphone is allowed.
                if (_selectedSpeaker != null)
                {
                    throw new DRARIVELException("SpeakerFQID already set. Only one of MicrophoneFQID and SpeakerFQID may be set.");
                }

                _fqid = value;

                try
                {
                    ISystemInfo info = ((SDKConfiguration)_fqid.ServerId.UserContext.Configuration).FindSystemInfo(_fqid.ServerId, false);
                    _selectedMicrophone = info.Microphones[_fqid.ObjectId];

                    // While connected, a disconnect and reconnect makes the new device take effect
                    // at once; in any other state it is used at the next Connect.
                    if (DeviceConnectionState == ConnectStates.Connected)
                    {
                        Disconnect();
                        Connect();
                    }
                }
                catch (Exception exception)
                {
                    EnvironmentManager.Instance.ExceptionHandler("AudioPlayerControl.MicrophoneFQID", exception);
                }
            }
        }

        /// <summary>
        /// Mirrors MicrophoneFQID, but resolves a speaker and refuses when a microphone is already
        /// selected.
        /// </summary>
        public FQID SpeakerFQID
        {
            get
            {
                if (_selectedSpeaker == null)
                {
                    // Speaker may not be set despite MicrophoneFQID being set.
                    return null;
                }

                return _fqid;
            }

            set
            {
                if (_selectedMicrophone != null)
                {
                    throw new DRARIVELException("MicrophoneFQID already set. Only one of MicrophoneFQID and SpeakerFQID may be set.");
                }

                _fqid = value;

                try
                {
                    ISystemInfo info = ((SDKConfiguration)_fqid.ServerId.UserContext.Configuration).FindSystemInfo(_fqid.ServerId, false);
                    _selectedSpeaker = info.Speakers[_fqid.ObjectId];

                    if (DeviceConnectionState == ConnectStates.Connected)
                    {
                        Disconnect();
                        Connect();
                    }
                }
                catch (Exception exception)
                {
                    EnvironmentManager.Instance.ExceptionHandler("AudioPlayerControl.SpeakerFQID", exception);
                }
            }
        }

        /// <summary>
        /// Leaves live for setup first, then lets UpdatePlaybackState decide whether recorded audio
        /// actually starts; nothing happens when the player is already in playback.
        /// </summary>
        public void StartBrowse()
        {
            if (HasSelectedDevice && DeviceConnectionState == ConnectStates.Connected &&
                _audioPlayerMode != Mode.ClientPlayback)
            {
                if (_audioPlayerMode == Mode.ClientLive)
                {
                    _nonUIAudioPlayer.StopLive();
                    _audioPlayerMode = Mode.ClientSetup;
                }

                UpdatePlaybackState();
            }
        }

        public void StartLive()
        {
            if (HasSelectedDevice && DeviceConnectionState == ConnectStates.Connected &&
                _audioPlayerMode != Mode.ClientLive)
            {

                // Recorded playback is stopped before live starts, so this path never has both
                // running on the player.
                if (_audioPlayerMode == Mode.ClientPlayback)
                {
                    _nonUIAudioPlayer.StopPlayback();
                }

                _audioPlayerMode = Mode.ClientLive;
                _nonUIAudioPlayer.StartLive();
            }
        }

        public void StartSetup()
        {
            // Stops whichever stream is running; in ClientSetup nothing plays.
            if (HasSelectedDevice && DeviceConnectionState == ConnectStates.Connected)
            {
                if (_audioPlayerMode == Mode.ClientLive)
                {
                    _audioPlayerMode = Mode.ClientSetup;
                    _nonUIAudioPlayer.StopLive();
                }

                if (_audioPlayerMode == Mode.ClientPlayback)
                {
                    _audioPlayerMode = Mode.ClientSetup;
                    _nonUIAudioPlayer.StopPlayback();
                }
            }
        }

        /// <summary>
        /// The playback controller the AudioPlayer follows. The idea behind this
        /// is that a user may have more than one AudioPlayer in a client.
        /// Setting it to null allows the playback to follow the standard mode change.
        /// When set while connected, the playback events are moved to the new controller.
        /// </summary>
        public FQID PlaybackControllerFQID
        {
            get
            {
                if (_playbackController != null)
                {
                    return _playbackController.FQID;
                }

                return null;
            }
            set
            {
                // While connected, the events are moved from the old controller to the new one;
                // otherwise the connection handler hooks them later, and hooking here too would
                // subscribe twice.
                if (DeviceConnectionState == ConnectStates.Connected)
                {
                    UnInitializePlaybackEvents();
                }

                _playbackController = ClientControl.Instance.GetPlaybackController(value) as PlaybackControllerBase;

                if (DeviceConnectionState == ConnectStates.Connected)
                {
                    InitializePlaybackEvents();
                }
            }
        }

        [DefaultValue(1d)]
        public double Volume
        {
            get
            {
                return _volume;
            }

            set
            {
                // Accepts values from 0 to 1 inclusive, so 1.5 throws; while not connected the
                // value is only stored, and the connection handler applies it after connecting.
                if (value < 0 || value > 1.0f)
                {
                    throw new ArgumentOutOfRangeException("value", "Volume parameter out of range (0..1)");
                }

                _volume = value;
                if (DeviceConnectionState == ConnectStates.Connected)
                {
                    _nonUIAudioPlayer.DesiredVolume = value;
                }
            }
        }

        public bool Mute
        {
            get
            {
                return _mute;
            }

            set
            {
                _mute = value;
                // Like Volume, the mute flag is stored always but sent to the player only while
                // connected.
                if (DeviceConnectionState == ConnectStates.Connected)
                {
                    _nonUIAudioPlayer.IsMuted = value;
                }
            }
        }

        public bool ReportAudioMeterValue
        {
            get
            {
                // Returns false before Initialize has created a player; the setter ignores values
                // in that case.
                return _nonUIAudioPlayer?.ReportAudioMeterValue ?? false;
            }
            set
            {
                if (_nonUIAudioPlayer != null)
                {
                    _nonUIAudioPlayer.ReportAudioMeterValue = value;
                }
            }
        }

        public event ConnectResponseEventHandler ConnectResponseEvent;

        private void AudioPlayerControlOnAudioPlayerConnectionAttemptCompletedEvent(object sender, NonUIAudioPlayer.ConnectionAttemptCompletedEventArgs e)
        {
            // On success the playback events are hooked and the retry timer is stopped before the
            // state becomes Connected; then the current application mode starts live or playback,
            // and the stored mute and volume are applied.
            if (e.ConnectionSuccessful)
            {
                InitializePlaybackEvents();

                _reconnectTimer.Enabled = false;

                DeviceConnectionState = ConnectStates.Connected;
                HandleApplicationMode(_myMode);
                _nonUIAudioPlayer.IsMuted = _mute;
                _nonUIAudioPlayer.DesiredVolume = _volume;
            }
            else
            {
                DeviceConnectionState = ConnectStates.FailedToConnect;

                // After a failure the first retry comes after 2 s; ReconnectTimer_Tick stretches
                // later retries to 10 s.
                _reconnectTimer.Interval = 2000;
                _reconnectTimer.Enabled = true;
            }

            if (ConnectResponseEvent != null)
            {
                // The response code is 1 for success and 0 for failure.
                ConnectResponseEvent(this, new ConnectResponseEventEventArgs(e.ConnectionSuccessful ? (short)1 : (short)0));
            }
        }

        public event Client.AudioPlayer.AudioMeterValueChangedHandler AudioMeterValueChangedEvent;

        private void AudioPlayerControl_AudioMeterValueChangedEvent(object sender, Client.AudioPlayer.AudioMeterValueEventArgs args)
        {
            // The meter value is re-raised in a new args object, and the sender is the inner
            // player rather than this object.
            AudioMeterValueChangedEvent?.Invoke(sender, new Client.AudioPlayer.AudioMeterValueEventArgs(args.AudioMeterValue));
        }

        public event EventHandler ConnectionLost;
        private void AudioPlayerComponent_ConnectionLost(object sender, EventArgs args)
        {
            // Connection loss is forwarded with this object as sender; the connection state is not
            // changed here.
            ConnectionLost?.Invoke(this, args);
        }

        private void InitializePlaybackEvents()
        {
            if (_playbackController != null)
            {
                _playbackController.PlaybackTimeChangedEvent += PlaybackController_browseTimeChangedEvent;
                _playbackController.PlaybackSpeedChangedEvent += PlaybackController_PlaybackSpeedChangedEvent;
                _playbackController.PlaybackModeChangedEvent += PlaybackController_PlaybackModeChangedEvent;
                _playbackController.BrowseGotoEvent += PlaybackController_BrowseGotoChangedEvent;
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

        private object ModeChangingEvent(Message message, FQID dest, FQID sender)
        {
            // The mode is recorded even when no device is selected, because HandleApplicationMode
            // just returns in that case; the recorded mode is then applied once a connection
            // succeeds.
            if (DestForMe(sender))
            {
                if (_myMode != (Mode)message.Data)
                {
                    _myMode = (Mode)message.Data;
                    HandleApplicationMode(_myMode);
                }
            }
            // The receiver callback returns null; no reply is produced.
            return null;
        }

        /// <summary>
        /// Example: a player whose controller has no FQID accepts only messages with a null sender;
        /// a player bound to a controller accepts only senders whose ObjectId matches that
        /// controller's.
        /// </summary>
        private bool DestForMe(FQID fqid)
        {
            if (fqid == null && (_playbackController == null || _playbackController.FQID == null))
            {
                return true;
            }

            if (fqid == null || _playbackController == null || _playbackController.FQID == null)
            {
                return false;
            }

            // Make sure it was the right sender.
            if (fqid.ObjectId == _playbackController.FQID.ObjectId)
            {
                return true;
            }

            return false;
        }

        private void HandleApplicationMode(Mode applicationMode)
        {
            if (!HasSelectedDevice)
            {
                return;
            }

            // Modes other than live, playback and setup are ignored.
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

        object ServerCommandController_LoginTokenChangedEvent(Message message, FQID dest, FQID sender)
        {
            try
            {
                // While connected, the configuration XML is rebuilt from the device and pushed
                // without reconnecting; in any other state a full Connect is tried, and errors are
                // logged instead of shown.
                if (HasSelectedDevice)
                {
                    if (DeviceConnectionState == ConnectStates.Connected)
                    {
                        IStreamDevice connectToDevice = _selectedMicrophone as IStreamDevice ?? _selectedSpeaker;
                        _nonUIAudioPlayer.UpdateConfiguration(connectToDevice);
                    }
                    else
                    {
                        Connect();
                        _nonUIAudioPlayer.IsMuted = Mute;
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "SDKAudioControl", e.Message);
            }
            return null;
        }

        private void PlaybackController_browseTimeChangedEvent(object sender, PlaybackController.TimeEventArgs e)
        {
            // Time changes only resync audio while the player is in playback; ResyncPlayback
            // throttles how often they are passed on.
            if (HasSelectedDevice && _audioPlayerMode == Mode.ClientPlayback)
            {
                ResyncPlayback(e.Time);
            }
        }

        void PlaybackController_PlaybackSpeedChangedEvent(object sender, PlaybackController.PlaybackSpeedEventArgs e)
        {
            // Speed and mode changes re-evaluate whether recorded audio should play at all.
            if (HasSelectedDevice)
            {
                UpdatePlaybackState();
            }
        }

        void PlaybackController_PlaybackModeChangedEvent(object sender, PlaybackController.PlaybackModeEventArgs e)
        {
            if (HasSelectedDevice)
            {
                UpdatePlaybackState();
            }
        }

        void PlaybackController_BrowseGotoChangedEvent(object sender, PlaybackController.TimeEventArgs e)
        {
        }

        /// <summary>
        /// Helper for updating StartBrowse and StopBrowse.
        /// </summary>
        void UpdatePlaybackState()
        {
            Trace.WriteLine("UpdatePlaybackState");

            bool startPlayback = false;

            // Audio plays only when the application mode is playback and the controller runs
            // forward at exactly 1x. For example, speed 2.0 or reverse stops audio and drops to
            // setup. The check reads _myMode, not _audioPlayerMode.
            if (HasSelectedDevice && _myMode == Mode.ClientPlayback &&
                _playbackController.PlaybackMode == PlaybackController.PlaybackModeType.Forward &&
                _playbackController.PlaybackSpeed == 1.0)
            {
                startPlayback = true;
            }

            if (startPlayback)
            {
                // ClientPlayback is recorded only if StartPlayback succeeded, which requires a
                // connection.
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

        bool StartPlayback(DateTime startTime)
        {
            // Returns false when not connected, and UpdatePlaybackState then leaves
            // _audioPlayerMode unchanged.
            if (DeviceConnectionState != ConnectStates.Connected)
            {
                return false;
            }

            _nonUIAudioPlayer.StartPlayback(startTime);
            return true;
        }

        void ResyncPlayback(DateTime syncTime)
        {
            if (DeviceConnectionState != ConnectStates.Connected)
            {
                return;
            }

            // Example: time events 50 ms apart produce about one resync per 200 ms, and the ones
            // in between are skipped; NonUIAudioPlayer.ReSyncPlayback applies its own 200 ms gate
            // on top of this.
            if (DateTime.Now.Ticks - _lastPlaybackResync.Ticks > _playbackResyncInterval.Ticks)
            {
                _lastPlaybackResync = DateTime.Now;
                _nonUIAudioPlayer.ReSyncPlayback(syncTime);
            }
        }

        void StopPlayback()
        {
            // The stop is also sent in the TryingToLogOn and FailedToConnect states, not just
            // Connected.
            if (DeviceConnectionState != ConnectStates.NotConnected)
            {
                Trace.WriteLine("Stopping audio playback");
                _nonUIAudioPlayer.StopPlayback();
            }
        }

        bool HasSelectedDevice => _selectedMicrophone != null || _selectedSpeaker != null;

        ConnectStates DeviceConnectionState
        {
            get
            {
                return _deviceConnectionState;
            }

            set
            {
                // Only real changes raise the event, so setting the same state twice notifies
                // once.
                if (_deviceConnectionState != value)
                {
                    _deviceConnectionState = value;
                    FireConnectStateChanged(value);
                }
            }
        }

        public event Client.AudioPlayer.ConnectionStateChangedHandler ConnectionStateChangedEvent;

        void FireConnectStateChanged(ConnectStates state)
        {
            // The event carries a connected flag plus the raw enum value as an int.
            ConnectionStateChangedEvent?.Invoke(this, new Client.ConnectionState(
                    state == ConnectStates.Connected, (int)state));
        }

        private void ReconnectTimer_Tick(object obj, ElapsedEventArgs e)
        {
            // Every tick after the first runs 10 s apart; the timer keeps firing until a
            // successful connection or Disconnect disables it.
            _reconnectTimer.Interval = 10000;

            if (DeviceConnectionState != ConnectStates.Connected)
            {
                Connect();
            }
        }

        /// <summary>
        /// Exposes the same integer that ConnectionStateChangedEvent reports.
        /// </summary>
        public int ConnectionState => (int)DeviceConnectionState;
    }
}
