using System;
using System.Collections.Generic;
using VideoOS.Mobile.CommonUtilities;

namespace VideoOS.Mobile.Server.Service.VideoChannel.HTTP
{
    /// <summary>
    /// Where a stream's HTTP channel listens: {scheme}://{ip}:{port}/{communication alias}/{channel}/{stream id}/,
    /// the address a client builds from its channel alias (the communication alias and "Video" or "Audio")
    /// and the stream id the server answers with.
    /// </summary>
    internal static class HttpChannelConstants
    {
        private static readonly Dictionary<HttpChannelTypes, string> ChannelPaths = new Dictionary<HttpChannelTypes, string>
        {
            { HttpChannelTypes.DataChannel, "Communication" },
            { HttpChannelTypes.VideoChannel, "Video" },
            { HttpChannelTypes.AudioChannel, "Audio" },
        };

        public static IEnumerable<string> GetPrefixes(string scheme, string ip, int port, Guid streamId, HttpChannelTypes channelType)
        {
            return new[] { $"{scheme}://{ip}:{port}/{OemResources.Instance.CommunicationAlias}/{ChannelPaths[channelType]}/{streamId}/" };
        }
    }
}
