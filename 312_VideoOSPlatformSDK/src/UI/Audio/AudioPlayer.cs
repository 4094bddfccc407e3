using System;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Platform.Common.Audio;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.Common;

namespace VideoOS.Platform.SDK.UI.Audio
{
    /// <summary>
    /// Class for playing audio from a <see cref="IStreamDevice"/>.
    /// </summary>
    internal sealed class AudioPlayer : IAudioPlayer
    {
        /// <summary>
        /// Delegate type for <see cref="AudioPlayerConnectionAttemptCompletedEvent"/> event.
        /// </summary>
        public delegate void ConnectionAttemptCompletedEventHandler(
            object sender,
            ConnectionAttemptCompletedEventArgs e);

        /// <summary>
        /// Event args for the <see cref="AudioPlayerConnectionAttemptCompletedEvent"/> event.
        /// </summary>
        public class ConnectionAttemptCompletedEventArgs : System.EventArgs
        {
            /// <summary>
            /// Creates a new instance of the <see cref="ConnectionAttemptCompletedEventArgs"/> class.
            /// </summary>
            /// <param name="deviceId">Device ID of device that has complete the connection attempt.</param>
            /// <param name="connectionSuccessful">true if the connection attempt succeeded, otherwise false.</param>
            public ConnectionAttemptCompletedEventArgs(
                System.Guid deviceId,
                bool connectionSuccessful)
            {
                this._deviceId = deviceId;
                this._connectionSuccessful = connectionSuccessful;
            }

            /// <summary>
            /// Gets the device ID of device that has complete the connection attempt.
            /// </summary>
            public virtual System.Guid DeviceId
            {
                get
                {
                    return this._deviceId;
                }
                set
                {
                    this._deviceId = value;
                }
            }

            /// <summary>
            /// Gets the flag telling about the connection attempt result.
            /// </summary>
            public virtual bool ConnectionSuccessful
            {
                get
                {
                    return this._connectionSuccessful;
                }
                set
                {
                    this._connectionSuccessful = value;
                }
            }

            /// <summary>
            /// Device ID of device that has complete the connection attempt.
            /// </summary>
            protected System.Guid _deviceId;

            /// <summary>
            /// Flag telling about the connection attempt result.
            /// </summary>
            public bool _connectionSuccessful;
        }

        /// <summary>
        /// Connection attempt completed event.
        /// </summary>
        public event ConnectionAttemptCompletedEventHandler AudioPlayerConnectionAttemptCompletedEvent = delegate { };

        /// <summary>
        /// Connection attempt completed event.
        /// </summary>
        public event EventHandler ConnectionAttemptCompleted = delegate { };

        /// <summary>
        /// Fires the <see cref="AudioPlayerConnectionAttemptCompletedEvent"/> event.
        /// </summary>
        /// <param name="deviceId">Device ID of device for which the connection attempt was finalized.</param>
        /// <param name="connectionSuccessful">True if the connection attempt succeeded.</param>
        private void FireAudioPlayerConnectionAttemptCompletedEvent(
            System.Guid deviceId,
            bool connectionSuccessful)
        {
            // Both events are fired for every attempt; subscribers to the plain event get no
            // device ID or result and must read IsConnected themselves.
            AudioPlayerConnectionAttemptCompletedEvent(this,
                new ConnectionAttemptCompletedEventArgs(deviceId, connectionSuccessful));
            // The field initialisers assign empty delegates, so neither event is ever null and
            // both can be invoked without a check.
            ConnectionAttemptCompleted(this, System.EventArgs.Empty);
        }

        #region Private data

