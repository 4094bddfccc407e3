/*
 * Wraps a Media Foundation resampler transform that converts from the input settings' rate to a
 * settable output rate. Changing the output rate marks the transform for rebuilding by the base
 * wrapper.
 */
using SharpDX.MediaFoundation;
using VideoOS.Mobile.VideoChannel.Encoding.SharpDX;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    public class AudioResampler : AudioTransformWrapper
    {
        private int _outputSampleRate;

        public AudioResampler(IAudioSampleSettings sampleSettings) : base(sampleSettings)
        {
            // Output starts equal to input, and because the field starts at 0, a nonzero rate also
            // raises the recreation flag.
            OutputSampleRate = sampleSettings.SampleRate;
        }

        public int OutputSampleRate
        {
            get => _outputSampleRate;
            set
            {
                // Only a real change requests a rebuild, so setting the same rate again keeps the
                // current transform.
                if (_outputSampleRate != value)
                {
                    NeedsTransformRecreation = true;
                }
                _outputSampleRate = value;
            }
        }

        protected override Transform CreateTransform()
        {
            return
                AudioResamplerMf.GetResampler(SampleSettings.SampleRate, OutputSampleRate, SampleSettings.ChannelsCount,
                    SampleSettings.BitsPerSample, 70);
        }
    }
}
