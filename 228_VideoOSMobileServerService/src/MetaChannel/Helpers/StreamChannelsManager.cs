/*
 * Tracks open audio and video stream channels and closes groups of them. Each close method picks
 * channels by runtime type, source or stream type, or by playback controller, and deletes them
 * from the base manager's collection. Closing by controller deletes by each match's stream id,
 * while the other close methods delete by collection key.
 */
using System;
using System.Linq;


using VideoOS.Mobile.Server.Service.AudioChannel;
using VideoOS.Mobile.Server.Service.VideoChannel;

using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Helpers
{
    class StreamChannelsManager : DataChannelsManager<IParametrizedDataChannel<StreamParams>>
    {
        public void CloseAllChannelsControlledByControllerWithId(Guid controllerId)
        {
            // Channels with no playback controller never match, because the null-conditional gives
            // null, which is not equal to any id.
            var videoChannelsControlledByController = Find<VideoChannelOut>(channel => channel.PlaybackController?.Id == controllerId);
            var audioChannelsControlledByController = Find<AudioChannelOut>(channel => channel.PlaybackController?.Id == controllerId);

            // Video channels are removed before audio channels, each by the stream id of its
            // parameters.
            DeleteDataChannels(from channel in videoChannelsControlledByController select channel.StreamParams.StreamId);
            DeleteDataChannels(from channel in audioChannelsControlledByController select channel.StreamParams.StreamId);
        }

        public void CloseAllAudioChannels(CommunicationManager.AudioChannelType channelType)
        {
            // Outgoing closes only outbound audio that is not Speaker-sourced. Incoming closes
            // every inbound channel as well as those outbound ones. A Speaker-sourced outbound
            // channel therefore survives either call.
            IterateDataChannels((keyValuePair) =>
            {
                // switching live stream closes only inbound and supplementary audio channels
                // microphone channel remains open 
                if ((channelType == CommunicationManager.AudioChannelType.Outgoing &&
                      keyValuePair.Value is AudioChannelOut &&
                      (keyValuePair.Value as AudioChannelOut).SourceType != AudioSourceType.Speaker) ||
                    (channelType == CommunicationManager.AudioChannelType.Incoming && (keyValuePair.Value is AudioChannelIn)) ||
                    (channelType == CommunicationManager.AudioChannelType.Incoming && (keyValuePair.Value is AudioChannelOut) && (((keyValuePair.Value as AudioChannelOut).SourceType) != AudioSourceType.Speaker)))
                {
                    DeleteDataChannel(keyValuePair.Key);
                }
            });
        }

        public void CloseAllFragmentedMp4VideoChannelsOut()
        {
            IterateDataChannels((keyValuePair) =>
            {
                // A channel that is not VideoChannelOut, or whose parameters are not VideoParams,
                // yields null here and stays open.
                if (((keyValuePair.Value as VideoChannelOut)?.StreamParams as VideoParams)?.StreamType == StreamParamsHelper.StreamType.FragmentedMP4)
                {
                    DeleteDataChannel(keyValuePair.Key);
                }
            });
        }

        /// <summary>
        /// Exposes the base addition publicly and returns its error code unchanged.
        /// </summary>
        public ErrorCodes AddDataChannel(IParametrizedDataChannel<StreamParams> streamChannel, StreamParams srteamParams)
        {
            return base.AddDataChannel(streamChannel, srteamParams);
        }
    }
}
