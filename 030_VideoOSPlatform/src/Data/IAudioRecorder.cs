using System;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Wrapper class used to record audio. Notice that the audio recording itself is platform specific - so a
    /// sub-class plugin will be needed. Also integration to HardwareDriver/MicroVideoDefinition is needed.
    /// </summary>
	public class IAudioRecorder
    {
        public delegate void AudioDataReadyEventHandler(object sender, AudioDataEventArgs e);

        public event AudioDataReadyEventHandler AudioDataReadyEvent;

        /// <summary>
        /// Method used for sub-classes to fire an array of audio data.
        /// </summary>
        /// <param name="audioData"></param>
        public virtual void FireAudioDataReadyEvent(byte[] audioData)
        {
            // With no subscribers the audio data is dropped.
            if (AudioDataReadyEvent != null)
            {
                AudioDataReadyEvent(this, new AudioDataEventArgs(audioData));
            }
        }

        /// <summary>
        /// Get or set the number of channels for the audio wave. Set by HardwareDriver's MicVideoDefinition wave format.
        /// </summary>
        public virtual int OutgoingWaveFormatChannels { get; set; }

        /// <summary>
        /// Get or set the bits per sample for the audio wave. Set by HardwareDriver's MicVideoDefinition wave format.
        /// </summary>
        public virtual int OutgoingWaveFormatBitsPerSample { get; set; }

        /// <summary>
        /// Get or set the samples per second for the audio wave. Set by HardwareDriver's MicVideoDefinition wave format.
        /// </summary>
        public virtual int OutgoingAudioWaveFormatSamplesPerSecond { get; set; }

        /// <summary>
        /// Method to start the initialize of the audio recording.
        /// </summary>
        /// <returns></returns>
        public virtual bool Initialize()
        {
            // The base class does nothing and reports success; recording needs a subclass.
            return true;
        }

        /// <summary>
        /// Method to release the audio recording resource.
        /// </summary>
        public virtual void Free()
        {
        }

        /// <summary>
        /// Method to start recording audio. Once started, FireAudioDataReadyEvent is expected to be called with data.
        /// </summary>
        public virtual void StartRecording()
        {
        }

        /// <summary>
        /// Method to stop the audio recording
        /// </summary>
        public virtual void StopRecording()
        {
        }

        /// <summary>
        /// Return whether or not the IAudioRecorder is recording
        /// </summary>
        /// <returns></returns>
        public virtual bool IsRecording()
        {
            // The base class never records.
            return false;
        }

        /// <summary>
        /// Legacy Device Pack plugin requirement. Default return value 0.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataLength"></param>
        /// <returns></returns>
        public virtual int CalcMeterValue(byte[] data, int dataLength)
        {
            return 0;
        }

        public class AudioDataEventArgs : EventArgs
        {
            protected byte[] _audioData;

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

    }

}
