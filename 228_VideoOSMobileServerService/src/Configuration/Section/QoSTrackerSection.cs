using System.Collections.Specialized;
using System.Globalization;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    /// <summary>
    /// Settings section of the video quality tracker: whether it runs, the lowest JPEG quality and frame
    /// rate it may go down to, and how many good frames and seconds it waits before it raises the quality
    /// again. The defaults are the tracker's own (on, 1, 1, 20 frames, 10 seconds).
    /// </summary>
    public class QoSTrackerSection : IConfigSection
    {
        public const string NameEnabled = "Enabled";
        public const string NameLowestJPEGQuality = "LowestJPEGQuality";
        public const string NameLowestFPS = "LowestFPS";
        public const string NameSuccessFrameCount = "SuccessFrameCount";
        public const string NameUpgradeDelaySeconds = "UpgradeDelaySeconds";

        public string SectionName => "General";

        public bool Enabled { get; private set; } = true;

        public double LowestJPEGQuality { get; private set; } = 1.0;

        public double LowestFPS { get; private set; } = 1.0;

        public uint SuccessFrameCount { get; private set; } = 20;

        public uint UpgradeDelaySeconds { get; private set; } = 10;

        /// <summary>
        /// Each value that is missing or does not parse keeps its default; false when any did not parse.
        /// </summary>
        public bool InitFromCollection(NameValueCollection section)
        {
            var result = true;
            if (bool.TryParse(section[NameEnabled], out var enabled)) Enabled = enabled; else result = false;
            if (double.TryParse(section[NameLowestJPEGQuality], NumberStyles.Float, CultureInfo.InvariantCulture, out var quality)) LowestJPEGQuality = quality; else result = false;
            if (double.TryParse(section[NameLowestFPS], NumberStyles.Float, CultureInfo.InvariantCulture, out var fps)) LowestFPS = fps; else result = false;
            if (uint.TryParse(section[NameSuccessFrameCount], out var frames)) SuccessFrameCount = frames; else result = false;
            if (uint.TryParse(section[NameUpgradeDelaySeconds], out var seconds)) UpgradeDelaySeconds = seconds; else result = false;
            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            serverSection[NameEnabled] = Enabled.ToString();
            serverSection[NameLowestJPEGQuality] = LowestJPEGQuality.ToString(CultureInfo.InvariantCulture);
            serverSection[NameLowestFPS] = LowestFPS.ToString(CultureInfo.InvariantCulture);
            serverSection[NameSuccessFrameCount] = SuccessFrameCount.ToString();
            serverSection[NameUpgradeDelaySeconds] = UpgradeDelaySeconds.ToString();
            return true;
        }
    }
}
