/*
 * Transport channel that delivers JPEG frames tagged by client id and VideoId; clients and their
 * streams are added and removed by those ids, and streaming start and stop are signalled
 * separately.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    internal interface IVideoTransportChannel
    {
        ChannelParams ChannelParams { get; set; }
        void OnJPEGData(Guid gdClientID, Guid VideoId, JPEGData jpegData);
        void OnStartStreaming();
        void OnStopStreaming();

        void AddClient(Guid gdClientID);
        void RemoveClient(Guid gdClientID);
        void RemoveStream(Guid gdClientID, Guid VideoId);
        void AddStream(Guid gdClientID, Guid VideoId);
    }
}
