/*
 * Plays incoming audio from one microphone or speaker through an NAudio-based component, which the
 * constructor creates and subscribes to. Connect resolves the device in the server configuration,
 * builds toolkit XML with AudioToolkitXmlFactory and hands it to the component. The start and stop
 * methods drive the component and flip IsPlaying. The volume sent to the component is VolumeFactor
 * times DesiredVolume. Changes to mute, playing state or volume call back into
 * AudioPlayerController, which may then reassign VolumeFactor to duck lower-priority players.
 */
using System;

using VideoOS.Platform.Common.Audio;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Controllers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Audio
{
    /// <summary>
    /// Instances are built by AudioPlayerController.Create, which registers each one with a
    /// priority. Each player reports its state changes back to that controller.
    /// </summary>
    internal sealed class AudioPlayer : IAudioPlayer
    {
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event ConnectionAttemptCompletedEventHandler AudioPlayerConnectionAttemptCompletedEvent = (a, b) => { };

        public event EventHandler ConnectionAttemptCompleted = (a, b) => { };

        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Holds the id of the connected device. Guid.Empty means no device, and Disconnect resets
        /// it to that value.
        /// </summary>
        internal Guid Id { get; set; } = Guid.Empty;

        private Device _device;

        private IAudioPlayerComponent _audioPlayerComponent;
        /// <summary>
        /// Null until AudioPlaybackSupported is first read; after that the component's answer is
        /// cached here.
        /// </summary>
        private bool? _audioPlaybackSupported;

        private readonly AudioPlayerController _playerController;
        private bool _isMuted;
        private bool _isPlaying;

        public AudioPlayer([NotNull]IControllerManager controllerManager, AudioPlayerController manager)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            _controllerManager = controllerManager;
            _playerController = manager;
            // Latency and buffer thresholds come from application configuration, in milliseconds
            // per their names.
            _audioPlayerComponent =
                new NAudioPlayerComponent(
                    ClientApplicationConfiguration.Audio_DesiredLatencyMillis,
                    ClientApplicationConfiguration.Audio_BufferedDurationThresholdMillis);
            // Dispose removes these same three handlers before disposing the component.
            _audioPlayerComponent.OnConnectionAttemptCompleted += AudioPlayerComponent_ConnectionAttemptCompleted;
            _audioPlayerComponent.OnConnectionLost += AudioPlayerComponent_ConnectionLost;
            _audioPlayerComponent.OnAudioMeterValueChanged += AudioPlayerComponent_AudioMeterValueChanged;
        }

        public void Dispose()
        {
            // A second Dispose skips this block because the component is already null, but it
            // still calls Remove on the controller; TryRemove on a missing key simply returns
            // false.
            if (_audioPlayerComponent != null)
            {
                _audioPlayerComponent.OnConnectionAttemptCompleted -= AudioPlayerComponent_ConnectionAttemptCompleted;
                _audioPlayerComponent.OnConnectionLost -= AudioPlayerComponent_ConnectionLost;
                _audioPlayerComponent.OnAudioMeterValueChanged -= AudioPlayerComponent_AudioMeterValueChanged;
                _audioPlayerComponent.Dispose();
                _audioPlayerComponent = null;
            }
            // Removing the registration also recomputes the volumes of the remaining players,
            // because this player may have been the one holding the highest priority.
            _playerController.Remove(this);
        }

        #region Events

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
                get
                {
                    return _deviceId;
                }
                set
                {
                    _deviceId = value;
                }
            }


            public virtual bool ConnectionSuccessful
            {
                get
                {
                    return _connectionSuccessful;
                }
                set
                {
                    _connectionSuccessful = value;
                }
            }
        }

        public delegate void ConnectionAttemptCompletedEventHandler(object sender, ConnectionAttemptCompletedEventArgs e);

        public event VideoOS.Platform.Client.AudioPlayer.AudioMeterValueChangedHandler AudioMeterValueChangedEvent;

        /// <summary>
        /// Raises the detailed event with the device id and success flag first, then the plain
        /// ConnectionAttemptCompleted for subscribers that only need the notice.
        /// </summary>
        private void FireAudioPlayerConnectionAttemptCompletedEvent(Guid deviceId, bool connectionSuccessful)
        {
            AudioPlayerConnectionAttemptCompletedEvent(
                this,
                new ConnectionAttemptCompletedEventArgs(deviceId, connectionSuccessful));
            ConnectionAttemptCompleted(this, EventArgs.Empty);
        }

        public event EventHandler<OnDeviceConnectionLostEventArgs> AudioPlayerComponentOnConnectionLost;
        public void FireAudioPlayerComponentOnOnConnectionLost(object sender, OnDeviceConnectionLostEventArgs e)
        {
            AudioPlayerComponentOnConnectionLost?.Invoke(sender, e);
        }

        #endregion Events

        public bool AudioPlaybackSupported
        {
            get
            {
                // The component is asked only once; later reads return the cached value.
                if (!_audioPlaybackSupported.HasValue)
                {
                    _audioPlaybackSupported = _audioPlayerComponent.SupportsPlayback;
                }
                return _audioPlaybackSupported.Value;
            }
        }

        /// <summary>
        /// Returns false after Dispose, because the component reference is null then.
        /// </summary>
        public bool IsConnected => _audioPlayerComponent != null && _audioPlayerComponent.Connected;

        public bool IsMicrophone
        {
            get
            {
                // _device is set only by Connect(MediaDevice) and UpdateConfiguration and is
                // cleared by Disconnect, so this and IsSpeaker are false while nothing is
                // connected.
                if (_device != null && _device is Microphone)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsSpeaker
        {
            get
            {
                if (_device != null && _device is Speaker)
                {
                    return true;
                }

                return false;
            }
        }

        // Per connection property, ranges from 0 (completely quiet) to 1.0 (at full volume with no attenuation).
        private double _volumeFactor = 1d;

        public double VolumeFactor
        {
            get => _volumeFactor;
            set
            {
                // Changes smaller than 1e-10 are ignored. When the controller assigns an unchanged
                // factor, this skips the call to UpdateVolume and the extra controller pass.
                if (Math.Abs(_volumeFactor - value) > 1e-10)
                {
                    _volumeFactor = value;
                    UpdateVolume();
                }
            }
        }

        private double _desiredVolume = 1d;

        public double DesiredVolume
        {
            get => _desiredVolume;
            set
            {
                // Uses the same tolerance as VolumeFactor; any real change reapplies the combined
                // volume.
                if (Math.Abs(_desiredVolume - value) > 1e-10)
                {
                    _desiredVolume = value;
                    UpdateVolume();
                }
            }
        }

        public bool IsMuted
        {
            get => _isMuted;
            set
            {
                // There is no change check here, so setting the same value still pushes it to the
                // component and re-evaluates priorities. A muted player is not counted by the
                // controller.
                _isMuted = value;
                _audioPlayerComponent.Mute = _isMuted;
                _playerController.InvalidateManagedVolumes();
            }
        }

        public bool ReportAudioMeterValue
        {
            // Passes straight through to the component and keeps no local copy.
            get => _audioPlayerComponent.ReportAudioMeterValue;
            set => _audioPlayerComponent.ReportAudioMeterValue = value;
        }

        public bool IsPlaying
        {
            get => _isPlaying;
            set
            {
                // Only a real change notifies the controller, so repeated Start or Stop calls do
                // not trigger extra volume passes.
                if (_isPlaying != value)
                {
                    _isPlaying = value;
                    _playerController.InvalidateManagedVolumes();
                }
            }
        }
        
        /// <summary>
        /// Forwards the component's result tagged with this player's Id, so subscribers learn which
        /// device the attempt was for.
        /// </summary>
        private void AudioPlayerComponent_ConnectionAttemptCompleted(object sender, Platform.Common.EventArgs<bool> args)
        {
            FireAudioPlayerConnectionAttemptCompletedEvent(Id, args.Value);
        }

        private void AudioPlayerComponent_ConnectionLost(object sender, EventArgs e)
        {
            // Prevent connection retry attempts.
            IsPlaying = false;
            // The component is forwarded as the sender, and this player's Id is sent as the device
            // id.
            FireAudioPlayerComponentOnOnConnectionLost(sender, new OnDeviceConnectionLostEventArgs(Id));
        }

        private void AudioPlayerComponent_AudioMeterValueChanged(object sender, Platform.Common.EventArgs<int> args)
        {
            // The integer meter value is wrapped in the platform's AudioMeterValueEventArgs, and
            // the component, not this player, is passed as the sender.
            AudioMeterValueChangedEvent?.Invoke(sender, new VideoOS.Platform.Client.AudioPlayer.AudioMeterValueEventArgs(args.Value));
        }

        public void Connect(Guid deviceId)
        {
            // Ids that are unknown to the configuration, or that belong to devices that are
            // neither a Microphone nor a Speaker, are ignored without any error.
            var device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);

            if (device != null)
            {
                var microphone = device as Microphone;
                if (microphone != null)
                {
                    Connect(microphone);
                }
                else
                {
                    var speaker = device as Speaker;
                    if (speaker != null)
                    {
                        Connect(speaker);
                    }
                }
            }
        }

        public void Connect(MediaDevice mediaDevice)
        {
            var device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(mediaDevice.DeviceId);

            // The lookup is by the argument's DeviceId, but the argument itself is stored. A
            // device that is unknown or has no Recorder leaves the previous _device and Id in
            // place.
            if (device != null && device.Recorder != null)
            {
                this._device = mediaDevice;
                Id = mediaDevice.DeviceId;
                // A login token for the device's own server is embedded in the toolkit XML that
                // the component connects with.
                string loginToken = _controllerManager.ServerCommandController.GetLoginToken(mediaDevice.ServerId);
                string toolkitXml = AudioToolkitXmlFactory.CreateAudioToolkitXml(_controllerManager.ApplicationController.SystemInformation, mediaDevice, loginToken);
                _audioPlayerComponent.ConnectUsingConfiguration(toolkitXml);
            }
        }

        /// <summary>
        /// Follows the same steps as Connect(MediaDevice), but hands the XML to SetConfiguration
        /// instead of ConnectUsingConfiguration.
        /// </summary>
        public void UpdateConfiguration(MediaDevice mediaDevice)
        {
            var device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(mediaDevice.DeviceId);

            if (device != null && device.Recorder != null)
            {
                this._device = mediaDevice;
                Id = mediaDevice.DeviceId;
                string loginToken = _controllerManager.ServerCommandController.GetLoginToken(mediaDevice.ServerId);

                string toolkitXml = AudioToolkitXmlFactory.CreateAudioToolkitXml(_controllerManager.ApplicationController.SystemInformation, mediaDevice, loginToken);
                _audioPlayerComponent.SetConfiguration(toolkitXml);
            }
        }

        public void Disconnect()
        {
            // The controller is asked to recompute right after the component disconnects, because
            // it only counts players whose IsConnected is true. _device and Id are cleared
            // afterwards.
            _audioPlayerComponent.Disconnect();
            _playerController.InvalidateManagedVolumes();
            _device = null;
            Id = Guid.Empty;
        }

        /// <summary>
        /// Starts at MinValue so that the first ReSyncPlayback call always passes the throttle.
        /// </summary>
        private DateTime _lastPlaybackReSync = DateTime.MinValue;
        private readonly TimeSpan _playbackReSyncInterval = TimeSpan.FromMilliseconds(200);

        public void StartLive()
        {
            // IsPlaying is set after the component starts, so the controller includes this player
            // when it recomputes volumes.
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
            var now = DateTime.UtcNow;

            // Resyncs are throttled to one per 200 ms, and calls inside that window are dropped
            // rather than queued. Example: after an accepted call at t, calls at t+150 ms and
            // t+200 ms are dropped and a call at t+250 ms is forwarded.
            if ((now.Ticks - _lastPlaybackReSync.Ticks) > _playbackReSyncInterval.Ticks)
            {
                _lastPlaybackReSync = now;
                _audioPlayerComponent.PlaybackReSync(syncTime);
            }
        }

        public void StopPlayback()
        {
            _audioPlayerComponent.PlaybackStop();
            IsPlaying = false;
        }

        private void UpdateVolume()
        {
            // Example: a DesiredVolume of 0.5 with a ducking factor of 0.2 sends 0.1 to the
            // component. When this change came from the controller's own pass, its reentrancy flag
            // makes the following call return at once.
            var volume = VolumeFactor * DesiredVolume;
            _audioPlayerComponent.SetVolume(volume);
            _playerController.InvalidateManagedVolumes();
        }
    }
}
