/*
 * Implements the factory by passing the caller's arguments to the VideoSource constructor,
 * together with its helper objects.
 */
using Microsoft.Extensions.Logging;

using VideoOS.Platform;
using VideoOS.WebRTC.Helpers;

namespace VideoOS.WebRTC;

public class VideoSourceFactory : IVideoSourceFactory {
    public IDrarivelVideoSource CreateVideoSource(UserContext userContext, 
        Guid cameraID, 
        Guid? streamId, 
        DateTime? playbackTime,
        bool? skipGaps, 
        double? speed,
        ILogger<VideoSource> logger) {

        // Each call constructs new StreamSourceFactory, ConfigApiWrapper and CodecCache instances,
        // and passes the nullable options through unchanged.
        return new VideoSource(userContext, cameraID, streamId, playbackTime, skipGaps, speed, logger, new StreamSourceFactory()  , new ConfigApiWrapper(), new CodecCache());
    }
}
