/*
 * Drives an NAudioPlayerComponent for one microphone or speaker stream: it connects, starts and
 * stops live or recorded audio, resyncs playback, and sets volume and mute. Connect and
 * UpdateConfiguration take the device's toolkit configuration XML, wrap it in an audio toolkit
 * envelope and hand it to the component. The component's connection-attempt, connection-lost and
 * meter events are re-raised as this class's own events, and the connection-attempt event is
 * tagged with the device Guid stored in Id. The volume sent to the component is VolumeFactor times
 * DesiredVolume. Dispose unhooks the component and sets the field to null.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Platform.Common;
using VideoOS.Platform.Common.Audio;
using VideoOS.Platform.SDK.Config;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK.Audio
{
    internal class NonUIAudioPlayer
    {
        public class ConnectionAttemptCompletedEventArgs : EventArgs
        {
            protected Guid _deviceId;
            public bool _connectionSuccessful;

            public ConnectionAttemptCompletedEventArgs(Guid deviceId, bool connectionSuccessful)
            {
                _deviceId = deviceId;
                _connectionSuccessful = connectionSuccessful;
            }

            public virtual Guid DeviceId
            {
                get { return _deviceId; }
                set { _deviceId = value; }
            }

            public virtual bool ConnectionSuccessful
            {
                get { return _connectionSuccessful; }
                set { _connectionSuccessful = value; }
            }
        }

        public delegate void ConnectionAttemptCompletedEventHandler(object sender, ConnectionAttemptCompletedEventArgs e);

        /// <summary>
        /// Both events start with an empty delegate, so they can be invoked without a null check.
        /// </summary>
        public event ConnectionAttemptCompletedEventHandler AudioPlayerConnectionAttemptCompletedEvent = delegate { };
        public event EventHandler ConnectionAttemptCompleted = delegate { };

        IStreamDevice _device;

        IAudioPlayerComponent _audioPlayerComponent;

        /// <summary>
        /// Filled on first read of AudioPlaybackSupported and cached from then on.
        /// </summary>
        bool? _audioPlaybackSupported;
        bool _isMuted;
        bool _isPlaying;

        /// <summary>
        /// Guid.Empty until Connect, reset by Disconnect, and reported as DeviceId in
        /// connection-attempt events.
        /// </summary>
        internal Guid Id { get; set; } = Guid.Empty;

        private DateTime _lastPlaybackReSync = DateTime.MinValue;
        private readonly TimeSpan _playbackReSyncInterval = TimeSpan.FromMilliseconds(200);

        public NonUIAudioPlayer()
        {
            _audioPlayerComponent = new NAudioPlayerComponent(200, 200);
            // The three handlers hooked here are removed again in Dispose.
            _audioPlayerComponent.OnConnectionAttemptCompleted += AudioPlayerComponent_ConnectionAttemptCompleted;
            _audioPlayerComponent.OnConnectionLost += AudioPlayerComponent_ConnectionLost;
            _audioPlayerComponent.OnAudioMeterValueChanged += AudioPlayerComponent_AudioMeterValueChanged;
        }

        public void Dispose()
        {
            if (_audioPlayerComponent != null)
            {
                _audioPlayerComponent.OnConnectionAttemptCompleted -= AudioPlayerComponent_ConnectionAttemptCompleted;
                _audioPlayerComponent.OnConnectionLost -= AudioPlayerComponent_ConnectionLost;
                _audioPlayerComponent.OnAudioMeterValueChanged -= AudioPlayerComponent_AudioMeterValueChanged;
                ((IDisposable)_audioPlayerComponent).Dispose();
                _audioPlayerComponent = null;
            }
        }

        public event EventHandler ConnectionLost;

        public event Client.AudioPlayer.AudioMeterValueChangedHandler AudioMeterValueChangedEvent;

        void FireAudioPlayerConnectionAttemptCompletedEvent(Guid deviceId, bool connectionSuccessful)
        {
            AudioPlayerConnectionAttemptCompletedEvent(this, new ConnectionAttemptCompletedEventArgs(deviceId, connectionSuccessful));
            ConnectionAttemptCompleted(this, EventArgs.Empty);
        }

        public bool AudioPlaybackSupported
        {
            get
            {
                if (!_audioPlaybackSupported.HasValue)
                {
                    _audioPlaybackSupported = _audioPlayerComponent.SupportsPlayback;
                }
                return _audioPlaybackSupported.Value;
            }
        }

        public bool IsConnected => _audioPlayerComponent != null && _audioPlayerComponent.Connected;
        public bool IsMicrophone => _device != null &&
                                    _device is IMicrophone;

        public bool IsSpeaker => _device != null &&
                                    _device is ISpeaker;

        double _volumeFactor = 1.0;
        public double VolumeFactor
        {
            get
            {
                return _volumeFactor;
            }

            set
            {
                // The 1e-10 tolerance means setting an equal value does not resend the volume; for
                // example, setting 0.5 twice sends it once.
                if (Math.Abs(_volumeFactor - value) > 1e-10)
                {
                    _volumeFactor = value;
                    UpdateVolume();
                }
            }
        }

        double _desiredVolume = 1.0;
        public double DesiredVolume
        {
            get
            {
                return _desiredVolume;
            }

            set
            {
                if (Math.Abs(_desiredVolume - value) > 1e-10)
                {
                    _desiredVolume = value;
                    UpdateVolume();
                }
            }
        }

        public bool IsMuted
        {
            get { return _isMuted; }
            set
            {
                _isMuted = value;
                // Sent to the component on every set, even when the value has not changed.
                _audioPlayerComponent.Mute = _isMuted;
            }
        }

        public bool ReportAudioMeterValue
        {
            get => _audioPlayerComponent.ReportAudioMeterValue;
            set => _audioPlayerComponent.ReportAudioMeterValue = value;
        }

        public bool IsPlaying
        {
            get => _isPlaying;

            set
            {
                // Only updates the flag; no event is raised.
                if (_isPlaying != value)
                {
                    _isPlaying = value;
                }
            }
        }

        void AudioPlayerComponent_ConnectionAttemptCompleted(object sender, EventArgs<bool> connected)
        {
            FireAudioPlayerConnectionAttemptCompletedEvent(Id, connected.Value);
        }

        private void AudioPlayerComponent_ConnectionLost(object sender, EventArgs e)
        {
            // The playing flag is cleared before listeners hear about the loss.
            IsPlaying = false;
            ConnectionLost?.Invoke(this, e);
        }

        private void AudioPlayerComponent_AudioMeterValueChanged(object sender, EventArgs<int> args)
        {
            AudioMeterValueChangedEvent?.Invoke(sender, new Client.AudioPlayer.AudioMeterValueEventArgs(args.Value));
        }

        public void Connect(IStreamDevice device)
        {
            // A null device or one without a recorder is ignored: nothing connects and no event is
            // raised.
            if (device != null && device.Recorder != null)
            {
                _device = device;
                Id = device.Guid;

                // Takes the child node at index 1 of the device's configuration document and wraps
                // it in the audio toolkit envelope.
                XmlDocument sourceToolkitXml = AddPlayerToolkitToSourceToolkitXml(
                    device.GetToolkitConfigurationXml(Guid.Empty).ChildNodes.Item(1) as XmlElement);

                _audioPlayerComponent.ConnectUsingConfiguration(sourceToolkitXml.OuterXml);
            }
        }

        public void UpdateConfiguration(IStreamDevice device)
        {
            if (device != null && device.Recorder != null)
            {
                _device = device;
                Id = device.Guid;

                XmlDocument sourceToolkitXml = AddPlayerToolkitToSourceToolkitXml(
                    device.GetToolkitConfigurationXml(Guid.Empty).ChildNodes.Item(1) as XmlElement);

                // Builds the same XML as Connect, but updates the existing connection instead of
                // opening a new one.
                _audioPlayerComponent.SetConfiguration(sourceToolkitXml.OuterXml);
            }
        }

        /// <summary>
        /// The resulting nesting is: an audio toolkit with provider aud, whose config holds
        /// prebuffer_time 200 and a source toolkit with provider mmp, whose config holds an
        /// audio_decoder with sampling_rate 44100 that contains the device element.
        /// </summary>
        static XmlDocument AddPlayerToolkitToSourceToolkitXml(XmlElement xml)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement("toolkit");
                xmlTextWriter.WriteAttributeString("type", "audio");
                xmlTextWriter.WriteElementString("provider", "aud");

                xmlTextWriter.WriteStartElement("config");
                xmlTextWriter.WriteElementString("prebuffer_time", "200");

                xmlTextWriter.WriteStartElement("toolkit");
                xmlTextWriter.WriteAttributeString("type", "source");
                xmlTextWriter.WriteElementString("provider", "mmp");

                xmlTextWriter.WriteStartElement("config");
                xmlTextWriter.WriteStartElement("audio_decoder");
                xmlTextWriter.WriteAttributeString("sampling_rate", "44100");
                // WriteRaw copies the element's markup as is, without escaping, so it becomes the
                // child of audio_decoder.
                xmlTextWriter.WriteRaw(xml.OuterXml);
                // Close audio_decoder, config and source toolkit tags.
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();

                // Close config and audio toolkit tags.
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();

                xmlTextWriter.Flush();

                // The stream is rewound so that loading starts at the beginning of what was
                // written.
                memoryStream.Position = 0;
                return SafeXmlDocument.LoadMemoryStream(memoryStream);
            }
        }

        public void Disconnect()
        {
            _audioPlayerComponent.Disconnect();
            _device = null;
            Id = Guid.Empty;
        }

        public void StartLive()
        {
            _audioPlayerComponent.LiveStart();
            IsPlaying = true;
        }

        public void StopLive()
        {
            _audioPlayerComponent.LiveStop();
            IsPlaying = false;
        }

        public void StartPlayback(DateTime startTime)
        {
            _audioPlayerComponent.PlaybackStart(startTime);
            IsPlaying = true;
        }

        public void ReSyncPlayback(DateTime syncTime)
        {
            // Example: with requests 50 ms apart, one per 200 ms reaches the component; this gate
            // is timed with UtcNow.
            if (DateTime.UtcNow.Ticks - _lastPlaybackReSync.Ticks > _playbackReSyncInterval.Ticks)
            {
                _lastPlaybackReSync = DateTime.UtcNow;
                _audioPlayerComponent.PlaybackReSync(syncTime);
            }
        }

        public void StopPlayback()
        {
            _audioPlayerComponent.PlaybackStop();
            IsPlaying = false;
        }

        void UpdateVolume()
        {
            // Example: VolumeFactor 0.5 and DesiredVolume 0.8 give the component a volume of 0.4.
            double currentVolume = VolumeFactor * DesiredVolume;

            _audioPlayerComponent.SetVolume(currentVolume);
        }
    }
}
