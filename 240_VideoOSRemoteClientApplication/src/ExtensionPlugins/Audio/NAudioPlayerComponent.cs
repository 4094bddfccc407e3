/*
 * Plays audio from an audio toolkit connection through NAudio. ConnectUsingConfiguration builds a
 * toolkit from a configuration string and registers a fresh CallbackHandler, retiring any earlier
 * toolkit on a background task. Audio blocks arrive through the handler and are copied into a
 * BufferedWaveProvider. Output is routed through a VolumeSampleProvider to a WaveOutEvent, which
 * is restarted whenever enough audio has been buffered. Callbacks from a retired handler are
 * ignored by reference comparison. Live and playback modes are tracked with separate flags, and
 * Dispose waits for the toolkit to be torn down before releasing the output device.
 */
using Autofac;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using VideoOS.Common.Configuration;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.Toolkit;
using VideoOS.Platform.Common.Audio;
using IAudioHandler = VideoOS.Toolkit.IAudioToolkit.IAudioHandler;
using IAudioInformation = VideoOS.Toolkit.IAudioToolkit.IAudioInformation;
using IStateHandler = VideoOS.Toolkit.IAudioToolkit.IStateHandler;

namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Audio
{
    #region Class

    /// <summary>
    ///     Audio Player Component for playing audio through NAudio library.
    /// </summary>
    public class NAudioPlayerComponent : IAudioPlayerComponent, IDisposable
    {
        #region Private

        // Booleans
        private bool _connected;
        /// <summary>
        /// Set by Disconnect and cleared in HandleStateChanged by the next state callback from the
        /// current handler. While it is set, LiveStart, PlaybackStart and PlaybackReSync do
        /// nothing.
        /// </summary>
        private volatile bool _disconnectInProgress;
        private bool _disposed;
        private bool _mute;

        /// <summary>
        /// Milliseconds of audio that must be buffered before a stopped or paused output is started
        /// again.
        /// </summary>
        private readonly int _bufferedDurationThreshold;

        private IAudioToolkit _audioToolkit;

        private CallbackHandler _currentHandler;
        private IToolkitFactory _toolkitFactory;

        /// <summary>
        /// Kept apart from the provider because the VolumeSampleProvider only exists after the
        /// first audio block; the stored value is applied when it is created.
        /// </summary>
        private double _volume = 1.0;

        // NAudio fields
        private BufferedWaveProvider _waveProvider;
        /// <summary>
        /// Both providers stay null until the first audio block, and their wave format is taken
        /// from that block.
        /// </summary>
        private VolumeSampleProvider _volumeProvider;

        private readonly WaveOutEvent _waveOutEvent;

        // Lock object
        private readonly object _audioLock = new object();

        // Last MM result
        private NAudio.MmResult _lastResult;

        #endregion
        #region Members

        /// <summary>
        /// Check if audio playback is supported.
        /// </summary>
        /// <returns>true if playback supported, false otherwise.</returns>
        public bool SupportsPlayback
        {
            // True when at least one wave output device is present.
            get { return NAudio.Wave.WaveOut.DeviceCount > 0; }
        }

        /// <summary>
        ///     Available if we are connected.
        /// </summary>
        public bool Connected
        {
            get
            {
                return _connected;
            }
            private set
            {
                // The equality check means OnConnectionLost fires only on a true-to-false change,
                // never for repeated false assignments.
                if (Equals(_connected, value))
                    return;

                _connected = value;

                if (!_connected)
                    OnConnectionLost?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///     Enable/disable mute.
        /// </summary>
        public bool Mute
        {
            get
            {
                return _mute;
            }
            set
            {
                // While muted, HandleAudioData drops incoming blocks instead of buffering them;
                // audio already in the buffer still plays out. SetVolume clears the mute.
                if (Equals(_mute, value))
                    return;
                
                _mute = value;
            }
        }

        internal bool PlayingPlayback { get; private set; }

        internal bool PlayingLive { get; private set; }

        /// <summary>
        ///     Get called when connection attempt to audio service has been completed.
        /// </summary>
        public event EventHandler<bool> OnConnectionAttemptCompleted =
            (a, b) => { };

        /// <summary>
        ///     Called when the connection is TERMINATED, not when CONNECTED
        /// </summary>
        public event EventHandler OnConnectionLost = (a, b) => { };

        #endregion

        #region Constructor

        /// <summary>
        ///     Constructs an NAudioPlayerComponent.
        /// </summary>
        public NAudioPlayerComponent()
        {
            // Both settings are read from appSettings, with 200 ms passed as the default for each.
            int desiredLatency =
                ((System.Collections.Specialized.NameValueCollection)System.Configuration.ConfigurationManager.AppSettings)
                    .GetIntValueOrDefault("Audio.DesiredLatencyMillis", 200);

            _bufferedDurationThreshold =
                ((System.Collections.Specialized.NameValueCollection) System.Configuration.ConfigurationManager.AppSettings)
                    .GetIntValueOrDefault("Audio.BufferedDurationThresholdMillis", 200);

            _waveOutEvent = new NAudio.Wave.WaveOutEvent
            {
                DesiredLatency = desiredLatency
            };
        }

        #endregion

        #region Disposal

        /// <summary>
        /// Deletes the toolkit instance and then disposes the factory on a thread-pool task,
        /// locking on the factory. The empty ContinueWith makes the returned task finish normally
        /// even if the deletion throws, so Dispose can wait on it without an exception reaching it.
        /// A null factory gives an already completed task.
        /// </summary>
        internal Task ScheduleDeletionOfToolkitFactory(IToolkitFactory toolkitFactory, IAudioToolkit toolkit)
        {
            if (toolkitFactory == null)
                return Task.CompletedTask;

            return Task.Run(
                    () =>
                    {
                        lock (toolkitFactory)
                        {
                            if (toolkit != null)
                                toolkitFactory.DeleteInstance(toolkit);

                            toolkitFactory.Dispose();
                        }
                    })
                .ContinueWith(_ => { });
        }

        #endregion

        #region Connection toolkit handlers

        /// <summary>
        /// Runs for every audio block. Blocks from a stale handler are dropped, and the rest of the
        /// work is done under _audioLock so that setup and buffering of overlapping callbacks are
        /// serialized.
        /// </summary>
        internal void HandleAudioData(CallbackHandler handler, IAudioInformation audioInformation)
        {
            if (!IsCurrentHandler(handler))
                return;

            lock (_audioLock)
                try
                {
                    // The native buffer is copied into a managed array of DataSize bytes. Only
                    // MmException is caught below; any other exception, such as an overflow in
                    // Convert.ToInt32, propagates to the caller.
                    int length = Convert.ToInt32(audioInformation.DataSize());
                    var buffer = new byte[length];
                    IntPtr data = audioInformation.RawData();

                    Marshal.Copy(data, buffer, 0, length);

                    int samplingRate = Convert.ToInt32(audioInformation.SamplingRate());
                    int numberOfChannels = Convert.ToInt32(audioInformation.NumberOfChannels());
                    int bitDepth = Convert.ToInt32(audioInformation.BitDepth());

                    #region Initialization when first receive data

                    if (_waveProvider == null)
                    {
                        // The buffer holds two seconds of audio and discards new data when full.
                        // With ReadFully false, reads return nothing once the buffer is empty,
                        // which lets the output stop instead of playing silence.
                        _waveProvider =
                            new BufferedWaveProvider(new WaveFormat(samplingRate, bitDepth, numberOfChannels))
                            {
                                BufferDuration = TimeSpan.FromSeconds(2),
                                ReadFully = false,
                                DiscardOnBufferOverflow = true
                            };

                        _volumeProvider = new VolumeSampleProvider(_waveProvider.ToSampleProvider());
                        _volumeProvider.Volume = (float)_volume;

                        _waveOutEvent.Init(_volumeProvider);
                    }

                    #endregion

                    if (!Mute)
                        _waveProvider.AddSamples(buffer, 0, length);

                    #region Start Playing Music/Sound

                    // Restarts output only when it is not playing and more than the threshold is
                    // buffered. For 16 kHz mono 16-bit audio (32000 bytes per second) and a 200 ms
                    // threshold, more than 6400 bytes must be waiting.
                    if (_waveOutEvent.PlaybackState == PlaybackState.Stopped ||
                        _waveOutEvent.PlaybackState == PlaybackState.Paused)
                        if (_waveProvider.BufferedDuration.TotalMilliseconds > _bufferedDurationThreshold)
                        {
                            _waveOutEvent.Init(_volumeProvider);
                            _waveOutEvent.Play();
                        }

                    #endregion

                    // _lastResult holds the last NAudio error seen, so the resume message is
                    // logged once after an error and then not again.
                    if (_lastResult != NAudio.MmResult.NoError)
                        Log(false, $"Resuming audio data transfer.");

                    _lastResult = NAudio.MmResult.NoError;
                }
                catch (NAudio.MmException exception)
                {
                    // Each distinct result code is logged only once; the same failure repeating on
                    // every block stays silent until a different result or a success occurs.
                    if (_lastResult != exception.Result)
                    {
                        _lastResult = exception.Result;
                        Log(true,
                            string.Format(CultureInfo.InvariantCulture,
                                "Exception caught in NAudioPlayerComponent. Result: {0} Message: {1}",
                                exception.Result, exception.Message));
                    }
                }
        }

        /// <summary>
        /// Maps toolkit states onto Connected and the completion event. A Connected or
        /// ConnectionFailed state both sets the flag and raises OnConnectionAttemptCompleted with
        /// true or false. Any state from the current handler ends a pending disconnect.
        /// </summary>
        internal void HandleStateChanged(CallbackHandler handler, IAudioToolkit.State state, IAudioToolkit.Flags flags)
        {
            if (!IsCurrentHandler(handler))
                return;
     
            switch (state)
            {
                case IAudioToolkit.State.Connected:
                    Connected = true;
                    OnConnectionAttemptCompleted(this, true);
                    break;

                case IAudioToolkit.State.ConnectionFailed:
                    Connected = false;
                    OnConnectionAttemptCompleted(this, false);
                    break;

                case IAudioToolkit.State.Disconnected:
                case IAudioToolkit.State.DisconnectionFailed:
                    Connected = false;
                    break;
            }

            _disconnectInProgress = false;
        }

        /// <summary>
        /// CallbackHandler does not override Equals, so this is a reference comparison against the
        /// handler created by the latest connect.
        /// </summary>
        private bool IsCurrentHandler(CallbackHandler handler) =>
            Equals(_currentHandler, handler);

        #endregion

        #region Basic functionality

        /// <summary>
        /// Throws ArgumentException for a null, empty or whitespace configuration. Live mode that
        /// was active before is restarted after reconnecting; playback mode is not restarted.
        /// </summary>
        public void ConnectUsingConfiguration(string configuration)
        {
            if (string.IsNullOrWhiteSpace(configuration))
                throw new ArgumentException("Invalid toolkit XML", nameof(configuration));

            bool wasPlayingLive = PlayingLive;

            // Clearing _currentHandler before scheduling the teardown makes any late callbacks
            // from the old toolkit fail the IsCurrentHandler check.
            if (_toolkitFactory != null)
            {
                _currentHandler = null;
                ScheduleDeletionOfToolkitFactory(_toolkitFactory, _audioToolkit);

                _audioToolkit = null;
                _toolkitFactory = null;
            }

            // If the previous connection was up, this raises OnConnectionLost.
            this.Connected = false;
            _toolkitFactory = new ToolkitFactory();

            this._currentHandler = new CallbackHandler(this);

            _audioToolkit = (IAudioToolkit) _toolkitFactory.CreateInstance(configuration);

            // Both handlers are set before Connect so the first state callback already reaches the
            // new handler.
            _audioToolkit.SetAudioHandler(this._currentHandler);
            _audioToolkit.SetStateHandler(this._currentHandler);

            _audioToolkit.Connect();

            PlayingLive = false;
            PlayingPlayback = false;

            if (wasPlayingLive)
                LiveStart();
        }

        public void SetConfiguration(string configuration)
        {
            ConnectUsingConfiguration(configuration);
        }

        /// <summary>
        /// Does nothing when not connected. The Connected flag itself changes only when the toolkit
        /// reports a Disconnected or DisconnectionFailed state.
        /// </summary>
        public void Disconnect()
        {
            if (!Connected)
                return;

            _disconnectInProgress = true;
            _audioToolkit?.Disconnect();
        }

        /// <summary>
        ///     Start live playback.
        /// </summary>
        public void LiveStart()
        {
            if (_disconnectInProgress)
                return;

            if (PlayingLive)
                return;

            // Clearing the buffer drops audio left over from an earlier stream before the new
            // stream starts.
            _waveProvider?.ClearBuffer();

            if (!Connected)
                _audioToolkit?.Connect();

            _audioToolkit?.DoLive();

            PlayingLive = true;
        }

        /// <summary>
        ///     Stop live playback
        /// </summary>
        public void LiveStop()
        {
            if (!PlayingLive)
                return;

            _audioToolkit?.StopLive();
            _waveProvider?.ClearBuffer();

            PlayingLive = false;
        }


        public void PlaybackStart(DateTime startTime)
        {
            if (_disconnectInProgress)
                return;

            if (PlayingPlayback)
                return;

            _waveProvider?.ClearBuffer();

            if (!Connected)
                _audioToolkit?.Connect();

            // Requests recorded audio from startTime at normal speed (1.0).
            _audioToolkit?.DoPlayback(startTime, 1.0);

            PlayingPlayback = true;
        }

        /// <summary>
        /// Only works while connected and in playback. It requests audio again from syncTime
        /// without clearing the buffer.
        /// </summary>
        public void PlaybackReSync(DateTime syncTime)
        {
            if (_disconnectInProgress)
                return;

            if (!(Connected && PlayingPlayback))
                return;

            _audioToolkit?.DoPlayback(syncTime, 1.0);
        }


        public void PlaybackStop()
        {
            if (!PlayingPlayback)
                return;

            // Stopping sends a playback request with speed 0, using today's midnight as the time,
            // then clears the buffer.
            DateTime pauseTimeStamp = DateTime.Today;

            _audioToolkit?.DoPlayback(pauseTimeStamp, 0);
            _waveProvider?.ClearBuffer();

            PlayingPlayback = false;
        }

        /// <summary>
        ///     Set volume.
        /// </summary>
        /// <param name="volume">Volume.</param>
        public void SetVolume(double volume)
        {
            // Any volume change also unmutes; the value is stored for a provider created later and
            // applied at once if one exists.
            Mute = false;
            _volume = volume;
            if (_volumeProvider != null)
                _volumeProvider.Volume = (float)volume;
        }

        #endregion

        #region Logging

        private void Log(bool error, string text)
        {
            EnvironmentManager.Instance.Log(error, "NAudioPlayerComponent", text);
        }

        #endregion

        #region Disposal

        /// <summary>
        /// Disposes all unmanaged resources within the instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does nothing when called twice or from a finalizer path (disposing false). Blocks until
        /// the toolkit has been deleted and the factory disposed, then disposes the output device.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_toolkitFactory", Justification = "Disposing of the factory is delegated to a background thread in ScheduleDeletionOfToolkitFactory()")]
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
                return;

            if (Connected)
                Disconnect();

            _disposed = true;

            _currentHandler = null;

            if (_toolkitFactory != null)
            {
                // Unlike in ConnectUsingConfiguration, the teardown is awaited here, so the
                // factory is gone before the wave output is released.
                ScheduleDeletionOfToolkitFactory(_toolkitFactory, _audioToolkit).Wait();

                _audioToolkit = null;
                _toolkitFactory = null;
            }
            
            _waveOutEvent.Dispose();
        }

        #endregion

        #region CallbackHandler

        /// <summary>
        /// One instance is created per connection. It forwards toolkit callbacks tagged with
        /// itself, so the component can tell the current connection from retired ones.
        /// </summary>
        internal class CallbackHandler : IAudioHandler, IStateHandler
        {
            private readonly NAudioPlayerComponent _component;

            public CallbackHandler(NAudioPlayerComponent component)
            {
                _component = component;
            }

            public void HandleAudioData(IAudioInformation audioInformation)
            {
                _component.HandleAudioData(this, audioInformation);
            }

            public void HandleStateChanged(IAudioToolkit.State state, IAudioToolkit.Flags flags)
            {
                _component.HandleStateChanged(this, state, flags);
            }
        }

        #endregion
    }

    #endregion
}
