/*
 * Handles stream control commands for video channels that are already open. Each handler parses
 * VideoParams from the command, requires a valid stream ID, and then asks the data channels to act
 * on the channel with that ID when it supports the needed interface. Pause, resume and next-frame
 * change only the IVideoOutChannel. ChangeStream applies new video parameters and then refreshes
 * playback and PTZ parameters from the same command on the same channel.
 */
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Mobile.Server.Service.VideoChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelPauseResume
    {
        private readonly IDataChannels _iVideoChannels;

        public CommChannelPauseResume(IDataChannels iVideoChannels)
        {
            _iVideoChannels = iVideoChannels;
        }

        /// <summary>
        /// Command PauseStream
        /// </summary>
        /// <param name="tCommand">Command</param>
        public ErrorCodes ProcessCommandPauseStream(Command tCommand, string tChannelId, Mobile.MetaChannel.IInputResponse iResponse)
        {
            // Only the stream ID bit is requested and checked, so other values in the command play
            // no part in pausing.
            VideoParams tVideoParams = new VideoParams(tCommand, (uint)StreamParamsHelper.StreamParamMask.StreamID, true);
            var error = tVideoParams.CheckStreamParams((uint)StreamParamsHelper.StreamParamMask.StreamID);
            if (error == ErrorCodes.OK)
            {
                // Pause returns whatever code DoesSupport gives, not just the parameter check.
                error = _iVideoChannels.DoesSupport<IVideoOutChannel>(tVideoParams.VideoId, delegate(IVideoOutChannel channel)
                    {
                        channel.IsPaused = true;
                    });
            }
            return error;
        }

        /// <summary>
        /// Command ResumeStream
        /// </summary>
        /// <param name="tCommand">Command</param>
        public ErrorCodes ProcessCommandResumeStream(Command tCommand, string tChannelId, Mobile.MetaChannel.IInputResponse iResponse)
        {
            VideoParams tVideoParams = new VideoParams(tCommand, (uint)StreamParamsHelper.StreamParamMask.StreamID, true);
            var error = tVideoParams.CheckStreamParams((uint)StreamParamsHelper.StreamParamMask.StreamID);
            if (error == ErrorCodes.OK)
            {
                _iVideoChannels.DoesSupport<IVideoOutChannel>(tVideoParams.VideoId, delegate(IVideoOutChannel channel)
                    {
                        channel.IsPaused = false;
                    });
            }
            // Resume returns the result of the stream ID check only.
            return error;
        }

        /// <summary>
        /// Command NextStreamFrame
        /// </summary>
        /// <param name="tCommand">Command</param>
        public ErrorCodes ProcessCommandNextStreamFrame(Command tCommand, string tChannelId, Mobile.MetaChannel.IInputResponse iResponse)
        {
            VideoParams tVideoParams = new VideoParams(tCommand, (uint)StreamParamsHelper.StreamParamMask.StreamID, true);
            var error = tVideoParams.CheckStreamParams((uint)StreamParamsHelper.StreamParamMask.StreamID);
            if (error == ErrorCodes.OK)
            {
                _iVideoChannels.DoesSupport<IVideoOutChannel>(tVideoParams.VideoId, delegate(IVideoOutChannel channel)
                    {
                        channel.OnNextFrame(1000);
                    });
            }
            return error;
        }

        /// <summary>
        /// Command ChangeStream
        /// </summary>
        public ErrorCodes ProcessCommandChangeStream(Command tCommand, string tChannelId, Mobile.MetaChannel.IInputResponse iResponse)
        {
            ErrorCodes error, cmd;
            {
                // All video parameter fields are parsed, but only the stream ID must be present
                // for the change to go ahead.
                VideoParams tVideoParams = new VideoParams(tCommand, (uint)StreamParamsHelper.VideoParamMask.All, false);
                error = tVideoParams.CheckStreamParams((uint)StreamParamsHelper.StreamParamMask.StreamID);
                if (error == ErrorCodes.OK)
                {
                    // videoChannel is assigned only inside the delegate; the two calls below read
                    // it right after, so they see the channel only if DoesSupport ran the delegate
                    // before returning, and get null otherwise.
                    VideoChannel.IVideoChannel videoChannel = null;
                    cmd = _iVideoChannels.DoesSupport<IVideoChannel>(tVideoParams.VideoId, delegate(IVideoChannel channel)
                        {
                            videoChannel = channel;
                            videoChannel.ProcessNewVideoParams(tVideoParams);
                        });

                    // Both follow-up steps rebuild playback and PTZ parameters from the same
                    // command with every field requested.
                    DataChannelsManager<IVideoChannel>.DoesSupport<VideoChannel.IPlaybackChannel>(videoChannel, delegate(IPlaybackChannel playbackChannel)
                        {
                            playbackChannel.PlaybackParams = new PlaybackParams(tCommand, PlaybackParamsHelper.ParamMask.All);
                        });
                    DataChannelsManager<IVideoChannel>.DoesSupport<VideoChannel.IPtzChannel>(videoChannel, delegate(IPtzChannel ptzChannel)
                        {
                            ptzChannel.PtzParams = new PtzParams(tCommand, (uint)PtzParamsHelper.ParamMask.All);
                        });

                    // The reply carries the channel lookup's code, not the outcomes of the
                    // playback and PTZ steps.
                    error = cmd;
                }
            }
            return error;
        }

    }
}
