using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Lets you play audio from a microphone device.
    /// </summary>
    public class AudioPlayer
    {
        /// <summary>
        /// Indicates that connection state has been changed.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="connectionState">The connection state.</param>
        public delegate void ConnectionStateChangedHandler(Object sender, ConnectionState connectionState);

        /// <summary>
        /// Audio meter values changed.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="audioMeterValue">The Audio Meter value.</param>
        public delegate void AudioMeterValueChangedHandler(Object sender, AudioMeterValueEventArgs audioMeterValue);

        /// <summary>
        /// Event passed on internally when an audio meter value is recieved.
        /// </summary>
        public class AudioMeterValueEventArgs : EventArgs
        {
            /// <summary>
            /// Audio Meter Value
            /// </summary>
            public int AudioMeterValue { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="AudioMeterValueEventArgs" /> class.
            /// </summary>
            /// <param name="audioMeterValue">The event Audio Meter value recieved.</param>
            public AudioMeterValueEventArgs(int audioMeterValue) { AudioMeterValue = audioMeterValue; }
        }

        /// <summary>
        /// This backing field lets the custom add and remove accessors turn meter reporting on and
        /// off.
        /// </summary>
        private AudioMeterValueChangedHandler _audioMeterValueChangedEvent;

        private IAudioPlayerInternal _player;

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioPlayer" /> class.
        /// </summary>
        public AudioPlayer() : this((FQID)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioPlayer" /> class.
        /// </summary>
        /// <param name="playbackControllerFQID">The item for which show current time in status bar (optional argument).</param>
        public AudioPlayer(FQID playbackControllerFQID)
        {
            // A null FQID creates a player with no playback controller.
            _player = ClientControl.Instance.CreateAudioPlayerInternal(playbackControllerFQID);
            // A null player means the current environment cannot play audio, so construction fails
            // rather than leaving an unusable object.
            if (_player == null)
                throw new DRARIVELException("Not supported for current environment");

            // Internal events are re-raised with this wrapper as the sender, so subscribers never
            // see the internal player.
            _player.ConnectionStateChangedEvent += _player_ConnectionStateChangedEvent;
            _player.ConnectResponseEvent += _player_ConnectResponseEvent;
            _player.AudioMeterValueChangedEvent += _player_AudioMeterValueChangedEvent;
        }

        private void _player_ConnectResponseEvent(object sender, ConnectResponseEventEventArgs e)
        {
            ConnectResponseEvent?.Invoke(this, e);
        }

        private void _player_ConnectionStateChangedEvent(object sender, ConnectionState connectionState)
        {
            ConnectionStateChangedEvent?.Invoke(this, connectionState);
        }

        private void _player_AudioMeterValueChangedEvent(object sender, AudioMeterValueEventArgs audioMeterValue)
        {
            _audioMeterValueChangedEvent?.Invoke(this, audioMeterValue);
        }

        /// <summary>
        /// Gets/sets the microphone FQID.
        /// </summary>
        public FQID MicrophoneFQID { get { return _player.MicrophoneFQID; } set { _player.MicrophoneFQID = value; } }

        /// <summary>
        /// Gets/sets the speaker FQID.
        /// </summary>
        public FQID SpeakerFQID { get { return _player.SpeakerFQID; } set { _player.SpeakerFQID = value; } }

        /// <summary>
        /// Gets/sets the playback controller FQID.
        /// </summary>
        public FQID PlaybackControllerFQID
        {
            get
            {
                return _player.PlaybackControllerFQID;
            }
            set
            {
                _player.PlaybackControllerFQID = value;
            }
        }

        /// <summary>
        /// Initializes the AudioPlayer instance.
        /// </summary>
        public void Initialize()
        {
            _player.Initialize();
        }

        /// <summary>
        /// Sets up a connection with the microphone device and sets up playback.
        /// </summary>
        public void Connect()
        {
            _player.Connect();
        }

        /// <summary>
        /// Disconnects the connection to the microphone device and stops playback.
        /// </summary>
        public void Disconnect()
        {
            _player.Disconnect();
        }

        /// <summary>
        /// Close the instance of AudioPlayer and release memory used.
        /// </summary>
        public void Close()
        {
            _player.Close();
        }

        /// <summary>
        /// Sets the Volume.
        /// </summary>
        /// Returns the Volume level.
        public double Volume { get { return _player.Volume; } set { _player.Volume = value; } }

        /// <summary>
        /// Sets the Mute to true or false.
        /// </summary>
        /// Returns whether Mute is set to true or not.
        public bool Mute { get { return _player.Mute; } set { _player.Mute = value; } }

        /// <summary>
        /// Event being raised when connection state has changed.
        /// </summary>
        public event ConnectionStateChangedHandler ConnectionStateChangedEvent;

        /// <summary>
        /// Event being raised when a connect response is obtained from connection state.
        /// </summary>
        public event ConnectResponseEventHandler ConnectResponseEvent;

        /// <summary>
        /// Event being raised when an audio meter value has changed.
        /// </summary>
        public event AudioMeterValueChangedHandler AudioMeterValueChangedEvent
        {
            add
            {
                _audioMeterValueChangedEvent += value;
                // Every subscription switches reporting on, even when it is already on.
                _player.ReportAudioMeterValue = true;
            }

            remove
            {
                _audioMeterValueChangedEvent -= value;
                // Reporting stops only when the last handler is removed, which avoids meter work
                // when no one listens.
                if (_audioMeterValueChangedEvent == null)
                    _player.ReportAudioMeterValue = false;
            }
        }

        /// <summary>
        /// Gets the connection state.
        /// </summary>
        public int ConnectionState { get { return _player.ConnectionState; } }

    }
}
