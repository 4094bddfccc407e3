/*
 * Wraps a Media Foundation audio encoder transform that is built from its own copy of the given
 * encoder settings. The base wrapper drives the transform, and this class only supplies how the
 * transform is made.
 */
using SharpDX.MediaFoundation;
using VideoOS.Mobile.VideoChannel.Encoding.SharpDX;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    public class AudioEncoder : AudioTransformWrapper
    {
        private readonly AudioEncoderSettings _audioEncoderSettings = new AudioEncoderSettings();
        public AudioEncoder(IAudioEncoderSettings encoderSettings) : base(encoderSettings)
        {
            _audioEncoderSettings.InitializeFrom(encoderSettings);
        }

        public IAudioEncoderSettings EncoderSettings => _audioEncoderSettings;

        protected override Transform CreateTransform()
        {
            // The encoder type is MP3 here, with the copied rate, channel count, bit depth and
            // average byte rate.
            return AudioEncoderMf.GetEncoder(AudioEncoderMf.AudioEncoderTypes.Mp3, EncoderSettings.SampleRate, EncoderSettings.ChannelsCount, EncoderSettings.BitsPerSample, EncoderSettings.AvrBytesPerSec);
        }
    }
}
