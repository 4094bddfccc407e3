/*
 * Handles inbound audio requests for a session. The request needs incoming audio enabled and the
 * named speaker present in the user's configuration. The method wraps an upload channel to that
 * speaker in an inbound audio channel, registers it with the session's stream channel manager and
 * starts it. It returns the stream's id, protocol and byte order the same way output streams do.
 */
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.AudioChannel;
using VideoOS.Mobile.Server.Service.AudioUpload;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal partial class CommChannelVideo
    {
        /// <summary>
        /// A push-to-talk request (SignalType AudioIn): while incoming audio is enabled, the speaker the
        /// request names gets an audio channel in, answered with its VideoId, Protocol and ByteOrder as
        /// the output streams are.
        /// </summary>
        private ErrorCodes ProcessCommandRequestStreamIn(Command tCommand, VideoParams videoParams, ChannelParams channelParams)
        {
            // The feature check comes first, so a server with incoming audio disabled answers
            // ServerFeatureDisabled even for an unknown speaker.
            if (!DrarivelConfiguration.Instance.IncomingAudioEnabled)
                return ErrorCodes.ServerFeatureDisabled;

            var speaker = _commChannelStream.ChannelUserContex.UserContext.Configuration.GetItem(videoParams.ItemId, Kind.Speaker);
            if (speaker == null)
                return ErrorCodes.ProcomErrorResourceNotFound;

            // The audio parameters are read from the same command as the video parameters.
            var audioParams = new AudioParams(tCommand);
            var channel = new AudioChannelIn(new AudioUploadChannel(new DirectSpeakerControllerExt(), audioParams, speaker), videoParams, channelParams);
            var error = _commChannelStream.StreamChannelsManager.AddDataChannel(channel, videoParams);
            // A channel that cannot be registered is disposed and never started, and no outputs
            // are written.
            if (error != ErrorCodes.NoError)
            {
                channel.Dispose();
                return error;
            }
            channel.Start();

            var output = tCommand.GetDictionary(Command.ParamsType.Output);
            output["VideoId"] = videoParams.VideoId.ToString();
            output["Protocol"] = channelParams.ChannelType.ToString();
            output["ByteOrder"] = videoParams.ByteOrder.GetDescription();
            return ErrorCodes.OK;
        }
    }
}