        private IStreamDevice _device = null;
        private IAudioPlayerComponent _audioPlayerComponent = null;
        /// <summary>
        /// Null means not yet asked; the component is queried once, on first read of
        /// AudioPlaybackSupported, and the answer is cached from then on.
        /// </summary>
        private bool? _audioPlaybackSupported = null;
        private bool _isMuted = false;
        private bool _isPlaying = false;
        /// <summary>
        /// MinValue makes the first ReSyncPlayback call always pass the interval check.
        /// </summary>
        private DateTime _lastPlaybackReSync = DateTime.MinValue;
        /// <summary>
        /// ReSyncPlayback forwards a request only when more than this much time has passed since
        /// the last forwarded one; requests inside the window are dropped.
        /// </summary>
        private readonly TimeSpan _playbackReSyncInterval = TimeSpan.FromMilliseconds(200); // at least this amount of time between two playback resyncs
        #endregion Private data

        /// <summary>
        /// Property with the Id.
        /// </summary>
        internal Guid Id { get; set; } = Guid.Empty;

        private double _volumeFactor = 1.0;
        /// <summary>
        /// Factor that limits the volume of audio when playing - a factor on DesiredVolume. Independent of DesiredVolume.
        /// </summary>
        public double VolumeFactor
        {
            get => _volumeFactor;
            set
            {
                // Changes of 1e-10 or less are ignored so that rounding noise does not push the
                // same volume to the component again.
                if (Math.Abs(_volumeFactor - value) > 0.0000000001)
                {
                    _volumeFactor = value;
                    // The component receives VolumeFactor times DesiredVolume, so changing either
                    // property alone still gives the product; for example 0.5 and 0.8 give 0.4.
                    UpdateVolume();
                }
            }
        }

