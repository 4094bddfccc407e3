/*
 * Plays one device's microphone audio inside a Windows Forms user control, either live or as
 * recorded playback kept in step with a time. Callers set the logon fields, device Guid and login
 * manager, and then call Connect. Connect initializes the ActiveX player, builds microphone
 * configuration XML that includes the login token, and connects with it. The player's
 * connection-completed event is handed to the UI thread, which starts live listening or decides on
 * playback from the stored play command, speed and time. While the device Guid is empty, Connect,
 * Disconnect and Close return without touching the player.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet;
using VideoOS.Central.Client.Windows.VideoView;
using VideoOS.CentralControl.Controls.Alarm.Playback;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.Client.Windows.VideoView
{
    class AudioViewer : UserControl, IDisposable
    {
        /// <summary>
        /// The ActiveX player created in InitializeComponent; every Ax* helper and the
        /// AudioPlaybackSupported probe call straight into it.
        /// </summary>
        private AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet.AxAudioPlayerActiveXImpl _audioPlayerActiveX;

        /// <summary>
        /// Logon info
        /// </summary>
        private string _userName;
        private string _password;
        private string _engineHostname;
        /// <summary>
        /// Starts at 80 and is replaced when EngineHostname is given a ":port" suffix, or directly
        /// through EnginePort.
        /// </summary>
        private int _enginePort = 80;
        private string _cameraName;
        private Guid _deviceGuid;
        private string _deviceId;
        private bool _xmlConnect;
        private LoginManager _loginManager;

        /// <summary>
        /// User control
        /// </summary>
        private bool _showLive = false;
        /// <summary>
        /// Last play command received; UpdatePlaybackState plays recorded audio only while this is
        /// Forward.
        /// </summary>
        private PlayState _lastCommand = PlayState.Forward;
        private bool _mute = false;
        private double _playSpeed = 1.0;
        /// <summary>
        /// Start time for the next AxStartPlayback, updated by PlayBackTime.
        /// </summary>
        private DateTime _playbackTime = DateTime.Now;
        /// <summary>
        /// MinValue makes the first AxResyncPlayback call pass the interval check.
        /// </summary>
        private DateTime _lastPlaybackResync = DateTime.MinValue;
        /// <summary>
        /// 1000 milliseconds between accepted playback resyncs.
        /// </summary>
        private readonly TimeSpan _playbackResyncInterval = new TimeSpan(0, 0, 0, 0, 1000);

        /// <summary>
        /// Null until AudioPlaybackSupported is first read, then holds the cached probe result.
        /// </summary>
        private bool? _audioPlaybackSupported = null;
        private VideoOS.Central.Shared.Command.BaseInfo _microPhone ;

        /// <summary>
        /// Logon info
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public string EngineHostname
        {
            get
            {
                return _engineHostname;
            }
            set 
            {
                _engineHostname = value;
                // The whole value is stored first and then replaced by the part before the last
                // colon, so "server:8080" leaves hostname "server" and port 8080. A value without
                // a colon keeps the current port, and a non-numeric suffix such as "server:" makes
                // int.Parse throw.
                if (value != null)
                {
                    string hostname = value;
                    int index = hostname.LastIndexOf(':');
                    if (index != -1)
                    {
                        _enginePort = int.Parse(hostname.Substring(index + 1));
                        hostname = hostname.Substring(0, index);
                    }
                    _engineHostname = hostname;
                }
            }
        }
        [System.ComponentModel.DefaultValue(80)]
        public int EnginePort
        {
            set 
            {
                _enginePort = value; 
            }
            get
            {
                return _enginePort;
            }
        }
        public string CameraName
        {
            set { _cameraName = value; }
            get { return _cameraName; }
        }
        public bool XMLconnect
        {
            set { _xmlConnect = value; }
        }
        public string DeviceId
        {
            set { _deviceId = value; }
        }
        public Guid DeviceGuid
        {
            set { _deviceGuid = value; }
        }
        public LoginManager LoginManager
        {
            set { _loginManager = value; }
        }

        /// <summary>
        /// User control
        /// </summary>
        public bool ShowLive
        {
            set 
            {
                // Live listening is stopped only on a true-to-false change; turning live on starts
                // nothing here, because AxStartLive runs only after the next successful
                // connection.
                if (_showLive && !value)
                    AxStopLive();
                _showLive = value; 
            }
        }
        public PlayState PlayCommand
        {
            set 
            {
                // Every play command reconnects, and the connection-completed event then decides
                // whether playback runs with this command.
                _lastCommand = value;
                Connect();
            }
        }

        public DateTime PlayBackTime
        {
            set 
            {
                _playbackTime = value;
                // The resync is throttled, but the stored time is always kept for the next
                // playback start.
                AxResyncPlayback(value);
            }
        }

        public double Speed
        {
            set 
            { 
                // Read only by UpdatePlaybackState, so a new speed takes effect at the next
                // completed connection.
                _playSpeed = value; 
            }
        }

        /// <summary>
        /// Is this an ActiveX that supports playback.
        /// </summary>
        public bool AudioPlaybackSupported
        {
            get
            {
                // The probe initializes the player and selects render type 2 for this control's
                // window, as AxConnect does, then caches the answer so it runs once per instance.
                if (!_audioPlaybackSupported.HasValue)
                {
                    _audioPlayerActiveX.Init();
                    _audioPlayerActiveX.SetPreferredAudioRender((short)2, Handle.ToInt64());
                    _audioPlaybackSupported = _audioPlayerActiveX.IsCurrentAudioRenderValid();
                }
                return _audioPlaybackSupported.Value;
            }
        }

        public AudioViewer()
        {
            InitializeComponent();

            _audioPlayerActiveX.OnConnectionAttemptCompleted += new IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEventHandler(AudioPlayerActiveX_OnConnectionAttemptCompleted);
        }

        /// <summary>
        /// Connect getStreamXML and the video window (Rendering method).
        /// </summary>
        public void Connect()
        {
            // SelectItem in VideoView clears the Guid when the selected item has no microphone,
            // which turns this call into a no-op.
            if (_deviceGuid == Guid.Empty)
                return;
            AxConnect();
            // The mute state is applied again after each connect and disconnect.
            AxUpdateMuteStatus();
        }

        public void Disconnect()
        {
            if (_deviceGuid == Guid.Empty)
                return;
            AxDisconnect();
            AxUpdateMuteStatus();
        }

        public void Close()
        {
            if (_deviceGuid == Guid.Empty)
                return;
            // The player is disconnected before it is closed.
            _audioPlayerActiveX.Disconnect();
            _audioPlayerActiveX.Close();
            _deviceGuid = Guid.Empty;  // To prevent dispose from closing it if we "Close" it now
        }

        /// <summary>
        /// After we have been connected, start rendering.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AudioPlayerActiveX_OnConnectionAttemptCompleted(object sender, IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEvent e)
        {
            HandleOnConnectionAttemptCompletedEventDelegate d = new HandleOnConnectionAttemptCompletedEventDelegate(HandleOnConnectionAttemptCompletedEvent);
            // BeginInvoke posts the handling to the thread that owns this control's handle, so the
            // result is processed after this event handler has returned.
            BeginInvoke(d, new object[] { e.bConnectionSuccessful });
        }

        private delegate void HandleOnConnectionAttemptCompletedEventDelegate(bool connectionSuccessful);

        private void HandleOnConnectionAttemptCompletedEvent(bool connectionSuccessful)
        {
            // A failed attempt is ignored here; AxConnect turned on the player's auto-reconnect.
            if (connectionSuccessful)
            {
                if (_showLive)
                    AxStartLive();
                else
                    UpdatePlaybackState();
            }
        }

        private void UpdatePlaybackState()
        {
            // Do we have audio playback support
            bool playAudiofile = false;
            // Recorded audio plays only forward at speed 1.0 and outside live mode; for example,
            // speed 2.0 or a Reverse command stops it. AudioPlaybackSupported comes first and may
            // run its one-time probe.
            if (AudioPlaybackSupported && _deviceGuid != Guid.Empty && !_showLive && _lastCommand == PlayState.Forward && _playSpeed == 1.0)
                playAudiofile = true;

            if (playAudiofile)
                AxStartPlayback(_playbackTime);
            else
                AxStopPlayback();
        }

        #region ActiveX connect
        private void AxConnect()
        {
            // Initiate ActiveX
            _audioPlayerActiveX.Init();
            // Reading Handle creates the control's window handle if it does not exist yet.
            _audioPlayerActiveX.SetPreferredAudioRender((short)2, Handle.ToInt64());
            _audioPlayerActiveX.SetAutoReconnectStatus(true);
            // HandleOnConnectionAttemptCompletedEvent depends on this event to start live or
            // playback audio.
            _audioPlayerActiveX.SetOnConnectionAttemptCompletedEventStatus(true);

            DeviceXMLgenerator xmlGenerator = new DeviceXMLgenerator(_cameraName, _deviceGuid, _engineHostname, _enginePort.ToString(), null);
            // _loginManager must be set before Connect, because its token goes into the
            // configuration XML.
            string deviceConfigurationXml = xmlGenerator.BuildMicrophoneConfigurationXml(_loginManager.LoginToken).OuterXml;
            _audioPlayerActiveX.ConnectUsingConfigurationXml(_userName, _password, deviceConfigurationXml);
        }

        private void AxDisconnect()
        {
            _audioPlayerActiveX.Disconnect();
        }

        private void AxStartLive()
        {
            _audioPlayerActiveX.LiveStart();
        }

        private void AxStopLive()
        {
            _audioPlayerActiveX.LiveStop();
        }

        /// <summary>
        /// Playback audio
        /// </summary>
        private void AxStartPlayback(DateTime startTime)
        {
            double movingSpeed = 1.0;
            // TimeConverter gives milliseconds from its 1970 reference. The speed is fixed at 1.0,
            // the only speed UpdatePlaybackState plays at.
            double startIndexTime = TimeConverter.ToDouble(startTime);
            _audioPlayerActiveX.PlaybackStart(startIndexTime, 
                 (short)1, 
                movingSpeed);
        }

        /// <summary>
        /// Resync playback, at most once per resync interval.
        /// </summary>
        /// <param name="syncTime"></param>
        private void AxResyncPlayback(DateTime syncTime)
        {
            // Calls made 0, 400 and 1200 ms after a resync: only the 1200 ms call gets through.
            // Dropped calls are not replayed, so the last time inside a window may never reach the
            // player.
            if (DateTime.Now.Ticks - _lastPlaybackResync.Ticks > _playbackResyncInterval.Ticks)
            {
                _lastPlaybackResync = DateTime.Now;
                // Despite its name, this holds the sync time in milliseconds, not a speed.
                double syncSpeed = TimeConverter.ToDouble(syncTime);
                _audioPlayerActiveX.PlaybackReSync(syncSpeed);
            }
        }

        private void AxStopPlayback()
        {
            Trace.WriteLine("Stopping audio playback");
			_audioPlayerActiveX.PlaybackStop();
        }

        /// <summary>
        /// Mute audio
        /// </summary>
        private void AxUpdateMuteStatus()
        {
            if (_mute)
            {
                Trace.WriteLine("Muting audio");
                _audioPlayerActiveX.SetMuting(true);
            }
            else
            {
                Trace.WriteLine("Un-muting audio");
                _audioPlayerActiveX.SetMuting(false);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._audioPlayerActiveX = new AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet.AxAudioPlayerActiveXImpl();
            ((System.ComponentModel.ISupportInitialize)(this._audioPlayerActiveX)).BeginInit();
            this.SuspendLayout();
            // 
            // AudioPlayerActiveX
            // 
            this._audioPlayerActiveX.Name = "AudioPlayerActiveX";
            // 
            // AudioViewer
            // 
            this.Controls.Add(this._audioPlayerActiveX);
            this.Name = "AudioViewer";
            ((System.ComponentModel.ISupportInitialize)(this._audioPlayerActiveX)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // The player is closed only if it still has its ActiveX object and is not
                    // already being disposed.
                    if ((_audioPlayerActiveX != null) 
                        && (((AxHost)_audioPlayerActiveX).GetOcx() != null) 
                        && !_audioPlayerActiveX.Disposing)
                    {
                        _audioPlayerActiveX.Close();
                        _audioPlayerActiveX.Dispose();
                    }
                }
                // base.Dispose runs inside the try block, so its exceptions are also caught below.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Exceptions during disposal are written to the console and shown in a message box
                // instead of being rethrown.
                System.Console.Write(ex);
                MessageBox.Show("VideoViewer:Dispose exception=" + ex.Message);
            }
        }
        #endregion
    }
}
