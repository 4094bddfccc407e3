/*
 * Connects a renderer toolkit to WPF: it decodes video sources, hands back Direct3D 9 surfaces and
 * raises status callbacks, and this code turns those into `D3DImage` objects and property updates
 * for the video images and their presenters. One manager exists per dispatcher, handed out and
 * reference-counted by the static get/release pair. Toolkit callbacks arrive on toolkit threads.
 * They look up the video image in the shared mapper under `_videoImageLock`, then marshal work
 * onto the owning dispatcher: frames synchronously at a configurable priority, state changes
 * asynchronously, and live statuses batched by a 100 ms timer. A video image must go through
 * `VideoImageInit` before its presenters register or its frames are shown, and `VideoImageClose`
 * unmaps it and recycles any surfaces that nothing else uses. Source control calls such as
 * connect, play and move are forwarded to the toolkit as source operations keyed by the image id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Toolkit;
using VideoOS.UI.Common.WPF.VideoPlayer.Resources;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    /// <summary>
    /// Each instance wraps its own toolkit wrapper and belongs to the dispatcher it was created
    /// for. The D3DImage work, the live-status timer and the queued property updates all run on
    /// that dispatcher.
    /// </summary>
    public class VideoImageManager
    {
        /// <summary>
        /// Pairs a manager with the number of `GetVideoImageManagerForCurrentThread` calls not yet
        /// matched by a release on the same dispatcher.
        /// </summary>
        private class VideoImageManagerInfo
        {
            public VideoImageManager VideoImageManager { get; set; }
            public int UsageCount { get; set; }
        }

        #region Private fields for VideoPlayerManager

        /// <summary>
        /// Static, so it is shared by every thread. Each read and write happens while holding a
        /// lock on this dictionary itself.
        /// </summary>
        private static Dictionary<Dispatcher, VideoImageManagerInfo> _videoImageManagers = new Dictionary<Dispatcher, VideoImageManagerInfo>();

        #endregion

        /// <summary>
        /// Maps the player's render priority to the dispatcher priority used when frames are handed
        /// to the UI thread: High becomes Normal, Normal becomes Input and Low becomes Background.
        /// In WPF's ordering Normal runs before Input, which runs before Background, so a higher
        /// setting puts frame handling ahead of more other dispatcher work.
        /// </summary>
        static VideoImageManager()
        {
            switch (VideoPlayer.VideoRenderPriority)
            {
                case VideoPlayerVideoRenderPriorities.High:
                    _renderedDataAvailableInvokePriority = DispatcherPriority.Normal;
                    break;
                case VideoPlayerVideoRenderPriorities.Normal:
                    _renderedDataAvailableInvokePriority = DispatcherPriority.Input;
                    break;
                case VideoPlayerVideoRenderPriorities.Low:
                    _renderedDataAvailableInvokePriority = DispatcherPriority.Background;
                    break;
            }
        }

        /// <summary>
        /// Gets a <see cref="VideoImageManager"/> object associated with the current thread context.
        /// Tracks internal usage count to make sure the <see cref="VideoImageManager"/> object is disposed correctly.
        /// </summary>
        /// <returns><see cref="VideoImageManager"/> object associated with the current thread context.</returns>
        public static VideoImageManager GetVideoImageManagerForCurrentThread()
        {
            // `Dispatcher.CurrentDispatcher` creates a dispatcher for the calling thread if it has
            // none, so every thread gets an entry. The count is raised on every call, including
            // the one that creates the entry, so the first caller leaves it at 1. For example, two
            // players on one thread leave it at 2, and a single release then keeps the manager
            // alive.
            VideoImageManager videoImageManagerForCurrentThread;
            lock (_videoImageManagers)
            {
                if (!_videoImageManagers.ContainsKey(Dispatcher.CurrentDispatcher))
                {
                    VideoImageManagerInfo videoImageManagerInfo = new VideoImageManagerInfo();
                    videoImageManagerInfo.VideoImageManager = new VideoImageManager(Dispatcher.CurrentDispatcher);
                    videoImageManagerInfo.UsageCount = 0;
                    _videoImageManagers.Add(Dispatcher.CurrentDispatcher, videoImageManagerInfo);
                }

                _videoImageManagers[Dispatcher.CurrentDispatcher].UsageCount++;
                videoImageManagerForCurrentThread = _videoImageManagers[Dispatcher.CurrentDispatcher].VideoImageManager;
            }

            return videoImageManagerForCurrentThread;
        }

        /// <summary>
        /// Releases the <see cref="VideoImageManager"/> object associated with the current thread context.
        /// Tracks internal usage count to make sure the <see cref="VideoImageManager"/> object is disposed correctly.
        /// </summary>
        public static void ReleaseVideoImageManagerForCurrentThread()
        {
            // Lowers the count for the calling thread's dispatcher. At zero, the manager is
            // removed and closed, except on the main UI thread. There the entry stays with a count
            // of zero, and the next get reuses the same manager and toolkit wrapper. `Close` runs
            // after the lock is left, so shutting down the toolkit does not hold up other threads
            // waiting on the static dictionary.
            VideoImageManager videoImageManagerForCurrentThreadToDispose = null;

            lock (_videoImageManagers)
            {
                if (_videoImageManagers.ContainsKey(Dispatcher.CurrentDispatcher))
                {
                    VideoImageManagerInfo videoImageManagerInfo = _videoImageManagers[Dispatcher.CurrentDispatcher];
                    videoImageManagerInfo.UsageCount--;
                    if (videoImageManagerInfo.UsageCount == 0 && !IsOnMainUIThread())
                    {
                        videoImageManagerForCurrentThreadToDispose = videoImageManagerInfo.VideoImageManager;
                        _videoImageManagers.Remove(Dispatcher.CurrentDispatcher);
                    }
                }
            }

            if (videoImageManagerForCurrentThreadToDispose != null)
            {
                videoImageManagerForCurrentThreadToDispose.Close();
            }
        }

        /// <summary>
        /// Covers both hosting models. It is true when the current dispatcher is the WPF
        /// application's dispatcher, or when a Windows Forms form is open and the first open form
        /// reports `InvokeRequired` false, meaning the calling thread owns that form's handle. With
        /// neither application present, it returns false.
        /// </summary>
        private static bool IsOnMainUIThread()
        {
            if (System.Windows.Application.Current != null && Dispatcher.CurrentDispatcher == System.Windows.Application.Current.Dispatcher)
            {
                return true;
            }
            if(System.Windows.Forms.Application.OpenForms.Count > 0 && System.Windows.Forms.Application.OpenForms[0].InvokeRequired == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Guards the mapper and the presenter dictionary. Toolkit callback threads take it only
        /// briefly to look up an image, while the dispatcher holds it for the whole of frame
        /// handling.
        /// </summary>
        private readonly object _videoImageLock = new object();
        private VideoImageToD3DImageMapper _videoImageToD3DImageMapper = new VideoImageToD3DImageMapper();
        /// <summary>
        /// An image has an entry from `VideoImageInit` until `VideoImageClose`. Its presence is how
        /// `RegisterVideoImagePresenter` tells an open image from a closed one. The entry is kept
        /// in step with the mapper under the same lock, which lets frame handling index it directly
        /// for any image the mapper returns.
        /// </summary>
        private Dictionary<VideoImage, List<VideoImagePresenter>> _videoImageToVideoImagePresenters = new Dictionary<VideoImage, List<VideoImagePresenter>>();

        /// <summary>
        /// Holds only the newest parameters per image until `ApplyRenderingParameters` sends them.
        /// Access is under a lock on this dictionary itself.
        /// </summary>
        private Dictionary<VideoImage, IRenderingParameters> _updatedRenderingParameters = new Dictionary<VideoImage, IRenderingParameters>();
        /// <summary>
        /// Filled on toolkit threads and drained on the dispatcher by the timer tick. Both sides
        /// lock the list itself.
        /// </summary>
        private List<Tuple<VideoImage, LiveStatusData>> _pendingLiveStatuses = new List<Tuple<VideoImage, LiveStatusData>>();

        /// <summary>
        /// Set once in the static constructor and used for the synchronous `Invoke` that delivers
        /// frames.
        /// </summary>
        private static DispatcherPriority _renderedDataAvailableInvokePriority;
        #region When the video player is connected to MeltaLio Smart Client - Player sequences, suspend rendering for all sources

        /// <summary>
        /// While this set holds any image, incoming frames are buffered instead of shown for every
        /// source, not just the suspended ones. Locking this set also guards the buffered-frame
        /// dictionary below.
        /// </summary>
        private HashSet<VideoImage> _suspendRenderingVideoImages = new HashSet<VideoImage>();
        /// <summary>
        /// Keeps only the latest frame per source id. Each stored entry still holds the extra
        /// surface reference taken in the render callback, so replacing an entry releases the old
        /// surface's reference first.
        /// </summary>
        private Dictionary<Guid, D3D9SurfaceRenderingInformation> _suspendRenderingD3D9SurfaceRenderingInformations = new Dictionary<Guid, D3D9SurfaceRenderingInformation>();

        #endregion

        /// <summary>
        /// Filled by `CleanUpUnusedD3DImages` with images already detached from their surface.
        /// Reuse takes the entry at index 0.
        /// </summary>
        private List<D3DImage> _d3dImageCache = new List<D3DImage>(); // Performance optimization to avoid recreating D3DImage instances - only a few should make up almost all the recreation

        private Dispatcher _dispatcher;
        private ToolkitWrapper _toolkitWrapper;
        /// <summary>
        /// Ticks on this manager's dispatcher every 100 ms. It is switched on when a live status is
        /// queued and off by the tick that drains the queue.
        /// </summary>
        private DispatcherTimer _pendingLiveStatusesDispatcherTimer;

        /// <summary>
        /// The timer is bound to the given dispatcher, so its ticks run on that thread. After the
        /// toolkit events are subscribed, one performance counter description is built for each
        /// diagnostics key the toolkit reports, each with its description and counter type.
        /// </summary>
        private VideoImageManager(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;

            _pendingLiveStatusesDispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal, _dispatcher);
            _pendingLiveStatusesDispatcherTimer.Interval = TimeSpan.FromMilliseconds(100);
            _pendingLiveStatusesDispatcherTimer.Tick += _pendingLiveStatusesDispatcherTimer_Tick;

            _toolkitWrapper = new ToolkitWrapper();
            _toolkitWrapper.OutOfBandDataAvailable += _toolkitWrapper_OutOfBandDataAvailable;
            _toolkitWrapper.RenderedDataAvailable += _toolkitWrapper_RenderedDataAvailable;
            _toolkitWrapper.SourceStateChanged += _toolkitWrapper_SourceStateChanged;
            _toolkitWrapper.DiagnosticsDataAvailable += _toolkitWrapper_DiagnosticsDataAvailable;

            IEnumerable<ToolkitPerformanceCounterInfo> toolkitPerformanceCounterInfos = _toolkitWrapper.DiagnosticsKeyInfos.Select(x => new ToolkitPerformanceCounterInfo { Name = x.Key, Description = x.Value.GetPerformanceCounterDescription(), PerformanceCounterType = x.Value.GetPerformanceCounterType() });

            _videoImagePerformanceCounters = new VideoImagePerformanceCounters(toolkitPerformanceCounterInfos);
        }

        /// <summary>
        /// The four handlers are detached before the wrapper is closed, so a callback raised during
        /// the wrapper's shutdown does not reach this manager.
        /// </summary>
        public void Close()
        {
            _toolkitWrapper.OutOfBandDataAvailable -= _toolkitWrapper_OutOfBandDataAvailable;
            _toolkitWrapper.RenderedDataAvailable -= _toolkitWrapper_RenderedDataAvailable;
            _toolkitWrapper.SourceStateChanged -= _toolkitWrapper_SourceStateChanged;
            _toolkitWrapper.DiagnosticsDataAvailable -= _toolkitWrapper_DiagnosticsDataAvailable;
            _toolkitWrapper.Close();
        }

        #region Toolkit event handlers

        /// <summary>
        /// Takes a copy and clears the queue while holding its lock, then assigns the statuses
        /// after releasing it. Property setters therefore run without blocking toolkit threads that
        /// are adding new statuses. The timer is switched off only when something was drained. If
        /// two statuses for the same image were queued within one interval, both are assigned in
        /// arrival order and the second one remains.
        /// </summary>
        private void _pendingLiveStatusesDispatcherTimer_Tick(object sender, EventArgs e)
        {
            List<Tuple<VideoImage, LiveStatusData>> liveStatusesToApply = null;
            lock (_pendingLiveStatuses)
            {
                if (_pendingLiveStatuses.Any())
                {
                    liveStatusesToApply = new List<Tuple<VideoImage, LiveStatusData>>(_pendingLiveStatuses);
                    _pendingLiveStatuses.Clear();

                    _pendingLiveStatusesDispatcherTimer.IsEnabled = false;
                }
            }

            if (liveStatusesToApply != null)
            {
                foreach (Tuple<VideoImage, LiveStatusData> liveStatusToApply in liveStatusesToApply)
                {
                    liveStatusToApply.Item1.LiveStatusData = liveStatusToApply.Item2;
                }
            }
        }

        /// <summary>
        /// Counts every callback. Only a null payload or a live-status payload gets past the type
        /// check, and only a live status for a known source is converted and queued. Each tri-state
        /// field becomes a nullable bool. The queued statuses reach the images through the timer,
        /// so a burst of statuses is applied in one batch on the dispatcher instead of one
        /// dispatcher call per status.
        /// </summary>
        private void _toolkitWrapper_OutOfBandDataAvailable(object sender, OutOfBandDataEventArgs e)
        {
            _videoImagePerformanceCounters.IncrementBy("Out of band callback/sec (toolkit)", 1);

            if (e.OutOfBandData == null || e.OutOfBandData is ILiveStatusData)
            {
                VideoImage videoImage;
                lock (_videoImageLock)
                {
                    videoImage = _videoImageToD3DImageMapper.GetVideoImage(e.SourceId);
                }
                if (videoImage != null)
                {
                    LiveStatusData liveStatus = null;
                    if (e.OutOfBandData is ILiveStatusData)
                    {
                        ILiveStatusData toolkitLiveStatus = (ILiveStatusData)e.OutOfBandData;
                        liveStatus = new LiveStatusData();
                        liveStatus.StatusTime = toolkitLiveStatus.GetStatusTime();
                        liveStatus.CameraConnectionLost = ToolkitLiveStatusValueToNullableBool(toolkitLiveStatus.GetCameraConnectionLost());
                        liveStatus.CameraDatabaseFail = ToolkitLiveStatusValueToNullableBool(toolkitLiveStatus.GetCameraDatabaseFail());
                        liveStatus.CameraEventNotification = ToolkitLiveStatusValueToNullableBool(toolkitLiveStatus.GetCameraEventNotification());
                        liveStatus.CameraLiveFeedStarted = ToolkitLiveStatusValueToNullableBool(toolkitLiveStatus.GetCameraLiveFeedStarted());
                        liveStatus.CameraLiveMotion = ToolkitLiveStatusValueToNullableBool(toolkitLiveStatus.GetCameraLiveMotion());
                        liveStatus.CameraRecording = ToolkitLiveStatusValueToNullableBool(toolkitLiveStatus.GetCameraRecording());
                        liveStatus.ClientLiveFeedStopped = ToolkitLiveStatusValueToNullableBool(toolkitLiveStatus.GetClientLiveFeedStopped());
                        liveStatus.ServerRunningOutOfDiskSpace = ToolkitLiveStatusValueToNullableBool(toolkitLiveStatus.GetServerRunningOutOfDiskSpace());

                        // The raw payload bytes come from the same object viewed through `IData`
                        // and are decoded as UTF-8 text.
                        liveStatus.RawData = Encoding.UTF8.GetString(((IData)toolkitLiveStatus).GetData());

                        lock (_pendingLiveStatuses)
                        {
                            _pendingLiveStatuses.Add(new Tuple<VideoImage, LiveStatusData>(videoImage, liveStatus));

                            // Turning the timer on while holding the queue lock pairs with the
                            // tick, which turns it off under the same lock only after emptying the
                            // queue. A status added after a drain therefore always has the timer
                            // running again.
                            if (_pendingLiveStatusesDispatcherTimer.IsEnabled == false)
                            {
                                _pendingLiveStatusesDispatcherTimer.IsEnabled = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The image is looked up under the lock, but the state is assigned through `BeginInvoke`,
        /// so the toolkit thread does not wait for the dispatcher. The toolkit counter counts every
        /// callback, even for unknown sources, while the logic counter counts only states actually
        /// applied.
        /// </summary>
        private void _toolkitWrapper_SourceStateChanged(object sender, SourceStateEventArgs e)
        {
            VideoImage videoImage;
            lock (_videoImageLock)
            {
                videoImage = _videoImageToD3DImageMapper.GetVideoImage(e.SourceId);
            }
            if (videoImage != null)
            {
                _dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    (ThreadStart)delegate()
                    {
                        videoImage.ConnectionState = e.ConnectionState;
                        _videoImagePerformanceCounters.IncrementBy("Source state callback/sec (logic)", 1);
                    });
            }
            _videoImagePerformanceCounters.IncrementBy("Source state callback/sec (toolkit)", 1);
        }

        /// <summary>
        /// Every key/value pair is passed on as text. When performance counters are enabled, keys
        /// whose toolkit description has a non-default counter type are also fed to counters. Their
        /// value must be numeric text in invariant format. `Convert.ToInt64` rounds to the nearest
        /// whole number with ties going to the even one, so "12.5" adds 12 and "13.5" adds 14.
        /// </summary>
        private void _toolkitWrapper_DiagnosticsDataAvailable(object sender, DiagnosticsDataEventArgs e)
        {
            VideoImage videoImage;
            lock (_videoImageLock)
            {
                videoImage = _videoImageToD3DImageMapper.GetVideoImage(e.SourceId);
            }
            if (videoImage != null)
            {
                List<KeyValuePair<object, string>> diagnosticInfos = new List<KeyValuePair<object, string>>();
                foreach (KeyValuePair<string, string> kvp in e.DiagnosticsData)
                {
                    string value = kvp.Value;
                    diagnosticInfos.Add(new KeyValuePair<object, string>(kvp.Key, value));

                    if (_videoImagePerformanceCounters.Enabled)
                    {
                        IRendererToolkit.IDiagnosticsKeyInfo diagnosticsKeyInfo;
                        if (_toolkitWrapper.DiagnosticsKeyInfos.TryGetValue(kvp.Key, out diagnosticsKeyInfo))
                        {
                            if (!diagnosticsKeyInfo.GetPerformanceCounterType().Equals(default(IRendererToolkit.PerformanceCounterType)))
                            {
                                double count = double.Parse(value, CultureInfo.InvariantCulture);
                                _videoImagePerformanceCounters.IncrementBy(kvp.Key, Convert.ToInt64(count));
                            }
                        }
                    }
                }
                // No need to run on the UI thread - handles thread synchronization internally
                videoImage.VideoImageDiagnosticInfoHandler.SetDiagnosticInfo(diagnosticInfos);
            }
        }

        /// <summary>
        /// A reference is added to every incoming surface before anything else, so each surface
        /// stays valid while the frame is in transit. That reference is later released by frame
        /// handling or by being replaced while suspended. With any image suspended, only the newest
        /// frame per source is kept and the dispatcher is not called. Otherwise the callback thread
        /// waits on `Invoke` until the dispatcher has handled the whole batch.
        /// </summary>
        private void _toolkitWrapper_RenderedDataAvailable(object sender, RenderInformationEventArgs e)
        {
            _videoImagePerformanceCounters.IncrementBy("Renderer callback/sec (toolkit)", 1);

            foreach (D3D9SurfaceRenderingInformation d3D9SurfaceRenderingInformation in e.D3D9SurfaceRenderingInformations)
            {
                _toolkitWrapper.AddReferenceToSurface(d3D9SurfaceRenderingInformation.SurfacePointer);
            }

            lock (_suspendRenderingVideoImages)
            {
                if (_suspendRenderingVideoImages.Any())
                {
                    foreach (D3D9SurfaceRenderingInformation d3D9SurfaceRenderingInformation in e.D3D9SurfaceRenderingInformations)
                    {
                        if (_suspendRenderingD3D9SurfaceRenderingInformations.ContainsKey(d3D9SurfaceRenderingInformation.SourceId))
                        {
                            _toolkitWrapper.ReleaseReferenceToSurface(_suspendRenderingD3D9SurfaceRenderingInformations[d3D9SurfaceRenderingInformation.SourceId].SurfacePointer);
                        }

                        _suspendRenderingD3D9SurfaceRenderingInformations[d3D9SurfaceRenderingInformation.SourceId] = d3D9SurfaceRenderingInformation;
                    }

                    return;
                }
            }

            _dispatcher.Invoke(_renderedDataAvailableInvokePriority,
                (ThreadStart)delegate()
                {
                    HandleD3D9SurfaceRenderingInformations(e.D3D9SurfaceRenderingInformations);
                });
        }

        /// <summary>
        /// Runs in three passes under `_videoImageLock`. First, surfaces not seen before that
        /// belong to a registered source are wrapped in a D3DImage; all others drop the extra
        /// reference taken in the callback, so each mapped surface holds exactly one reference.
        /// Second, each source is mapped to the surface its rendering information names, and its
        /// presenters are updated when that changes. Third, each surface is marked dirty once and
        /// per-image render information is collected for a queued UI update.
        /// </summary>
        private void HandleD3D9SurfaceRenderingInformations(List<D3D9SurfaceRenderingInformation> d3D9SurfaceRenderingInformations)
        {
            List<KeyValuePair<VideoImage, ImageRenderInformation>> imageRenderInformations;
            lock(_videoImageLock)
            {
                bool updateVideoImagePresenters = false;

                foreach (D3D9SurfaceRenderingInformation d3D9SurfaceRenderingInformation in d3D9SurfaceRenderingInformations)
                {
                    // For example, a source alternating between surfaces A and B creates a
                    // D3DImage for A on its first frame and for B on B's first frame. Later frames
                    // on either surface take the else branch and only release the extra reference.
                    if (_videoImageToD3DImageMapper.GetD3DImage(d3D9SurfaceRenderingInformation.SurfacePointer) == null &&
                        _videoImageToD3DImageMapper.GetVideoImage(d3D9SurfaceRenderingInformation.SourceId) != null)
                    {
                        D3DImage d3DImage;
                        // Reusing a cached D3DImage avoids creating a new WPF object each time a
                        // source switches to a surface not seen before.
                        if (_d3dImageCache.Any())
                        {
                            d3DImage = _d3dImageCache[0];
                            _d3dImageCache.RemoveAt(0);
                        }
                        else
                        {
                            d3DImage = new D3DImage();
                        }

                        d3DImage.Lock();
                        try
                        {
                            // Passing true for the software fallback flag lets the image keep
                            // presenting through software rendering when hardware rendering is
                            // unavailable.
                            d3DImage.SetBackBuffer(D3DResourceType.IDirect3DSurface9, d3D9SurfaceRenderingInformation.SurfacePointer, true);
                            // A successful attach re-arms the once-only logging of `AddDirtyRect`
                            // failures.
                            _addDirtyRectExceptionLogged = false;
                        }
                        catch (Exception e)
                        {
                            if (VideoPlayer.Logger != null)
                            {
                                VideoPlayer.Logger.LogError("D3DImage.SetBackBuffer exception: . Message: {ExceptionMessage}", e.Message);
                            }
                        }
                        d3DImage.Unlock();

                        // Recording the surface makes later frames on the same pointer take the
                        // release branch above. It is also shown in the diagnostics window if one
                        // is open.
                        VideoImageToD3DImageMapper.D3DImageInfo d3DImageInfo = new VideoImageToD3DImageMapper.D3DImageInfo(d3D9SurfaceRenderingInformation.SurfacePointer, d3DImage);
                        _videoImageToD3DImageMapper.AddD3DImage(d3DImageInfo);
                        if (_surfaceDiagnosticsWindow != null)
                        {
                            _surfaceDiagnosticsWindow.AddD3DImage(d3DImageInfo);
                        }
                    }
                    else
                    {
                        _toolkitWrapper.ReleaseReferenceToSurface(d3D9SurfaceRenderingInformation.SurfacePointer);
                    }
                }

                foreach (D3D9SurfaceRenderingInformation d3D9SurfaceRenderingInformation in d3D9SurfaceRenderingInformations)
                {
                    VideoImage videoImage = _videoImageToD3DImageMapper.GetVideoImage(d3D9SurfaceRenderingInformation.SourceId);
                    if (videoImage != null)
                    {
                        IntPtr d3DImageInfoSurfacePointer = d3D9SurfaceRenderingInformation.RenderingInformation.GetSurface();
                        VideoImageToD3DImageMapper.D3DImageInfo d3DImageInfo = _videoImageToD3DImageMapper.GetD3DImage(d3DImageInfoSurfacePointer);

                        // Presenters receive a new D3DImage only when the image's mapping changes.
                        // The flag then triggers a cleanup that recycles D3DImages no longer
                        // mapped to any image and refreshes the surface counter.
                        if (_videoImageToD3DImageMapper.IsMapped(videoImage, d3DImageInfo) == false)
                        {
                            _videoImageToD3DImageMapper.Map(videoImage, d3DImageInfo);
                            foreach (VideoImagePresenter videoImagePresenter in _videoImageToVideoImagePresenters[videoImage])
                            {
                                videoImagePresenter.D3DImage = d3DImageInfo.D3DImage;
                            }
                            updateVideoImagePresenters = true;
                        }
                    }
                }

                if (updateVideoImagePresenters)
                {
                    CleanUpUnusedD3DImages();
                    _videoImagePerformanceCounters.Set("DirectX surface count", _videoImageToD3DImageMapper.D3DImageCount);
                }

                imageRenderInformations = new List<KeyValuePair<VideoImage, ImageRenderInformation>>();
                // Grouping by surface means each D3DImage gets one lock and one dirty rectangle
                // per batch, even when several entries name the same surface.
                foreach (IGrouping<IntPtr, D3D9SurfaceRenderingInformation> d3D9SurfaceRenderingInformationsPerD3DImage in d3D9SurfaceRenderingInformations.GroupBy(x => x.RenderingInformation.GetSurface()))
                {
                    VideoImageToD3DImageMapper.D3DImageInfo d3DImageInfo = _videoImageToD3DImageMapper.GetD3DImage(d3D9SurfaceRenderingInformationsPerD3DImage.Key);
                    if (d3DImageInfo != null)
                    {
                        foreach (D3D9SurfaceRenderingInformation d3D9SurfaceRenderingInformation in d3D9SurfaceRenderingInformationsPerD3DImage)
                        {
                            // Entries the toolkit no longer considers valid produce no render
                            // information, but their surface is still marked dirty below.
                            if (_toolkitWrapper.IsRenderInformationStillValid(d3D9SurfaceRenderingInformation))
                            {
                                VideoImage videoImage = _videoImageToD3DImageMapper.GetVideoImage(d3D9SurfaceRenderingInformation.SourceId);
                                if (videoImage != null)
                                {
                                    int originalWidth = 0;
                                    int originalHeight = 0;
                                    int imageViewportLeft = 0;
                                    int imageViewportTop = 0;
                                    int imageViewportRight = 0;
                                    int imageViewportBottom = 0;
                                    ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).GetOriginalImageSize(ref originalWidth, ref originalHeight);
                                    d3D9SurfaceRenderingInformation.RenderingInformation.GetImageViewport(ref imageViewportLeft, ref imageViewportTop, ref imageViewportRight, ref imageViewportBottom);

                                    ImageAvailabilityStatus imageAvailabilityStatus = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).GetDataAvailabilityAtRequestedTime().ToImageAvailabilityStatus();
                                    HardwareAcceleration hardwareAcceleration = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).GetHardwareAccelerationType().ToHardwareAcceleration();
                                    // The toolkit reports edges, while `Int32Rect` takes a size.
                                    // For example, left 10, top 20, right 650 and bottom 500 give
                                    // a 640 by 480 rectangle at (10, 20).
                                    Int32Rect surfaceImageViewport = new Int32Rect(imageViewportLeft, imageViewportTop, imageViewportRight - imageViewportLeft, imageViewportBottom - imageViewportTop);

                                    foreach (VideoImagePresenter videoImagePresenter in _videoImageToVideoImagePresenters[videoImage])
                                    {
                                        videoImagePresenter.SurfaceImageViewport = surfaceImageViewport;
                                    }

                                    ImageRenderInformation imageRenderInformation = new ImageRenderInformation();
                                    imageRenderInformation.ImageSynchronizationTag = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).GetImageSynchronizationTag();
                                    imageRenderInformation.IsLive = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).IsLive();
                                    imageRenderInformation.ImageTime = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).GetImageTime();
                                    imageRenderInformation.NextImageTime = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).GetNextImageTime();
                                    imageRenderInformation.PreviousImageTime = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).GetPreviousImageTime();
                                    imageRenderInformation.OriginalImageSize = new System.Drawing.Size(originalWidth, originalHeight);
                                    imageRenderInformation.RenderedImageSize = new System.Drawing.Size(surfaceImageViewport.Width, surfaceImageViewport.Height);
                                    imageRenderInformation.ImageAvailabilityStatus = imageAvailabilityStatus;
                                    imageRenderInformation.HardwareAccelerationType = hardwareAcceleration;
                                    imageRenderInformation.VideoCodec = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).GetVideoCodec();
                                    imageRenderInformation.IsFlippedHorizontally = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).IsFlippedHorizontally();
                                    imageRenderInformation.IsFlippedVertically = ((IRendererToolkit.IImageRenderingInformation)d3D9SurfaceRenderingInformation.RenderingInformation).IsFlippedVertically();
                                    // The viewport is expressed relative to a rectangle covering
                                    // the whole D3DImage in pixels.
                                    imageRenderInformation.VideoEffectArea = new Rect(surfaceImageViewport.X, surfaceImageViewport.Y, surfaceImageViewport.Width, surfaceImageViewport.Height).NormalizeValue(new Rect(0, 0, d3DImageInfo.D3DImage.PixelWidth,
                                        d3DImageInfo.D3DImage.PixelHeight));

                                    // The relevant ImageRenderInformation update on the UI thread gets queued at the end

                                    imageRenderInformations.Add(new KeyValuePair<VideoImage, ImageRenderInformation>(videoImage, imageRenderInformation));
                                }
                            }
                        }

                        // The whole surface is marked dirty, so WPF presents the new back-buffer
                        // content. Only `InvalidOperationException` is caught, and it is logged
                        // once until a later successful `SetBackBuffer` resets the flag. The image
                        // is unlocked after the attempt either way.
                        d3DImageInfo.D3DImage.Lock();
                        try
                        {
                            d3DImageInfo.D3DImage.AddDirtyRect(new Int32Rect(0, 0, d3DImageInfo.D3DImage.PixelWidth, d3DImageInfo.D3DImage.PixelHeight));
                        }
                        catch (InvalidOperationException e)
                        {
                            if (VideoPlayer.Logger != null)
                            {
                                if (_addDirtyRectExceptionLogged == false)
                                {
                                    VideoPlayer.Logger.LogError("D3DImage.AddDirtyRect exception: {Exception}. Message: {ExceptionMessage}. Subsequent exceptions will not be logged", e, e.Message);
                                    _addDirtyRectExceptionLogged = true;
                                }
                            }
                        }
                        d3DImageInfo.D3DImage.Unlock();
                    }
                }

                // The list is new on every call and is not touched again here, so the queued
                // delegate can safely read it after this method returns. The property setters run
                // later on the dispatcher, outside this lock and outside the toolkit's waiting
                // `Invoke`.
                if (imageRenderInformations.Any())
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal,
                        (ThreadStart)delegate()
                        {
                            // QUEUED SO IT DOESN'T BLOCK

                            foreach (KeyValuePair<VideoImage, ImageRenderInformation> imageRenderInformation in imageRenderInformations)
                            {
                                imageRenderInformation.Key.ImageRenderInformation = imageRenderInformation.Value;
                                imageRenderInformation.Key.FpsLogicFrameTick();
                            }

                            _videoImagePerformanceCounters.IncrementBy("Renderer callback/sec (logic)", 1);
                            _videoImagePerformanceCounters.IncrementBy("FPS/sec (logic)", (int)imageRenderInformations.Count);
                        });
                }

                // Render ticks are counted now, and logic ticks when the queued delegate runs. The
                // "(render)" and "(logic)" counters therefore count the same frames at two
                // different points.
                foreach (KeyValuePair<VideoImage, ImageRenderInformation> imageRenderInformation in imageRenderInformations)
                {
                    imageRenderInformation.Key.FpsRenderFrameTick();
                }

                _videoImagePerformanceCounters.IncrementBy("Renderer callback/sec (render)", 1);
                _videoImagePerformanceCounters.IncrementBy("FPS/sec (render)", (int)imageRenderInformations.Count);
            }
        }

        #region Surface diagnostics window

        private SurfaceDiagnosticsWindow _surfaceDiagnosticsWindow;
        /// <summary>
        /// Only one window is open at a time. It starts with every D3DImage currently mapped and is
        /// then kept current by frame handling and cleanup. Its Closed handler clears the field, so
        /// a later call opens a fresh window.
        /// </summary>
        public void ShowSurfaceDiagnostics()
        {
            if (_surfaceDiagnosticsWindow == null)
            {
                _surfaceDiagnosticsWindow = new SurfaceDiagnosticsWindow();
                foreach (VideoImageToD3DImageMapper.D3DImageInfo d3DImageInfo in _videoImageToD3DImageMapper.GetAllD3DImages())
                {
                    _surfaceDiagnosticsWindow.AddD3DImage(d3DImageInfo);
                }
                _surfaceDiagnosticsWindow.Closed += _surfaceDebugWindow_Closed;
                _surfaceDiagnosticsWindow.Show();
            }
        }

        private void _surfaceDebugWindow_Closed(object sender, EventArgs e)
        {
            _surfaceDiagnosticsWindow.Closed -= _surfaceDebugWindow_Closed;
            _surfaceDiagnosticsWindow = null;
        }

        #endregion

        #endregion

        /// <summary>
        /// Must run before presenters register and before toolkit callbacks can find the source.
        /// Diagnostics keys with a display level of 1 or 2 map to Level1 or Level2, any higher
        /// level maps to Level3, and level 0 or below is not shown.
        /// </summary>
        public void VideoImageInit(VideoImage videoImage)
        {
            lock (_videoImageLock)
            {
                List<KeyValuePair<object, VideoImageDiagnosticInfo>> toolkitDiagnosticInfos = new List<KeyValuePair<object, VideoImageDiagnosticInfo>>();
                foreach (KeyValuePair<string, IRendererToolkit.IDiagnosticsKeyInfo> kvp in _toolkitWrapper.DiagnosticsKeyInfos)
                {
                    int displayLevel = kvp.Value.GetDisplayLevel();
                    if (displayLevel > 0)
                    {
                        VideoDiagnosticInfoLevel toolkitUsageLevel;
                        if (displayLevel == 1)
                        {
                            toolkitUsageLevel = VideoDiagnosticInfoLevel.Level1;
                        }
                        else if (displayLevel == 2)
                        {
                            toolkitUsageLevel = VideoDiagnosticInfoLevel.Level2;
                        }
                        else
                        {
                            toolkitUsageLevel = VideoDiagnosticInfoLevel.Level3;
                        }

                        object id = kvp.Key;
                        // The literal "{0}" is passed as a format argument, so the formatted text
                        // keeps a placeholder for a later format call to fill with the key's
                        // value.
                        VideoImageDiagnosticInfo videoImageDiagnosticInfo = new VideoImageDiagnosticInfo(string.Format(CultureInfo.CurrentCulture, Strings.DiagosticInfoToolkit, kvp.Key, "{0}"), toolkitUsageLevel);
                        toolkitDiagnosticInfos.Add(new KeyValuePair<object, VideoImageDiagnosticInfo>(id, videoImageDiagnosticInfo));
                    }
                }
                videoImage.VideoImageDiagnosticInfoHandler.AddToolkitDiagnosticInfos(toolkitDiagnosticInfos);

                _videoImageToD3DImageMapper.AddVideoImage(videoImage);
                // Initializing the same image twice without closing it in between makes this `Add`
                // throw.
                _videoImageToVideoImagePresenters.Add(videoImage, new List<VideoImagePresenter>());
                _videoImagePerformanceCounters.Set("Video source count", _videoImageToD3DImageMapper.VideoImageCount);
            }
        }

        /// <summary>
        /// Returns false once the image has been closed. If the image already has a D3DImage, the
        /// presenter gets it at once instead of waiting for the next mapping change. The surface
        /// viewport is only pushed out when new frames arrive, so it is copied from the first
        /// existing presenter when there is one.
        /// </summary>
        internal bool RegisterVideoImagePresenter(VideoImage videoImage, VideoImagePresenter videoImagePresenter)
        {
            lock (_videoImageLock)
            {
                List<VideoImagePresenter> videoImagePresenters;
                if (_videoImageToVideoImagePresenters.TryGetValue(videoImage, out videoImagePresenters) == false)
                {
                    return false; // VideoImageClose(...) has been called...
                }

                VideoImageToD3DImageMapper.D3DImageInfo d3DImageInfo = _videoImageToD3DImageMapper.GetD3DImage(videoImage);
                if (d3DImageInfo != null)
                {
                    videoImagePresenter.D3DImage = d3DImageInfo.D3DImage;
                    if (videoImagePresenters.Any()) // When the video player is connected to MeltaLio Smart Client - Player sequences, the D3DImage is reused, initialize the surface viewport
                    {
                        videoImagePresenter.SurfaceImageViewport = videoImagePresenters.First().SurfaceImageViewport;
                    }
                }
                _videoImageToVideoImagePresenters[videoImage].Add(videoImagePresenter);
            }

            return true;
        }

        /// <summary>
        /// Looks up the image's list directly, so it expects the image to be open. Removing a
        /// presenter that isn't registered does nothing.
        /// </summary>
        internal void UnregisterVideoImagePresenter(VideoImage videoImage, VideoImagePresenter videoImagePresenter)
        {
            lock (_videoImageLock)
            {
                if (_videoImageToVideoImagePresenters[videoImage].Contains(videoImagePresenter))
                {
                    _videoImageToVideoImagePresenters[videoImage].Remove(videoImagePresenter);
                }
            }
        }

        #region When the video player is connected to MeltaLio Smart Client - Player sequences, suspend rendering for all sources

        /// <summary>
        /// Because this is a set, suspending the same image twice counts once, and a single resume
        /// removes it.
        /// </summary>
        public void VideoImageSuspendRendering(VideoImage videoImage)
        {
            lock (_suspendRenderingVideoImages)
            {
                _suspendRenderingVideoImages.Add(videoImage);
            }
        }

        /// <summary>
        /// Buffered frames are replayed only when the last suspended image resumes. For example,
        /// with A and B suspended, resuming A replays nothing and resuming B replays the newest
        /// frame per source. The replay goes through normal frame handling, which maps or releases
        /// each buffered surface. It is called after the suspension lock is released, so this lock
        /// is never held while `_videoImageLock` is taken.
        /// </summary>
        internal void VideoImageResumeRendering(VideoImage videoImage)
        {
            List<D3D9SurfaceRenderingInformation> d3D9SurfaceRenderingInformations = new List<D3D9SurfaceRenderingInformation>();

            lock (_suspendRenderingVideoImages)
            {
                _suspendRenderingVideoImages.Remove(videoImage);
                if (_suspendRenderingVideoImages.Any() == false)
                {
                    foreach (D3D9SurfaceRenderingInformation d3D9SurfaceRenderingInformation in _suspendRenderingD3D9SurfaceRenderingInformations.Values)
                    {
                        d3D9SurfaceRenderingInformations.Add(d3D9SurfaceRenderingInformation);
                    }
                    _suspendRenderingD3D9SurfaceRenderingInformations.Clear();
                }
            }

            if (d3D9SurfaceRenderingInformations.Any())
            {
                HandleD3D9SurfaceRenderingInformations(d3D9SurfaceRenderingInformations);
            }
        }

        #endregion

        /// <summary>
        /// The source is added with its configuration and rendering parameters before the connect
        /// operation for the same id is issued.
        /// </summary>
        public void VideoImageConnect(VideoImage videoImage, XmlDocument configurationXml, XmlDocument digitalZoomConfigurationXml, IRenderingParameters renderingParameters)
        {
            _toolkitWrapper.ExecuteSourceOperation(new AddSourceOperation(videoImage.Id, configurationXml, digitalZoomConfigurationXml, renderingParameters));
            _toolkitWrapper.ExecuteSourceOperation(new ConnectSourceOperation(videoImage.Id));
        }

        /// <summary>
        /// Issues one operation per pair, in list order. An empty list issues nothing.
        /// </summary>
        public void VideoImageUpdateConfiguration(VideoImage videoImage, List<KeyValuePair<string, string>> keyValuePairs)
        {
            foreach (KeyValuePair<string, string> keyValuePair in keyValuePairs)
            {
                _toolkitWrapper.ExecuteSourceOperation(new UpdateSourceConfigurationOperation(videoImage.Id, keyValuePair.Key, keyValuePair.Value));
            }
        }

        /// <summary>
        /// Forwards the frame-rate cap with the live request.
        /// </summary>
        public void VideoImageDoLive(VideoImage videoImage, int maxFrameRate)
        {
            _toolkitWrapper.ExecuteSourceOperation(new DoLiveSourceOperation(videoImage.Id, maxFrameRate));
        }

        /// <summary>
        /// Forwards the start time and speed with the playback request.
        /// </summary>
        public void VideoImageDoPlayback(VideoImage videoImage, DateTime timeStamp, double speed)
        {
            _toolkitWrapper.ExecuteSourceOperation(new DoPlaybackSourceOperation(videoImage.Id, timeStamp, speed));
        }

        /// <param name="fromTime">inclusive</param>
        /// <param name="toTime">exclusive</param>
        public void VideoImageClearCache(VideoImage videoImage, DateTime fromTime, DateTime toTime)
        {
            _toolkitWrapper.ExecuteSourceOperation(new ClearCacheSourceOperation(videoImage.Id, fromTime, toTime));
        }

        /// <summary>
        /// This and the following move methods each issue a single source operation for the image
        /// id and return without waiting for a frame.
        /// </summary>
        internal void VideoImageMoveFirst(VideoImage videoImage)
        {
            _toolkitWrapper.ExecuteSourceOperation(new MoveFirstSourceOperation(videoImage.Id));
        }

        internal void VideoImageMoveLast(VideoImage videoImage)
        {
            _toolkitWrapper.ExecuteSourceOperation(new MoveLastSourceOperation(videoImage.Id));
        }

        internal void VideoImageMoveNext(VideoImage videoImage)
        {
            _toolkitWrapper.ExecuteSourceOperation(new MoveNextSourceOperation(videoImage.Id));
        }

        internal void VideoImageMoveNextSequence(VideoImage videoImage)
        {
            _toolkitWrapper.ExecuteSourceOperation(new MoveNextSequenceSourceOperation(videoImage.Id));
        }

        internal void VideoImageMovePrevious(VideoImage videoImage)
        {
            _toolkitWrapper.ExecuteSourceOperation(new MovePreviousSourceOperation(videoImage.Id));
        }

        internal void VideoImageMovePreviousSequence(VideoImage videoImage)
        {
            _toolkitWrapper.ExecuteSourceOperation(new MovePreviousSequenceSourceOperation(videoImage.Id));
        }

        internal void VideoImageMoveTo(VideoImage videoImage, DateTime timeStamp)
        {
            _toolkitWrapper.ExecuteSourceOperation(new MoveToSourceOperation(videoImage.Id, timeStamp));
        }

        /// <summary>
        /// The move action is converted to the toolkit's move command before it is sent.
        /// </summary>
        internal void VideoImagePanoramicLensMove(VideoImage videoImage, PtzMoveAction action)
        {
            _toolkitWrapper.ExecuteSourceOperation(new DigitalZoomMoveSourceOperation(videoImage.Id, action.ToMoveCommand()));
        }

        /// <summary>
        /// Sends the point's X and Y coordinates as they are.
        /// </summary>
        internal void VideoImagePanoramicLensMoveRelative(VideoImage videoImage, Point relativePoint)
        {
            _toolkitWrapper.ExecuteSourceOperation(new DigitalZoomMoveRelativePointSourceOperation(videoImage.Id, relativePoint.X, relativePoint.Y));
        }

        /// <summary>
        /// The rectangle is sent as its four edges, not as position and size.
        /// </summary>
        internal void VideoImagePanoramicLensMoveRelative(VideoImage videoImage, Rect relativeRectangle)
        {
            _toolkitWrapper.ExecuteSourceOperation(new DigitalZoomMoveRelativeRectangleSourceOperation(videoImage.Id, relativeRectangle.Left, relativeRectangle.Top, relativeRectangle.Right, relativeRectangle.Bottom));
        }

        /// <summary>
        /// Unlike most calls here, the position is set directly on the wrapper instead of through a
        /// source operation, and the position text is passed through unchanged.
        /// </summary>
        internal void VideoImagePanoramicLensSetAbsolutePosition(VideoImage videoImage, string position)
        {
            _toolkitWrapper.SetDigitalZoomAbsolutePosition(videoImage.Id, position);
        }

        internal string VideoImagePanoramicLensGetAbsolutePosition(VideoImage videoImage)
        {
            return _toolkitWrapper.GetDigitalZoomAbsolutePosition(videoImage.Id);
        }

        /// <summary>
        /// Mirrors `VideoImageConnect` in reverse order. The image's D3DImages and presenters are
        /// left in place until `VideoImageClose`.
        /// </summary>
        public void VideoImageDisconnect(VideoImage videoImage)
        {
            _toolkitWrapper.ExecuteSourceOperation(new DisconnectSourceOperation(videoImage.Id));
            _toolkitWrapper.ExecuteSourceOperation(new RemoveSourceOperation(videoImage.Id));
        }

        /// <summary>
        /// Coalesces updates. Only the call that finds the dictionary empty schedules an apply, and
        /// later calls before it runs just overwrite their image's entry. For example, three
        /// updates for image A and one for B before the dispatcher gets to it produce one operation
        /// holding A's last parameters and B's.
        /// </summary>
        public void VideoImageUpdateRenderingParameters(VideoImage videoImage, IRenderingParameters renderingParameters)
        {
            bool apply = false;
            lock (_updatedRenderingParameters)
            {
                if (_updatedRenderingParameters.Any() == false)
                {
                    apply = true;
                }

                if (_updatedRenderingParameters.ContainsKey(videoImage))
                {
                    _updatedRenderingParameters[videoImage] = renderingParameters;
                }
                else
                {
                    _updatedRenderingParameters.Add(videoImage, renderingParameters);
                }
            }

            if (apply)
            {
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate() { ApplyRenderingParameters(); });
            }
        }

        /// <summary>
        /// Copies and clears the pending updates under the lock, so the next update schedules a new
        /// apply. The copy is keyed by image id, and the operation is sent after the lock is
        /// released.
        /// </summary>
        private void ApplyRenderingParameters()
        {
            Dictionary<Guid, IRenderingParameters> updatedRenderingParameters = new Dictionary<Guid, IRenderingParameters>();

            lock (_updatedRenderingParameters)
            {
                foreach (KeyValuePair<VideoImage, IRenderingParameters> updatedRenderingParameter in _updatedRenderingParameters)
                {
                    updatedRenderingParameters.Add(updatedRenderingParameter.Key.Id, updatedRenderingParameter.Value);
                }
                _updatedRenderingParameters.Clear();
            }

            if (updatedRenderingParameters.Any())
            {
                _toolkitWrapper.ExecuteSourceOperation(new UpdateRenderingParametersSourceOperation(updatedRenderingParameters));
            }
        }

        /// <summary>
        /// Forwards the tag as a source operation for the image id.
        /// </summary>
        internal void VideoImageSetImageSynchronizationTag(VideoImage videoImage, int imageSynchronizationTag)
        {
            _toolkitWrapper.ExecuteSourceOperation(new SetImageSynchronizationTagSourceOperation(videoImage.Id, imageSynchronizationTag));
        }

        /// <summary>
        /// Under `_videoImageLock`, removes the toolkit diagnostics entries and the image's
        /// mappings. It then recycles surfaces no longer used by any image and refreshes both
        /// counters. Removing the presenter list makes later registrations return false and stops
        /// frame handling from finding the image. The suspension lock is taken inside
        /// `_videoImageLock`, and no other path takes the two in the reverse order.
        /// </summary>
        public void VideoImageClose(VideoImage videoImage)
        {
            lock (_videoImageLock)
            {
                videoImage.VideoImageDiagnosticInfoHandler.RemoveToolkitDiagnosticInfos(_toolkitWrapper.DiagnosticsKeyInfos.Keys);

                _videoImageToD3DImageMapper.RemoveVideoImage(videoImage);

                CleanUpUnusedD3DImages();
                _videoImagePerformanceCounters.Set("Video source count", _videoImageToD3DImageMapper.VideoImageCount);
                _videoImagePerformanceCounters.Set("DirectX surface count", _videoImageToD3DImageMapper.D3DImageCount);

                _videoImageToVideoImagePresenters.Remove(videoImage);

                #region When the video player is connected to MeltaLio Smart Client - Player sequences, suspend rendering for all sources
                lock (_suspendRenderingVideoImages)
                {
                    _suspendRenderingVideoImages.Remove(videoImage);
                }
                #endregion
            }
        }

        /// <summary>
        /// Called from frame handling and `VideoImageClose`, both under `_videoImageLock`, and
        /// touches D3DImages, so it belongs on their dispatcher. For each unmapped D3DImage, it
        /// removes the record, releases the surface reference the mapper held, and detaches the
        /// back buffer with a null pointer so the image no longer points at the released surface.
        /// The image then goes into the cache for reuse.
        /// </summary>
        private void CleanUpUnusedD3DImages()
        {
            foreach (VideoImageToD3DImageMapper.D3DImageInfo unmappedSurface in _videoImageToD3DImageMapper.GetUnmappedD3DImages())
            {
                if (_surfaceDiagnosticsWindow != null)
                {
                    _surfaceDiagnosticsWindow.RemoveD3DImage(unmappedSurface);
                }
                _videoImageToD3DImageMapper.RemoveD3DImage(unmappedSurface);
                _toolkitWrapper.ReleaseReferenceToSurface(unmappedSurface.SurfacePointer);

                D3DImage freed = unmappedSurface.D3DImage;
                freed.Lock();
                freed.SetBackBuffer(D3DResourceType.IDirect3DSurface9, IntPtr.Zero, false);
                freed.Unlock();
                _d3dImageCache.Add(freed);
            }
        }

        /// <summary>
        /// Forwards the request by image id and returns the wrapper's bitmap as it is.
        /// </summary>
        internal Bitmap VideoImageGetCurrentImage(VideoImage videoImage)
        {
            return _toolkitWrapper.GetCurrentImage(videoImage.Id);            
        }

        /// <summary>
        /// The toolkit's tri-state value becomes true, false, or null for any other value, so a
        /// status the toolkit doesn't report stays unknown instead of becoming false.
        /// </summary>
        private static bool? ToolkitLiveStatusValueToNullableBool(ILiveStatusData.StatusValue statusValue)
        {
            if (statusValue == ILiveStatusData.StatusValue.True)
            {
                return true;
            }

            if (statusValue == ILiveStatusData.StatusValue.False)
            {
                return false;
            }

            return null;
        }

        #region Private fields

        /// <summary>
        /// Assigned in the constructor and used by every callback and frame pass to feed
        /// per-manager performance counters.
        /// </summary>
        private VideoImagePerformanceCounters _videoImagePerformanceCounters;
        /// <summary>
        /// Set after the first `AddDirtyRect` failure is logged, to silence repeats. It is cleared
        /// again by each successful `SetBackBuffer`.
        /// </summary>
        private bool _addDirtyRectExceptionLogged;

        #endregion
    }
}
