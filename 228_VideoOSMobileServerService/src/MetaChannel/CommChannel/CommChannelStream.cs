/*
 * Opens outbound streams for one client session. ProcessCommandRequestStreamOut looks up the
 * requested camera in the user's configuration, checks the stream rights and reads the playback
 * parameters from the command. It also looks up the playback controller the command names, if any.
 * The caller's factory then builds the channel, which is registered with the session's stream
 * channel manager and started. The stream's id, protocol and byte order are written into the
 * command's output dictionary for the response.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    /// <summary>
    /// A session's output streams: opens the stream a client asks for among the session's channels
    /// and answers with its id, protocol and byte order, the values the client's stream response
    /// reads.
    /// </summary>
    internal class CommChannelStream : ICommChannelStream
    {
        /// <summary>
        /// The factory lets each caller choose the channel type. It receives the found camera as a
        /// one-element list, together with the session's login parameters and user context.
        /// </summary>
        public delegate IParametrizedDataChannel<StreamParams> CreateStreamChannel(IEnumerable<Item> items, VideoParams streamParams,
            ChannelParams channelParams, PlaybackParams playbackParams, LoginParams loginParams, IPlaybackController playbackController,
            UserContext auditLog);

        public CommChannelStream(ICommChannelUserContext channelUserContext, ILoginDetails loginDetails, StreamChannelsManager streamChannelsManager,
            PlaybackControllersManager playbackControllersManager, CarouselsManager carouselsManager)
        {
            ChannelUserContex = channelUserContext;
            LoginDetails = loginDetails;
            StreamChannelsManager = streamChannelsManager;
            PlaybackControllersManager = playbackControllersManager;
            CarouselsManager = carouselsManager;
        }

        public StreamChannelsManager StreamChannelsManager { get; }

        public PlaybackControllersManager PlaybackControllersManager { get; }

        public CarouselsManager CarouselsManager { get; }

        public ICommChannelUserContext ChannelUserContex { get; }

        public ILoginDetails LoginDetails { get; }

        /// <summary>
        /// The camera must be one the user sees and may stream from; a playback joins the playback
        /// controller the request names.
        /// </summary>
        public ErrorCodes ProcessCommandRequestStreamOut(Command tCommand, VideoParams videoParams, ChannelParams channelParams,
            CreateStreamChannel createChannel, uint flagsForItem)
        {
            // A camera missing from the user's configuration is reported as not found, before any
            // rights check.
            var item = ChannelUserContex.UserContext.Configuration.GetItem(videoParams.ItemId, Kind.Camera);
            if (item == null)
                return ErrorCodes.ProcomErrorResourceNotFound;
            if (!CommChannelHelper.CheckUserRightsStream(item, videoParams))
                return ErrorCodes.InsufficientUserRights;

            // All playback fields are read from the command. A controller is looked up only when
            // ControllerId is among them; otherwise the channel gets null.
            var playbackParams = new PlaybackParams(tCommand, PlaybackParamsHelper.ParamMask.All);
            var playbackController = playbackParams.CheckForMask(PlaybackParamsHelper.ParamMask.ControllerId)
                ? PlaybackControllersManager.GetPlaybackController(playbackParams.ControllerId)
                : null;

            var channel = createChannel(new[] { item }, videoParams, channelParams, playbackParams, LoginDetails.LoginParams,
                playbackController, ChannelUserContex.UserContext);
            // If registration fails, the new channel is disposed so it is not left open, and it is
            // never started.
            var error = StreamChannelsManager.AddDataChannel(channel, videoParams);
            if (error != ErrorCodes.NoError)
            {
                channel.Dispose();
                return error;
            }
            (channel as IControl)?.Start();

            // The outputs are written only after the channel is registered and started; ByteOrder
            // is written with GetDescription, not with ToString.
            var output = tCommand.GetDictionary(Command.ParamsType.Output);
            output["VideoId"] = videoParams.VideoId.ToString();
            output["Protocol"] = channelParams.ChannelType.ToString();
            output["ByteOrder"] = videoParams.ByteOrder.GetDescription();
            return ErrorCodes.OK;
        }
    }
}
