/*
 * Base contract for data channels: each exposes its ChannelParams, a settable ConnectionClose
 * callback and an expiry check against a timeout, and is disposable. The two internal delegates
 * carry incoming media data and metadata streams.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// Closes the connection
    /// </summary>
    public delegate bool OnConnectionClose(ChannelParams channelParams);

    delegate void OnDataIn (VideoOS.Platform.Data.MediaData data);

    delegate void OnMetaDataIn(VideoOS.Platform.Metadata.MetadataStream data);

    public interface IDataChannel : IDisposable
    {
        ChannelParams ChannelParams
        {
            get;
        }

        OnConnectionClose ConnectionClose { get; set; }

        bool HasExpired(TimeSpan timeout);
    }
}
