/*
 * Plays live or recorded audio that an audio toolkit streams to it, through NAudio's WaveOutEvent.
 * ConnectUsingConfiguration builds the toolkit from XML and registers a CallbackHandler with it.
 * The toolkit then calls back with state changes, which drive Connected and the connection events.
 * It also calls back with audio packets, which HandleAudioData copies into a BufferedWaveProvider
 * that feeds a volume stage and then a mute stage. LiveStart/LiveStop and
 * PlaybackStart/PlaybackReSync/PlaybackStop set the PlayingLive and PlayingPlayback flags, which
 * decide whether packets are played at all.
 */
using NAudio;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Toolkit;
using VideoOS.Utilities.Xml;
using Convert = System.Convert;

namespace VideoOS.Platform.Common.Audio;

/// <summary>
/// Packet handling runs under _audioLock and configuration changes run under
/// _configurationUpdateLock; the Start/Stop methods and the state callbacks take neither lock.
/// </summary>
internal sealed class NAudioPlayerComponent : IAudioPlayerComponent, IDisposable
{
    /// <summary>
    /// Registered with the toolkit as both audio handler and state handler. It passes itself along,
    /// so the component can tell callbacks from the current toolkit apart from those of a toolkit
    /// that has already been replaced.
    /// </summary>
    internal class CallbackHandler : IAudioToolkit.IAudioHandler, IAudioToolkit.IStateHandler
    {
        private readonly NAudioPlayerComponent _component;

        public CallbackHandler(NAudioPlayerComponent component)
        {
            _component = component;
        }

        public void HandleAudioData(IAudioToolkit.IAudioInformation audioInformation)
        {
            _component.HandleAudioData(this, audioInformation);
        }

        public void HandleStateChanged(IAudioToolkit.State state, IAudioToolkit.Flags flags)
        {
            _component.HandleStateChanged(this, state, flags);
        }
    }

    /// <summary>
    /// Diagnostic counters for the current session. A fresh instance replaces it on LiveStart, on
    /// PlaybackStart and on connecting while live, so counts restart from zero each time.
    /// </summary>
    private class StateInfo
    {
        private DateTime StartTime { get; } = DateTime.UtcNow;

        public DateTime FirstPackageReceivedTime { get; set; } = DateTime.MinValue;

        public int NumberOfPackagesReceived { get; set; }

        public int NumberOfSkippedPackages { get; set; }

        /// <summary>
        /// -1 marks that nothing has been measured yet; these hold the buffered milliseconds before
        /// and after a package was handled.
        /// </summary>
        public double BufferedDurationBefore { get; set; } = -1.0;

        public double BufferedDurationAfter { get; set; } = -1.0;

        public double TotalDurationReceived { get; set; }

        public DateTime LastPackageReceivedTime { get; set; } = DateTime.MinValue;

        public double LastPackageDuration { get; set; } = -1.0;

        public DateTime LastPackageTimeStamp { get; set; } = DateTime.MinValue;

        public bool LastPackageSkipped { get; set; }

        public PlaybackState PlaybackState { get; set; }

