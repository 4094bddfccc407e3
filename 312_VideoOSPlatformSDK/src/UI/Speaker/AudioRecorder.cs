using System;
using System.Threading;
using VideoOS.DirectXMW.DirectSound;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.UI.Speaker
{
	/// <summary>
	/// Records audio from a capture device and delivers it in packets.
	/// </summary>
	public class AudioRecorder : IAudioRecorder
	{
		private const int OutgoingAudioPacketSize = 512;
		
		/// <summary>
		/// The amplifying factor used when determining the recorded input amplitude
		/// </summary>
		private const double OutgoingAudioMeterAmplifyingFactor = 1.333;
		
		/// <summary>
		/// Number of audio recording notifications
		/// </summary>
		public const int numberRecordNotifications = 16;

		
		System.Guid captureDeviceGuid = System.Guid.Empty;
        private VideoOS.DirectXMW.DirectSound.CaptureMW captureDevice;
		private VideoOS.DirectXMW.DirectSound.WaveFormatMW waveFormat;
		private VideoOS.DirectXMW.DirectSound.CaptureBufferMW captureBuffer;
		/// Captured buffer
		public int captureBufferSize;
		public int nextCaptureOffset;
		
		public AutoResetEvent notificationEvent;
		public int notifySize;
		private Thread captureThread;
		private bool capturing;
		private readonly object bufferLock = new object();
		public VideoOS.DirectXMW.DirectSound.BufferPositionNotifyMW[] positionNotify = new VideoOS.DirectXMW.DirectSound.BufferPositionNotifyMW[numberRecordNotifications + 1];

		/// <summary>
		/// Constructor
		/// </summary>
		public AudioRecorder()
		{
			//the default API setting for outgoing
			OutgoingAudioWaveFormatSamplesPerSecond = 8000;						//Audio sampling frequency: 8000 Hz
			OutgoingWaveFormatBitsPerSample = numberRecordNotifications;		//Number of bits per audio sample: 16 bits
			OutgoingWaveFormatChannels = 1;										//Number of audio channels: mono
		}
		
		~AudioRecorder()
		{}
		
		/// <summary>
		/// 	Initialize the AuidoRecorder class
		/// </summary>
		/// <returns>true if initialized with valid device.</returns>
		public override bool Initialize()
		{
			captureBufferSize = 0;
			notifySize = 0;

			captureDeviceGuid = SelectCaptureDevice();
			captureDevice = new CaptureMW();
			bool success = captureDevice.Initialize(captureDeviceGuid);
			if (captureDevice == null || !success)
			{
				EnvironmentManager.Instance.Log(false, "AudioRecorder", "AudioRecorder NOT Initialized.");
				return false;
			}

			waveFormat = SelectWaveFormat();
			CreateCaptureBuffer();

			try
			{
				// A start/stop round trip checks that the buffer can actually capture. Any
				// exception here reports the recorder as not initialized.
				StartRecording();
				StopRecording();
			}
			catch
			{
				EnvironmentManager.Instance.Log(false, "AudioRecorder", "AudioRecorder NOT Initialized. Could not execute StartRecording()");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Release system resources.
		/// </summary>
		public override void Free()
		{
			if (notificationEvent != null)
			{
				// Clear the flag before waking the thread. The thread then sees it false after
				// WaitOne, skips HandleCapturedData and leaves its loop.
				capturing = false;
				notificationEvent.Set();
			}
			
			StopRecording();
		}


		/// <summary>
		///  Start recording.
		/// </summary>
		public override void StartRecording()
		{
			if (captureBuffer != null)
			{
				captureBuffer.Start(true);
			}
			
		}

		/// <summary>
		///  Stop recording.
		/// </summary>
		public override void StopRecording()
		{
			if (captureBuffer != null && captureBuffer.Capturing)
			{
				captureBuffer.Stop();
			}
		}

		/// <summary>
		///  Is audio recording in progress?
		/// </summary>
		public override bool IsRecording()
		{
			if (captureBuffer != null && captureBuffer.Capturing)
			{
				return true;
			}
							
			return false;
		}

		/// <summary>
		///	Calculate the meter value based on the recorded data and the number of bytes in the data array 
		/// </summary>
		/// <param name="Data">Recorded byte data</param>
		/// <param name="DataLength">length of byte array</param>
		/// <returns>Value representing the amplitude of the recorded audio stream</returns>
		public override int CalcMeterValue(byte[] Data, int DataLength)
		{
			double RMS = 0.0;
			double tempValue = 0.0;
			double tempValue2 = 0.0;
			int i, j;

			for (i = 0; i < DataLength / OutgoingWaveFormatBitsPerSample; i += 5) // Just check one in 5 to be a little faster.
			{
				tempValue = 0;
				for (j = 0; j < OutgoingWaveFormatBitsPerSample / 8; j++)
					tempValue += (Data[i * OutgoingWaveFormatBitsPerSample + j] << (j * 8));

				// Reassemble the little-endian bytes as a signed 16-bit value. For example, 0xFFFF
				// = 65535 exceeds 32768 and becomes 65535 - 65536 = -1.
				if(tempValue > (1 << (OutgoingWaveFormatBitsPerSample - 1)))
					tempValue -= (1 << OutgoingWaveFormatBitsPerSample);
				
				tempValue2 += tempValue * tempValue;
				RMS++;

			}

			double RMS2 = Math.Sqrt(tempValue2 / RMS);
			// The RMS is scaled to 0–100 of full scale and then amplified. A full-scale sine has
			// an RMS of about 23170, giving 70.7 × 1.333 ≈ 94.
			int value = (int) (RMS2 / (1 << (OutgoingWaveFormatBitsPerSample - 1)) * 100.0 * (OutgoingAudioMeterAmplifyingFactor));

			//Fail safe to not generate an invalid value
			if (value < 0)
				value = 0;
			// The amplifying factor can push loud input above 100, so the result is clamped to the
			// meter range.
			if (value > 100)
				value = 100;

			return value;
		}

        /// <summary>
		///Select suitable capture device
		/// </summary>
		/// <returns>The global guid representing the capture device</returns>
        protected Guid SelectCaptureDevice()
        {
            Guid guid = Guid.Empty;

            return guid;
        }

        /// <summary>
		/// return the wave format for capture
        /// </summary>
        /// <returns>struct defining the wave format</returns>
        protected WaveFormatMW SelectWaveFormat()
        {
            WaveFormatMW waveFormat = new WaveFormatMW();

            waveFormat.SamplesPerSecond = OutgoingAudioWaveFormatSamplesPerSecond;
            waveFormat.BitsPerSample = (short)OutgoingWaveFormatBitsPerSample;
            waveFormat.Channels = (short)OutgoingWaveFormatChannels;
            // BlockAlign is the bytes per sample frame, 1 channel × 16/8 = 2.
            // AverageBytesPerSecond is then 8000 × 2 = 16000.
            waveFormat.BlockAlign = (short)(waveFormat.Channels * (waveFormat.BitsPerSample / 8));
 
            waveFormat.AverageBytesPerSecond = waveFormat.SamplesPerSecond * waveFormat.BlockAlign;

            return waveFormat;
        }


        
		/// <summary>
		/// Create capture buffer
		/// </summary>  
		protected void CreateCaptureBuffer()
		{
			CaptureBufferDescriptionMW bufferDescription = new CaptureBufferDescriptionMW();

			lock (bufferLock)
			{
				if (captureBuffer != null)
				{
					captureBuffer.Dispose();
					captureBuffer = null;
				}
			}
			
			//Check for no audio recording
			if (waveFormat.Channels == 0)
				return;
			
			// Set the notification size
			notifySize = OutgoingAudioPacketSize;
			// Round the chunk down to whole sample frames so no notification splits a sample. With
			// mono 16-bit, BlockAlign is 2 and 512 stays 512.
			notifySize -= notifySize % waveFormat.BlockAlign;
			
			// Set the buffer sizes
			captureBufferSize = notifySize * numberRecordNotifications;
			bufferDescription.BufferBytes = captureBufferSize;
			bufferDescription.Format = waveFormat; 

			// Create the capture buffer
			captureBuffer = new CaptureBufferMW(bufferDescription, captureDevice);
			nextCaptureOffset = 0;

			InitNotifications();
			
		}


        /// <summary>
		/// Create event notification
		/// </summary>  
		protected void InitNotifications()
		{
			if (null == captureBuffer)
				throw new NullReferenceException();


			// Only one capture thread and event exist. Recreating the buffer reuses them and just
			// re-registers the notification positions.
			Thread oldThread = captureThread;
			if (oldThread != null && !capturing)
				oldThread.Join();
			if (captureThread == null)
			{
				// Create a notification event, signalled when captured data is available
				notificationEvent = new AutoResetEvent(false); 

				// Setup notifications
				captureThread = new Thread(new ThreadStart(CaptureThread));
				captureThread.Name = "AudioRecorder CaptureThread";
				captureThread.IsBackground = true;
					

				capturing = true;
                captureThread.Start();

			}           
			
			// Ask Directsound for the positions
			for (int i = 0; i < numberRecordNotifications; i++)
			{
				// Each notification fires on the last byte of its chunk. With notifySize 512 the
				// offsets are 511, 1023, … 8191, so the event signals once a whole chunk has been
				// written.
				positionNotify[i].Offset = notifySize * i + notifySize - 1;
				// All notification positions share the single auto-reset event. Several chunks
				// completing before the thread runs collapse into one wake-up, and
				// HandleCapturedData then reads all complete chunks at once.
				positionNotify[i].EventNotifyHandle = notificationEvent.SafeWaitHandle.DangerousGetHandle();                      
			}
                         
			captureBuffer.SetNotificationPositions(positionNotify, numberRecordNotifications);
		}


        /// <summary>
		/// Handle captured data
		/// </summary>  
		protected void HandleCapturedData()
		{
			int readPos = 0;
			int capturePos = 0;

			try
			{
				captureBuffer.GetCurrentPosition(out capturePos, out readPos); // Gets the position in the buffer where the capture and read cursors are currently located.
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.Log(false, "AudioRecorder", "captureBuffer.GetCurretPosition(out capturePos, out readPos): "+e.Message);
				return;
			}
			
			// The read cursor may have wrapped past the buffer end. For example, readPos 100 and
			// nextCaptureOffset 8000 give -7900 + 8192 = 292 bytes available.
			int lockSize = readPos - nextCaptureOffset;
			if (lockSize < 0) 
				lockSize += captureBufferSize;

			// Block align lock size so that we are always write on a boundary
			lockSize -= (lockSize % notifySize);  

			if (lockSize == 0) 
				return;

			// Read the captured bytes
			byte[] data = null;
			try
			{
				data = captureBuffer.Read(nextCaptureOffset, lockSize); 
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.Log(false, "AudioRecorder", "captureBuffer.Read(...): "+e.Message);
				return;
			}

			//Send to application

			if (captureBuffer.Capturing && data.Length > 0)
			{
				System.Diagnostics.Trace.WriteLine("CaptureData.Length-1: "+data.Length);
				FireAudioDataReadyEvent(data);
			}            
			else
				System.Diagnostics.Trace.WriteLine("CaptureData.Length-2: "+data.Length);

			// Advance by what was actually read so the next read starts where this one ended,
			// wrapping at captureBufferSize.
			nextCaptureOffset += data.Length; //Update capture offset
			nextCaptureOffset %= captureBufferSize; // Circular buffer

		} //End HandleCapturedData()


        /// <summary>
		/// Thread to handle the captured data
		/// </summary>  
		private void CaptureThread()
		{
			
			while(capturing)
			{
				// Waits without timeout. Only a DirectSound position notification or Free wakes
				// the thread.
				notificationEvent.WaitOne(-1, true);
				if (capturing == true)
					lock (bufferLock)
						if (captureBuffer != null)
							HandleCapturedData();
			}
			
			// Clearing the field lets a later InitNotifications start a fresh capture thread.
			captureThread = null;

		}


	} //End of class AudioRecorder
}
