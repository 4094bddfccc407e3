/*
 * Feeds uploaded media into a platform MediaProviderChannel and, when given, metadata into a
 * MetadataProviderChannel. The constructor subscribes to the channels' events and leaves idle
 * mode; each media request from the channel is answered by the caller's DataProvider delegate, and
 * OnMetaData queues metadata stamped with the current UTC time. Close reverses the subscriptions,
 * returns the video channel to idle, releases the IReleasable and clears every reference; Dispose
 * and the finalizer reach Close at most once through _disposed.
 */
using System;
using VideoOS.Platform.Data;
using VideoOS.Platform.Metadata;

namespace VideoOS.Mobile.Server.Service.VideoUpload
{
    internal class VideoUploadChannel : IDisposable
    {
        private bool _disposed = false;
        private MediaProviderChannel _videoChannel;
        private MetadataProviderChannel _metadataChannel;
        /// <summary>
        /// Released once in Close and then set to null, so a second Close does not release again.
        /// </summary>
        private IReleasable _release;
        public delegate MediaData DataProviderDelegate();

        /// <summary>
        /// May be left null, in which case media requests are answered with null.
        /// </summary>
        public DataProviderDelegate DataProvider { get; set; }

        public Guid CameraId { get; private set; }

        /// <summary>
        /// videoChannel is used without a null check, while metadataChannel may be null.
        /// </summary>
        public VideoUploadChannel(MediaProviderChannel videoChannel, MetadataProviderChannel metadataChannel, IReleasable release, Guid cameraId)
        {
            _videoChannel = videoChannel;
            _metadataChannel = metadataChannel;
            _release = release;
            CameraId = cameraId;

            _videoChannel.GetMediaData += GetMediaData;
            _videoChannel.SessionOpening += VideoChannelSessionOpening;
            _videoChannel.SessionClosed += VideoChannelSessionClosed;
            // Idle mode is left only after the handlers are attached.
            _videoChannel.InIdleMode = false;

            if (_metadataChannel != null)
            {
                _metadataChannel.SessionOpening += MetadataChannelOnSessionOpening;
                _metadataChannel.SessionClosed += MetadataChannelOnSessionClosed;
            }
        }

        public void Close()
        {
            // Each channel is unhooked and nulled, so repeated calls do nothing; an exception
            // skips the remaining steps and is only logged.
            try
            {
                if (_videoChannel != null)
                {
                    _videoChannel.InIdleMode = true;

                    _videoChannel.GetMediaData -= GetMediaData;
                    _videoChannel.SessionOpening -= VideoChannelSessionOpening;
                    _videoChannel.SessionClosed -= VideoChannelSessionClosed;

                    _videoChannel = null;
                }

                if (_metadataChannel != null)
                {
                    _metadataChannel.SessionOpening -= MetadataChannelOnSessionOpening;
                    _metadataChannel.SessionClosed -= MetadataChannelOnSessionClosed;
                    _metadataChannel = null;
                }

                if (_release != null)
                {
                    _release.Release();
                    _release = null;
                }
            }
            catch (Exception ex)
            {
                Windows.Log.Log.Error("VideoUploadChannel.Close", ex.Message);
            }
        }

        private MediaData GetMediaData(MediaProviderSession session)
        {
            if (DataProvider != null)
            {
                return DataProvider();
            }
            return null;
        }

        private void VideoChannelSessionOpening(MediaProviderSession session)
        {
        }

        private void VideoChannelSessionClosed(MediaProviderSession session)
        {
        }

        /// <summary>
        /// Queues metadata received from the device.
        /// </summary>
        /// <param name="data">An instance of <see cref="MetadataStream"/> to queue.</param>
        public void OnMetaData(MetadataStream data)
        {
            // Dropped silently when there is no metadata channel or after Close; the timestamp is
            // the queueing time, not a time from the data.
            _metadataChannel?.QueueMetadata(data, DateTime.UtcNow, null);
        }

        private void MetadataChannelOnSessionClosed(MediaProviderSession mediaProviderSession)
        {
        }

        private void MetadataChannelOnSessionOpening(MediaProviderSession mediaProviderSession)
        {
        }

        #region IDisposable

        ~VideoUploadChannel()
        {
            // Passes true, so Close also runs at finalization when Dispose was never called.
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes disposal run once whether reached from Dispose or the finalizer.
            if (!_disposed)
            {
                if (disposing)
                {
                    Close();
                }
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Finalization is suppressed after explicit disposal, since Close has already run.
            GC.SuppressFinalize(this);

        }
        #endregion
    }
}
