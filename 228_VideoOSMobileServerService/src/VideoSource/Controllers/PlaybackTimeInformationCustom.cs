using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.Server.Service.VideoSource.Controllers
{
    /// <summary>
    /// A client's recorded-frame times, handed to the platform's playback controller as its own
    /// playback time information.
    /// </summary>
    public class PlaybackTimeInformationCustom : PlaybackTimeInformationData
    {
    }
}
