using VideoOS.Platform.Util;
using VideoOS.Mobile.VideoChannel.Encoding.SharpDX;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    /// <summary>
    /// A PCM format: sample rate, bit depth, channel count and average byte rate.
    /// </summary>
    public interface IAudioSampleSettings
    {
        int SampleRate { get; }
        int BitsPerSample { get; }
        int ChannelsCount { get; }
        int AvrBytesPerSec { get; }
    }

    /// <summary>
    /// A PCM format with the encoder that the samples are to be encoded with.
    /// </summary>
    public interface IAudioEncoderSettings : IAudioSampleSettings
    {
        AudioEncoderMf.AudioEncoderTypes EncoderType { get; }
    }

    /// <summary>
    /// Encoder settings that also carry the PCM source settings that the audio source is opened with.
    /// </summary>
    public interface IAudioEncoderSettingsExt : IAudioEncoderSettings
    {
        PcmSourceSettings PcmSourceSettings { get; }
    }
}
