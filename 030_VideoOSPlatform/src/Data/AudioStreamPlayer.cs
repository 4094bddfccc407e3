using System;
using System.IO;
using System.Text;
using System.Threading;

namespace VideoOS.Platform.Data
{
  /// <summary>
  /// PCM stream player with lazy sampling rate calculation.
  /// </summary>
  public class AudioStreamPlayer : IAudioRecorder
  {
    #region Private fields  
    private readonly object _captureThreadLock = new object();
    private bool _readFormatFromStream;

    /// <summary>
    /// With the defaults set in the constructor, 128 samples at 8000 Hz is 0.016 s.
    /// ProcessDataChunk raises this to 256 when a WAV header is parsed.
    /// </summary>
    private int _forwardSampleBlockSize = 128; // 0.016 secs of 8kHz 16-bit mono audio
    /// <summary>
    /// Scales the RMS meter so that typical speech reaches a visible level. For example, an RMS of
    /// 0.6 of full scale gives 0.6 * 100 * 1.333 = 79.
    /// </summary>
    private const double _outgoingAudioMeterAmplifyingFactor = 1.333;

    private const string RiffChunkId = "RIFF";
    private const string WaveChunkId = "WAVE";
    private const string FmtChunkId = "fmt ";
    private const string DataChunkId = "data";
    /// <summary>
    /// A fmt chunk of exactly this size carries a 2-byte extension-size field after the 16 standard
    /// bytes.
    /// </summary>
    private const int ExtendedFmtSize = 18;

    private int _bytesRead = 0;
    private Thread _captureThread;
    private bool _capturing = false;
    /// <summary>
    /// Volatile because the capture thread clears this while StartRecording reads it from another
    /// thread. _capturing is not volatile, so a stop request may be seen one cycle late.
    /// </summary>
    private volatile bool _captureThreadRunning = false;
    /// <summary>
    /// The number of blocks sent at once, before paced sending starts, so the consumer has a small
    /// buffer to draw from.
    /// </summary>
    private int _bufferFactor = 2;
    private short _blockAlign;

    private Stream _audioStream;
    private BinaryReader _reader;
    #endregion

    /// <summary>
    /// Converts a .wav file to DRARIVEL PCM audio (via IAudioRecorder.AudioDataReadyEvent)
    /// </summary>
    /// <param name="audioStream"></param>
    /// <param name="readFormatFromStream"></param>
    public AudioStreamPlayer(Stream audioStream, bool readFormatFromStream = true)
    {
      _audioStream = audioStream;
      _readFormatFromStream = readFormatFromStream;
      DataSize = 0;

      OutgoingAudioWaveFormatSamplesPerSecond = 8000;
      OutgoingWaveFormatBitsPerSample = 16;
      OutgoingWaveFormatChannels = 1;
    }

    #region Public properties
    /// <summary>
    /// Alignment of one audio sample in bytes (unit per bit multiplied with number of channels)
    /// </summary>
    public virtual short BlockAlign 
    { 
      get { return _blockAlign; } 
      // Changing the block size while the capture thread reads it would change the number of bytes
      // per cycle in the middle of playback.
      set { if (_capturing) { throw new InvalidOperationException(); } _blockAlign = value; } 
    }

    /// <summary>
    /// Size of the audio data in bytes, or 0 when unknown.
    /// </summary>
    public virtual int DataSize { get; set; } = 0;

    /// <summary>
    /// Raised when playing has ended.
    /// </summary>
    public event EventHandler ProgressCompleteEvent;

    /// <summary>
    /// Gets a percentage (between 0 and 1) of completion, or -1 when no progress feedback is possible. Call
    /// GetAudioStreamInfo to see if progress is possible.
    /// </summary>
	  public double Progress
	  {
		  get
		  {
			  // DataSize is 0 when no data chunk was parsed. In that case progress cannot be
			  // known, and the -1 sentinel avoids dividing by zero.
			  if (DataSize > 0)
			  {
			    return ((double) _bytesRead)/DataSize; 
			  }
			  else
			  {
				  return -1; // Unknown progress
			  }
		  }
	  }

    /// <summary>
    /// Number of samples of sound data for to be sent per cycle.
    /// </summary>
    public virtual int ForwardSampleBlockSize { get { return _forwardSampleBlockSize; } set { if (_capturing) { throw new InvalidOperationException(); } _forwardSampleBlockSize = value; } }
    #endregion