        /// <summary>
        /// Writes a snapshot to System.Diagnostics.Trace. Buffered durations are also shown as
        /// offsets from a fixed 200 ms. TimeDelta is the wall time between the first and last
        /// package minus the audio duration received: with 10,000 ms elapsed and 9,800 ms of audio,
        /// it prints 200.
        /// </summary>
        public void Trace()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("-----------------------------------------------------");
            builder.AppendLine("StartTime:                " + StartTime.ToLocalTime().ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
            builder.AppendLine("FirstPackageReceivedTime: " + FirstPackageReceivedTime.ToLocalTime().ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
            builder.AppendLine("TimeSinceFirstPackage:    " + (LastPackageReceivedTime - FirstPackageReceivedTime).TotalMilliseconds.ToString());
            builder.AppendLine("NumberOfPackagesReceived: " + NumberOfPackagesReceived.ToString());
            builder.AppendLine("TotalDurationReceived:    " + TotalDurationReceived.ToString());
            builder.AppendLine("NumberOfSkippedPackages:  " + NumberOfSkippedPackages.ToString());
            builder.AppendLine("LastPackageReceivedTime:  " + LastPackageReceivedTime.ToLocalTime().ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
            builder.AppendLine("LastPackageTimeStamp:     " + LastPackageTimeStamp.ToLocalTime().ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
            builder.AppendLine("LastPackageDuration:      " + LastPackageDuration.ToString());
            builder.AppendLine("LastPackageSkipped:       " + LastPackageSkipped.ToString());
            builder.AppendLine("BufferedDurationBefore:   " + BufferedDurationBefore.ToString("0000", CultureInfo.InvariantCulture) + ", " + (BufferedDurationBefore - 200.0).ToString("+0000;-0000;00000", CultureInfo.InvariantCulture));
            builder.AppendLine("BufferedDurationAfter:    " + BufferedDurationAfter.ToString("0000", CultureInfo.InvariantCulture) + ", " + (BufferedDurationAfter - 200.0).ToString("+0000;-0000;00000", CultureInfo.InvariantCulture));
            builder.AppendLine("PlaybackState:            " + PlaybackState);
            builder.AppendLine("TimeDelta:                " + ((LastPackageReceivedTime - FirstPackageReceivedTime).TotalMilliseconds - TotalDurationReceived));
            builder.AppendLine("-----------------------------------------------------");
            System.Diagnostics.Trace.WriteLine(builder.ToString());
        }
    }

    /// <summary>
    /// ConnectUsingConfiguration writes this field directly, so resetting it there raises no
    /// OnConnectionLost.
    /// </summary>
    private bool _connected;

    private bool _mute;

    /// <summary>
    /// Starts with an empty delegate, so it can be invoked without a null check;
    /// OnAudioMeterValueChanged has no such delegate and is invoked with ?.
    /// </summary>
    public event EventHandler<EventArgs<bool>> OnConnectionAttemptCompleted = new EventHandler<EventArgs<bool>>(delegate { });

    public event EventHandler OnConnectionLost = new EventHandler(delegate { });

    public event EventHandler<EventArgs<int>> OnAudioMeterValueChanged;

    private double _volume = 1.0;

    private readonly object _audioLock = new object();

    private IAudioToolkit _audioToolkit;

    private IToolkitFactory _toolkitFactory;

    private StateInfo _stateInfo = new StateInfo();

    private BufferedWaveProvider _waveProvider;

    private VolumeSampleProvider _muteProvider;

    private VolumeSampleProvider _volumeProvider;

    private readonly WaveOutEvent _waveOutEvent;

    /// <summary>
    /// Last NAudio result seen in HandleAudioData. An error is logged only when this value changes,
    /// so a repeating failure is logged once.
    /// </summary>
    private MmResult _lastResult;

    private bool _disposed;

    /// <summary>
    /// Buffered milliseconds at which HandleAudioData drops packets while playing, and the base of
    /// its start-playing level.
    /// </summary>
    private readonly int _bufferedDurationThreshold;

    private readonly object _configurationUpdateLock = new object();

    private CallbackHandler _currentHandler;

    private const double _audioMeterAmplifyingFactor = 1.333;

    /// <summary>
    /// Set by Disconnect and cleared by the next state callback from the current handler; while it
    /// is set, LiveStart and PlaybackStart do nothing. It is volatile so that reads see writes made
    /// on other threads.
    /// </summary>
    private volatile bool _disconnectInProgress;

    /// <summary>
    /// Last non-empty token found in a configuration. A different token lets
    /// ConnectUsingConfiguration refresh the existing toolkit instead of rebuilding it.
    /// </summary>
    private string _lastToken;

    private bool _hasPreviouslyIgnoredAudioPacket;

    /// <summary>
    /// True when NAudio reports at least one wave-out device.
    /// </summary>
    public bool SupportsPlayback => WaveOut.DeviceCount > 0;

    public bool Connected
    {
        get
        {
            return _connected;
        }
        // Raises OnConnectionLost only on a change from true to false. Setting false twice raises
        // it once, and setting true raises nothing.
        private set
        {
            if (!Equals(_connected, value))
            {
                _connected = value;
                if (!_connected)
                {
                    this.OnConnectionLost?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }

    public bool Mute
    {
        get
        {
            return _mute;
        }
        // Muting uses a separate VolumeSampleProvider at 0 or 1, so the level from SetVolume is
        // kept and comes back on unmute. Before the first packet builds the chain, the value is
        // only stored and is applied when the chain is created.
        set
        {
            if (!Equals(_mute, value))
            {
                _mute = value;
                if (_muteProvider != null)
                {
                    _muteProvider.Volume = (float)(_mute ? 0 : 1);
                }
            }
        }
    }

    public bool ReportAudioMeterValue { get; set; }

    internal bool PlayingPlayback { get; private set; }

    internal bool PlayingLive { get; private set; }

    /// <summary>
    /// desiredLatency goes to WaveOutEvent.DesiredLatency in milliseconds.
    /// bufferedDurationThreshold is compared with buffered milliseconds in HandleAudioData.
    /// </summary>
    public NAudioPlayerComponent(int desiredLatency, int bufferedDurationThreshold)
    {
        _bufferedDurationThreshold = bufferedDurationThreshold;
        _waveOutEvent = new WaveOutEvent
        {
            DesiredLatency = desiredLatency 
        };
    }

    /// <summary>
    /// The finalizer passes disposing false, so the finalizer thread neither waits for toolkit
    /// deletion nor touches other managed objects.
    /// </summary>
    ~NAudioPlayerComponent()
    {
        Dispose(disposing: false);
    }

    /// <summary>
    /// Deletes the toolkit instance and disposes its factory on the thread pool, locking on the
    /// factory so two deletions of it don't overlap. The empty continuation returns a task that
    /// completes even if the deletion throws, so Dispose can Wait on it without the exception
    /// surfacing.
    /// </summary>
    internal Task ScheduleDeletionOfToolkitFactory(IToolkitFactory toolkitFactory, IAudioToolkit toolkit)
    {
        if (toolkitFactory == null)
        {
            return Task.CompletedTask;
        }

        return Task.Run(delegate
        {
            lock (toolkitFactory)
            {
                if (toolkit != null)
                {
                    toolkitFactory.DeleteInstance((IToolkit)toolkit);
                }

                ((IDisposable)toolkitFactory).Dispose();
            }
        }).ContinueWith(delegate
        {
        });
    }

    /// <summary>
    /// Packets from a stale handler are dropped. Packets that arrive while neither live nor
    /// playback is on are also dropped, and output is stopped. Any other packet is copied, buffered
    /// or skipped depending on the buffer level, and may start or pause output. The meter event is
    /// raised after the lock is released.
    /// </summary>
    internal void HandleAudioData(CallbackHandler handler, IAudioToolkit.IAudioInformation audioInformation)
    {
        if (!IsCurrentHandler(handler))
        {
            return;
        }

        if (!PlayingLive && !PlayingPlayback)
        {
            _waveOutEvent.Stop();
            if (_hasPreviouslyIgnoredAudioPacket)
            {
                return;
            }

            // Records that a packet was dropped while idle; the flag is cleared when a packet is
            // accepted or a new toolkit is created.
            _hasPreviouslyIgnoredAudioPacket = true;
            return;
        }

        _hasPreviouslyIgnoredAudioPacket = false;
        int meterValue = 0;
        lock (_audioLock)
        {
            try
            {
                // The unmanaged packet is copied into a managed array, which both the buffer and
                // the meter read.
                int dataSize = Convert.ToInt32(audioInformation.DataSize());
                byte[] data = new byte[dataSize];
                Marshal.Copy(audioInformation.RawData(), data, 0, dataSize);
                int samplingRate = Convert.ToInt32(audioInformation.SamplingRate());
                int channels = Convert.ToInt32(audioInformation.NumberOfChannels());
                int bitDepth = Convert.ToInt32(audioInformation.BitDepth());
                // Duration in ms is bytes ÷ bytes per frame ÷ sampling rate × 1000. For example,
                // 3,200 bytes of 16-bit mono at 8,000 Hz gives 3200 / 2 / 8000 * 1000 = 200 ms.
                double packageDuration = Convert.ToInt32(audioInformation.DataSize()) / ((double)channels * (double)bitDepth / 8.0) / (double)samplingRate * 1000.0;
                if (_stateInfo.FirstPackageReceivedTime == DateTime.MinValue)
                {
                    _stateInfo.FirstPackageReceivedTime = DateTime.UtcNow;
                }

                _stateInfo.NumberOfPackagesReceived++;
                _stateInfo.TotalDurationReceived += packageDuration;
                // The output chain takes its format from the first accepted packet and is never
                // rebuilt, so that format holds for the component's lifetime. The buffer holds two
                // seconds and discards data that overflows it. With ReadFully off, it returns only
                // buffered bytes rather than padding with silence.
                if (_waveProvider == null)
                {
                    _waveProvider = new BufferedWaveProvider(new WaveFormat(samplingRate, bitDepth, channels))
                    {
                        BufferDuration = TimeSpan.FromSeconds(2.0),
                        ReadFully = false,
                        DiscardOnBufferOverflow = true
                    };
                    _volumeProvider = new VolumeSampleProvider(_waveProvider.ToSampleProvider());
                    _volumeProvider.Volume = (float)_volume;
                    _muteProvider = new VolumeSampleProvider(_volumeProvider);
                    _muteProvider.Volume = (float)(Mute ? 0 : 1);
                    _waveOutEvent.Init(_muteProvider);
                }

                _stateInfo.LastPackageDuration = packageDuration;
                _stateInfo.LastPackageReceivedTime = DateTime.UtcNow;
                _stateInfo.LastPackageTimeStamp = audioInformation.TimeStamp();
                _stateInfo.BufferedDurationBefore = _waveProvider.BufferedDuration.TotalMilliseconds;
                // Pausing when the buffer runs empty during play means output restarts only after
                // the refill check below sees enough audio again.
                if (_waveOutEvent.PlaybackState == PlaybackState.Playing && _waveProvider.BufferedDuration.TotalMilliseconds == 0.0)
                {
                    _waveOutEvent.Pause();
                }

                // While output is paused or stopped, every packet is buffered. While playing, a
                // packet is skipped once the buffer holds the threshold or more. With a threshold
                // of 200 and 250 ms buffered during play, the packet is skipped.
                if (_waveOutEvent.PlaybackState != PlaybackState.Playing || _waveProvider.BufferedDuration.TotalMilliseconds < _bufferedDurationThreshold)
                {
                    _waveProvider.AddSamples(data, 0, dataSize);
                    _stateInfo.LastPackageSkipped = false;
                }
                else
                {
                    _stateInfo.LastPackageSkipped = true;
                    _stateInfo.NumberOfSkippedPackages++;
                }

                // Output starts only once more than the threshold plus 100 ms is buffered. With a
                // threshold of 200, a stopped player waits until it has more than 300 ms buffered,
                // for example two 200 ms packets.
                if (_waveOutEvent.PlaybackState != PlaybackState.Playing && _waveProvider.BufferedDuration.TotalMilliseconds > _bufferedDurationThreshold + 100)
                {
                    _waveOutEvent.Play();
                }

                _stateInfo.PlaybackState = _waveOutEvent.PlaybackState;
                _stateInfo.BufferedDurationAfter = _waveProvider.BufferedDuration.TotalMilliseconds;
                if (ShouldCalculateAudioMeterValue())
                {
                    meterValue = CalculateAudioMeterValue(data, dataSize, bitDepth);
                }

                // Logs once when packets succeed again after an error result was recorded.
                if (_lastResult != MmResult.NoError)
                {
                    Log(error: false, "Resuming audio data transfer.");
                }

                _lastResult = MmResult.NoError;
            }
            catch (MmException ex)
            {
                // On an NAudio error the meter value stays 0, and the error is logged only when
                // its result code differs from the previous one.
                if (_lastResult != ex.Result)
                {
                    _lastResult = ex.Result;
                    Log(error: true, string.Format(CultureInfo.InvariantCulture, "Exception caught in NAudioPlayerComponent. Result: {0} Message: {1}", ex.Result, ex.Message));
                }
            }
        }

        // The condition is evaluated again after the lock is released. If Mute or
        // ReportAudioMeterValue changes in between, a 0 can be raised or the event skipped.
        if (ShouldCalculateAudioMeterValue())
        {
            this.OnAudioMeterValueChanged?.Invoke(this, new EventArgs<int>(meterValue));
        }
    }

    /// <summary>
    /// Connected sets the flag, raises the success event and may resume live. ConnectionFailed
    /// raises the failure event. ConnectionClosed and Closed only clear Connected, which raises
    /// OnConnectionLost if the flag was set. Any state from the current handler ends a pending
    /// disconnect.
    /// </summary>
    internal void HandleStateChanged(CallbackHandler handler, IAudioToolkit.State state, IAudioToolkit.Flags flags)
    {
        if (!IsCurrentHandler(handler))
        {
            return;
        }

        switch (state)
        {
            case IAudioToolkit.State.Connected:
                Connected = true;
                OnConnected();
                break;
            case IAudioToolkit.State.ConnectionFailed:
                Connected = false;
                OnConnectionAttemptCompleted!(this, new EventArgs<bool>(false));
                break;
            case IAudioToolkit.State.ConnectionClosed:
            case IAudioToolkit.State.Closed:
                Connected = false;
                break;
        }

        _disconnectInProgress = false;
    }

    /// <summary>
    /// If live play was requested, DoLive is sent again to the now connected toolkit and the
    /// statistics restart.
    /// </summary>
    private void OnConnected()
    {
        OnConnectionAttemptCompleted!.Invoke(this, new EventArgs<bool>(true));
        if (PlayingLive)
        {
            _audioToolkit?.DoLive();
            _stateInfo = new StateInfo();
        }
    }

    /// <summary>
    /// Reference comparison: once ConnectUsingConfiguration or Dispose replaces or clears
    /// _currentHandler, callbacks from the old toolkit fail this test.
    /// </summary>
    private bool IsCurrentHandler(CallbackHandler handler)
    {
        return Equals(_currentHandler, handler);
    }

    /// <summary>
    /// If a toolkit exists and the XML carries a new non-empty token, only that token is pushed to
    /// the toolkit. Otherwise, including when the same configuration is sent again, the old toolkit
    /// is detached and scheduled for deletion. A new toolkit is then created, wired to a new
    /// handler and connected. Only live play is resumed afterwards.
    /// </summary>
    public void ConnectUsingConfiguration(string configuration)
    {
        if (string.IsNullOrWhiteSpace(configuration))
        {
            throw new ArgumentException("Invalid toolkit XML", nameof(configuration));
        }

        lock (_configurationUpdateLock)
        {
            string token = GetToken(configuration);
            bool playingLive = PlayingLive;
            if (_toolkitFactory != null && !string.IsNullOrWhiteSpace(token) && token != _lastToken)
            {
                _audioToolkit.UpdateConfiguration("istoken", token);
            }
            else
            {
                if (_toolkitFactory != null)
                {
                    // Clearing the handler first makes late callbacks from the old toolkit fail
                    // IsCurrentHandler. The deletion is not awaited.
                    _currentHandler = null;
                    ScheduleDeletionOfToolkitFactory(_toolkitFactory, _audioToolkit);
                    _audioToolkit = null;
                    _toolkitFactory = null;
                }

                _connected = false;
                _toolkitFactory = new ToolkitFactory();
                _currentHandler = new CallbackHandler(this);
                _hasPreviouslyIgnoredAudioPacket = false;
                _audioToolkit = (IAudioToolkit)_toolkitFactory.CreateInstance(configuration);
                _audioToolkit.SetAudioHandler(_currentHandler);
                _audioToolkit.SetStateHandler(_currentHandler);
                _audioToolkit.Connect();
                if (playingLive)
                {
                    // Cleared so that LiveStart's guard passes and DoLive reaches the new toolkit.
                    PlayingLive = false;
                    LiveStart();
                }
            }

            // An empty token leaves _lastToken unchanged.
            if (!string.IsNullOrWhiteSpace(token))
            {
                _lastToken = token;
            }
        }
    }

    public void SetConfiguration(string configuration)
    {
        ConnectUsingConfiguration(configuration);
    }

    /// <summary>
    /// Only asks the toolkit to disconnect. Connected changes when the state callback arrives, and
    /// that callback also clears _disconnectInProgress.
    /// </summary>
    public void Disconnect()
    {
        if (Connected)
        {
            _disconnectInProgress = true;
            _audioToolkit?.Disconnect();
        }
    }

    /// <summary>
    /// Does nothing while a disconnect is pending or live is already on. Old buffered audio is
    /// cleared, and the toolkit is asked to connect if needed before DoLive.
    /// </summary>
    public void LiveStart()
    {
        if (!_disconnectInProgress && !PlayingLive)
        {
            PlayingLive = true;
            _waveProvider?.ClearBuffer();
            if (!Connected)
            {
                _audioToolkit?.Connect();
            }

            _audioToolkit?.DoLive();
            _stateInfo = new StateInfo();
        }
    }

    /// <summary>
    /// Output stops before the toolkit is told, and the buffer is cleared so a later start begins
    /// empty.
    /// </summary>
    public void LiveStop()
    {
        if (PlayingLive)
        {
            PlayingLive = false;
            _waveOutEvent.Stop();
            _audioToolkit?.StopLive();
            _waveProvider?.ClearBuffer();
        }
    }

    /// <summary>
    /// Same guards and buffer reset as LiveStart; DoPlayback receives startTime and 1.0.
    /// </summary>
    public void PlaybackStart(DateTime startTime)
    {
        if (!_disconnectInProgress && !PlayingPlayback)
        {
            PlayingPlayback = true;
            _waveProvider?.ClearBuffer();
            if (!Connected)
            {
                _audioToolkit?.Connect();
            }

            _audioToolkit?.DoPlayback(startTime, 1.0);
            _stateInfo = new StateInfo();
        }
    }

    /// <summary>
    /// Seeks again only when connected with playback on. It neither clears the buffer nor resets
    /// the statistics.
    /// </summary>
    public void PlaybackReSync(DateTime syncTime)
    {
        if (!_disconnectInProgress && Connected && PlayingPlayback)
        {
            _audioToolkit?.DoPlayback(syncTime, 1.0);
        }
    }

    /// <summary>
    /// After output stops, DoPlayback is called with today's date and 0.0, where PlaybackStart
    /// passes 1.0.
    /// </summary>
    public void PlaybackStop()
    {
        if (PlayingPlayback)
        {
            PlayingPlayback = false;
            _waveOutEvent.Stop();
            DateTime now = DateTime.Today;
            _audioToolkit?.DoPlayback(now, 0.0);
            _waveProvider?.ClearBuffer();
        }
    }

    /// <summary>
    /// Any volume setting also unmutes. The value is kept in _volume so that a chain built later
    /// starts at that level.
    /// </summary>
    public void SetVolume(double volume)
    {
        Mute = false;
        _volume = volume;
        if (_volumeProvider != null)
        {
            _volumeProvider.Volume = (float)volume;
        }
    }

    /// <summary>
    /// Computes an RMS level from 0 to 100. Bytes are read as a little-endian sample, and values
    /// above 2^(bits-1) wrap to negative. The RMS is divided by 2^(bits-1), multiplied by 100 and
    /// by 1.333, then clamped. For 16-bit audio, an RMS of 8,192 gives 8192 / 32768 * 100 * 1.333 =
    /// 33. The loop steps i by 5 and reads at offset i * bitsPerSample, so only a subset of the
    /// samples is measured.
    /// </summary>
    private static int CalculateAudioMeterValue(byte[] data, int dataLength, int bitsPerSample)
    {
        double sample = 0.0;
        double sumOfSquares = 0.0;
        double count = 0.0;
        for (int i = 0; i < dataLength / bitsPerSample; i += 5)
        {
            sample = 0.0;
            for (int j = 0; j < bitsPerSample / 8; j++)
            {
                sample += (double)(data[i * bitsPerSample + j] << j * 8);
            }

            if (sample > (double)(1 << bitsPerSample - 1))
            {
                sample -= 1 << bitsPerSample;
            }

            sumOfSquares += sample * sample;
            count += 1.0;
        }

        int val = (int)(Math.Sqrt(sumOfSquares / count) / (double)(1 << bitsPerSample - 1) * 100.0 * _audioMeterAmplifyingFactor);
        return Math.Min(100, Math.Max(0, val));
    }

    /// <summary>
    /// False while muted or when reporting is off; this also suppresses the meter event.
    /// </summary>
    private bool ShouldCalculateAudioMeterValue()
    {
        return !Mute && ReportAudioMeterValue;
    }

    private static void Log(bool error, string text)
    {
        EnvironmentManager.Instance.Log(error, "NAudioPlayerComponent", text);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        // Only Dispose passes true; the finalizer passes false and does no cleanup here.
        if (_disposed || !disposing)
        {
            return;
        }

        // Disconnect only sends the request, and its state callback is ignored once the handler is
        // cleared below.
        if (Connected)
        {
            Disconnect();
        }

        _disposed = true;
        _currentHandler = null;
        if (_toolkitFactory != null)
        {
            // Unlike reconfiguration, disposal waits for the toolkit deletion to finish.
            ScheduleDeletionOfToolkitFactory(_toolkitFactory, _audioToolkit).Wait();
            _audioToolkit = null;
            _toolkitFactory = null;
        }

        _waveOutEvent.Dispose();
    }

    /// <summary>
    /// Returns the text of the single token element. It returns an empty string when the XML
    /// doesn't parse or has zero or several token elements.
    /// </summary>
    private static string GetToken(string configuration)
    {
        XmlDocument xmlDocument;
        try
        {
            xmlDocument = SafeXmlDocument.LoadXml(configuration);
        }
        catch (XmlException)
        {
            return string.Empty;
        }

        XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("token");
        if (elementsByTagName.Count != 1)
        {
            return string.Empty;
        }

        return elementsByTagName[0]!.InnerText;
    }
}
