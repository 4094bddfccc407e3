/*
 * Decides, from the two display flags given at construction, which metadata stream handlers exist:
 * each create method returns a handler only when its flag is on, and null otherwise. It also
 * supplies the loggers and how long a bounding box stays valid, read from the device's
 * bounding-box metadata type. All members are virtual, so a subclass can replace any of them.
 */
using VideoOS.RemoteClient.Application.Diagnostics;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Internal;
using Microsoft.Extensions.Logging;
using System;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    /// <summary>
    /// Bounding box helper factory
    /// </summary>
    internal class BoundingBoxHelperFactory
    {
        private readonly MetadataDevice _metadataDevice;
        private readonly bool _showBoundingBoxesInLive;
        private readonly bool _showBoundingBoxesInPlayback;

        /// <summary>
        /// Constructor
        /// </summary>
        public BoundingBoxHelperFactory(MetadataDevice metadataDevice, bool showBoundingBoxesInLive, bool showBoundingBoxesInPlayback)
        {
            _metadataDevice = metadataDevice;
            _showBoundingBoxesInLive = showBoundingBoxesInLive;
            _showBoundingBoxesInPlayback = showBoundingBoxesInPlayback;
        }

        /// <summary>
        /// Flag indicating if the remove timer enabled
        /// </summary>
        public virtual bool EnableRemoveTimer
        {
            // True when at least one of the two stream handlers can be created.
            get { return _showBoundingBoxesInLive || _showBoundingBoxesInPlayback; }
        }

        /// <summary>
        /// Create the live stream handler
        /// </summary>
        public virtual IMetadataLiveStreamHandler CreateLiveStream()
        {
            // Callers must handle null, which here means live bounding boxes are off.
            if (!_showBoundingBoxesInLive)
                return null;

            return new MetadataLiveStreamHandler(_metadataDevice);
        }

        /// <summary>
        /// Create remote playback stream handler
        /// </summary>
        public virtual IMetadataPlaybackStreamHandler CreatePlaybackStream()
        {
            if (!_showBoundingBoxesInPlayback)
                return null;

            return new MetadataPlaybackStreamHandler(_metadataDevice);
        }

        /// <summary>
        /// Creates the logger
        /// </summary>
        public virtual ILogger CreateLogger()
        {
            return Application.Logger;
        }
        /// <summary>
        /// Creates the metadata logger
        /// </summary>
        public virtual ILogger CreateMetadataLogger()
        {
            return VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Metadata");
        }

        /// <summary>
        /// Gets the valid time
        /// </summary>
        public virtual TimeSpan GetValidTime()
        {
            // ValidTime is read as seconds, so a ValidTime of 5 gives 5 seconds.
            MetadataType type = _metadataDevice.GetMetadataType(MetadataTypeType.BoundingBox);
            if (type != null)
                return new TimeSpan(0, 0, 0, type.ValidTime);

            // When the device has no bounding-box metadata type, boxes stay valid for one minute.
            return new TimeSpan(0, 0, 1, 0);
        }
    }
}
