using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoChannel.Base
{
    /// <summary>
    /// Hands a slice of the buffer, count bytes from start; endOfMessage marks the last slice of a
    /// message.
    /// </summary>
    public delegate void OnData(byte[] data, int start, int count, bool endOfMessage = false);

    internal interface IStreamDataHandler<TData> where TData : StreamData, new()
    {
        /// <summary>
        /// onCalculatedLength is optional; when null, the length callback is skipped.
        /// </summary>
        bool OnStreamData(
            OnData onData, 
            IEnumerable<TData> streamData,
            object events,
            BaseStreamChannelOut<TData>.OnCalculatedLength onCalculatedLength = null);

        /// <summary>
        /// Called when sending times out.
        /// </summary>
        BaseStreamChannelOut<TData>.OnTimeout TimeoutCallback { get; set; }

        /// <summary>
        /// Timestamp for tracking inactivity
        /// </summary>
        DateTime LastSentDateTime { get; }
    }
}
