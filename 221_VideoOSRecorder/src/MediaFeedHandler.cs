/*
 * Holds the latest frame and the last keyframe of one stream, and lets consumers wait for new
 * frames through ManualResetEvents. A producer calls PutFrame, which swaps the held frames under a
 * write lock, adjusts their reference counts and sets every registered event. Consumers then call
 * GetNextMedia with the sync timestamp and frame index they last saw, and get either the active
 * frame or the next frame of its GOP. Each frame handed out has its reference count raised, and
 * the caller gives it back through ReleaseFrame. SignalStreamRemoved wakes all waiters so they can
 * check StreamRemoved.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;

namespace VideoOS.Recorder;

internal sealed class MediaFeedHandler : IMediaFeedHandler
{
    /// <summary>
    /// Guards activeMedia, lastKeyFrame and eventList; readers such as GetNextMedia share it, while
    /// anything that changes frames or registrations takes it exclusively.
    /// </summary>
    private readonly ReaderWriterLockSlim rwLock = new ReaderWriterLockSlim();
    /// <summary>
    /// Holds one reference count on the newest frame put in; a keyframe stored here and in
    /// lastKeyFrame is counted twice.
    /// </summary>
    private GenericFrame activeMedia;
    private GenericFrame lastKeyFrame;
    private Guid deviceId;
    private Guid streamRefId;
    /// <summary>
    /// The same event may be added more than once, and Remove takes out only one occurrence, so the
    /// count reflects each RegisterEvent call.
    /// </summary>
    private List<ManualResetEvent> eventList;

    public event EventHandler<MediaFeedRegistrationChangedEventArgs> RegistrationChanged;

    public bool StreamRemoved { get; private set; }

    public MediaFeedHandler(Guid deviceId, Guid streamRefId)
    {
        this.deviceId = deviceId;
        this.streamRefId = streamRefId;
        this.eventList = new List<ManualResetEvent>();
    }

    public void RegisterEvent(ManualResetEvent manualResetEvent, DateTime lastSyncTime, int lastFrameIndex)
    {
        if (manualResetEvent == null)
        {
            throw new ArgumentNullException(nameof(manualResetEvent));
        }

        rwLock.EnterWriteLock();

        try
        {
            // Starts the event cleared, then sets it only if the caller is behind, so a new
            // consumer does not wait when a frame it has not seen is already held.
            manualResetEvent.Reset();

            if (activeMedia != null)
            {
                // A differing sync timestamp or frame index means the active frame is not the one
                // the caller last consumed.
                if (activeMedia.SyncTimestamp != lastSyncTime || activeMedia.FrameIndex != lastFrameIndex)
                {
                    manualResetEvent.Set();
                }
            }

            eventList.Add(manualResetEvent);
        }
        finally
        {
            rwLock.ExitWriteLock();
        }

        // Raised after the write lock is released, so subscribers run without holding it.
        OnRegistrationChanged();
    }

    public void UnregisterEvent(ManualResetEvent manualResetEvent)
    {
        if (manualResetEvent == null)
        {
            throw new ArgumentNullException(nameof(manualResetEvent));
        }

        rwLock.EnterWriteLock();

        try
        {
            manualResetEvent.Reset();

            if (eventList.Contains(manualResetEvent))
            {
                eventList.Remove(manualResetEvent);
            }
        }
        finally
        {
            rwLock.ExitWriteLock();
        }

        OnRegistrationChanged();
    }

    public int FindRegisteredEventCount()
    {
        rwLock.EnterReadLock();
        try
        {
            return eventList.Count;
        }
        finally
        {
            rwLock.ExitReadLock();
        }
    }

    private void OnRegistrationChanged()
    {
        RegistrationChanged?.Invoke(this, new MediaFeedRegistrationChangedEventArgs(streamRefId));
    }

    public void SignalStreamRemoved()
    {
        rwLock.EnterWriteLock();

        try
        {
            // Only the flag changes; held frames are kept until ClearFrames is called.
            StreamRemoved = true;

            // Wakes every waiter so it can see StreamRemoved instead of blocking for a frame that
            // will not come.
            for (int i = 0; i < eventList.Count; i++)
            {
                eventList[i].Set();
            }
        }
        finally
        {
            rwLock.ExitWriteLock();
        }
    }

    public void PutFrame(GenericFrame frame)
    {
        if (frame == null)
        {
            throw new ArgumentNullException(nameof(frame));
        }

        rwLock.EnterWriteLock();

        try
        {
            // Migrate reference, releasing the previous media and keeping the new media.
            if (activeMedia != null)
            {
                // Drops the count this handler took on the previous frame before replacing it.
                activeMedia.DecrementReferenceCount();
            }

            activeMedia = frame;
            frame.IncrementReferenceCount();

            // A keyframe also replaces lastKeyFrame, taking a second count so each field owns its
            // own reference.
            if (frame.IsKeyframe)
            {
                if (lastKeyFrame != null)
                {
                    lastKeyFrame.DecrementReferenceCount();
                }

                lastKeyFrame = frame;
                frame.IncrementReferenceCount();
            }

            // Sets every registered event so each waiting consumer calls GetNextMedia again.
            for (int i = 0; i < eventList.Count; i++)
            {
                eventList[i].Set();
            }
        }
        finally
        {
            rwLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Returns the active frame, or the frame following the given frame index within the active frame's GOP.
    /// The caller has to release the returned frame by calling ReleaseFrame or by decrementing the reference counter frame.DecrementReferenceCount()
    /// </summary>
    /// <returns>The next frame, or null if there is no active frame.</returns>
    public GenericFrame GetNextMedia(ManualResetEvent manualResetEvent, DateTime lastSyncTime, int lastFrameIndex)
    {
        if (manualResetEvent == null)
        {
            throw new ArgumentNullException(nameof(manualResetEvent));
        }

        GenericFrame frame = null;
        rwLock.EnterReadLock();

        try
        {
            if (activeMedia != null)
            {
                frame = activeMedia;

                // A keyframe is returned as is, with no catch-up over earlier frames, and the
                // event is cleared.
                if (frame.IsKeyframe)
                {
                    manualResetEvent.Reset();
                }
                else
                {
                    // A new sync timestamp means the caller's index belongs to another GOP, so it
                    // restarts from -1 and asks for frame 0.
                    if (frame.SyncTimestamp != lastSyncTime)
                    {
                        lastFrameIndex = -1;
                    }

                    // Example: last index 5 and active index 6 returns the active frame and clears
                    // the event; last index 3 and active index 6 returns frame 4 from the GOP and
                    // leaves the event set so the caller comes back for frame 5.
                    if (lastFrameIndex + 1 == frame.FrameIndex)
                    {
                        manualResetEvent.Reset();
                    }
                    else
                    {
                        frame = frame.ParentGop.GetGenericFrame(lastFrameIndex + 1);
                    }
                }

                // The caller now owns this count and must release it through ReleaseFrame or
                // DecrementReferenceCount.
                frame.IncrementReferenceCount();
            }
            else
            {
                // With no active frame the event is cleared and null is returned, so the caller
                // waits for the next PutFrame.
                manualResetEvent.Reset();
            }
        }
        finally
        {
            rwLock.ExitReadLock();
        }

        return frame;
    }

    public GenericFrame FindLastKeyframe()
    {
        rwLock.EnterReadLock();

        try
        {
            if (lastKeyFrame == null)
            {
                return null;
            }

            // Increment reference counter
            lastKeyFrame.IncrementReferenceCount();

            return lastKeyFrame;
        }
        finally
        {
            rwLock.ExitReadLock();
        }
    }

    public void ClearFrames(bool onlyActiveMedia)
    {
        rwLock.EnterWriteLock();

        try
        {
            if (activeMedia != null)
            {
                activeMedia.DecrementReferenceCount();
                activeMedia = null;
            }

            // Passing true releases only the active frame and keeps the last keyframe for
            // FindLastKeyframe and GetCurrentResolution.
            if (lastKeyFrame != null && !onlyActiveMedia)
            {
                lastKeyFrame.DecrementReferenceCount();
                lastKeyFrame = null;
            }
        }
        finally
        {
            rwLock.ExitWriteLock();
        }
    }

    public void ReleaseFrame(ref GenericFrame frame)
    {
        if (frame == null)
        {
            throw new ArgumentNullException(nameof(frame));
        }

        // Decrement reference counter
        frame.DecrementReferenceCount();
        // Clears the caller's variable through the ref parameter so it cannot release the same
        // count twice.
        frame = null;
    }

    /// <summary>
    /// Get width and height of current video resolution.
    /// </summary>
    /// <param name="width">The width of the video resolution.</param>
    /// <param name="height">The height of the video resolution.</param>
    /// <returns>
    /// true if the resolution could be determined; otherwise false.
    /// </returns>
    public bool GetCurrentResolution(out int width, out int height)
    {
        // Both outputs stay 0 whenever false is returned.
        width = 0;
        height = 0;
        rwLock.EnterReadLock();
        try
        {
            // The size is read from the last keyframe, not the active frame, so it stays unknown
            // until a keyframe has arrived.
            if (this.lastKeyFrame != null)
            {
                using (ISimpleVideoAnalysis analysis = MediaProcessingFactory.Instance.CreateSimpleVideoAnalysis())
                {
                    var size = analysis.FindVideoSize(this.lastKeyFrame);
                    if (size != null && size.HasValue)
                    {
                        width = size.Width;
                        height = size.Height;
                        return true;
                    }
                }
            }
        }
        finally
        {
            rwLock.ExitReadLock();
        }

        return false;
    }
}
