using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Globalization;
using System.Diagnostics;

using VideoOS.DirectXMW.DirectSound;

namespace VideoOS.RemoteClient.Plugin.OutgoingAudio
{
	/// <summary>
	/// Records audio from the microphone and delivers it in packets.
	/// </summary>
	public class AudioRecorder
	{
        /// <summary>
        /// Handlers run on the capture thread, not the UI thread. Marshal before touching controls.
        /// </summary>
        public delegate void AudioDataReadyEventHandler(object sender, AudioDataEventArgs e);

        public event AudioDataReadyEventHandler AudioDataReadyEvent;

        #region Public constants

        public const int OutgoingAudioWaveFormatSamplesPerSecond = 8000;        // Bit rate of recorded audio
        public const int OutgoingWaveFormatBitsPerSample = 16;                  // Bits per sample in recorded wave file
        public const int OutgoingWaveFormatChannels = 1;                        // Audio channels (only mono supported)

        /// <summary>
        /// At 8000 samples/s and 2 bytes per sample, 512 bytes is 256 samples, which is 32 ms of
        /// audio per packet.
        /// </summary>
        public const int OutgoingAudioPacketSize = 512;                         // Block of audio delivered for each "tick"
        public const double OutgoingAudioMeterAmplifyingFactor = 1.333;         // Level Meter amplifying factor

        /// <summary>
        /// 16 packets of 512 bytes make an 8192-byte ring buffer, about 0.5 s of audio.
        /// </summary>
        public const int numberRecordNotifications = 16;

        #endregion

        #region Protected members

		private Guid  captureDeviceGuid = Guid.Empty;
		private CaptureMW         captureDevice = null;
		private WaveFormatMW      waveFormat;
        private CaptureBufferMW   captureBuffer = null;

        public int captureBufferSize = 0;                               // The size of the recording buffer
        public int nextCaptureOffset = 0;                               // Next position to read from. (Equals previous read position + notifySize)

        public BufferPositionNotifyMW[] positionNotify = new BufferPositionNotifyMW[numberRecordNotifications + 1];

        public AutoResetEvent notificationEvent = null;                 // WIN32 event set when buffer is ready to be delivered
        public int notifySize = 0;                                      // Marks, in bytes, the size of each packet delivered in the AudioDataReadyEvent event

        private Thread captureThread = null;                            // WIN32 Thread to handle notifications
        private bool capturing;                                         // Helper member to control that notification Thread is running
        private readonly object bufferLock = new object();              // Guards captureBuffer between Free and the notification Thread
        
        #endregion

        #region Constructor and destructor

        public AudioRecorder()
		{
            
		} // END public AudioRecorder()


        ~AudioRecorder()
		{
		} // END ~AudioRecorder()

        #endregion

        #region Event handling

        /// <summary>
        /// Method that notifies everyone registering for AudioDataReadyEvent
        /// </summary>
        /// <param name="audioData"></param>
        protected virtual void FireAudioDataReadyEvent(byte[] audioData)
        {
            // Packets with no subscriber are dropped. The read position still advances in
            // HandleCapturedData.
            if (AudioDataReadyEvent != null)
            {
                AudioDataReadyEvent(this, new AudioDataEventArgs(audioData));
            } // END if (this.AudioDataReadyEvent != null)
        } // END protected virtual void FireAudioDataReadyEvent(byte[] audioData)

        #endregion

        #region Initialisation methods

        /// <summary>
        /// Main entry point for setting up the recording of audio. 
        /// Should be called only once to initialize sound capalities of the computer.
        /// Any EventHandler registered to AudioDataReadyEvent shold do so BEFORE this method is called
        /// </summary>
        public bool Initialize()
		{

            // Both sizes are reset so that if the device fails below, no stale sizes from an
            // earlier call remain.
            captureBufferSize = 0;
            notifySize = 0;

			captureDeviceGuid = SelectCaptureDevice();
			captureDevice = new CaptureMW();
			bool result = captureDevice.Initialize(captureDeviceGuid);

			if(null == captureDevice || false == result)
			{
                Trace.WriteLine("OutgoingAudioRecorder - AudioRecorder NOT Initialised.");
				return false;
			}

			waveFormat = SelectWaveFormat();
			CreateCaptureBuffer();
            // A start/stop probe, so a device that accepts the format but cannot capture makes
            // Initialize return false instead of failing later.
            try
            {
                StartRecording();
                StopRecording();
            }
            catch (Exception ex)
            {
                VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug(
                    "OutgoingAudioRecorder - AudioRecorder NOT Initialised. Could not execute StartRecording(). Exception: " + ex.Message + ex.StackTrace);
                return false;
            }
            return true;
		} // END public void Initialize()


