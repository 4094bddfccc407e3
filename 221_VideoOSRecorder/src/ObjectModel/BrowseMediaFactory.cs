/*
 * Gives a device access to its stored browse media. The public constructor binds the device to the
 * recorder's shared media database and storage-availability source, while the internal one takes
 * both injected. The rest of the partial class works from these three fields, and the connection
 * status counts as connected only while the device is started and its connection is not broken.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Media;
using IntegrationMediaData = VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the code used to obtain browse media from database.
    /// </summary>
    internal sealed partial class BrowseMediaFactory : IBrowseMediaFactory, IConnectionStatus
    {
        private Device device;
        private IMediaDb mediaDB;
        private IStorageAvailability storageAvailability;

        public BrowseMediaFactory(Device device) : this(device, Recorder.Instance.MediaDbManager.MediaDb, Recorder.Instance.MediaDbManager)
        {
        }

        internal BrowseMediaFactory(Device device, IMediaDb mediaDB, IStorageAvailability storageAvailability)
        {
            this.device = device;
            this.mediaDB = mediaDB;
            this.storageAvailability = storageAvailability;
        }

        public IntegrationMediaData.IMediaStorageReader GetMediaStorageReader(params RequestMediaDataType[] mediaDataType)
        {
            // The cast to Guid? selects the overload that takes a nullable id and passes no id.
            return GetMediaStorageReader(mediaDataType, (Guid?)null);
        }

        public bool Connected => device.IsStarted && !device.IsConnectionBroken;
    }
}
