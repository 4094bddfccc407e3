/*
 * Builds the media sources a WebRTC session streams from. SIPSorcerySourceFactory creates the
 * video, live audio and playback audio sources, and hands each one a new StreamSourceFactory.
 * StreamSourceFactory then wraps a platform Item in the raw or PCM stream object that the source
 * reads from.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Live;
using VideoOS.Platform.OAuth;
using VideoOS.WebRTC.Helpers;

namespace VideoOS.WebRTC
{
    public class SIPSorcerySourceFactory : ISIPSorcerySourceFactory
    {
        public IDrarivelVideoSource CreateVideoSource(UserContext userContext, Guid cameraID, Guid? streamId, DateTime? playbackTime, bool? skipGaps, double? speed, ICodecCache codecCache, ILogger<VideoSource> logger)
        {
            // Each video source gets its own StreamSourceFactory and ConfigApiWrapper; the codec
            // cache is passed in, so it is shared by whoever supplies it.
            return new VideoSource(userContext, cameraID, streamId, playbackTime, skipGaps, speed, logger, new StreamSourceFactory(), new ConfigApiWrapper(), codecCache);
        }

        public SIPSorceryMedia.Abstractions.IAudioSource CreateLiveAudioSource(UserContext userContext, Guid microphoneId, ILogger<LiveAudioSource> audioLogger)
        {
            return new LiveAudioSource(userContext, microphoneId, audioLogger, new StreamSourceFactory());
        }

        public SIPSorceryMedia.Abstractions.IAudioSource CreatePlaybackAudioSource(UserContext userContext, Guid microphoneId, DateTime startTime, bool? skipGaps, double? speed, ILogger<PlaybackAudioSource> audioLogger, FQID playbackControllerID = null)
        {
            // playbackControllerID defaults to null. SessionHandler passes the video source's
            // controller ID here when a camera is part of the session.
            return new PlaybackAudioSource(userContext, microphoneId, startTime, skipGaps, speed, audioLogger, new StreamSourceFactory(), playbackControllerID);
        }
    }

    public class StreamSourceFactory : IStreamSourceFactory
    {
        /// <summary>
        /// Video and playback audio both return a RawSource with only Item set; live audio is the
        /// one case that uses PcmLiveSource.
        /// </summary>
        public RawSource CreateVideoSource(Item item)
        {
            return new RawSource { Item = item };
        }

        public PcmLiveSource CreateLiveAudioSource(Item item)
        {
            return new PcmLiveSource(item);
        }

        public RawSource CreatePlaybackAudioSource(Item item)
        {
            return new RawSource { Item = item };
        }
    }
}