        /// <summary>
        /// Should be called to clean-up the audio capabalities.
        /// </summary>
        public void Free()
		{
            if (notificationEvent != null)
            {
                // Clear the flag before waking the thread. The thread rechecks it after WaitOne,
                // so it exits without reading the buffer that is disposed below.
                capturing = false;
                notificationEvent.Set();
            }
            // Stopped before disposal, so the buffer is not released while it is still capturing.
            lock (bufferLock)
            {
                StopRecording();
                if (null != captureBuffer)
                {
                    ((IDisposable)captureBuffer).Dispose();
                    captureBuffer = null;
                } // END if (null != captureBuffer)
            }

			if(null != captureDevice)
			{
				((IDisposable)captureDevice).Dispose();
                captureDevice = null;
			} // END if(null != captureDevice)
		} // END public void Free()

        #endregion

        #region Client Methods

        /// <summary>
        /// Start the recording by making the audio DirextSound capture buffer capture audio.
        /// The recorded audio will be delivered on the AudioDataReadyEvent
        /// </summary>
        public void StartRecording()
        {

            if (null != captureBuffer)
            {
                // Starts in looping mode, so the ring buffer wraps and notifications keep firing
                // until Stop. A non-zero HRESULT is raised as an AudioException.
                int hr = captureBuffer.Start(true);
                if(hr != 0)
                    throw new AudioException(String.Format(CultureInfo.CurrentCulture, "Audio could not be recorded from microphone. ErrorNumber 0x{0:X}", hr));
        	} // END if (null != captureBuffer)
            else
                throw new AudioException("Audio could not be recorded from microphone. No capture buffer exists.");

        } // END public void StartRecording()


        /// <summary>
        /// Clean-up the audio recording of audio
        /// </summary>
        public void StopRecording()
        {
            if (null != captureBuffer && captureBuffer.Capturing)
                captureBuffer.Stop();
        } // END public void StopRecording()


        /// <summary>
        /// Determine if currently recording
        /// </summary>
        /// <returns>True if currently recording</returns>
        public bool IsRecording()
        {
            if (null != captureBuffer && captureBuffer.Capturing)
            {
                return true;
            } // END if (null != captureBuffer && captureBuffer.Capturing)

            return false;
        } // END public bool IsRecording()

        /// <summary>
        /// Calculates the level of available audio from buffer of audio data
        /// </summary>
        /// <param name="Data">Data buffer</param>
        /// <param name="DataLength">Leng of databuffer</param>
        /// <returns>Audio level between 0-100</returns>
        public int CalcMeterValue(byte[] Data, int DataLength)
        {
            double DataPointValue = 0;
            double NormalizedPeakToPeak = 0;
            double PeakToPeakSum = 0;
            double NumberDataPoints = 0;
            int i;
            int datapos;

            // Loop throug the audio data. Only sampling a fifth of the data.
            for (i = 0; i < (DataLength / OutgoingWaveFormatBitsPerSample); i = i + 5)
            {
                DataPointValue = 0;
                // Convert the sample bytes to a short. Lowest byte ferst.
                for (datapos = 0; datapos < (OutgoingWaveFormatBitsPerSample / 8); datapos++)
                {
                    DataPointValue += Data[i * OutgoingWaveFormatBitsPerSample + datapos] << (datapos * 8);
                }
                // Values over half are negative.
                if (DataPointValue > 32768)
                    DataPointValue -= 65536;

                // Sum the squared magnitude.
                PeakToPeakSum += DataPointValue * DataPointValue;
                NumberDataPoints++;
            }
            // Calculate the average 
            NormalizedPeakToPeak = Math.Sqrt(PeakToPeakSum / NumberDataPoints);

            // Calculate the level from 0-100% and amplify it a little.
            int result = (int)((NormalizedPeakToPeak / Math.Pow(2, OutgoingWaveFormatBitsPerSample - 1)) * 100 * OutgoingAudioMeterAmplifyingFactor);
            // Never return less than 0 or more than 100.
            if (result < 0)
                return 0;
            if (result > 100)
                return 100;
            return result;
        } // END public int CalcMeterValue(byte[] Data, int DataLength)

