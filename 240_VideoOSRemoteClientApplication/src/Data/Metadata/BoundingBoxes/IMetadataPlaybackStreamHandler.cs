using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Metadata;
using VideoOSMetadataDevice = VideoOS.Shared.ServerAPI.MetadataDevice;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    /// <summary>
    /// Implemented by <see cref="MetadataPlaybackStreamHandler"/>.
    /// </summary>
    internal interface IMetadataPlaybackStreamHandler
    {
        event EventHandler<MetadataEventArgs> PlaybackDataRecieved;

        void Dispose();

        void StartPlayback();

        void StopPlayback();

        void SetBrowseTime(DateTime gotoTime);
    }
}