        private double _desiredVolume = 1.0;
        /// <summary>
        /// Desired volume used when playing audio
        /// </summary>
        public double DesiredVolume
        {
            get => _desiredVolume;
            set
            {
                if (Math.Abs(_desiredVolume - value) > 0.0000000001)
                {
                    _desiredVolume = value;
                    UpdateVolume();
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="AudioPlayer"/> class.
        /// </summary>
        public AudioPlayer()
        {
            // The component is created here and never replaced, so every member except IsConnected
            // expects it to be non-null; after Dispose sets it to null, those members throw
            // NullReferenceException.
            _audioPlayerComponent = new NAudioPlayerComponent(200, 200);
            _audioPlayerComponent.OnConnectionAttemptCompleted +=
                AudioPlayerComponent_ConnectionAttemptCompleted;
            _audioPlayerComponent.OnConnectionLost +=
                AudioPlayerComponent_ConnectionLost;
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            if (_audioPlayerComponent != null)
            {
                // Handlers are removed before disposing so the component holds no reference back
                // to this player, and a late callback cannot fire events on a disposed player.
                _audioPlayerComponent.OnConnectionAttemptCompleted -=
                    AudioPlayerComponent_ConnectionAttemptCompleted;
                _audioPlayerComponent.OnConnectionLost -=
                    AudioPlayerComponent_ConnectionLost;
                _audioPlayerComponent.Dispose();
                _audioPlayerComponent = null;
            }
        }

        #endregion

        #region IAudioPlayer Members

        /// <summary>
        /// Flag indicating if the audio player supports audio playback.
        /// </summary>
        public bool AudioPlaybackSupported
        {
            get
            {
                if (!_audioPlaybackSupported.HasValue)
                {
                    // If the player has been disposed and nothing was cached yet, this line throws
                    // because the component is null.
                    _audioPlaybackSupported = _audioPlayerComponent.SupportsPlayback;
                }
                return _audioPlaybackSupported.Value;
            }
        }

        /// <summary>
        /// Gets the connection status.
        /// </summary>
        public bool IsConnected
        {
            // IsConnected is the only member that checks for null, so it can be read after Dispose
            // and then returns false.
            get { return (_audioPlayerComponent != null && _audioPlayerComponent.Connected); }
        }

        /// <summary>
        /// True if the <see cref="IStreamDevice"/> connected to the audio player is a
        /// <see cref="IMicrophone"/>.
        /// </summary>
        public bool IsMicrophone
        {
            get
            {
                if (null != _device && _device is IMicrophone)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True if the <see cref="IStreamDevice"/> connected to the audio player is a
        /// <see cref="ISpeaker"/>.
        /// </summary>
        public bool IsSpeaker
        {
            get
            {
                if (null != _device && _device is ISpeaker)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the flag telling if audio output is muted.
        /// </summary>
        public bool IsMuted
        {
            get
            {
                return _isMuted;
            }
            set
            {
                // The flag is stored before forwarding, so reading IsMuted afterwards returns the
                // requested value whether or not the component applied it.
                _isMuted = value;

                _audioPlayerComponent.Mute = _isMuted;
            }
        }

        /// <summary>
        /// Gets or sets the flag telling if the player is playing live or playback audio.
        /// </summary>
        public bool IsPlaying
        {
            get { return _isPlaying; }
            set
            {
                if (_isPlaying != value)
                {
                    _isPlaying = value;
                }
            }
        }

        /// <summary>
        /// Forwards AudioPlayerComponent.OnConnectionAttemptCompleted event.
        /// </summary>
        private void AudioPlayerComponent_ConnectionAttemptCompleted(
            object sender,
            VideoOS.Platform.Common.EventArgs<bool> connected)
        {
            // The player's Id is passed, not an ID taken from the component, so the event carries
            // whichever device was last given to Connect or UpdateConfiguration.
            FireAudioPlayerConnectionAttemptCompletedEvent(
                Id,
                connected.Value);
        }

        /// <summary>
        /// Forwards AudioPlayerComponent.OnConnectionLost event.
        /// </summary>
        private void AudioPlayerComponent_ConnectionLost(object sender, EventArgs e)
        {
            // A lost connection only clears the playing flag; the device and Id are kept, so
            // IsMicrophone, IsSpeaker and Id still describe the last device.
            IsPlaying = false;
        }

        /// <summary>
        /// Connect the audio player to a given <see href="IStreamDevice"/>.
        /// </summary>
        /// <param name="device">Stream device to connect to.</param>
        public void Connect(IStreamDevice device)
        {
            // A null device or a device with no recorder is ignored without any error; the
            // previous device, Id and connection stay as they were.
            if (device != null && device.Recorder != null)
            {
                _device = device;
                Id = device.Guid;

                // Node 1 of the toolkit document is taken, not node 0; the shown code only shows
                // that this index is used. If that node is missing or is not an element, the cast
                // gives null and the next call throws.
                XmlDocument xml = AddPlayerToolkitToSourceToolkitXml(device.GetToolkitConfigurationXml(Guid.Empty).ChildNodes.Item(1) as XmlElement);
                _audioPlayerComponent.ConnectUsingConfiguration(xml.OuterXml);
            }
        }

        /// <summary>
        /// Update the configuration of the player.
        /// </summary>
        /// <param name="device">Stream device.</param>
        public void UpdateConfiguration(IStreamDevice device)
        {
            if (device != null && device.Recorder != null)
            {
                _device = device;
                Id = device.Guid;
                XmlDocument xml = AddPlayerToolkitToSourceToolkitXml(device.GetToolkitConfigurationXml(Guid.Empty).ChildNodes.Item(1) as XmlElement);
                // Same wrapping as Connect, but the configuration is applied to the existing
                // connection instead of opening a new one.
                _audioPlayerComponent.SetConfiguration(xml.OuterXml);

            }
        }

        private static XmlDocument AddPlayerToolkitToSourceToolkitXml(XmlElement xml)
        {
            // The same 200 ms is also passed to the component's constructor.
            const int prebufferMs = 200; // try to adjust - to reduce latency for 2-way audio

            // Wraps a <toolkit> XmlElement with a mandatory wrapper around the toolkit element
            // Include an extra outer wrapper that tells that this is the toolkit used for audio
            using (MemoryStream xmlOutput = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(xmlOutput, Encoding.UTF8);

                // True writes standalone="yes" in the XML declaration.
                writer.WriteStartDocument(true);

                writer.WriteStartElement("toolkit"); // audio toolkit
                writer.WriteAttributeString("type", "audio");
                writer.WriteElementString("provider", "aud");
                writer.WriteStartElement("config");
                writer.WriteElementString("prebuffer_time", prebufferMs.ToString()); // add some buffering - for audio - to handle network jitter

                writer.WriteStartElement("toolkit"); // source toolkit
                writer.WriteAttributeString("type", "source");
                writer.WriteElementString("provider", "mmp");
                writer.WriteStartElement("config");
                writer.WriteStartElement("audio_decoder");
                writer.WriteAttributeString("sampling_rate", "44100");

                // The device toolkit element is written raw inside audio_decoder, so its markup is
                // neither escaped nor checked at this point. The result is nested as audio
                // toolkit, then config, then source toolkit, then config, then audio_decoder, then
                // the device toolkit.
                writer.WriteRaw(xml.OuterXml);

                // The five closes below must mirror the five elements opened above, innermost
                // first; a missing or extra close changes the nesting.
                writer.WriteEndElement();//audio_decoder";
                writer.WriteEndElement();//config";
                writer.WriteEndElement();//toolkit";

                writer.WriteEndElement();//config";
                writer.WriteEndElement();//toolkit";

                writer.WriteEndDocument();
                writer.Flush();

                // The stream is rewound to the start, because after writing its position is at the
                // end and loading from it would read nothing.
                xmlOutput.Position = 0;

                return VideoOS.Utilities.Xml.SafeXmlDocument.LoadMemoryStream(xmlOutput);
            }
        }

        /// <summary>
        /// Disconnect the audio player.
        /// </summary>
        public void Disconnect()
        {
            _audioPlayerComponent.Disconnect();
            _device = null;
            // Id goes back to Empty, so a connection event raised after this carries Guid.Empty.
            Id = Guid.Empty;
        }

        /// <summary>
        /// Instruct the audio player to start playing live audio data.
        /// </summary>
        public void StartLive()
        {
            _audioPlayerComponent.LiveStart();
            IsPlaying = true;
        }

        /// <summary>
        /// Instruct the audio player to stop playing live audio data.
        /// </summary>
        public void StopLive()
        {
            _audioPlayerComponent.LiveStop();
            IsPlaying = false;
        }

        /// <summary>
        /// Instruct the audio player to start playback audio data from a specified time onwards.
        /// </summary>
        /// <param name="startTime">Start time (UTC) for audio playback.</param>
        public void StartPlayback(DateTime startTime)
        {
            _audioPlayerComponent.PlaybackStart(startTime);
            IsPlaying = true;
        }

        /// <summary>
        /// Re-Synchronize playback audio data to a specified time.
        /// </summary>
        /// <param name="syncTime">Resync time (UTC) for audio playback.</param>
        public void ReSyncPlayback(DateTime syncTime)
        {
            // Prevent multiple replays with almost the same start time
            if (DateTime.UtcNow.Ticks - _lastPlaybackReSync.Ticks > _playbackReSyncInterval.Ticks)
            {
                // The timestamp is taken before the resync call, so a call that throws still
                // starts a new window.
                _lastPlaybackReSync = DateTime.UtcNow;
                _audioPlayerComponent.PlaybackReSync(syncTime);
            }
        }

        /// <summary>
        /// Instruct the audio player to stop playing playback audio data.
        /// </summary>
        public void StopPlayback()
        {
            _audioPlayerComponent.PlaybackStop();
            IsPlaying = false;
        }

        #endregion

        private void UpdateVolume()
        {
            var volume = VolumeFactor * DesiredVolume;
            _audioPlayerComponent.SetVolume(volume);
        }
    }
}