    #region Public methods
    /// <summary>
    /// Preempt StartRecording to ensure the file header is converted into the public properties.
    /// </summary>
    /// <exception cref="InvalidParameterDRARIVELException"></exception>
    public void ReadFormatFromStream()
    {
      // Parsing moves the shared stream position, so it must not run while the capture thread is
      // reading samples.
      if (_capturing) { throw new InvalidOperationException(); } 

      if (_audioStream == null)
      {
        throw new InvalidParameterDRARIVELException("Missing input stream!");
      }

      if (_reader == null)
      {
        _reader = new BinaryReader(_audioStream);
      }

      ValidateWavHeader();

      bool processedFmt = false;
      bool processedData = false;

      // The loop needs a seekable stream, because Length and Position throw NotSupportedException
      // on non-seekable streams.
      while (_audioStream.Position < _audioStream.Length)
      {
        // A chunk header is always a 4-byte ASCII id followed by a 4-byte little-endian size.
        string chunkID = Encoding.ASCII.GetString(_reader.ReadBytes(4));
        int chunkSize = _reader.ReadInt32();

        switch (chunkID)
        {
          case FmtChunkId:
            if (processedFmt)
            {
              throw new InvalidParameterDRARIVELException("Multiple fmt chunks encountered while parsing .wav file");
            }
            ProcessFmtChunk(chunkSize);
            processedFmt = true;
            break;
          case DataChunkId:
            if (processedData)
            {
              throw new InvalidParameterDRARIVELException("Multiple data chunks encountered while parsing .wav file");
            }
            ProcessDataChunk(chunkSize);
            // Returns at once with the stream positioned at the first sample byte, so playback
            // reads PCM and never the chunk headers that follow. A data chunk that comes before
            // fmt leaves BlockAlign unset.
            return;

          default:
            // Chunks that are not recognised are skipped by their declared size. A RIFF pad byte
            // after an odd-sized chunk is not skipped.
            _reader.ReadBytes(chunkSize); // skip the chunk
            break;
        }
      }

      // This is reached only when no data chunk was found, because a data chunk returns early
      // above.
      if (!processedFmt || !processedData)
      {
        throw new InvalidParameterDRARIVELException("Required chunk(s) missing while processing .wav file");
      }
    }
    /// <summary>
    /// Creates an internal BinaryReader if there is a compatible stream.  If OutgoingAudioWaveFormat needs
    /// to be determined from a .wav file, call the BinaryReader first or use ReadFormatFromStream.
    /// </summary>
    /// <returns></returns>
    /// <exception cref="InvalidParameterDRARIVELException">Throws an exception if stream is not a valid .wav file</exception>
    public override bool Initialize()
    {
      if (_audioStream == null)
      {
        throw new InvalidParameterDRARIVELException("Missing input stream!");
      }

      if (_reader == null)
      {
        _reader = new BinaryReader(_audioStream);
      }

      // When this is false, the caller must set BlockAlign, DataSize and the outgoing format, and
      // the stream must already be at the PCM data.
      if (_readFormatFromStream)
      {
        ReadFormatFromStream();
      }
      return true;
    }

    /// <summary>
    /// Stops recording and frees all resources.
    /// </summary>
    public override void Free()
    {
      StopRecording();
    }
    /// <summary>
    /// Starts recording
    /// </summary>
    public override void StartRecording()
    {
      EnvironmentManager.Instance.Log(false,"AudioStreamPlayer","Start playing ");
      lock(_captureThreadLock)
      {
        // A second start while the thread is still alive is ignored rather than starting a second
        // reader on the same stream.
        if (_captureThreadRunning)
        {
          return;
        }
        _captureThreadRunning = true;
        _captureThread = new Thread(CaptureThread);
        _captureThread.Name = "AudioStreamPlayer CaptureThread";
        _captureThread.IsBackground = true;
        _captureThread.Start();
      }
    }

    /// <summary>
    /// Signals stop recording
    /// </summary>
    public override void StopRecording()
    {
      // This only requests a stop. The capture thread ends after its current cycle and then
      // disposes the stream, so the player cannot be restarted on the same stream.
      _capturing = false;
    }
    /// <summary>
    /// If the recorder is currently recording sound.
    /// </summary>
    /// <returns></returns>
    public override bool IsRecording()
    {
      return _capturing && _captureThreadRunning;
    }

    /// <summary>
    /// A quick way to calculate the average amplitude given the audio buffer and its length
    /// </summary>
    /// <param name="data">Buffer</param>
    /// <param name="dataLength">Buffer length</param>
    /// <returns>An integer between 0 and 100 with the average amplitude for the buffer.</returns>
    public override int CalcMeterValue(byte[] data, int dataLength)
    {
      double samplesValue = 0.0;
      double rms = 0.0;
      double samples = 0.0;
      // Every fifth sample position is taken to save work.
      for (var i = 0; i < dataLength / OutgoingWaveFormatBitsPerSample; i += 5)
      {
        samplesValue = 0.0;
        for (var j = 0; j < OutgoingWaveFormatBitsPerSample / 8; j++)
        {
          samplesValue += data[i * OutgoingWaveFormatBitsPerSample + j] << (j * 8);
        }
        // Converts the unsigned little-endian value to a signed two's-complement value. For 16-bit
        // audio, 40000 becomes 40000 - 65536 = -25536.
        if (samplesValue > 1 << (OutgoingWaveFormatBitsPerSample - 1))
        {
          samplesValue -= 1 << OutgoingWaveFormatBitsPerSample;
        }

        rms += samplesValue * samplesValue;
        samples++;
      }
      
      // If no sample was visited, samples is 0 and the result is NaN. Casting NaN to int on .NET
      // Framework gives int.MinValue, which the check below clamps to 0.
      var level = (int)(System.Math.Sqrt(rms / samples) / (1 << (OutgoingWaveFormatBitsPerSample - 1)) * 100.0 * _outgoingAudioMeterAmplifyingFactor);
      if (level < 0)
      {
        level = 0;
      }
      if (level > 100)
      {
        level = 100;
      }

      return level;
    }
    #endregion

