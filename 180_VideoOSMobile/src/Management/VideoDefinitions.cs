using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Picture size of each video type that limits size (the sizes the admin plug-in names:
    /// "HD1080 (1920x1080)" ...). "No limit" and the codec types have none.
    /// </summary>
    public static class VideoDefinitions
    {
        public static readonly IReadOnlyDictionary<VideoType, Size> VideoSize = new Dictionary<VideoType, Size>
        {
            { VideoType.HD1080, new Size(1920, 1080) },
            { VideoType.HD720, new Size(1280, 720) },
            { VideoType.WSVGA, new Size(1024, 600) },
            { VideoType.WVGA, new Size(800, 480) },
            { VideoType.CIF, new Size(320, 240) },
        };
    }
}