        #endregion

        #region private methods

        /// <summary>
        /// Identifier of sound device.
        /// </summary>
        protected Guid SelectCaptureDevice()
		{
			Guid guid = Guid.Empty;

			return guid;	// Use primary
		}

		/// <summary>
		/// Select the wave-format.
		/// </summary>
		protected WaveFormatMW SelectWaveFormat()
		{
			WaveFormatMW wave;
			wave = new WaveFormatMW();
			wave.SamplesPerSecond = AudioRecorder.OutgoingAudioWaveFormatSamplesPerSecond;
			wave.BitsPerSample = AudioRecorder.OutgoingWaveFormatBitsPerSample;
			wave.Channels = AudioRecorder.OutgoingWaveFormatChannels;
			// Mono 16-bit gives 1 * (16/8) = 2 bytes per block, and 8000 * 2 = 16000 bytes per
			// second.
			wave.BlockAlign = (short) (wave.Channels * (wave.BitsPerSample/8));
			wave.AverageBytesPerSecond = wave.SamplesPerSecond * wave.BlockAlign;

			return wave;
		}



		/// <summary>
		/// Setup the capture buffer
		/// </summary>
		protected void CreateCaptureBuffer()
		{

			CaptureBufferDescriptionMW captureDescription;
			captureDescription = new CaptureBufferDescriptionMW();

			// Free audio buffers
			if (null != captureBuffer)
			{
				((IDisposable)captureBuffer).Dispose();
                captureBuffer = null;
			} // END if (null != captureBuffer)

            // unsupported format / audiodrivers? - free drivers and resume..
			if (waveFormat.Channels == 0)
				return;

			notifySize = AudioRecorder.OutgoingAudioPacketSize; 

			
			// Trims the packet to whole sample frames. With BlockAlign 2, 512 % 2 = 0, so the size
			// stays 512.
			notifySize -= notifySize % waveFormat.BlockAlign;
			captureBufferSize = notifySize * numberRecordNotifications;

			captureDescription.BufferBytes = captureBufferSize;
			captureDescription.Format = waveFormat;
			// Capture device must already be initialized. Initialize returns before reaching here
			// if it is not.
			captureBuffer = new CaptureBufferMW(captureDescription, captureDevice);

            // Reading restarts at the start of the new buffer, matching the first notification
            // offset.
            nextCaptureOffset = 0;
            InitNotifications();
		} // END protected void CreateCaptureBuffer()


        /// <summary>
        /// Called to ready the notifications for the recording buffer.
        /// </summary>
        protected void InitNotifications()
        {
            if (null == captureBuffer)
                throw new NullReferenceException();

            // The thread and event are created only once. Later buffer recreations reuse them and
            // only reset the notification positions.
            if (captureThread == null)
            {
                // create a WIN32 event
                notificationEvent = new AutoResetEvent(false);

                captureThread = new Thread(new ThreadStart(CaptureThread));
                captureThread.Name = "AudioRecorder CaptureThread";
                captureThread.IsBackground = true;
                // Set before Start, so the loop does not see false and exit at once.
                capturing = true;
                
                captureThread.Start();
            }
            
            for (int i = 0; i < numberRecordNotifications; i++)
            {
                // Each notification fires on the last byte of a packet. The offsets are 511, 1023,
                // and so on up to 8191, one per 512-byte slot.
                positionNotify[i].Offset = (notifySize * i) + notifySize - 1;
                // All positions share one auto-reset event. Several notifications that fire before
                // the thread wakes collapse into one wake, and HandleCapturedData then reads every
                // complete packet available.
                positionNotify[i].EventNotifyHandle = notificationEvent.SafeWaitHandle.DangerousGetHandle();
            }

            
            captureBuffer.SetNotificationPositions(positionNotify, numberRecordNotifications);
        } // END protected void InitNotifications()

