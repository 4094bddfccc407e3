/*
 * Keeps the feeds of one control, keyed by device id, and fills them from the device provider's
 * media and IO state events. Each handled event updates the feed under the feed's own lock, queues
 * it in _updatedFeeds and sets an auto-reset event. A consumer waiting on EventHandles then calls
 * GetUpdatedFeedsAndClear. The reader-writer lock guards the dictionary, lock(this) serializes
 * UpdateConfiguration against Dispose, and a separate lock guards the update queue. Dispose raises
 * a flag that every handler checks, unsubscribes, drops pending updates and releases media frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;

using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.WebServer
{
    class FeedDataHandler : IDisposable,
        IFeedDataHandler
    {
        /// <summary>
        /// Current feeds by device id; read under the reader lock, and after construction changed
        /// only under the writer lock in UpdateConfiguration.
        /// </summary>
        private Dictionary<Guid, FeedData> _feeds = new Dictionary<Guid, FeedData>();
        /// <summary>
        /// Feeds changed since the last drain; SetFeedAsUpdated adds without checking, so one feed
        /// can appear more than once.
        /// </summary>
        private List<FeedData> _updatedFeeds = new List<FeedData>();
        /// <summary>
        /// Auto-reset, so each Set releases one waiter and then clears itself; several Sets before
        /// a wait collapse into one wakeup, and the single drain still picks up every queued feed.
        /// </summary>
        private EventWaitHandle _feedsChangedEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
        /// <summary>
        /// One-element array holding _feedsChangedEvent, filled in the constructor and exposed
        /// through EventHandles.
        /// </summary>
        private EventWaitHandle[] _eventHandles = new EventWaitHandle[1];
        /// <summary>
        /// Acquired with an infinite timeout throughout, so callers block rather than fail.
        /// </summary>
        private ReaderWriterLock _feedsLock = new ReaderWriterLock();
        private Guid _feedId;
        private IDeviceProvider _driverProvider;
        /// <summary>
        /// Volatile so provider event threads see the flag as soon as Dispose raises it, without
        /// taking a lock.
        /// </summary>
        private volatile bool _isDisposed;

        /// <param name="id">FeedID</param>
        // Read access should be made before the _feedsChanged is signalled
        public FeedData Guid2FeedData(Guid id)
        {
            // The reader lock lets many concurrent event lookups run while excluding
            // UpdateConfiguration's writes; an unknown id falls through to null.
            _feedsLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                FeedData feedData;
                if (_feeds.TryGetValue(id, out feedData))
                {
                    return feedData;
                }
            }
            finally
            {
                _feedsLock.ReleaseReaderLock();
            }
            return null;
        }

        public List<FeedData> GetUpdatedFeedsAndClear()
        {
            lock (_updatedFeeds)
            {
                // Copy and clear happen under one lock, so a feed queued concurrently lands either
                // in this snapshot or in the next, never lost between the two.
                List<FeedData> retVal = new List<FeedData>(_updatedFeeds);
                _updatedFeeds.Clear();
                return retVal;
            }
        }

        /// <summary>
        /// Corresponds to the Control ID for an operator, 
        /// an instance of a web page loaded by a specific user.
        /// </summary>
        public Guid FeedId
        {
            get { return _feedId; }
        }

        public EventWaitHandle[] EventHandles
        {
            get { return _eventHandles; }
        }

        /// <summary>
        /// New media for some attribute used by stream is ready to be read.
        /// </summary>
        public void SetFeedAsUpdated(FeedData feed)
        {
            // The feed is queued before the event is set, so a woken consumer cannot run before
            // the entry exists.
            lock (_updatedFeeds)
                _updatedFeeds.Add(feed);

            _feedsChangedEvent.Set();
        }

        public FeedDataHandler(Guid controlID, IDeviceProvider deviceProvider, FeedData[] feeds)
        {
            // The wait-handle array is wired before any event subscription could signal.
            _eventHandles[0] = _feedsChangedEvent;
            _feedId = controlID;

            // A null array or a duplicate device id throws here, the latter from Dictionary.Add.
            foreach (FeedData feed in feeds)
            {
                _feeds.Add(feed.ID, feed);
            }
            _driverProvider = deviceProvider;
            // Handlers are attached last, after _feeds is filled, so an event arriving at once can
            // already find its feed.
            _driverProvider.DeviceStateChanged += driverManager_DeviceStateChanged;
            _driverProvider.MediaReceivedEvent += driverManager_MediaReceived;
        }

        // Write access MUST be made before the _feedsChanged is signalled
        public void UpdateConfiguration(FeedData[] feeds)
        {
            // Three phases: under lock(this) it diffs old and new feeds and applies the changes
            // under the writer lock; outside the lock it reads cached IO states from the provider;
            // then under lock(this) again it attaches that data and signals the new IO feeds.
            Hashtable feedsToRemove = new Hashtable();
            Hashtable feedsToAdd = new Hashtable();
            lock (this)
            {
                if (_isDisposed)
                {
                    return;
                }

                foreach (FeedData existingFeed in _feeds.Values)
                {
                    // Every current feed starts as a removal candidate and matches are taken back
                    // out below; for example, current {A,B} and new {B,C} leave A to remove and C
                    // to add.
                    feedsToRemove.Add(existingFeed.ID, existingFeed);    //add all current feeds for deletion 
                }

                foreach (FeedData newFeed in feeds)
                {
                    // An id that is new to _feeds but appears twice in the array makes
                    // Hashtable.Add throw further down.
                    if (_feeds.ContainsKey(newFeed.ID))  //check if the new feed is already in our list of feeds
                    {
                        feedsToRemove.Remove(newFeed.ID);//then dont delete it

                        //update current media settings
                        if (newFeed is MediaFeedData) //handle mediafeed data
                        {
                            MediaFeedData newMediaFeed = newFeed as MediaFeedData;
                            // An existing media feed keeps its stored object; only Fps and
                            // UseRecPipe are copied over, under the feed's lock so the media
                            // handler never sees a half-applied change.
                            MediaFeedData currentMediaFeed = _feeds[newFeed.ID] as MediaFeedData;
                            lock (currentMediaFeed)
                            {
                                bool feedChangeMade = false;
                                if (currentMediaFeed.Fps != newMediaFeed.Fps)
                                {
                                    // The Fps setter also recomputes TimeBetweenFrames and makes
                                    // the next frame due at once.
                                    currentMediaFeed.Fps = newMediaFeed.Fps;
                                    feedChangeMade = true;
                                }
                                if (currentMediaFeed.UseRecPipe != newMediaFeed.UseRecPipe)
                                {
                                    currentMediaFeed.UseRecPipe = newMediaFeed.UseRecPipe;
                                    feedChangeMade = true;
                                }

                                if (feedChangeMade)
                                {
                                    // Any change resets LastFrameIndex to -1, the same value a
                                    // keyframe sets in the media handler.
                                    currentMediaFeed.LastFrameIndex = -1;
                                }
                            }
                        }
                    }
                    else
                    {
                        feedsToAdd.Add(newFeed.ID, newFeed);//otherwise add it
                    }
                }

                // Only the dictionary mutation holds the writer lock, which keeps readers blocked
                // for as short a time as possible.
                _feedsLock.AcquireWriterLock(Timeout.Infinite);
                try
                {
                    foreach (FeedData feedToRemove in feedsToRemove.Values)
                    {
                        FeedData feed;
                        if (_feeds.TryGetValue(feedToRemove.ID, out feed))
                        {
                            var mediaFeed = feed as MediaFeedData;
                            if (mediaFeed != null)
                            {
                                // prevent use of image after dispose
                                lock (mediaFeed)
                                {
                                    mediaFeed.Dispose();
                                }
                            }
                            _feeds.Remove(feedToRemove.ID);
                        }
                    }

                    foreach (FeedData feedToAdd in feedsToAdd.Values)
                    {
                        _feeds.Add(feedToAdd.ID, feedToAdd);
                    }
                }
                finally
                {
                    _feedsLock.ReleaseWriterLock();
                }
            }

            // The provider is queried with lock(this) released, so this phase holds none of the
            // handler's locks while calling out.
            Hashtable newFeedsIODataHashtable = new Hashtable();
            foreach (FeedData feedToAdd in feedsToAdd.Values)
            {
                if (feedToAdd is IOFeedData)
                {
                    IOFeedData.IOData newIOData = new IOFeedData.IOData();

                    // If the device is not found, the IOData keeps its defaults, and the feed is
                    // still attached and signalled.
                    var device = _driverProvider.GetDeviceInstance(feedToAdd.ID);
                    if (device != null)
                    {
                        newIOData.StateChanged = false;
                        newIOData.IOState = device.CachedIOState;
                    }

                    newFeedsIODataHashtable.Add(feedToAdd.ID, newIOData);
                }
            }

            lock (this)
            {
                // A Dispose that ran during the provider queries stops the method here, so nothing
                // is signalled after disposal.
                if (_isDisposed)
                {
                    return;
                }

                foreach (FeedData feedToAdd in feedsToAdd.Values)
                {
                    if (feedToAdd is IOFeedData)
                    {
                        IOFeedData ioFeedData = feedToAdd as IOFeedData;
                        // Replaces the default IOData the feed was built with by one carrying the
                        // cached state, then queues the feed so the consumer receives the starting
                        // IO state.
                        ioFeedData.Data = newFeedsIODataHashtable[feedToAdd.ID] as IOFeedData.IOData;
                        SetFeedAsUpdated(ioFeedData);
                    }
                }
            }
        }

        /// <param name="args"></param>
        /// <param name="sender"> </param>
        void driverManager_MediaReceived(object sender, MediaReceivedEventArgs args)
        {
            // Checked once without a lock to skip work cheaply, then again under the feed lock
            // because Dispose can run in between.
            if (_isDisposed)
            {
                return;  // stop this from adding media after the object has been disposed
            }


            //feed is changed
            MediaFeedData feedData = Guid2FeedData(args.DeviceId) as MediaFeedData;
            if (feedData != null)
            {
                lock (feedData)
                {
                    if (_isDisposed)
                    {
                        return;  // don't add more frames to the queue, it will just grow and never drain.
                    }

                    // A frame is used only when it comes from the pipe the feed asked for: live
                    // frames when UseRecPipe is false, recording frames when it is true.
                    if (!feedData.UseRecPipe && args.LivePipe || feedData.UseRecPipe && args.RecPipe)
                    {
                        // With Fps -1 every matching frame is taken; otherwise only keyframes are
                        // considered.
                        if (feedData.Fps == -1 ||
                            args.Frame.IsKeyframe)  //ignore frames all together if we know they are never needed.
                        {
                            feedData.Frame = args.Frame;
                            feedData.AverageFrameSize = args.AverageFrameSize;
                            feedData.ActualFps = args.ActualFps;
                            feedData.RecPipe = feedData.UseRecPipe && args.RecPipe;

                            if (args.Frame.IsKeyframe)
                                feedData.LastFrameIndex = -1;

                            // With Fps -1 each stored frame is signalled at once, skipping the
                            // rate limit below.
                            if (feedData.Fps == -1)
                            {
                                SetFeedAsUpdated(feedData);
                                return;
                            }

                            // Rate limit; the frame above is stored even when not signalled. At
                            // Fps 2 the interval is 0.5 s. The first keyframe, at 10.0 s, passes
                            // because NextTimeToUse starts at MinValue; adding 0.5 s still leaves
                            // it in the past, so it restarts at 10.5 s. A keyframe at 10.2 s is
                            // stored but not signalled.
                            if (feedData.NextTimeToUse <= feedData.Frame.Timestamp)
                            {
                                feedData.NextTimeToUse += feedData.TimeBetweenFrames;
                                if (feedData.NextTimeToUse < feedData.Frame.Timestamp)
                                {
                                    feedData.NextTimeToUse =
                                        feedData.Frame.Timestamp + feedData.TimeBetweenFrames;
                                }
                                SetFeedAsUpdated(feedData);
                            }
                        }
                    }
                }
            }
        }

        private void driverManager_DeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
        {
            // Only real IO state transitions are forwarded; other state changes, and devices
            // without an IO feed, are ignored.
            if (e.StateChanged && !_isDisposed)
            {
                var newState = e.State;
                var oldState = e.OldState;
                if (newState.IOState != oldState.IOState)
                {
                    IOFeedData ioFeedData = Guid2FeedData(e.DeviceID) as IOFeedData;
                    if (ioFeedData != null)  //feed is already existing
                    {
                        lock (ioFeedData)
                        {
                            // StateChanged is set to true here, unlike the starting data from
                            // UpdateConfiguration, where it is false.
                            ioFeedData.Data.StateChanged = true;
                            ioFeedData.Data.IOState = newState.IOState;
                            SetFeedAsUpdated(ioFeedData);
                        }
                    }
                }
            }

        }

        public void Dispose()
        {
            // A second call returns at once.
            if (_isDisposed)
            {
                return;
            }
            // The flag is raised first so handlers already running bail out at their next check,
            // even before the subscriptions are removed.
            _isDisposed = true;
            // first we lock the deviceProvider from sending more data, such that we can remove all pending data afterwards without new incoming data
            RegisteredControlChannels.UnRegister(_feedId, this);
            // as _isDisposed is true this object will not handle new frame data from the DriverManager or state changed
            lock (this)
            {
                // Unsubscribing under lock(this) keeps it from interleaving with
                // UpdateConfiguration's locked phases.
                _driverProvider.MediaReceivedEvent -= driverManager_MediaReceived;
                _driverProvider.DeviceStateChanged -= driverManager_DeviceStateChanged;
            }

            lock (_updatedFeeds)
            {
                // Pending updates are dropped, so a consumer draining after disposal gets an empty
                // list.
                _updatedFeeds.Clear();
            }

            // prevent FeedData frames from being used in socket communication
            lock (this)
            {
                // IO feeds hold no frame and need no release; media feeds are disposed under their
                // own lock, so a handler already inside that lock finishes first.
                foreach (var feed in _feeds.Values)
                {
                    var mediaFeed = feed as MediaFeedData;
                    if (mediaFeed != null)
                    {
                        lock (mediaFeed)
                        {
                            mediaFeed.Dispose();
                        }
                    }
                }
            }
        }
    }
}
