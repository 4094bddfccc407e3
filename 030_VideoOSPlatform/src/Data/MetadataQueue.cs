using System;
using System.Threading;
using System.Xml;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Fetches the recorded metadata of a metadata device at a given time without blocking the caller. Requests go
    /// through an <see cref="ItemRequestQueue"/>, so the number of parallel requests per site, per recording server and
    /// in total stays bounded, as for <see cref="ThumbnailQueue"/>.
    /// </summary>
    public sealed class MetadataQueue : IDisposable
    {
        private static readonly object InstanceLock = new object();
        private static MetadataQueue _instance;

        private readonly ItemRequestQueue _queue = new ItemRequestQueue(16, 4, 4, 4);
        private bool _disposed;

        /// <summary>
        /// Which metadata a request asks for, relative to its time.
        /// </summary>
        public enum MetadataGetStrategy
        {
            /// <summary>The metadata nearest to the time.</summary>
            GotoClosest
        }

        private MetadataQueue()
        {
        }

        /// <summary>
        /// The shared queue. It is created on first use, and again after it has been disposed.
        /// </summary>
        public static MetadataQueue Instance
        {
            get
            {
                lock (InstanceLock)
                {
                    if (_instance == null || _instance._disposed)
                    {
                        _instance = new MetadataQueue();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Requests the metadata of <paramref name="item"/> at <paramref name="time"/>. The callback is called once on a
        /// queue thread with the request and its result (also when the metadata could not be had), unless the request was
        /// canceled first.
        /// </summary>
        public ICancelableRequest Enqueue(Item item, DateTime time, MetadataGetStrategy strategy, Action<ICancelableRequest, MetadataQueueResult> callback)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (callback == null)
                throw new ArgumentNullException("callback");
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            var request = new MetadataRequest();
            _queue.Enqueue(item, () =>
            {
                if (request.Canceled)
                    return;
                MetadataQueueResult result = GetMetadata(item, time);
                if (!request.Canceled)
                    callback(request, result);
            }, request.Token);
            return request;
        }

        /// <summary>
        /// Stops the queue. Requests still waiting are not run.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            _queue.Dispose();
        }

        private static MetadataQueueResult GetMetadata(Item item, DateTime time)
        {
            MetadataPlaybackSource source = null;
            try
            {
                source = new MetadataPlaybackSource(item);
                source.Init();
                MetadataPlaybackData data = source.GetNearest(time);
                if (data == null || data.Content == null)
                    return new MetadataQueueResult(false, true);
                var document = new XmlDocument();
                document.LoadXml(data.Content.GetMetadataString());
                return new MetadataQueueResult(document);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(false, "MetadataQueue", "Metadata of " + item.Name + " at " + time.ToString("o") + " could not be retrieved: " + ex.Message);
                return new MetadataQueueResult(true, false, ex);
            }
            finally
            {
                if (source != null)
                {
                    try
                    {
                        source.Close();
                    }
                    catch (Exception)
                    {
                        // The metadata (or failure) is already known; a failing close changes nothing for the caller.
                    }
                }
            }
        }

        private sealed class MetadataRequest : ICancelableRequest
        {
            private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

            internal CancellationToken Token
            {
                get { return _cancellation.Token; }
            }

            public bool Canceled
            {
                get { return _cancellation.IsCancellationRequested; }
                set
                {
                    if (value)
                        _cancellation.Cancel();
                }
            }
        }
    }
}
