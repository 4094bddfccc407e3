/*
 * Connects an IAudioRecorder to an AudioMediaDataQueue that uses its default 8 kHz, 16-bit mono
 * format. Each chunk the recorder reports is wrapped as MediaData and queued, and GetMediaData
 * drains the queue. The constructor initializes the recorder and subscribes to it, and InIdle
 * switches recording on and off. Close unsubscribes, stops and frees the recorder, with no way
 * here to initialize it again.
 */
namespace VideoOS.Platform.Data.MediaDataHelpers
{
    /// <summary>
    /// Class intended to be used on client side for TwoWayAudio recording.
    /// </summary>
    public class AudioRecorderToMediaData
    {
        private readonly IAudioRecorder _audioRecorder;
        private readonly AudioMediaDataQueue _audioQueue = new AudioMediaDataQueue();

        /// <summary>
        /// Create AudioRecorderToMediaData object.
        /// </summary>
        /// <param name="audioRecorder">IAudioRecorder object which provide audio recording</param>
        public AudioRecorderToMediaData(IAudioRecorder audioRecorder)
        {
            _audioRecorder = audioRecorder;
            _audioRecorder.Initialize();
            _audioRecorder.AudioDataReadyEvent += AudioRecorderOnAudioDataReadyEvent;
        }
        
        private void AudioRecorderOnAudioDataReadyEvent(object sender, IAudioRecorder.AudioDataEventArgs args)
        {
            // Events with null args or null AudioData are ignored. Only Bytes is set, and that is
            // all the audio queue uses to time data.
            if (args?.AudioData != null)
            {
                var md = new MediaData { Bytes = args.AudioData };
                _audioQueue.OnData(md);
            }
        }

        /// <summary>
        /// Determines if audio recorder shall record audio in idle state,
        /// if set to false recording is started (probably there is a delay between
        /// setting InIdle to false and actual audio recording depends on audio interface)
        /// </summary>
        public bool InIdle
        {
            get
            {
                return !_audioRecorder.IsRecording();
            }
            set
            {
                if (!value)
                {
                    // The queue is emptied and its clock reset before recording starts. So audio
                    // from an earlier session is not sent, and timestamps restart from the current
                    // UTC time.
                    _audioQueue.Reset();
                    _audioRecorder.StartRecording();
                }
                else
                {
                    _audioRecorder.StopRecording();
                }
            }
        }

        /// <summary>
        /// Returns PCM data.
        /// </summary>
        /// <param name="session">MediaProviderSession object</param>
        /// <returns>MediaData with PCM data</returns>
        public MediaData GetMediaData(MediaProviderSession session)
        {
            return _audioQueue.GetMediaData(session);
        }

        /// <summary>
        /// Release resources.
        /// </summary>
        public void Close()
        {
            // Unsubscribing first keeps late events from reaching the queue while the recorder is
            // being stopped and freed.
            _audioRecorder.AudioDataReadyEvent -= AudioRecorderOnAudioDataReadyEvent;
            _audioRecorder.StopRecording();
            _audioRecorder.Free();
        }

        /// <summary>
        /// Return class handling error of type Exception.
        /// </summary>
        public Util.Error.IErrorHandler<System.Exception> ErrorHandler
        {
            get
            {
                // Overflow errors from the queue are recorded in this handler, so callers watch it
                // here for dropped audio.
                return _audioQueue.ErrorHandler;
            }
        }
    }
}
