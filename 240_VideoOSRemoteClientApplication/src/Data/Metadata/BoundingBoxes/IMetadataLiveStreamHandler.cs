using System;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Metadata;
using VideoOSMetadataDevice = VideoOS.Shared.ServerAPI.MetadataDevice;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    /// <summary>
    /// Implemented by <see cref="MetadataLiveStreamHandler"/>.
    /// </summary>
    internal interface IMetadataLiveStreamHandler
    {
        event EventHandler<MetadataEventArgs> LiveDataRecieved;

        event EventHandler ErrorOccurred;

        void Dispose();

        bool StartLive();

        void StopLive();
    }
}
