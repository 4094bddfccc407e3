/*
 * Captures 16-bit mono PCM at 8000 samples per second from a DirectSound capture device and hands
 * it out, in multiples of 512 bytes, through AudioDataReadyEvent. Initialize opens the device,
 * builds the format and tests it with a start and stop. StartRecording rebuilds a circular capture
 * buffer of 16 blocks, and the end of every block signals one shared AutoResetEvent. A background
 * thread, created on the first buffer setup, waits on that event and calls HandleCapturedData.
 * That method reads the whole blocks between the last read offset and the read cursor. bufferLock
 * keeps buffer rebuilds apart from reads, and Free ends the thread and stops capture.
 */
using System;
using System.Threading;
using Microsoft.DirectX.DirectSound;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Central.ClientControl.Audio
{
	/// <summary>
	/// Summary description for AudioRecorder.
	/// </summary>
	public class AudioRecorder
	{
		// Quality of outgoing audio
		public const int OutgoingAudioWaveFormatSamplesPerSecond = 8000;
		public const int OutgoingWaveFormatBitsPerSample = 16;
		public const int OutgoingWaveFormatChannels = 1;
		public const int OutgoingAudioPacketSize = 512;
		/// <summary>
		/// Amplifying factor to get a percentage > 25 for a normal talking voice.
		/// </summary>
		public const double OutgoingAudioMeterAmplifyingFactor = 1.333;

		public AudioRecorder()
		{
		}

		~AudioRecorder()
		{
		}

		private Guid captureDeviceGuid = System.Guid.Empty;
		private Capture captureDevice = null;
		private WaveFormat waveFormat;
		private CaptureBuffer captureBuffer = null;
		public int captureBufferSize = 0;
		public int nextCaptureOffset = 0;
		public const int numberRecordNotifications = 16;
		public Notify captureNotify = null;
		public BufferPositionNotify[] positionNotify = new BufferPositionNotify[numberRecordNotifications + 1];
		public AutoResetEvent notificationEvent = null;				// Notify()
		public int notifySize = 0;

		/// <summary>
		/// Event that is fired when data is available.
		/// </summary>
		public event AudioDataReadyEventHandler AudioDataReadyEvent;

		/// <summary>
		/// Fire the AudioDataReady event.
		/// </summary>
		/// <param name="audioData"></param>
		protected virtual void FireAudioDataReadyEvent(byte[] audioData)
		{
			if (AudioDataReadyEvent != null) {
				AudioDataReadyEvent(this, new AudioDataEventArgs(audioData));
			}
		}

		public bool Initialize()
		{
			captureBufferSize = 0;
			notifySize = 0;
			captureDeviceGuid = SelectCaptureDevice();
			try {
				captureDevice = new Capture(captureDeviceGuid);
			}
			catch (Exception ex) {
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioRecorder - EXCEPTION in Initialize: " + ex.Message);
			}

			// The catch above only logs, so on a first call a device that could not be created
			// leaves captureDevice null and Initialize returns false.
			if (null == captureDevice) {
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioRecorder - AudioRecorder NOT Initialised.");
				return false;
			}

			waveFormat = SelectWaveFormat();

			try
			{
				// try to start + stop recording
				StartRecording();
				// The trial start also creates the capture thread, which stays blocked on
				// notificationEvent after StopRecording until Free ends it.
				StopRecording();
			}
			catch
			{
				LogManager.GetLogger("ClientLogger").LogDebug("OutgoingAudioRecorder - AudioRecorder NOT Initialised. Could not execute StartRecording()");
				return false;
			}

			return true;
		}

		public void Free()
		{
			// Kill the thread that does the recording
			if (null != notificationEvent) {
				// capturing is cleared before Set, so the woken thread skips HandleCapturedData,
				// leaves its loop and nulls captureThread.
				capturing = false;
				notificationEvent.Set();
			}
			StopRecording();
		}

		public void StartRecording()
		{
			// The lock stops the capture thread from reading a buffer that CreateCaptureBuffer is
			// disposing and replacing. Resetting _firstBlock makes HandleCapturedData drop the
			// first chunk read after each start.
			lock (bufferLock) {
				_firstBlock = true;
				CreateCaptureBuffer();
				captureBuffer.Start(true);
			}
		}

		public void StopRecording()
		{
			if ((null != captureBuffer) && (captureBuffer.Capturing)) {
				captureBuffer.Stop();
			}
		}

		/// <summary>
		/// Checks whether audio is currently being recorded
		/// </summary>
		/// <returns>true if recording</returns>
		public bool IsRecording()
		{
			if ((null != captureBuffer) && (captureBuffer.Capturing)) {
				return true;
			}
			else {
				return false;
			}
		}

		public int CalcMeterValue(byte[] Data, int DataLength)
		{
			double twoBytes = 0;
			double sum = 0;
			double n = 0;
			// Each step reads bytes i*16 and i*16+1, and i advances by 5, so only one sample in
			// every 80 bytes is measured. For 512 bytes, i runs 0, 5, ..., 30, giving 7 samples.
			// Data shorter than 16 bytes leaves n at zero, which makes the mean NaN.
			for (int i = 0; i < DataLength / (OutgoingWaveFormatBitsPerSample); i += 5) {
				twoBytes = 0;
				for (int j = 0; j < (OutgoingWaveFormatBitsPerSample / 8); j++) {
					// The two bytes are combined little-endian: low byte plus high byte shifted
					// left by 8.
					twoBytes += Data[i * OutgoingWaveFormatBitsPerSample + j] << j * 8;
				}
				// This turns the unsigned 0..65535 value into a signed sample; for example, 65535
				// becomes -1.
				if (twoBytes > 32768) {
					twoBytes -= 65536;
				}
				sum += twoBytes * twoBytes;
				n++;
			}
			// Here is the volume level we want!!!
			double mean = Math.Sqrt(sum / n);

			// The RMS value is scaled to a percentage and amplified. An RMS of 8192 gives 25 *
			// 1.333 = 33.3, which is truncated to 33 and then clamped to 0..100.
			int volLevel = (int)(mean / 32768 * 100 * OutgoingAudioMeterAmplifyingFactor);
			if (volLevel < 0) {
				volLevel = 0;
			}
			if (volLevel > 100) {
				volLevel = 100;
			}
			return volLevel;
		}

		protected System.Guid SelectCaptureDevice()
		{
			System.Guid deviceGuid = System.Guid.Empty;
			deviceGuid = new Guid("00000000-0000-0000-0000-000000000000");
			return deviceGuid;
		}

		protected WaveFormat SelectWaveFormat()
		{
			WaveFormat waveFormat = new WaveFormat();
			waveFormat.FormatTag = WaveFormatTag.Pcm;
			waveFormat.SamplesPerSecond = OutgoingAudioWaveFormatSamplesPerSecond;
			waveFormat.BitsPerSample = OutgoingWaveFormatBitsPerSample;
			waveFormat.Channels = OutgoingWaveFormatChannels;
			// With 1 channel of 16 bits, BlockAlign is 2 bytes per frame and AverageBytesPerSecond
			// is 8000 * 2 = 16000.
			waveFormat.BlockAlign = (Int16)(waveFormat.Channels * (waveFormat.BitsPerSample / 8));
			waveFormat.AverageBytesPerSecond = waveFormat.SamplesPerSecond * waveFormat.BlockAlign;

			return waveFormat;
		}
		
		protected void CreateCaptureBuffer()
		{
			CaptureBufferDescription captureBufferDescription = new CaptureBufferDescription();

			// release old objects in case they are already in use
			if (null != captureNotify) {
				captureNotify.Dispose();
				captureNotify = null;
			}
			if (null != captureBuffer) {
				captureBuffer.Dispose();
				captureBuffer = null;
			}

			// A zero channel count means no usable format, and returning here leaves captureBuffer
			// null.
			if (waveFormat.Channels == 0) return;

			// Calculate notify size and capture buffer size
			notifySize = OutgoingAudioPacketSize;
			// This trims the packet size to a whole number of frames; 512 % 2 = 0, so it stays
			// 512.
			notifySize -= notifySize % waveFormat.BlockAlign;

			// 512 * 16 = 8192 bytes, about half a second at 16000 bytes per second.
			captureBufferSize = notifySize * numberRecordNotifications;

			captureBufferDescription.BufferBytes = captureBufferSize;

			// Create the capture buffer
			waveFormat.FormatTag = WaveFormatTag.Pcm;
			captureBufferDescription.Format = waveFormat;
			captureBuffer = new CaptureBuffer(captureBufferDescription, captureDevice);

			nextCaptureOffset = 0;

			InitNotifications();
		}

		protected void InitNotifications()
		{
			if (null == captureBuffer) {
				throw new System.NullReferenceException();
			}

			// Create a thread to monitor the notify events
			if (captureThread == null) {
				// The thread and event are created only once, and later rebuilds register the same
				// event handle on each new buffer.
				notificationEvent = new AutoResetEvent(false);
				captureThread = new Thread(new ThreadStart(CaptureThread));
				capturing = true;
				captureThread.Start();
			}

			for (int i = 0; i < numberRecordNotifications; i++) {
				// Each notification fires at the last byte of its block: 511, 1023, ..., 8191.
				positionNotify[i].Offset = (notifySize * i) + notifySize - 1;
#pragma warning disable 0618
				positionNotify[i].EventNotifyHandle = notificationEvent.SafeWaitHandle.DangerousGetHandle();
#pragma warning restore 0618
			}
			captureNotify = new Notify(captureBuffer);
			captureNotify.SetNotificationPositions(positionNotify, numberRecordNotifications);
		}

        bool _firstBlock = true;
		private readonly object bufferLock = new object();

		protected void HandleCapturedData()
		{
			byte[] readyData = null;
			lock (bufferLock) {
				int readPos = 0;
				int capturePos = 0;
				try {
					captureBuffer.GetCurrentPosition(out capturePos, out readPos);
				}
				catch (Exception ex) {
					LogManager.GetLogger("ClientLogger").LogDebug("Error in AudioRecorder - captureBuffer.GetCurretPosition(out capturePos, out readPos): " + ex.Message);
					return;
				}

				// Read position minus last offset, wrapped around the circular buffer. With
				// nextCaptureOffset 7680 and readPos 1100, the result is -6580 + 8192 = 1612, and
				// trimming it to whole blocks leaves 1536.
				int lockSize = readPos - nextCaptureOffset;
				if (lockSize < 0) lockSize += captureBufferSize;
				// Block align lock size so that we are always write on a boundary
				lockSize -= (lockSize % notifySize);

				// Less than one full block is ready, so nothing is read and the offset stays put.
				if (lockSize == 0) return;

				byte[] captureData = null;
				try {
					captureData = (byte[])captureBuffer.Read(nextCaptureOffset, typeof(byte), 0, new int[] { lockSize });
				}
				catch (Exception ex) {
					LogManager.GetLogger("ClientLogger").LogDebug("Error in AudioRecorder - captureBuffer.Read(...): " + ex.Message);
					return;
				}

				// Data is passed on only while capture is running and after the first chunk since
				// StartRecording.
				if ((captureBuffer.Capturing) && (captureData.Length > 0) && (!_firstBlock))
                {
                    System.Diagnostics.Trace.WriteLine("CaptureData.Length-1: " + captureData.Length );
					readyData = captureData;
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("CaptureData.Length-2: " + captureData.Length);
                }

                _firstBlock = false;

				// The offset advances even for dropped chunks; in the example above, (7680 + 1536)
				// % 8192 = 1024.
				nextCaptureOffset += captureData.Length;
				nextCaptureOffset %= captureBufferSize; // Circular buffer
			}
			// The event is raised after bufferLock is released, so handlers run without holding
			// the lock.
			if (null != readyData) {
				FireAudioDataReadyEvent(readyData);
			}
		}

		private void CaptureThread()
		{
			while (capturing) {
				notificationEvent.WaitOne(Timeout.Infinite, true);
				// Checked again after waking, because Free sets the event only to end the loop.
				if (capturing) {
					HandleCapturedData();
				}
			}
			// Clearing the field lets a later InitNotifications start a new thread.
			captureThread = null;
		}

		private Thread captureThread = null;
		private bool capturing = false;

		// Inner classes
		public class AudioDataEventArgs : EventArgs
		{
			protected byte[] _audioData;

			/// <param name="audioData"></param>
			public AudioDataEventArgs(byte[] audioData)
			{
				_audioData = audioData;
			}
			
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
		}

		public delegate void AudioDataReadyEventHandler(object sender, AudioDataEventArgs e);
	}
}
