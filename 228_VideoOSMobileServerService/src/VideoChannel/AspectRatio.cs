using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// The width to height ratio of a decoded picture; zero until a picture is measured.
    /// </summary>
    internal class AspectRatio
    {
        public AspectRatio()
        {
        }

        public AspectRatio(TranscodedVideoData transcoded)
        {
            if (transcoded.Width > 0 && transcoded.Height > 0)
            {
                Ratio = (double)transcoded.Width / transcoded.Height;
                // One pixel of height changes the ratio by about this much.
                Accuracy = Ratio / transcoded.Height;
            }
        }

        public double Ratio { get; }

        public double Accuracy { get; } = 1e-3;
    }
}
