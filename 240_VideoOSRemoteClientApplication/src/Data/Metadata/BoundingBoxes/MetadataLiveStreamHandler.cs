/*
 * Wraps one platform live metadata source for a device. It turns the source's content callbacks
 * into LiveDataRecieved, and its errors and failed statuses into ErrorOccurred. The device item is
 * looked up once, in the constructor. StartLive creates, subscribes and starts the source, and
 * StopLive unsubscribes and closes it, so the pair can be repeated. Dispose and the finalizer both
 * go through StopLive, which does nothing when no source is running.
 */
namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    using System;

    using VideoOS.Platform;
    using VideoOS.Platform.Live;
    using VideoOS.Platform.Metadata;

    using VideoOSMetadataDevice = VideoOS.Shared.ServerAPI.MetadataDevice;

    /// <summary>
    /// Handles live metadata and fires an event when new live data arrives.
    /// </summary>
    internal class MetadataLiveStreamHandler : IDisposable, IMetadataLiveStreamHandler
    {
        private bool _disposed;
        /// <summary>
        /// Result of the configuration lookup; when it is null, StartLive never creates a source.
        /// </summary>
        private Item _drarivelMetadataDevice;
        private MetadataLiveSource _metadataLiveSource;

        /// <summary>
        /// Occurs when new live metadata is received.
        /// </summary>
        public event EventHandler<MetadataEventArgs> LiveDataRecieved;

        /// <summary>
        /// Occurs when an error occurs in the live stream.
        /// </summary>
        public event EventHandler ErrorOccurred;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataLiveStreamHandler"/> class.
        /// </summary>
        /// <param name="device">The device to get live metadata from.</param>
        public MetadataLiveStreamHandler(VideoOSMetadataDevice device)
        {
            _drarivelMetadataDevice = Configuration.Instance.GetItem(device.DeviceId, Kind.Metadata);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="MetadataLiveStreamHandler"/> class.
        /// </summary>
        ~MetadataLiveStreamHandler()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes the MetadataLiveStreamHandler.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public bool StartLive()
        {
            // Returns false both when the device item was not found and when a source is already
            // running, so a second call does not open a second stream.
            if (_metadataLiveSource == null && _drarivelMetadataDevice != null)
            {
                _metadataLiveSource = new MetadataLiveSource(_drarivelMetadataDevice);
                // Handlers are attached before Init and before live mode is switched on, so they
                // are in place before the source can deliver anything.
                _metadataLiveSource.ErrorEvent += this._metadataLiveSource_ErrorEvent;
                _metadataLiveSource.LiveContentEvent += this._metadataLiveSource_LiveContentEvent;
                _metadataLiveSource.LiveStatusEvent += this._metadataLiveSource_LiveStatusEvent;
                _metadataLiveSource.Init();
                _metadataLiveSource.LiveModeStart = true;
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public void StopLive()
        {
            if (_metadataLiveSource != null)
            {
                _metadataLiveSource.ErrorEvent -= this._metadataLiveSource_ErrorEvent;
                _metadataLiveSource.LiveContentEvent -= this._metadataLiveSource_LiveContentEvent;
                _metadataLiveSource.LiveStatusEvent -= this._metadataLiveSource_LiveStatusEvent;
                _metadataLiveSource.Close();
                // Clearing the field lets a later StartLive build a fresh source.
                _metadataLiveSource = null;
            }
        }

        private void Dispose(bool disposing)
        {
            // The flag keeps repeated Dispose calls from stopping twice.
            if (!_disposed)
            {
                this.StopLive();
            }

            _disposed = true;
        }

        private void FireLiveDataRecieved(MetadataContent metadataContent, DateTime beginTime, DateTime endTime)
        {
            // Copies the delegate into a local so a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            var handler = this.LiveDataRecieved;

            if (handler != null)
            {
                handler(this, new MetadataEventArgs(metadataContent, beginTime, endTime));
            }
        }

        private void FireErrorOccurred()
        {
            var handler = this.ErrorOccurred;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        private void _metadataLiveSource_LiveStatusEvent(MetadataLiveSource arg1, LiveStatusEventArgs arg2)
        {
            if (arg2 != null)
            {
                var flags = arg2.CurrentStatusFlags;
                // Only a passkey failure or unavailability counts as an error; any other status
                // change is ignored, and a null argument is skipped.
                if (flags.HasFlag(StatusFlags.PassKeyFailure) || flags.HasFlag(StatusFlags.Unavailable))
                {
                    this.FireErrorOccurred();
                }
            }
        }

        private void _metadataLiveSource_LiveContentEvent(MetadataLiveSource arg1, MetadataLiveContent arg2)
        {
            // Passes the content and its begin and end times straight through to subscribers.
            this.FireLiveDataRecieved(arg2.Content, arg2.BeginTime, arg2.EndTime);
        }

        private void _metadataLiveSource_ErrorEvent(MetadataLiveSource arg1, Exception arg2)
        {
            this.FireErrorOccurred();
        }
    }
}
