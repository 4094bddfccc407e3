/*
 * Base class for the audio transforms, holding a private copy of the sample format and a running
 * timestamp. Each input sample is stamped from these before it enters the transform.
 */
using SharpDX.MediaFoundation;
using VideoOS.Mobile.VideoChannel.Encoding.SharpDX;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    public abstract class AudioTransformWrapper : TransformWrapper
    {
        private long _currentTime;
        private readonly AudioSampleSettings _audioSampleSettings = new AudioSampleSettings();

        protected AudioTransformWrapper(IAudioSampleSettings sampleSettings)
        {
            _audioSampleSettings.InitializeFrom(sampleSettings);
        }

        public IAudioSampleSettings SampleSettings => _audioSampleSettings;

        protected override void SetInputSampleProperties(Sample inputSample)
        {
            // Passing _currentTime by ref lets the timestamp carry over from one input sample to
            // the next.
            inputSample.SetAudioSampleProps(SampleSettings, ref _currentTime);

        }
    }
}
