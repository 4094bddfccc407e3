/*
 * For one metadata device, this receives live or playback metadata from stream handlers, turns
 * each packet into per-frame bounding box collections, and queues them; on every tick of a shared
 * real-time ticker it picks the collection to show and pushes copies of its boxes to the consumer.
 * In live mode a local live clock is pulled toward the live time reported by the live-time
 * provider, and queued collections are shown once that clock reaches their time. In playback the
 * newest queued collection near the requested browse time is shown. The queue and the current
 * collection have separate locks because they are touched both from stream handler callbacks and
 * from the tick handler. A container builds one provider per device that supports bounding boxes,
 * passes the mode and browse-time provider on to each, and rebuilds them when the administrator
 * options change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Metadata;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.resources;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;

namespace VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes
{
    internal class BoundingBoxProvider : IDisposable
    {
        /// <summary>
        /// Passed as the message identifier when the low-priority live out-of-sync client message
        /// is added.
        /// </summary>
        private static readonly Guid LiveOutOfSyncMessageId = new Guid("22908335-4078-4481-8524-088192FB2B3C");

        /// <summary>
        /// Static, so every provider subscribes to the same ticker and advances its live clock by
        /// the same deltas. The constructor subscribes to whichever instance is held at that
        /// moment.
        /// </summary>
        private static RealTimeTicker _realTimeTicker = new RealTimeTicker(ClientApplicationConfiguration.MetadataProcessFrequencyMilliSec);
        private IMetadataLiveStreamHandler _liveStreamHandler;
        private IMetadataPlaybackStreamHandler _playbackStreamHandler;

        private IBoundingBoxConsumer _consumer;
        private ILiveTimeChangedProvider _liveTimeChangedProvider;
        private IBrowseTimeChangedProvider _browseTimeChangedProvider;
        private ILogger _logger;
        private ILogger _metadataLogger;

        /// <summary>
        /// Reference time for accepting playback data and for expiring the shown collection outside
        /// live mode. It is only updated while in Playback mode.
        /// </summary>
        private DateTime _reguestedBrowseTime = DateTime.UtcNow;
        /// <summary>
        /// BeginTime of the last packet taken from either stream. A packet with the same BeginTime
        /// is dropped as a repeat. MinValue means no packet has arrived since the last mode change.
        /// </summary>
        private DateTime _lastMetadataTimestamp = DateTime.MinValue;
        private readonly object _currentBoundingBoxesLock = new object();

        /// <summary>
        /// Target live time. It is set by LiveTimeChanged and advanced by each tick's delta, and
        /// the local clock _liveTime is steered toward it.
        /// </summary>
        private DateTime _requestedLiveTime = DateTime.UtcNow;
        /// <summary>
        /// Local live clock that decides when queued collections become visible and when incoming
        /// live packets count as stale.
        /// </summary>
        private DateTime _liveTime = DateTime.UtcNow;

        private ProviderMode _appMode;
        /// <summary>
        /// Collections in arrival order, filled by HandleMetadataReceived and drained by the tick
        /// handler.
        /// </summary>
        private List<BoundingBoxCollection> _metadataQueue = new List<BoundingBoxCollection>();
        private readonly object _metadataQueueLock = new object();
        private bool _disposed;
        /// <summary>
        /// Tolerance window from the factory. It is used both to accept packets and to expire the
        /// shown collection.
        /// </summary>
        private TimeSpan _validTime;
        /// <summary>
        /// Collection currently on screen. Null means no boxes are shown.
        /// </summary>
        private BoundingBoxCollection? _currentBoundingBoxes;
        /// <summary>
        /// Makes the out-of-sync message appear at most once per entry into live mode.
        /// </summary>
        private bool _liveOutOfSyncMessageDisplayedToUser;


        /// <summary>
        /// Providers built earlier stay subscribed to the previous ticker, so this has to be called
        /// before any provider is constructed.
        /// </summary>
        internal static void OverrideRealTimeTickerForUnitTest(RealTimeTicker realTimeTicker)
        {
            _realTimeTicker = realTimeTicker;
        }

        internal Guid DeviceId { get; }

        public enum ProviderMode
        {
            Stopped,
            Live,
            Playback
        }

        /// <summary>
        /// Either stream handler from the factory may be null; every use checks for this. The mode
        /// starts as Stopped (the default enum value), so no stream runs until SetProviderMode is
        /// called.
        /// </summary>
        public BoundingBoxProvider(Guid metaDataDeviceId, IBoundingBoxConsumer consumer,
            ILiveTimeChangedProvider liveTimeChangedProvider, IBrowseTimeChangedProvider browseTimeChangedProvider,
            BoundingBoxHelperFactory helperFactory)
        {
            DeviceId = metaDataDeviceId;
            _consumer = consumer;

            _logger = helperFactory.CreateLogger();
            _metadataLogger = helperFactory.CreateMetadataLogger();
            CreateLiveStreamHandler(helperFactory.CreateLiveStream());
            CreatePlaybackStreamHandler(helperFactory.CreatePlaybackStream());
            _validTime = helperFactory.GetValidTime();

            _liveTimeChangedProvider = liveTimeChangedProvider;
            _liveTimeChangedProvider.LiveTimeChanged += LiveTimeChangedProvider_LiveTimeChanged;
            SetBrowseTimeChangedProvider(browseTimeChangedProvider);
            _realTimeTicker.Tick += RealTimeTicker_Tick;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches every event subscription made in the constructor, disposes both handlers, and
        /// sends the consumer an empty list through ClearBoundingBoxes.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _realTimeTicker.Tick -= RealTimeTicker_Tick;
                    if (_liveStreamHandler != null)
                    {
                        _liveStreamHandler.LiveDataRecieved -= LiveStreamHandler_LiveDataRecieved;
                        _liveStreamHandler.ErrorOccurred -= LiveStreamHandler_ErrorOccurred;
                        _liveStreamHandler.Dispose();
                    }
                    if (_playbackStreamHandler != null)
                    {
                        _playbackStreamHandler.PlaybackDataRecieved -= PlaybackStreamHandler_PlaybackDataRecieved;
                        _playbackStreamHandler.Dispose();
                    }
                    _liveTimeChangedProvider.LiveTimeChanged -= LiveTimeChangedProvider_LiveTimeChanged;
                    _browseTimeChangedProvider.BrowseTimeChangedEvent -= BrowseTimeChangedProvider_BrowseTimeChanged;
                    ClearBoundingBoxes();
                }
            }
            _disposed = true;
        }


        internal void SetProviderMode(ProviderMode mode)
        {
            // Setting the mode that is already active does nothing, so streams are not restarted.
            if (_appMode != mode)
            {
                _appMode = mode;
                switch (mode)
                {
                    case ProviderMode.Stopped:
                        // Stopping a stream and clearing happen before the other stream starts, so
                        // boxes from the old mode are not shown in the new one.
                        StopLive();
                        StopPlayback();
                        ClearBoundingBoxes();
                        break;
                    case ProviderMode.Live:
                        StopPlayback();
                        ClearBoundingBoxes();
                        _liveOutOfSyncMessageDisplayedToUser = false;
                        // Snaps the local clock to the target, so live data is not judged against
                        // a clock left over from an earlier live session.
                        _liveTime = _requestedLiveTime;
                        StartLive();
                        break;
                    case ProviderMode.Playback:
                        StopLive();
                        ClearBoundingBoxes();
                        StartPlayback();
                        // Has to come after _appMode is set, because SetBrowseTime ignores calls
                        // outside Playback mode. It seeds the handler with the current browse
                        // time.
                        SetBrowseTime(_browseTimeChangedProvider.BrowseTime);
                        break;
                }
                // Resetting lets the first packet after a switch through even if it repeats the
                // last BeginTime, and it marks that packet as the first one, which suppresses the
                // out-of-sync message.
                _lastMetadataTimestamp = DateTime.MinValue;
            }
        }

        internal void SetBrowseTimeChangedProvider(IBrowseTimeChangedProvider browseTimeChangedProvider)
        {
            // Null on the call made from the constructor. After that, unhooking the old provider
            // keeps one subscription only.
            if (_browseTimeChangedProvider != null)
            {
                _browseTimeChangedProvider.BrowseTimeChangedEvent -= BrowseTimeChangedProvider_BrowseTimeChanged;
            }
            _browseTimeChangedProvider = browseTimeChangedProvider;
            _browseTimeChangedProvider.BrowseTimeChangedEvent += BrowseTimeChangedProvider_BrowseTimeChanged;
        }


        /// <summary>
        /// Re-sends the current boxes to the consumer without changing any state.
        /// </summary>
        internal void Refresh()
        {
            SignalBoundingBoxesUpdated();
        }

        #region Private Methods

        private void CreatePlaybackStreamHandler(IMetadataPlaybackStreamHandler playbackStreamHandler)
        {
            _playbackStreamHandler = playbackStreamHandler;
            if (_playbackStreamHandler != null)
            {
                _playbackStreamHandler.PlaybackDataRecieved += PlaybackStreamHandler_PlaybackDataRecieved;
            }
        }
        private void CreateLiveStreamHandler(IMetadataLiveStreamHandler liveStreamHandler)
        {
            _liveStreamHandler = liveStreamHandler;
            if (_liveStreamHandler != null)
            {
                _liveStreamHandler.LiveDataRecieved += LiveStreamHandler_LiveDataRecieved;
                _liveStreamHandler.ErrorOccurred += LiveStreamHandler_ErrorOccurred;
            }
        }

        private void ClearBoundingBoxes()
        {
            lock (_currentBoundingBoxesLock)
            {
                _currentBoundingBoxes = default(BoundingBoxCollection);
            }
            // Called outside the lock. The consumer receives an empty list because the current
            // collection is now null.
            SignalBoundingBoxesUpdated();
        }

        private void StartPlayback()
        {
            if (_playbackStreamHandler != null)
            {
                _playbackStreamHandler.StartPlayback();
            }
        }
        private void StartLive()
        {
            if (_liveStreamHandler != null)
            {
                _liveStreamHandler.StartLive();
            }
        }
        private void StopPlayback()
        {
            if (_playbackStreamHandler != null)
            {
                _playbackStreamHandler.StopPlayback();
            }
        }
        private void StopLive()
        {
            if (_liveStreamHandler != null)
            {
                _liveStreamHandler.StopLive();
            }
        }
        private void SetBrowseTime(DateTime browseTime)
        {
            // Browse time changes while in Live or Stopped mode are not stored, so entering
            // Playback re-reads the provider's BrowseTime.
            if (_appMode == ProviderMode.Playback)
            {
                _reguestedBrowseTime = browseTime;
                if (_playbackStreamHandler != null)
                {
                    _playbackStreamHandler.SetBrowseTime(_reguestedBrowseTime);
                }
            }
        }


        private void LiveStreamHandler_ErrorOccurred(object? sender, EventArgs e)
        {
            // Only the shown collection is cleared. Queued collections stay, so a later tick can
            // still show them.
            ClearBoundingBoxes();
        }

        private void LiveStreamHandler_LiveDataRecieved(object? sender, MetadataEventArgs e)
        {
            // Ignore past metadata
            if (_lastMetadataTimestamp == e.BeginTime)
            {
                return;
            }

            // True for the first packet since the last mode change. Such a packet never triggers
            // the out-of-sync message.
            bool metadataStreamTimestampRollover = _lastMetadataTimestamp == DateTime.MinValue;
            _lastMetadataTimestamp = e.BeginTime;

            DateTime liveTime = _liveTime;
            // Keeps a packet while its time plus the window is after the local clock. With a 2 s
            // window and a clock at 10:00:05, a BeginTime of 10:00:04 is kept (10:00:06 is later)
            // and 10:00:02 is dropped.
            if (e.BeginTime +_validTime > liveTime)
            {
                HandleMetadataReceived(e.Data);
            }
            else if (metadataStreamTimestampRollover == false)
            {
                // Stale live data after the first packet means the metadata lags the video, and
                // the user is told once per live session.
                if (_liveOutOfSyncMessageDisplayedToUser == false)
                {
                    Application.ControllerManager.ClientMessageController.AddMessage(VideoOS.RemoteClient.Application.resources.Strings.LiveMetadataOutOfSyncClientMessage, ClientMessagePriority.Low, LiveOutOfSyncMessageId);
                    _liveOutOfSyncMessageDisplayedToUser = true;
                }
            }
        }
        private void PlaybackStreamHandler_PlaybackDataRecieved(object? sender, MetadataEventArgs e)
        {
            // Ignore past metadata
            if (_lastMetadataTimestamp == e.BeginTime)
            {
                return;
            }

            DateTime browseTime = _reguestedBrowseTime;
            _lastMetadataTimestamp = e.BeginTime;

            // Absolute distance between the browse time and the packet, in either direction.
            TimeSpan difference;
            if (browseTime > e.BeginTime)
            {
                difference = browseTime - e.BeginTime;
            }
            else
            {
                difference = e.BeginTime - browseTime;
            }

            // With a 1 s window and a browse time of 12:00:00, packets from 11:59:59 through
            // 12:00:01 inclusive are accepted.
            if (difference <= _validTime)
            {
                HandleMetadataReceived(e.Data);
            }
        }

        /// <summary>
        /// Handles the metadata received
        /// </summary>
        /// <param name="metadataContent">Metadata</param>
        private void HandleMetadataReceived(MetadataContent? metadataContent)
        {
            // Any failure while parsing or extracting clears the shown boxes instead of passing
            // the exception to the stream handler.
            try
            {
                if (metadataContent != null)
                {
                    MetadataStream? stream = metadataContent.GetMetadataStream();
                    if (stream != null)
                    {
                        List<BoundingBoxCollection> data = ExtractBoundingBoxes(DeviceId, stream);
                        lock (_metadataQueueLock)
                        {
                            // The count is checked before the whole batch is added, so one batch
                            // can take the queue past 1000. Once the limit is reached, whole
                            // batches are dropped until ticks drain the queue.
                            if (_metadataQueue.Count < 1000)
                            {
                                _metadataQueue.AddRange(data);
                            }
                            else
                            {
                                _logger.LogDebug("Metadata queue full. Discarding latest metadata.");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogDebug("Handling of metadata received failed. Message: {Exception}", e);
                ClearBoundingBoxes();
            }
        }

        private void RealTimeTicker_Tick(object? sender, RealTimeTicker.TickEventArgs e)
        {
            // Stays null when no queued collection is due on this tick. In that case only expiry
            // of the current collection is checked.
            BoundingBoxCollection? boundingBoxes = null;

            DateTime earliest;
            DateTime latest;
            if (_appMode == ProviderMode.Live)
            {
                // Based on the current number of milliseconds passed, which should STAY the same for multiple metadata providers,
                // determine adjustment of the '_liveTime' variable used to select bounding boxes to show
                _requestedLiveTime = _requestedLiveTime.AddMilliseconds(e.Delta);
                // Advances the local clock by the same delta as the target, then removes part or
                // all of the remaining gap between them.
                DateTime localLiveTime = _liveTime.AddMilliseconds(e.Delta);

                TimeSpan timeDifference = localLiveTime - _requestedLiveTime;
                double resetAmountMs;
                // A gap over 100 ms is removed in one step. A smaller gap is divided by 500 /
                // Interval: with an Interval of 50 the divisor is 10, so a 40 ms gap shrinks by 4
                // ms on this tick. The cast to long truncates, so a gap below the divisor gets no
                // correction.
                if (Math.Abs(timeDifference.TotalMilliseconds) > 100)
                {
                    resetAmountMs = timeDifference.TotalMilliseconds;
                }
                else
                {
                    resetAmountMs = (long)(timeDifference.TotalMilliseconds / (500d / _realTimeTicker.Interval));
                }

                localLiveTime = localLiveTime.AddMilliseconds(-resetAmountMs);
                _liveTime = localLiveTime;
                // Window around the local clock; a shown collection outside it expires.
                earliest = localLiveTime.Subtract(_validTime);
                latest = localLiveTime.Add(_validTime);

                lock (_metadataQueueLock)
                {
                    // Removes every collection whose time has reached the local clock and keeps
                    // the last one removed. It stops at the first collection still in the future.
                    // Only within one batch does ExtractBoundingBoxes sort collections by time.
                    while (_metadataQueue.Any())
                    {
                        if (_metadataQueue.First().UtcTime <= localLiveTime)
                        {
                            boundingBoxes = _metadataQueue.First();
                            _metadataQueue.RemoveAt(0);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // Outside live mode, only the newest queued collection matters and the rest are
                // discarded. The window is taken around the requested browse time, and this
                // applies in Stopped mode as well.
                lock (_metadataQueueLock)
                {
                    boundingBoxes = _metadataQueue.LastOrDefault();
                    _metadataQueue.Clear();
                }
                earliest = _reguestedBrowseTime.Subtract(_validTime);
                latest = _reguestedBrowseTime.Add(_validTime);
            }

            bool metadataTicked = false;
            lock (_currentBoundingBoxesLock)
            {
                // A new collection always replaces the current one, even when it is empty.
                // Otherwise the current collection is cleared once its time leaves [earliest,
                // latest].
                if (boundingBoxes != null)
                {
                    _currentBoundingBoxes = boundingBoxes;
                    metadataTicked = true;
                }
                else if (_currentBoundingBoxes != null)
                {
                    if (_currentBoundingBoxes.UtcTime < earliest || 
                        _currentBoundingBoxes.UtcTime > latest)
                    {
                        _currentBoundingBoxes = default(BoundingBoxCollection);
                        metadataTicked = true;
                    }
                }
            }

            // The consumer is only notified when the shown collection changed on this tick.
            if (metadataTicked)
            {
                SignalBoundingBoxesUpdated();
            }
        }

        private void LiveTimeChangedProvider_LiveTimeChanged(object? sender, EventArgs<DateTime> e)
        {
            // The new target is not applied at once. Later ticks steer _liveTime toward it through
            // the reset logic.
            _requestedLiveTime = e.Value;
        }
        private void BrowseTimeChangedProvider_BrowseTimeChanged(object sender, Controllers.BrowseController.TimeEventArgs e)
        {
            SetBrowseTime(e.Time);
        }


        private void SignalBoundingBoxesUpdated()
        {
            // Each box is cloned under the lock, so the consumer gets its own copies. The consumer
            // is called outside the lock, and with an empty list when nothing is current.
            List<BoundingBox> boundingBoxes = new List<BoundingBox>();
            lock (_currentBoundingBoxesLock)
            {
                if (_currentBoundingBoxes != null)
                {
                    foreach (BoundingBox bb in _currentBoundingBoxes)
                    {
                        boundingBoxes.Add(bb.Clone());
                    }
                }
            }

            _consumer.BoundingBoxesUpdated(boundingBoxes, DeviceId);
        }

        /// <summary>
        /// Returns a list of bounding box collections ordered by frame time. Each collection holds the bounding boxes of one frame,
        /// one per object ID.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="streamData"></param>
        /// <returns></returns>
        private List<BoundingBoxCollection> ExtractBoundingBoxes(Guid deviceId, MetadataStream streamData)
        {
            // Grouped by frame time, then by object ID. A later box with the same time and object
            // ID, including one from another VideoAnalytics item, overwrites the earlier one.
            Dictionary<DateTime, Dictionary<int, BoundingBox>> boundingBoxes = new Dictionary<DateTime, Dictionary<int, BoundingBox>>();

            if (streamData != null)
            {
                foreach (VideoAnalytics analytics in streamData.VideoAnalyticsItems)
                {
                    foreach (Frame frame in analytics.Frames)
                    {
                        DateTime utctime = frame.UtcTime;
                        if (!boundingBoxes.ContainsKey(frame.UtcTime))
                        {
                            // The time key is added before any object is checked, so a frame with
                            // no usable boxes still yields an empty collection, and showing it
                            // clears the display.
                            boundingBoxes.Add(frame.UtcTime, new Dictionary<int, BoundingBox>());
                        }

                        foreach (OnvifObject obj in frame.Objects)
                        {
                            int objId = obj.ObjectId;
                            Appearance? appearance = obj.Appearance;
                            if (appearance != null)
                            {
                                Shape? shape = appearance.Shape;
                                if (shape != null && shape.BoundingBox != null)
                                {
                                    // The frame's time is converted to UTC for the box, and both
                                    // the appearance and frame transformations are passed on.
                                    BoundingBox box = new BoundingBox(deviceId, objId, shape.BoundingBox, utctime.ToUniversalTime(), appearance.Transformation, frame.Transformation);
                                    // A box with no area is logged to the metadata logger and left
                                    // out of its frame's collection.
                                    if (box.HasArea())
                                    {
                                        if (appearance.Description != null)
                                        {
                                            BoundingBoxText text = new BoundingBoxText(appearance.Description, appearance.Transformation, frame.Transformation);
                                            box.BoundingBoxText = text;
                                        }
                                        boundingBoxes[frame.UtcTime][box.ObjectId] = box;
                                    }
                                    else
                                    {
                                        _metadataLogger.LogWarning("Bounding box dimensions are invalid. Bounding box MUST span an area. Device ID: {DeviceId}, UTC Time: {UtcTime}, Object ID: {ObjectId}, Actual values: {BoundingBox}",
                                            deviceId, utctime.ToUniversalTime().ToString("O"), objId, shape.BoundingBox);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Sorted by ascending frame time, which the live dequeue loop in RealTimeTicker_Tick
            // depends on within a batch.
            return boundingBoxes.OrderBy(x => x.Key).Select(x => new BoundingBoxCollection(x.Key, x.Value.Select(y => y.Value).ToList())).ToList();
        }

        #endregion
    }

    /// <summary>
    /// Holds one BoundingBoxProvider per device that supports bounding boxes. It keeps the current
    /// mode, browse-time provider and device list so providers can be rebuilt.
    /// </summary>
    internal class BoundingBoxProviderContainer : IDisposable
    {
        private IBoundingBoxConsumer _consumer;
        private bool _disposed;
        private ILiveTimeChangedProvider _liveTimeChangedProvider;
        private IBrowseTimeChangedProvider _browseTimeChangedProvider;
        private readonly List<BoundingBoxProvider> _providers = new List<BoundingBoxProvider>();
        private IList<MetadataDevice> _devices;
        private BoundingBoxProvider.ProviderMode _providerMode;

        private static bool ShowLiveBoundingBoxes
        {
            get
            {
                // Only an explicit Unavailable value turns live boxes off. A missing option,
                // another option type or a null OptionManager all give true.
                if (Application.ControllerManager.ApplicationController.OptionManager?.GetOption(OptionId.ShowLiveMetadataBoundingBoxes) is EnumOption ShowLiveMetadataBoundingBoxes)
                {
                    if ((OptionAvailable)ShowLiveMetadataBoundingBoxes.Value == OptionAvailable.Unavailable)
                    {
                        // Administrator has chosen to turn off client bounding boxes
                        return false;
                    }

                    // default user value should not matter here. whether it is on or off we show them so just return true.
                    return true;
                }

                // default to on
                return true;
            }
        }

        private static bool ShowPlaybackBoundingBoxes
        {
            get
            {

                // Same rule as ShowLiveBoundingBoxes, applied to the playback option.
                if (Application.ControllerManager.ApplicationController.OptionManager?.GetOption(OptionId.ShowPlaybackMetadataBoundingBoxes) is EnumOption ShowPlaybackMetadataBoundingBoxes)
                {
                    if ((OptionAvailable)ShowPlaybackMetadataBoundingBoxes.Value == OptionAvailable.Unavailable)
                    {
                        // Administrator has chosen to turn off client bounding boxes
                        return false;
                    }

                    // default user value should not matter here. whether it is on or off we show them so just return true.
                    return true;
                }

                // default to on
                return true;
            }
        }

        public BoundingBoxProvider.ProviderMode ProviderMode
        {
            get
            {
                return _providerMode;
            }
        }

        public BoundingBoxProviderContainer(IBoundingBoxConsumer consumer, ILiveTimeChangedProvider liveTimeChangedProvider,
            IBrowseTimeChangedProvider browseTimeChangedProvider)
        {
            _consumer = consumer;
            _liveTimeChangedProvider = liveTimeChangedProvider;
            _browseTimeChangedProvider = browseTimeChangedProvider;

            // Subscribed here and removed in Dispose. Changes to either bounding box option
            // trigger a rebuild.
            Application.ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    CleanupBoundingBoxProviders();
                    Application.ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
                }
            }
            _disposed = true;
        }

        /// <summary>
        /// Sets the BrowseTimeChanged event provider in the running BoundingBoxProvider objects
        /// </summary>
        /// <param name="browseTimeChangedProvider"></param>
        internal void SetBrowseTimeChangedProvider(IBrowseTimeChangedProvider browseTimeChangedProvider)
        {
            // Stored as well as passed on, so providers created later by SetDevice use the new
            // provider.
            _browseTimeChangedProvider = browseTimeChangedProvider;
            foreach (BoundingBoxProvider boundingBoxProvider in _providers)
            {
                boundingBoxProvider.SetBrowseTimeChangedProvider(browseTimeChangedProvider);
            }
        }


        internal void SetDevice(IList<MetadataDevice> devices)
        {
            // The list is stored before cleanup, so an option change can rebuild from it. A null
            // list just removes every provider.
            _devices = devices;
            CleanupBoundingBoxProviders();

            if (devices != null)
            {
                bool showLiveBoundingBoxes = ShowLiveBoundingBoxes;
                bool showPlaybackBoundingBoxes = ShowPlaybackBoundingBoxes;
                // When both options are off, no providers are created, and since cleanup already
                // ran, no boxes are shown at all.
                if (showLiveBoundingBoxes || showPlaybackBoundingBoxes)
                {
                    foreach (MetadataDevice metadataDevice in devices)
                    {
                        if (metadataDevice.SupportsMetadataType(MetadataTypeType.BoundingBox))
                        {
                            BoundingBoxProvider provider = new BoundingBoxProvider(metadataDevice.DeviceId, _consumer,
                                _liveTimeChangedProvider, _browseTimeChangedProvider,
                                new BoundingBoxHelperFactory(metadataDevice, showLiveBoundingBoxes, showPlaybackBoundingBoxes));
                            // Each new provider starts in the container's current mode, so devices
                            // replaced while running keep streaming.
                            provider.SetProviderMode(_providerMode);
                            _providers.Add(provider);
                        }
                    }
                }
            }
        }

        internal void SetProviderMode(BoundingBoxProvider.ProviderMode providerMode)
        {
            // Stored so providers created later by SetDevice start in this mode.
            _providerMode = providerMode;
            foreach (BoundingBoxProvider provider in _providers)
            {
                provider.SetProviderMode(providerMode);
            }
        }

        internal void Refresh()
        {
            foreach (BoundingBoxProvider provider in _providers)
            {
                provider.Refresh();
            }
        }

        #region Private methods


        private void CleanupBoundingBoxProviders()
        {
            foreach (BoundingBoxProvider provider in _providers)
            {
                // Disposing each provider stops its streams and sends its consumer an empty list
                // for its device.
                provider.Dispose();
            }
            _providers.Clear();
        }

        private void OptionManager_OptionChanged(object? sender, OptionChangedEventArgs e)
        {
            // Rebuilding re-reads both options, so turning one off disposes the providers and
            // turning it back on recreates them.
            if (e.HasOptionChanged(OptionId.ShowLiveMetadataBoundingBoxes) || 
                e.HasOptionChanged(OptionId.ShowPlaybackMetadataBoundingBoxes))
            {
                SetDevice(_devices);
            }
        }

        #endregion
    }
}
