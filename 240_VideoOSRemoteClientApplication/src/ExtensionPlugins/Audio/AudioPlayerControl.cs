/*
 * Wraps an ActiveX audio player so that one microphone or speaker can be connected, played live or
 * played back, muted and set to a volume. Create must run first because it builds the player, and
 * every other member except Close, IsConnected and Control uses it without a null check. Connect
 * looks the device up in the server configuration and needs a recorder. It builds configuration
 * XML with a login token for the device's server and connects with the login user name and
 * password. The player's connection results are passed on through
 * AudioPlayerConnectionAttemptCompletedEvent, tagged with the Id that Connect stored. Disconnect
 * closes the player and clears the device and Id. Close only unhooks the event handler.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Audio
{
    internal class AudioPlayerControl
    {
        protected ControllerManager _controllerManager;

        /// <summary>
        /// Holds the device id of the last successful Connect. It is Guid.Empty before that and
        /// after Disconnect, and connection events report this value.
        /// </summary>
        private Guid _Id = Guid.Empty;

        /// <summary>
        /// Set by Connect and UpdateConfiguration and cleared by Disconnect. IsMicrophone and
        /// IsSpeaker read it.
        /// </summary>
        private Device _device = null;

        private AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet.AxAudioPlayerActiveXImpl _audioPlayerActiveX;

        public event ConnectionAttemptCompletedEventHandler AudioPlayerConnectionAttemptCompletedEvent;

        public delegate void ConnectionAttemptCompletedEventHandler(object sender, ConnectionAttemptCompletedEventArgs e);

        public class ConnectionAttemptCompletedEventArgs : EventArgs
        {
            protected Guid _deviceId;

            /// <summary>
            /// This public field backs ConnectionSuccessful, so writing either one changes the
            /// other.
            /// </summary>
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

        protected virtual void FireAudioPlayerConnectionAttemptCompletedEvent(Guid deviceId, bool connectionSuccessful)
        {
            if (AudioPlayerConnectionAttemptCompletedEvent != null)
                AudioPlayerConnectionAttemptCompletedEvent(this, new ConnectionAttemptCompletedEventArgs(deviceId, connectionSuccessful));
        }

        internal Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Returns null until Create has run. This is the control a host must place in a form.
        /// </summary>
        internal System.Windows.Forms.Control Control
        {
            get { return _audioPlayerActiveX; }
        }

        public AudioPlayerControl(ControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
        }

        /// <summary>
        /// The result is cached after the first evaluation, so later changes to the audio renderer
        /// are not seen.
        /// </summary>
        private bool? _audioPlaybackSupported = null;
        public bool AudioPlaybackSupported
        {
            get
            {
                if (!_audioPlaybackSupported.HasValue)
                {
                    // The ActiveX control needs a created window handle before Init, so one is
                    // forced here if it is not yet sited.
                    if (!_audioPlayerActiveX.Created)
                        _audioPlayerActiveX.CreateControl();

                    _audioPlayerActiveX.Init();
                    // The managed renderer is tied to the handle of the application's UI-thread
                    // control. The check on the next lines then reports whether that renderer is
                    // usable.
                    _audioPlayerActiveX.SetPreferredAudioRender(MediaPlayerRenderer.Managed,
                                                                _controllerManager.ApplicationController.
                                                                    ControlOnUiThread.Handle.ToInt64());
                    _audioPlaybackSupported = _audioPlayerActiveX.IsCurrentAudioRenderValid();
                }

                return _audioPlaybackSupported.Value;
            }
        }

        public bool IsConnected
        {
            get
            {
                return (_audioPlayerActiveX != null) && _audioPlayerActiveX.IsConnected();
            }
        }


        public bool IsMicrophone
        {
            get { return (_device != null) && (_device is Microphone); }
        }


        public bool IsSpeaker
        {
            get { return (_device != null) && (_device is Speaker); }
        }

        /// <summary>
        /// Forwards the player's result with the current Id, so an event that arrives after
        /// Disconnect carries Guid.Empty.
        /// </summary>
        void _audioPlayerActiveX_OnConnectionAttemptCompleted(object sender, AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet.IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEvent e)
        {
            FireAudioPlayerConnectionAttemptCompletedEvent(Id, e.bConnectionSuccessful);
        }

        public void Create()
        {
            if (_audioPlayerActiveX == null)
                _audioPlayerActiveX = new AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet.AxAudioPlayerActiveXImpl();
            
            // Subscribes each time Create is called, even when the player already exists.
            _audioPlayerActiveX.OnConnectionAttemptCompleted += _audioPlayerActiveX_OnConnectionAttemptCompleted;
        }

        public void Close()
        {
            if (_audioPlayerActiveX == null)
                return;

            _audioPlayerActiveX.OnConnectionAttemptCompleted -= _audioPlayerActiveX_OnConnectionAttemptCompleted;
        }

        public void Connect(Microphone microphoneDevice)
        {
            // Uses the device looked up by id only for its recorder. The microphone object that
            // was passed in is the one stored in _device.
            Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(microphoneDevice.DeviceId);

            // With no device or recorder the method returns without changing any state, and no
            // connection event is raised.
            if (device == null || device.Recorder == null) // We need a recorder
                return;
            
            _device = microphoneDevice;
            Id = microphoneDevice.DeviceId;

            _audioPlayerActiveX.Init();
            _audioPlayerActiveX.SetPreferredAudioRender(MediaPlayerRenderer.Managed, _controllerManager.ApplicationController.ControlOnUiThread.Handle.ToInt64());

            // Auto-reconnect and the completion event are both enabled before connecting, so every
            // attempt, including reconnects, reaches the event above.
            _audioPlayerActiveX.SetAutoReconnectStatus(true);
            _audioPlayerActiveX.SetOnConnectionAttemptCompletedEventStatus(true);

            // The player is told the recorder's XML encoding before it receives the configuration
            // XML built below.
            string xmlEncoding = device.Recorder.XmlEncoding;
            _audioPlayerActiveX.SetXmlEncoding(xmlEncoding);

            var configurationXml = _controllerManager.ApplicationController.SystemInformation.BuildMicrophoneConfigurationXml(microphoneDevice, _controllerManager.ServerCommandController.GetLoginToken(microphoneDevice.ServerId));

            _audioPlayerActiveX.ConnectUsingConfigurationXml(_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, _controllerManager.ApplicationController.SystemInformation.LoginSettings.Password, configurationXml.OuterXml);
        }

        public void Connect(Speaker speakerDevice)
        {
            Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(speakerDevice.DeviceId);

            if (device == null || device.Recorder == null) // We need a recorder for talk back
                return;
            
            _device = speakerDevice;
            Id = speakerDevice.DeviceId;

            _audioPlayerActiveX.Init();
            _audioPlayerActiveX.SetPreferredAudioRender(MediaPlayerRenderer.Managed, _controllerManager.ApplicationController.ControlOnUiThread.Handle.ToInt64());

            _audioPlayerActiveX.SetAutoReconnectStatus(true);
            _audioPlayerActiveX.SetOnConnectionAttemptCompletedEventStatus(true);

            string xmlEncoding = device.Recorder.XmlEncoding;
            _audioPlayerActiveX.SetXmlEncoding(xmlEncoding);

            var configurationXml = _controllerManager.ApplicationController.SystemInformation.BuildSpeakerConfigurationXml(speakerDevice, _controllerManager.ServerCommandController.GetLoginToken(speakerDevice.ServerId));

            _audioPlayerActiveX.ConnectUsingConfigurationXml(_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, _controllerManager.ApplicationController.SystemInformation.LoginSettings.Password, configurationXml.OuterXml);
        }

        public void UpdateConfiguration(Microphone microphoneDevice)
        {
            // Changes the configuration of the existing connection without reconnecting. Id stays
            // as it is and only _device is replaced.
            Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(microphoneDevice.DeviceId);

            if (device == null || device.Recorder == null)
                return;

            _device = microphoneDevice;

            var configurationXml = _controllerManager.ApplicationController.SystemInformation.BuildMicrophoneConfigurationXml(microphoneDevice, _controllerManager.ServerCommandController.GetLoginToken(microphoneDevice.ServerId));
            _audioPlayerActiveX.SetConfigurationXml(configurationXml.OuterXml);
        }

        public void UpdateConfiguration(Speaker speakerDevice)
        {
            Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(speakerDevice.DeviceId);

            if (device == null || device.Recorder == null)
                return;

            _device = speakerDevice;

            var configurationXml = _controllerManager.ApplicationController.SystemInformation.BuildSpeakerConfigurationXml(speakerDevice, _controllerManager.ServerCommandController.GetLoginToken(speakerDevice.ServerId));
            _audioPlayerActiveX.SetConfigurationXml(configurationXml.OuterXml);
        }

        /// <summary>
        /// Throws if Create was never called. It clears _device and Id, so IsMicrophone and
        /// IsSpeaker return false afterwards.
        /// </summary>
        public void Disconnect()
        {
            _audioPlayerActiveX.Close();
            _device = null;
            Id = Guid.Empty;
        }

        public void StartLive()
        {
            System.Diagnostics.Trace.WriteLine("Starting audio live");
            _audioPlayerActiveX.LiveStart();
        }

        public void StopLive()
        {
            System.Diagnostics.Trace.WriteLine("Stopping audio live");
            _audioPlayerActiveX.LiveStop();
        }

        public void StartPlayback(DateTime startTime)
        {
            Trace.WriteLine("Starting audio playback");
            // TimeConverter turns the DateTime into the double time format that the player's
            // playback calls take.
            var time = TimeConverter.ToDouble(startTime);

            // Start at paused status so setting the playback sync doesn't act like a seek.
            _audioPlayerActiveX.PlaybackStart(time, PlaybackStartPlayStatus.PlaybackStatusPause, 1.0);
        }

        private DateTime _lastPlaybackResync = DateTime.MinValue;
        /// <summary>
        /// 200 ms. A call 150 ms after the last resync is dropped, and one 250 ms after it is sent
        /// and resets the timer.
        /// </summary>
        private readonly TimeSpan _playbackResyncInterval = new TimeSpan(0, 0, 0, 0, 200);

        public void ResyncPlayback(DateTime syncTime)
        {
            // Only resync once per restriction interval, as otherwise playback will stutter.
            if ((DateTime.UtcNow.Ticks - _lastPlaybackResync.Ticks) > _playbackResyncInterval.Ticks)
            {
                _lastPlaybackResync = DateTime.UtcNow;
                var time = TimeConverter.ToDouble(syncTime);
                _audioPlayerActiveX.PlaybackReSync(time);
            }
        }

        public void StopPlayback()
        {
            Trace.WriteLine("Stopping audio playback");
            _audioPlayerActiveX.PlaybackStop();
        }

        /// <summary>
        /// Updates the Muting status of the audio playback.
        /// </summary>
        public void UpdateMuteStatus(bool mute)
        {
            if (mute)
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

        /// <summary>
        /// Updates the volume of the playback.
        /// </summary>
        /// <param name="volume">Range 0..1</param>
        public void UpdateVolume(double volume)
        {
            // Invariant culture keeps the decimal point in the trace text, for example "0.5",
            // whatever the user's locale.
            Trace.WriteLine("Setting volume to " + volume.ToString(CultureInfo.InvariantCulture));
            _audioPlayerActiveX.SetVolume(volume);
        }
    }
}