    private void SendSampleBlock()
    {
      try {

        // This is a byte count: samples per block times bytes per sample frame. For example, 256 *
        // 4 = 1024 bytes for 16-bit stereo.
        var sendBytes = _forwardSampleBlockSize * BlockAlign;

        // A final partial block is dropped rather than sent short. DataSize is clamped to the
        // bytes read so far, so Progress reaches exactly 1.
        if (DataSize > 0 && (DataSize - _bytesRead) < sendBytes) 
        {
          sendBytes = 0; // avoid over reading data and throwing exceptions
          DataSize = _bytesRead; // set data size to bytes to read
        }

        if (sendBytes <= 0) 
        {
          _capturing = false;
          return;
        }

        // ReadBytes returns fewer bytes at end of stream, so a short last block can still be sent
        // when DataSize is unknown.
        var array = _reader.ReadBytes(sendBytes);
        if (array.Length == 0)
        {
          _capturing = false;
          return;
        }
        FireAudioDataReadyEvent(array);
        _bytesRead += array.Length;

      } catch (Exception) 
      {
        _capturing = false;
      }
    }

    private void CaptureThread()
    {
      _bytesRead = 0;
      _capturing = true;

      for (int count = 0; _capturing && ((DataSize <= 0) || (_bytesRead < DataSize)) && (count < _bufferFactor); count++)
      {
        SendSampleBlock();
      }

      long nextTicks = DateTime.Now.Ticks;
      // The duration of one block in 100 ns ticks. For example, 1e7 * 256 / 8000 = 320000 ticks,
      // which is 32 ms.
      long oneCycleTicks = Convert.ToInt64(1e7 * _forwardSampleBlockSize / OutgoingAudioWaveFormatSamplesPerSecond);
      while (_capturing)
      {
        long nowTicks = DateTime.Now.Ticks;
        if (nowTicks < nextTicks)
        {
          // The schedule advances by fixed steps from the start time instead of from now, so
          // lateness from sleep jitter is caught up and does not build up as drift.
          Thread.Sleep((int)((nextTicks - nowTicks) / 10000));
        }

        SendSampleBlock();
        nextTicks = nextTicks + oneCycleTicks;
      }

      // The player owns the stream passed to it and closes it when playback ends, whether the end
      // is normal, an error, or a stop.
      _reader.Close();
      _reader.Dispose();

      _audioStream.Close();
      _audioStream.Dispose();
      
      EnvironmentManager.Instance.Log(false,"AudioStreamPlayer","End playing ");
      
      ProgressCompleteEvent?.Invoke(this, new EventArgs());
      
      // The flag is cleared last, after ProgressCompleteEvent, so a StartRecording call from
      // inside the handler is still ignored.
      lock (_captureThreadLock)
      {
        _captureThreadRunning = false;
      }
    }

    #region wav parsing utility functions
    private void ValidateWavHeader()
    {
      byte[] chunkID = _reader.ReadBytes(4); // Determines if this is a .wav file
      _reader.ReadInt32(); // chunkSize
      byte[] format = _reader.ReadBytes(4); // Determines if this is a .wav file

      if (!Encoding.ASCII.GetString(chunkID).Equals(RiffChunkId)) // Check this is a .wav file
      {
        throw new InvalidParameterDRARIVELException("File not RIFF/WAVE formatted");
      }

      if (!Encoding.ASCII.GetString(format).Equals(WaveChunkId)) // Check this is a .wav file
      {
        throw new InvalidParameterDRARIVELException("File not RIFF/WAVE formatted");
      }

    }

    private void ProcessFmtChunk(int size)
    {
      // The audio format code is not checked, so compressed WAV data would be sent as if it were
      // PCM.
      _reader.ReadInt16(); // audioFormat
      var numChannels = _reader.ReadInt16(); 
      var sampleRate = _reader.ReadInt32();
      _reader.ReadInt32(); // byteRate
      var blockAlign = _reader.ReadInt16();
      var bitdepth = _reader.ReadInt16();

      if (size == ExtendedFmtSize)
      {
        var extensionSize = _reader.ReadInt16();
        _reader.ReadBytes(extensionSize); // skip
      }
      else if (size > 16)
      {
        _reader.ReadBytes(size - 16); // skip the rest of the fmt chunk
      }

      OutgoingWaveFormatChannels = numChannels;
      OutgoingWaveFormatBitsPerSample = bitdepth;
      OutgoingAudioWaveFormatSamplesPerSecond = sampleRate;
      // This goes through the property setter, which throws InvalidOperationException if playback
      // is running.
      BlockAlign = blockAlign;
    }

    private void ProcessDataChunk(int size)
    {
      DataSize = size;
      ForwardSampleBlockSize = 256;
    }
    #endregion
  }
}
