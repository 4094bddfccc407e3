/*
 * Captures mono audio from the capture device into a circular buffer and hands it out in
 * fixed-size chunks. Initialize selects the device, builds the wave format and buffer, and
 * InitNotifications starts a background thread that wakes on one shared event each time capture
 * crosses one of sixteen buffer positions. On each wake the thread reads, under _bufferLock, the
 * completed chunks since the last read and raises the data-ready event. Free stops the thread and
 * releases the buffer before disposing the rest, and CalcMeterValue turns a chunk into a 0 to 100
 * level.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using VideoOS.Common.Configuration;
using VideoOS.Diagnostics.Logging;
using VideoOS.DirectXMW.DirectSound;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    public class PlatformAudioRecorder : IAudioRecorder, IDisposable
    {
        // Change this to increase or decrease the outgoing audio packet size. Must not take size into
        // consideration when calculating meters, thus using a constant.
        private const int OutgoingAudioPacketSize = 512;

        // Change to compensate audio meter level.
        private const double OutgoingAudioMeterAmplifyingFactor = 1.333;

        private CaptureMW _captureDevice;
        private WaveFormatMW _waveFormat;
        private CaptureBufferMW _captureBuffer;
        private int _captureBufferSize;
        /// <summary>
        /// Byte offset in the circular buffer where the next read starts; it is advanced modulo
        /// _captureBufferSize after each read.
        /// </summary>
        private int _nextCaptureOffset;
        private Guid _captureDeviceGuid = Guid.Empty;
        private const int _numberRecordNotifications = 16;
        /// <summary>
        /// Holds one more slot than the sixteen entries passed to SetNotificationPositions; only
        /// the first sixteen are filled.
        /// </summary>
        private readonly BufferPositionNotifyMW[] _positionNotify = new BufferPositionNotifyMW[_numberRecordNotifications + 1];
        /// <summary>
        /// Shared by every notification position, so one wake can cover several completed chunks;
        /// Free also sets it to release the waiting thread.
        /// </summary>
        private AutoResetEvent _notificationEvent;
        private int _notifySize;
        private Thread _captureThread;
        /// <summary>
        /// Loop flag for the capture thread; Free clears it before setting the event so the thread
        /// exits after its wait.
        /// </summary>
        private bool _capturing;
        /// <summary>
        /// Guards the capture buffer so the thread never reads it while Free or CreateCaptureBuffer
        /// stops or replaces it.
        /// </summary>
        private readonly object _bufferLock = new object();
        private const int DefaultRecordingFrequency = 16000;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformAudioRecorder"/> class.
        /// </summary>
        public PlatformAudioRecorder()
        {
            OutgoingAudioWaveFormatSamplesPerSecond = GetFrequencyFromConfiguration();
            // Bits per sample takes the value of the notification count, which is 16.
            OutgoingWaveFormatBitsPerSample = _numberRecordNotifications;
            OutgoingWaveFormatChannels = 1; // Mono
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method does not get called.
        // It gives your base class the opportunity to finalize.
        ~PlatformAudioRecorder()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        protected virtual void Dispose(bool managed)
        {
            // The managed flag is not consulted, so Dispose and the finalizer release buffer,
            // event and device the same way; each field is nulled so a second call does nothing.
            if (_captureBuffer != null)
            {
                _captureBuffer.Dispose();
                _captureBuffer = null;
            }
            if (_notificationEvent != null)
            {
                _notificationEvent.Dispose();
                _notificationEvent = null;
            }
            if (_captureDevice != null)
            {
                _captureDevice.Dispose();
                _captureDevice = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);  // Instructs the garbage collector that the destructor,
            // if it exists, does not have to be called.
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Refactored existing code.")]
        public override bool Initialize()
        {
            // Reset so that a failed initialization leaves no stale sizes behind.
            _captureBufferSize = 0;
            _notifySize = 0;

            _captureDeviceGuid = SelectCaptureDevice();
            _captureDevice = new CaptureMW();
            // If the device fails to initialize, this is logged and false is returned before any
            // format or buffer is created.
            bool initOK = _captureDevice.Initialize(_captureDeviceGuid);
            if (_captureDevice == null || !initOK)
            {
                EnvironmentManager.Instance.Log(false, "AudioRecorder", "AudioRecorder NOT Initialized.");
                return false;
            }

            // The format must exist before CreateCaptureBuffer, which sizes its chunks from
            // BlockAlign.
            _waveFormat = SelectWaveFormat();
            CreateCaptureBuffer();
            try
            {
                StartRecording(); // Work-around to "initialize" capturig to get correct values for CurrentCapture
                StopRecording();
            }
            catch
            {
                // Any exception from the start and stop pair counts as a failed initialization.
                EnvironmentManager.Instance.Log(false, "AudioRecorder", "AudioRecorder NOT Initialized. Could not execute StartRecording()");
                return false;
            }
            return true;
        }

        public override void Free()
        {
            if (_notificationEvent != null)
            {
                // Clearing the flag and waking the thread first lets it leave its infinite wait;
                // the lock then waits for any read in progress before the buffer is stopped and
                // disposed.
                _capturing = false;
                _notificationEvent.Set();
                lock (_bufferLock)
                {
                    StopRecording();

                    if (_captureBuffer != null)
                    {
                        _captureBuffer.Dispose();
                        _captureBuffer = null;
                    }
                }
                _notificationEvent.Dispose();
                _notificationEvent = null;
            }
            // By this point the buffer and event are already null, so Dispose only releases the
            // device.
            Dispose();
        }

        public override void StartRecording()
        {
            if (_captureBuffer != null)
                _captureBuffer.Start(true);
        }

        public override void StopRecording()
        {
            if (_captureBuffer != null && _captureBuffer.Capturing)
                _captureBuffer.Stop();
        }

        public override bool IsRecording()
        {
            if (_captureBuffer != null && _captureBuffer.Capturing)
                return true;
            return false;
        }

        public override int CalcMeterValue(byte[] Data, int DataLength)
        {
            double Average = 0.0;
            double SumOfSquares = 0.0;
            double Items = 0.0;
            int l = 0;
            int cons;
            // The loop visits every fifth value of p and multiplies it by the bits-per-sample
            // value, 16, to get a byte index. The two bytes there are joined little-endian into a
            // signed 16-bit value. Example: bytes 0x10 and 0x80 give 16 + 32768 = 32784, which
            // exceeds 32768 and becomes 32784 - 65536 = -32752.
            for (int p = 0; p < (DataLength / OutgoingWaveFormatBitsPerSample); p += 5)
            {
                Average = 0.0;
                for (l = 0; l < (OutgoingWaveFormatBitsPerSample / 8); l++)
                {
                    Average += (Data[(p * OutgoingWaveFormatBitsPerSample) + l] << (l * 8));
                }
                if (Average > 1 << (OutgoingWaveFormatBitsPerSample - 1))
                {
                    Average -= 1 << OutgoingWaveFormatBitsPerSample;
                }
                SumOfSquares += (Average * Average);
                Items++;

            }
            // RMS over the sampled values is scaled against full scale 32768, amplified, then
            // clamped to 0 to 100. Example: an RMS of 16384 gives 0.5 x 100 x 1.333 = 66.65, which
            // truncates to 66.
            double RMS = Math.Sqrt(SumOfSquares / Items);
            cons = (int)((RMS / (1 << (OutgoingWaveFormatBitsPerSample - 1))) * 100 * OutgoingAudioMeterAmplifyingFactor);
            if (cons < 0)
            {
                cons = 0;
            }
            if (cons > 100)
            {
                cons = 100;
            }
            return cons;
        }

        #region Helper methods

        /// <summary>
        /// Returns the empty GUID, and Initialize passes it straight to CaptureMW.Initialize.
        /// </summary>
        private static Guid SelectCaptureDevice()
        {
            Guid guid = Guid.Empty;

            return guid;
        }

        private WaveFormatMW SelectWaveFormat()
        {
            WaveFormatMW waveFormat;
            waveFormat = new WaveFormatMW();
            waveFormat.SamplesPerSecond = OutgoingAudioWaveFormatSamplesPerSecond;
            waveFormat.BitsPerSample = (short)OutgoingWaveFormatBitsPerSample;
            waveFormat.Channels = (short)OutgoingWaveFormatChannels;
            // With 1 channel of 16 bits, BlockAlign is 2 bytes; at 16000 Hz that gives 32000
            // average bytes per second.
            waveFormat.BlockAlign = (short)(waveFormat.Channels * (waveFormat.BitsPerSample / 8));
            waveFormat.AverageBytesPerSecond = waveFormat.SamplesPerSecond * waveFormat.BlockAlign;
            return waveFormat;
        }

        protected void CreateCaptureBuffer()
        {
            CaptureBufferDescriptionMW bufferDescription;
            bufferDescription = new CaptureBufferDescriptionMW();
            // An existing buffer is disposed under the lock so the capture thread cannot read it
            // while it is being replaced.
            lock (_bufferLock)
            {
                if (_captureBuffer != null)
                {
                    _captureBuffer.Dispose();
                    _captureBuffer = null;
                }
            }

            // A zero-channel format leaves no buffer, and InitNotifications is not reached.
            if (_waveFormat.Channels == 0) return;

            _notifySize = OutgoingAudioPacketSize;
            // Chunk size is 512 rounded down to a whole number of blocks. With BlockAlign 2 it
            // stays 512, so the buffer is 16 x 512 = 8192 bytes.
            _notifySize -= _notifySize % _waveFormat.BlockAlign;
            _captureBufferSize = _notifySize * _numberRecordNotifications;
            bufferDescription.BufferBytes = _captureBufferSize;
            bufferDescription.Format = _waveFormat;

            _captureBuffer = new CaptureBufferMW(bufferDescription, _captureDevice);
            // Reading restarts at offset 0 of the new buffer.
            _nextCaptureOffset = 0;
            InitNotifications();
        }

        protected void InitNotifications()
        {
            if (_captureBuffer == null)
                throw new ArgumentException("The capture Buffer not initialized, call Initizalise() first");

            Thread oldThread = _captureThread;
            // When an old thread has been told to stop, this waits for it to exit, which clears
            // _captureThread so a new thread is started below.
            if (oldThread != null && !_capturing)
                oldThread.Join();
            if (_captureThread == null)
            {
                // The event and thread are created only when no capture thread exists, so repeated
                // calls reuse them.
                _notificationEvent = new AutoResetEvent(false);

                _captureThread = new Thread(CaptureThread);
                _captureThread.Name = @"AudioRecorder CaptureThread";
                _captureThread.IsBackground = true;
                _capturing = true;
                _captureThread.Start();
            }

            for (int i = 0; i < _numberRecordNotifications; i++)
            {
                // Each position marks the last byte of a chunk: 511, 1023 and so on up to 8191 for
                // 512-byte chunks.
                _positionNotify[i].Offset = (_notifySize * i) + _notifySize - 1;
                _positionNotify[i].EventNotifyHandle = _notificationEvent.SafeWaitHandle.DangerousGetHandle();
            }
            _captureBuffer.SetNotificationPositions(_positionNotify, _numberRecordNotifications);

        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Refactored existing code.")]
        protected void HandleCapturedData()
        {
            int readPos = 0, capturePos = 0;
            try
            {
                _captureBuffer.GetCurrentPosition(out capturePos, out readPos);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "AudioRecorder", "_captureBuffer.GetCurretPosition(out capturePos, out readPos): " + e.Message);
                return;
            }
            // Bytes ready since the last read are wrapped around the ring and rounded down to
            // whole chunks. Example: next offset 7680 and readPos 1100 give -6580 + 8192 = 1612,
            // which rounds down to 1536.
            int lockSize = readPos - _nextCaptureOffset;
            if (lockSize < 0) lockSize += _captureBufferSize;
            lockSize -= (lockSize % _notifySize);

            // Nothing is read until at least one full chunk is ready, so a wake that finds only a
            // partial chunk does nothing.
            if (lockSize == 0) return;

            byte[] CaptureData = null;
            // Lock buffer and get it's data
            try
            {
                CaptureData = _captureBuffer.Read(_nextCaptureOffset, lockSize);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "AudioRecorder", "_captureBuffer.Read(...): " + e.Message);
                return;
            }

            // Data read while the buffer is stopped still advances the offset but is not raised.
            if (_captureBuffer.Capturing && CaptureData.Length > 0)
            {
                System.Diagnostics.Trace.WriteLine("CaptureData.Length-1: " + CaptureData.Length);

                FireAudioDataReadyEvent(CaptureData);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("CaptureData.Length-2: " + CaptureData.Length);
            }

            // Continuing the example above, (7680 + 1536) mod 8192 = 1024.
            _nextCaptureOffset += CaptureData.Length;
            _nextCaptureOffset %= _captureBufferSize; // Circular buffer
        }

        /// <summary>
        /// The CaptureThread hangs now until something wakes it up.
        /// </summary>
        private void CaptureThread()
        {
            // Each wake handles all chunks completed so far, then waits again. The flag is checked
            // again under the lock because Free may have cleared it during the wait.
            while (_capturing == true)
            {
                _notificationEvent.WaitOne(Timeout.Infinite, true);
                lock (_bufferLock)
                {
                    if (_capturing == true && _captureBuffer != null)
                        HandleCapturedData();
                }
            }
            // Clearing the field lets InitNotifications start a fresh thread after this one ends.
            _captureThread = null;
        }

        /// <summary>
        /// Retrieves the selected recording frequency from the application configuration.
        /// </summary>
        /// <returns>The selected recording frequency, using the built-in default value if not set or set to an unsupported value.</returns>
        private static int GetFrequencyFromConfiguration()
        {
            int frequency = System.Configuration.ConfigurationManager.AppSettings.GetIntValueOrDefault("AudioRecordingFrequency", DefaultRecordingFrequency);

            // Only 8000 and 16000 Hz are kept; any other configured value, such as 44100, falls
            // back to 16000.
            switch (frequency)
            {
                case 8000:
                case 16000:
                    // Known values accepted.
                    break;
                default:
                    frequency = DefaultRecordingFrequency;
                    break;
            }

            LogManager.GetLogger("ClientLogger").LogDebug("PlatformAudioRecorder - Recording Frequency set to: {0}", frequency);

            return frequency;
        }

        #endregion


    }
}
