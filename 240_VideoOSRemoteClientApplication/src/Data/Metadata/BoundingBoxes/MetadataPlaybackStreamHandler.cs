/*
 * Serves metadata for browse times on a dedicated background thread, so callers of SetBrowseTime
 * never block on the platform fetch. SetBrowseTime stores the latest requested time under a lock
 * and signals an auto-reset event. The worker wakes, reads that time, fetches through a lazily
 * opened playback source, and raises PlaybackDataRecieved. StartPlayback and StopPlayback create
 * and retire the worker, and the volatile running flag carries the stop request to it. Dispose
 * stops the worker before closing the event it waits on.
 */
namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    using System;
    using System.Threading;

    using Microsoft.Extensions.Logging;

    using VideoOS.Platform;
    using VideoOS.Platform.Data;
    using VideoOS.Platform.Metadata;

    using VideoOSMetadataDevice = VideoOS.Shared.ServerAPI.MetadataDevice;

    /// <summary>
    /// Handles playback metadata and fires an event when new playback data is received from browsing to a new time.
    /// </summary>
    internal class MetadataPlaybackStreamHandler : IMetadataPlaybackStreamHandler, IDisposable
    {
        private bool _disposed;
        private Item _drarivelMetadataDevice;
        /// <summary>
        /// Written by StopPlayback on one thread and read by the worker on every pass; volatile
        /// makes sure the worker sees the change.
        /// </summary>
        private volatile bool _playbackRunning;
        private Thread _playbackThread;
        /// <summary>
        /// Holds only the most recent request; a newer browse time overwrites any time the worker
        /// has not read yet.
        /// </summary>
        private DateTime _gotoTime;
        private readonly object _gotoTimeLock = new object();
        /// <summary>
        /// Auto-reset, so one Set wakes the worker once; several Sets before it wakes still lead to
        /// a single fetch.
        /// </summary>
        private AutoResetEvent _newGotoTimeEvent = new AutoResetEvent(false);

        /// <summary>
        /// Occurs when new playback metadata is received.
        /// </summary>
        public event EventHandler<MetadataEventArgs> PlaybackDataRecieved;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataPlaybackStreamHandler"/> class.
        /// </summary>
        /// <param name="device">The device to get metadata from.</param>
        public MetadataPlaybackStreamHandler(VideoOSMetadataDevice device)
        {
            _drarivelMetadataDevice = Configuration.Instance.GetItem(device.DeviceId, Kind.Metadata);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="MetadataPlaybackStreamHandler"/> class.
        /// </summary>
        ~MetadataPlaybackStreamHandler()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes the MetadataPlaybackStreamHandler.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public void StartPlayback()
        {
            // Allows only one worker at a time; once StopPlayback clears the field, a new worker
            // can be started.
            if (_playbackThread == null)
            {
                _playbackRunning = true;
                _playbackThread = new Thread(PlaybackThread);
                _playbackThread.Name = "Metadata playback stream thread";
                // As a background thread, the worker does not keep the process alive.
                _playbackThread.IsBackground = true;
                _playbackThread.Start();
            }
        }

        /// <inheritdoc />
        public void StopPlayback()
        {
            // Signals the worker and waits for it. It leaves the loop after its current wait or fetch,
            // at most about 500 ms when idle, and closes its own source.
            if (_playbackThread != null)
            {
                var playbackThread = _playbackThread;
                _playbackRunning = false;
                _playbackThread = null;
                // Skips Join when StopPlayback runs on the worker itself, for example from a
                // PlaybackDataRecieved handler, because a thread joining itself would never
                // return.
                if (playbackThread != Thread.CurrentThread)
                {
                    playbackThread.Join();
                }
            }
        }

        /// <inheritdoc />
        public void SetBrowseTime(DateTime gotoTime)
        {
            lock (_gotoTimeLock)
            {
                // If the time is set to 10:00 and then 10:05 before the worker wakes, only 10:05
                // is fetched.
                _gotoTime = gotoTime;
                _newGotoTimeEvent.Set();
            }
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Stopping comes first, so when it is called from another thread the worker has
                // exited before its wait handle is closed.
                this.StopPlayback();
                _newGotoTimeEvent.Close();
                _newGotoTimeEvent.Dispose();
                _newGotoTimeEvent = null;
            }

            _disposed = true;
        }

        private void PlaybackThread()
        {
            MetadataPlaybackSource metadataPlaybackSource = null;

            try
            {
                while (_playbackRunning)
                {
                    // The 500 ms timeout lets the loop recheck the running flag even when no
                    // browse time arrives.
                    if (_newGotoTimeEvent.WaitOne(500))
                    {
                        DateTime gotoTime;
                        // Copies the time under the same lock SetBrowseTime uses, so the fetch
                        // works on a value that cannot change midway.
                        lock (_gotoTimeLock)
                        {
                            gotoTime = _gotoTime;
                        }

                        // Rechecked after the wake, so a stop that happened during the wait skips
                        // the fetch.
                        if (_playbackRunning)
                        {
                            try
                            {
                                // The source is opened on the first request and reused for later
                                // ones.
                                if (metadataPlaybackSource == null)
                                {
                                    metadataPlaybackSource = OpenMetadataPlaybackSource(_drarivelMetadataDevice);
                                }

                                var data = metadataPlaybackSource.GetAtOrBefore(gotoTime);
                                // Null data fires nothing, and the flag check drops a result that
                                // arrives after a stop has begun.
                                if (data != null && _playbackRunning)
                                {
                                    this.FirePlaybackDataRecieved(data.Content, data.DateTime, data.NextDateTime);
                                }
                            }
                            catch (TimeoutCommunicationDRARIVELException)
                            {
                                // Re-signals the event so the next pass retries right away, with
                                // whatever time is newest by then, and keeps the source open.
                                _newGotoTimeEvent.Set();
                            }
                            catch (Exception exception)
                            {
                                // Any other failure discards the source so the next request
                                // reopens it; the error is only logged at debug level and the loop
                                // goes on.
                                CloseMetadataPlaybackSource(metadataPlaybackSource);
                                metadataPlaybackSource = null;
                                Application.Logger.LogDebug("Could not get metadata. Message: {Exception}", exception);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit from the loop, including one caused by an exception, so the
                // worker closes the source it opened.
                CloseMetadataPlaybackSource(metadataPlaybackSource);
            }
        }

        private static MetadataPlaybackSource OpenMetadataPlaybackSource(Item drarivelMetadataDevice)
        {
            var metadataPlaybackSource = new MetadataPlaybackSource(drarivelMetadataDevice);
            metadataPlaybackSource.Init();
            return metadataPlaybackSource;
        }

        private static void CloseMetadataPlaybackSource(MetadataPlaybackSource metadataPlaybackSource)
        {
            if (metadataPlaybackSource != null)
            {
                metadataPlaybackSource.Close();
            }
        }

        private void FirePlaybackDataRecieved(MetadataContent data, DateTime beginTime, DateTime? endTime)
        {
            var handler = this.PlaybackDataRecieved;

            if (handler != null)
            {
                // A missing next time becomes DateTime.MinValue, because the event arguments take
                // a non-nullable end time.
                var endDateTime = DateTime.MinValue;
                if (endTime.HasValue && endTime.HasValue)
                {
                    endDateTime = endTime.Value; 
                }
                handler(this, new MetadataEventArgs(data, beginTime, endDateTime));
            }
        }
    }
}
