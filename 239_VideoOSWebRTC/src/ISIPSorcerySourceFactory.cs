/*
 * Creates the media sources for a session: a video source per camera, with optional stream,
 * playback time, gap skipping and speed, and live or playback audio per microphone. The optional
 * playbackControllerID, null by default, has the FQID type returned by
 * IDrarivelVideoSource.GetPlaybackControllerID.
 */
using System;
using Microsoft.Extensions.Logging;
using SIPSorceryMedia.Abstractions;
using VideoOS.Platform;

namespace VideoOS.WebRTC;

public interface ISIPSorcerySourceFactory
{
    IDrarivelVideoSource CreateVideoSource(UserContext userContext, Guid cameraID, Guid? streamId, DateTime? playbackTime, bool? skipGaps, double? speed, ICodecCache codecCache, ILogger<VideoSource> logger);
    IAudioSource CreateLiveAudioSource(UserContext userContext, Guid microphoneId, ILogger<LiveAudioSource> audioLogger);
    IAudioSource CreatePlaybackAudioSource(UserContext userContext, Guid microphoneId, DateTime startTime, bool? skipGaps, double? speed, ILogger<PlaybackAudioSource> audioLogger, FQID playbackControllerID = null);
}
