using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Fetches still images (thumbnails) of a camera at a given time without blocking the caller.
    /// Requests go through an <see cref="ItemRequestQueue"/>, so the number of parallel image
    /// requests per site, per recording server and in total stays bounded.
    /// </summary>
    public sealed class ThumbnailQueue : IDisposable
    {
        private const int TotalRequestsInParallel = 16;
        private const int SitesInParallel = 4;
        private const int ServersPerSiteInParallel = 4;
        private const int RequestsPerServerInParallel = 4;

        private static readonly object InstanceLock = new object();
        private static ThumbnailQueue _instance;

        private readonly ItemRequestQueue _queue;
        private readonly System.Collections.Concurrent.ConcurrentDictionary<ThumbnailRequest, bool> _waiting = new System.Collections.Concurrent.ConcurrentDictionary<ThumbnailRequest, bool>();
        private readonly QueueDiagnostics _diagnostics = new QueueDiagnostics();
        private bool _disposed;

        /// <summary>
        /// Which image of the recording a request asks for, relative to its time.
        /// </summary>
        public enum ThumbnailGetStrategy
        {
            /// <summary>The image nearest to the time.</summary>
            Default,
            /// <summary>The image nearest to the time, before or after it.</summary>
            NearestOrBeforeOrAfter,
            /// <summary>The image at or before the time.</summary>
            PreviousTimeProvider,
            /// <summary>The image nearest to the time, as the recording server gives it.</summary>
            FromRecordingServer,
            /// <summary>The image at or after the time.</summary>
            PreferNextFrame
        }

        private ThumbnailQueue()
        {
            _queue = new ItemRequestQueue(TotalRequestsInParallel, SitesInParallel, ServersPerSiteInParallel, RequestsPerServerInParallel);
        }

        /// <summary>
        /// The shared queue. It is created on first use, and again after it has been disposed.
        /// </summary>
        public static ThumbnailQueue Instance
        {
            get
            {
                lock (InstanceLock)
                {
                    if (_instance == null || _instance._disposed)
                    {
                        _instance = new ThumbnailQueue();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Requests the image of <paramref name="item"/> nearest to <paramref name="time"/>.
        /// </summary>
        /// <param name="item">The camera to take the image from.</param>
        /// <param name="time">The time of the image.</param>
        /// <param name="size">Wanted image size; an empty size gives the camera's own resolution.</param>
        /// <param name="callback">Called once on a queue thread with the result, unless the request was canceled first.</param>
        /// <returns>A handle that cancels the request when its Canceled flag is set.</returns>
        public ICancelableRequest Enqueue(Item item, DateTime time, Size size, Action<BitmapDataResult> callback)
        {
            if (callback == null)
                throw new ArgumentNullException("callback");
            return Enqueue(item, time, ThumbnailGetStrategy.Default, size, (request, result) => callback(result));
        }

        /// <summary>
        /// Requests the image of <paramref name="item"/> that <paramref name="strategy"/> picks for <paramref name="time"/>;
        /// the callback gets the request handle with the result.
        /// </summary>
        public ICancelableRequest Enqueue(Item item, DateTime time, ThumbnailGetStrategy strategy, Size size, Action<ICancelableRequest, BitmapDataResult> callback)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (callback == null)
                throw new ArgumentNullException("callback");
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            var request = new ThumbnailRequest();
            _waiting[request] = true;
            int width = size.IsEmpty || double.IsNaN(size.Width) ? 0 : (int)Math.Round(size.Width);
            int height = size.IsEmpty || double.IsNaN(size.Height) ? 0 : (int)Math.Round(size.Height);

            _queue.Enqueue(item, () =>
            {
                _waiting.TryRemove(request, out _);
                if (request.Canceled)
                    return;
                BitmapDataResult result;
                Interlocked.Increment(ref _diagnostics.Running);
                try
                {
                    result = GetImage(item, time, strategy, width, height);
                }
                finally
                {
                    Interlocked.Decrement(ref _diagnostics.Running);
                }
                if (request.Canceled)
                {
                    if (result.BitmapData != null)
                        result.BitmapData.Dispose();
                    return;
                }
                callback(request, result);
            }, request.Token);

            return request;
        }

        /// <summary>
        /// The queue's current load: requests running (each on a video source of its own, closed when it is done) and waiting.
        /// </summary>
        public IThumbnailQueueDiagnostics Diagnostics
        {
            get
            {
                _diagnostics.Waiting = _waiting.Count;
                return _diagnostics;
            }
        }

        /// <summary>
        /// The number of images kept for later requests: the queue fetches every image anew and keeps none.
        /// </summary>
        public int CacheSize
        {
            get { return 0; }
        }

        /// <summary>
        /// Converts image data to a frozen WPF image on a worker thread. The result can be used
        /// from any thread.
        /// </summary>
        public Task<BitmapSource> ConvertToBitmapSource(BitmapData bitmapData)
        {
            if (bitmapData == null)
                throw new ArgumentNullException("bitmapData");
            return Task.Run(() => bitmapData.ConvertToBitmapSource());
        }

        /// <summary>
        /// Cancels the requests still waiting (the client does so when the user logs out); later requests run as usual.
        /// </summary>
        public void Clear()
        {
            foreach (ThumbnailRequest request in _waiting.Keys)
            {
                request.Canceled = true;
                _waiting.TryRemove(request, out _);
            }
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

        private static BitmapDataResult GetImage(Item item, DateTime time, ThumbnailGetStrategy strategy, int width, int height)
        {
            BitmapVideoSource source = null;
            try
            {
                source = new BitmapVideoSource(item);
                source.Init(width, height);
                object image = strategy == ThumbnailGetStrategy.PreviousTimeProvider ? source.GetAtOrBefore(time)
                    : strategy == ThumbnailGetStrategy.PreferNextFrame ? source.Get(time) ?? source.GetNearest(time)
                    : source.GetNearest(time);
                var bitmapData = image as BitmapData;
                if (bitmapData == null)
                    return new BitmapDataResult(false, true);
                return new BitmapDataResult(bitmapData);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(false, "ThumbnailQueue", "Image of " + item.Name + " at " + time.ToString("o") + " could not be retrieved: " + ex.Message);
                return new BitmapDataResult(true, false, ex);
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
                        // The image (or failure) is already known; a failing close changes nothing for the caller.
                    }
                }
            }
        }

        private sealed class QueueDiagnostics : IThumbnailQueueDiagnostics
        {
            internal int Running;
            internal int Waiting;

            public int MaxConcurrentRequests { get { return TotalRequestsInParallel; } }
            public int MaxIdleTimeMillisBeforeVideoSourceCleanup { get { return 0; } }
            public int ConcurrentRequests { get { return Running; } }
            public int ActiveVideoSources { get { return Running; } }
            public int IdleVideoSources { get { return 0; } }
            public int VideoSources { get { return Running; } }
            public int RequestsInQueue { get { return Waiting; } }
        }

        private sealed class ThumbnailRequest : ICancelableRequest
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
