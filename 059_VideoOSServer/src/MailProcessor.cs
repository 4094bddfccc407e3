using System.Linq;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Utilities.AviManager;

namespace VideoOS.Server
{
    /// <summary>
    /// The video codecs that mails with AVI attachments can use.
    /// </summary>
    internal static class MailProcessor
    {
        /// <summary>
        /// The video compressors installed on this computer, with the options each supports.
        /// </summary>
        internal static AviCodec64[] GetInstalledCodecs()
        {
            return AviManager.GetInstalledCodecs().Cast<AviCodec>().Select(codec => new AviCodec64(codec.Handler, codec.Description,
                AviManager.SupportQuality(codec.Handler), codec.Quality > 0, (int)codec.Quality,
                AviManager.SupportKeyFrames(codec.Handler), codec.KeyFrameEnabled, (int)codec.KeyFrame,
                AviManager.SupportDataRate(codec.Handler), codec.DataRateEnabled, (int)codec.DataRate,
                codec.ConfigData)).ToArray();
        }
    }
}
