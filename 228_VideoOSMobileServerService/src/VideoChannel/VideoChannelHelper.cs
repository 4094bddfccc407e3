using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    internal class VideoChannelHelper
    {
        // These ids must match the App values.
        public static readonly Guid CarouselKind = new Guid("620513ed-98e0-4f88-b1e1-ca05ef3d0f19");

        /// <summary>
        /// This method is used to check whether the requested channel can be created. 
        /// That means if this method is not able to create a channel with the requested 
        /// details then this will throw an error.
        /// It returns a live or playback video source matching the requested stream type.
        /// </summary>
        /// <param name="videoParams"></param>
        /// <param name="playbackParams"></param>
        /// <param name="playbackController"></param>
        /// <param name="loginParams"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        /// <exception cref="Exception"> Thrown if the channel cannot be created. </exception>
        public static object CheckCreateRsChannel(VideoParams videoParams, PlaybackParams playbackParams, 
            IPlaybackController playbackController, LoginParams loginParams, Item item)
        {
            object signalSource = null;
            
            switch (videoParams.SignalType)
            {
                case VideoParamsHelper.SignalType.Video:
                    // Key frames only mode needs both the client's request and the server's
                    // configuration to allow it.
                    bool keyFramesOnlyEnabled = videoParams.KeyFramesOnly &
                                                InternalConfig.Config.KeyFramesOnlyEnabled;
                    switch (videoParams.StreamType)
                    {
                        case VideoParamsHelper.StreamType.Transcoded:
                            // Resampling is turned on unless the login asked for extended
                            // resampling.
                            signalSource = new JpegLiveVideoSource(item, !loginParams.ExtendedResampling, 
                                (int)videoParams.CompressionLvl, keyFramesOnlyEnabled);
                            break;
                        case VideoParamsHelper.StreamType.Raw:
                            signalSource = new RawLiveVideoSource(item);
                            break;
                        case VideoParamsHelper.StreamType.Segmented:
                            signalSource = new SegmentedLivePlaylistSource(item, videoParams);
                            break;
                        default:
                            throw new Exception(
                                "Wrong state of videoParams.SignalType in VideoChannelOut.CheckCreateRSChannel");
                    }

                    break;
                case VideoParamsHelper.SignalType.Playback:
                    // the start time may be a playback controller, so extract the time
                    // and pass it to the playback video source upon creation 
                    DateTime startTime = playbackParams.GetStartTimeDefaultValue();
                    PlaybackParamsHelper.SeekType seekType = playbackParams.GetSeekTypeDefaultValue();

                    switch (videoParams.StreamType)
                    {
                        case VideoParamsHelper.StreamType.Transcoded:
                            // With a playback controller, its current time and a custom seek type
                            // are used, and the start time and seek type from the request are
                            // ignored.
                            if (playbackController != null)
                            {
                                signalSource = new JpegPlaybackVideoSourceCustom(item, playbackController,
                                    !loginParams.ExtendedResampling, playbackController.GetPlaybackTime(),
                                    PlaybackParamsHelper.SeekType.CustomPlaybackController);
                            }
                            else
                            {
                                signalSource = new JpegPlaybackVideoSourceExt(item, !loginParams.ExtendedResampling,
                                    startTime, seekType);
                            }
                            break;
                        case VideoParamsHelper.StreamType.Raw:
                            signalSource = new RawPlaybackVideoSourceExt(item, startTime, seekType);
                            break;
                        case VideoParamsHelper.StreamType.Segmented:
                            // Raw and segmented playback take no playback controller; it is used
                            // only for JPEG.
                            signalSource = new SegmentedPlaybackVideoSource(item, startTime, seekType, loginParams.NoNextPlaylistOnDownload);
                            break;
                        default:
                            throw new Exception(
                                "Wrong state of videoParams.SignalType in VideoChannelOut.CheckCreateRSChannel");
                    }

                    break;
                // Any signal type other than live video or playback makes channel creation fail
                // here with an exception.
                default:
                    throw new Exception(
                        "Wrong state of videoParams.StreamType in VideoChannelOut.CheckCreateRSChannel");
            }

            return signalSource;
        }
    }
}
