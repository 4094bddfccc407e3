/*
 * Three video-output contracts. ITransportChannelVideoOut is the transport side: it holds channel
 * params plus connection-close and next-frame-request delegates, takes video data with a sender
 * and events, and receives start, stop and close notices. ITransportChannelVideoOutWrapper is a
 * controllable wrapper that takes video and event data and can report expiry against a timeout;
 * the factory builds one from video and channel params.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    internal interface ITransportChannelVideoOut
    {
        ChannelParams ChannelParams { get; set; }
        OnConnectionClose ConnectionClose { get; set; }

        SendNextFrameRequest SendNextFrame { get; set; }
        bool OnVideoData(object sender, IEnumerable<VideoData> videoData, object events);
        void OnStartStreaming();
        void OnStopStreaming();
        void OnClose();
    }

    /// <summary>
    /// Transport wrapper class
    /// </summary>
    public interface ITransportChannelVideoOutWrapper : IControl
    {
        OnConnectionClose ConnectionClose { get; set; }
        ChannelParams ChannelParams { get; }
        int OnVideoData(IEnumerable<VideoData> data);
        void OnEventData(object data);
        bool HasExpired(TimeSpan timeout);
    }

    /// <summary>
    /// Transport wrapper factory
    /// </summary>
    public interface ITransportChannelVideoOutWrapperFactory
    {
        ITransportChannelVideoOutWrapper Create(VideoParams videoParams, ChannelParams channelParams);
    }
}
