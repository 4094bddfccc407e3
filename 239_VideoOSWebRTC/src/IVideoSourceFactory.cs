/*
 * Defines how to build a video source for one camera from a user context, optional stream,
 * playback and speed settings.
 */
using Microsoft.Extensions.Logging;

using VideoOS.Platform;

namespace VideoOS.WebRTC;

public interface IVideoSourceFactory {
    IDrarivelVideoSource CreateVideoSource(UserContext userContext,
        Guid cameraID,
        Guid? streamId, 
        DateTime? playbackTime, 
        bool? skipGaps, 
        double? speed, 
        ILogger<VideoSource> logger);
}