        /// <summary>
        /// Will be called when we have notifications for the recording buffer.
        /// Checks for the position of relevant data and then fires off the AudioDataReadyEvent
        /// </summary>
        protected void HandleCapturedData()
        {
            int capturePos = 0;                                         // Position in capture buffer current recording data is written to
            int readPos = 0;                                            // Position in capture buffer current recording data is read from

            try
            {
                // readPos marks how far data is safe to read. capturePos is the hardware write
                // point and is not used.
                captureBuffer.GetCurrentPosition(out capturePos, out readPos);
            }
            catch (Exception exc)
            {
                VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug(
                     "Error in AudioRecorder - captureBuffer.GetCurretPosition(out capturePos, out readPos): " + exc.Message);
                return;
            }



            // Calculate the number of bytes that are available 
            int lockSize = readPos - nextCaptureOffset;
            // Handles wrap-around in the ring. For example, readPos 1024 and next offset 7680 give
            // -6656 + 8192 = 1536 bytes.
            if (lockSize < 0)
                lockSize += captureBufferSize;

            // Adjust so that the available size is a multiple of notification size 
            lockSize -= lockSize % notifySize;

            // Nothing complete is available yet, so the offset is left unchanged.
            if (0 == lockSize)
                return;

            byte[] captureData = null;  // Storage for captured/recorded audio data

            try
            {
                captureData = captureBuffer.Read(nextCaptureOffset, lockSize);
            }
            catch (Exception exc)
            {
                VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger").LogDebug(
                     "Error in AudioRecorder - captureBuffer.Read(...): " + exc.Message);
                return;
            }
            // Only fire off the AudioDataReadyEvent if there's data and the capture buffer is capturing
            if (captureBuffer.Capturing && captureData.Length > 0)
            {
                FireAudioDataReadyEvent(captureData);
            } // END if (captureData.Length > 0)

            // Update read buffer position
            nextCaptureOffset += captureData.Length;
            // For example, 7680 + 1536 = 9216, and 9216 % 8192 = 1024, which brings the offset
            // back to the start of the ring.
            nextCaptureOffset %= captureBufferSize; // Circular buffer

        } // END protected void HandleCapturedData()

        /// <summary>
        /// WIN32 Thread that handles notifications while capturing
        /// </summary>
        private void CaptureThread()
        {
            while (capturing)
            {
                // Waits with no timeout, so the thread ends only when Free sets the event after
                // clearing the flag.
                notificationEvent.WaitOne(-1, true);
                // Rechecked after waking, under the lock Free takes, so the wake from Free does
                // not trigger a read of the buffer it disposes.
                lock (bufferLock)
                {
                    if (capturing)
                    {
                        HandleCapturedData();
                    }
                }
            }
        }

        #endregion


		#region Event argument classes

		/// <summary>
		/// Defines the Event arguments handled in the different events
		/// </summary>
		public class AudioDataEventArgs : EventArgs
		{
			/// <summary>
			/// The array is passed by reference, so any handler that changes it changes it for the
			/// handlers that run after it.
			/// </summary>
			protected byte[] _audioData;

			/// <summary>
			/// Constructor for the AudioDataEventArgs class
			/// </summary>
			/// <param name="audioData"></param>
			public AudioDataEventArgs(byte[] audioData)
			{
				_audioData = audioData;
			} // END public AudioDataEventArgs(byte[] audioData)
			
			/// <summary>
			/// Value of audio data in the ring buffer
			/// </summary>
			public virtual byte[] AudioData
			{
				get
				{
					return _audioData;
				}
				set
				{
					_audioData = value;
				}
			}
		} // END public class AudioDataEventArgs : EventArgs
		#endregion

	} // END public class AudioRecorder
} // END namespace
