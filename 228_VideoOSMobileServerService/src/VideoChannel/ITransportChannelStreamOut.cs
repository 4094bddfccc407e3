using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// Request that the channel sends the next frame
    /// </summary>
    /// <param name="timeOutMs">timeout value in milliseconds. Will block if no data is available</param>
    /// <returns>True -> request was processed</returns>
    public delegate bool SendNextFrameRequest(uint timeOutMs);

    /// <summary>
    /// Wraps a primitive transport (channel) to process regular Mobile video stream parameters, 
    /// such a decoding video formats, changingq quality and fps etc
    /// </summary>
    public interface ITransportChannelStreamOutWrapperFactory<TData> 
        where TData : StreamData, new()
    {
        /// <summary>
        /// Creates a wrapper for one stream from its video and channel parameters.
        /// </summary>
        ITransportChannelStreamOutWrapper<TData> Create(StreamParams videoParams, ChannelParams channelParams);
    }

    /// <summary>
    /// Wraps real generic transport (channel) to convert skip method into appropriate action
    /// </summary>
    public interface ITransportChannelStreamOutWrapper<TData> : IControl
        where TData : StreamData, new()
    {
        OnConnectionClose ConnectionClose { get; set; }

        ChannelParams ChannelParams { get; }

        /// <summary>
        /// Returns an int count for the data passed in; events go through OnEventData instead.
        /// </summary>
        int OnVideoData(IEnumerable<TData> data);
        void OnEventData(object data);
        bool HasExpired (TimeSpan timeout);
    }


    /// <summary>
    /// Raw outgoing transport: SendNextFrame pulls frames, and OnStreamData delivers them with any
    /// events.
    /// </summary>
    internal interface ITransportChannelStreamOut<TData>
    {
        ChannelParams ChannelParams { get; set; }

        OnConnectionClose ConnectionClose { get; set; }

        SendNextFrameRequest SendNextFrame { get; set; }

        /// <summary>
        /// Returns false when the data was not taken.
        /// </summary>
        bool OnStreamData(object sender, IEnumerable<TData> streamData, object events);

        /// <summary>
        /// Lifecycle order is OnStartStreaming, then any OnStreamData calls, then OnStopStreaming
        /// and OnClose.
        /// </summary>
        void OnStartStreaming();

        void OnStopStreaming();

        void OnClose();
    }
}
