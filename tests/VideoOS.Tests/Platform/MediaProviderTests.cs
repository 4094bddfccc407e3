using System.Reflection;
using VideoOS.Platform.Data;
using VideoOS.Platform.Data.HardwareDeviceDefinitions;
using VideoOS.Platform.Util.Pcm;
using Xunit;

namespace VideoOS.Tests.Platform
{
    public class MediaProviderTests
    {
        // An idle PCM channel's silence holds as many samples of the PCM microphone's format as its
        // time span says.
        [Fact]
        public void IdlePcmSilenceLastsAsLongAsItsTimeSpan()
        {
            var channel = new MediaProviderService().CreateMediaProvider(1, MediaContent.Pcm);
            var silence = (MediaData)typeof(MediaProviderChannel).GetMethod("ExecGetMediaDataEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(channel, new object[] { null });

            Assert.Equal(silence.TimeSpan.TotalMilliseconds, PcmHelper.BytesCountToMilliseconds(silence.Bytes.Length,
                (int)PcmMicrophoneDeviceDefinition.DefaultSampleRate, (int)PcmMicrophoneDeviceDefinition.DefaultNumberOfChannels, (int)PcmMicrophoneDeviceDefinition.DefaultBitsPerSample / 8));
        }
    }
}
