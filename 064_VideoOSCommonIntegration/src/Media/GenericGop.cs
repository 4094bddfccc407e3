using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// A Generic Group of Pictures implementation. Typically used to contain all frames
    /// from a time sequence in a single cohesive data structure.
    /// </summary>
    public class GenericGop : IFrameGroup, IReferenceCounted, IDisposable
    {
        /// <summary>
        /// Starts at zero, so a GOP is only released once a caller has taken a reference; the first
        /// DecrementReferenceCount without a prior increment takes the count to -1 and never
        /// disposes.
        /// </summary>
        private int _refCount;
        private bool disposed;
        /// <summary>
        /// Also serves as the lock object for every frame access, which is why Dispose nulls it
        /// only after the disposed check guards all readers.
        /// </summary>
        private List<GenericFrame> _frameEntries = new List<GenericFrame>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericGop"/> class.
        /// </summary>
        public GenericGop()
        {
        }

        /// <summary>
        /// Initializes an instance of the <see cref="GenericGop"/>
        /// </summary>
        /// 
        /// <param name="frames">A list of <see cref="GenericFrame"/> frames belonging in the Generic GOP.</param>
        /// <seealso cref="GenericFrame"/>
        public GenericGop(GenericFrame[] frames)
        {
            // Check pre-conditions
            if (frames == null)
            {
                throw new ArgumentNullException("frames");
            }

            // An empty GOP is rejected because BeginTimestamp and EndTimestamp index the first and
            // last frame and would throw on an empty list.
            if (frames.Length == 0)
            {
                throw new ArgumentException("No frames", "frames");
            }

            // Add all frames that came
            for (var i = 0; i < frames.Length; i++)
            {
                // Each frame gets its position as FrameIndex and this GOP as its parent, so
                // FindFrameIndex can return frame.FrameIndex directly.
                AddFrame(frames[i]);
            }
        }

        /// <summary>
        /// Increments the reference count of the GenericGop.
        /// Each call to IncrementReferenceCount() should be balanced
        /// with a corresponding call to DecrementReferenceCount().
        /// </summary>
        public void IncrementReferenceCount()
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());

            Interlocked.Increment(ref _refCount);
        }

        /// <summary>
        /// Decrements the reference count of the GenericGop.
        /// When the reference count of the GenericGop drops to 0, the
        /// resources of the GenericGop will be released.
        /// </summary>
        public void DecrementReferenceCount()
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());

            // Disposes exactly on the transition to zero; a second caller reaching zero again
            // cannot happen because the next call throws on the disposed flag.
            if (Interlocked.Decrement(ref _refCount) == 0)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Decrements the reference count of the GenericGop.
        /// When the reference count of the GenericGop drops to 0, the
        /// resources of the GenericGop will be released.
        /// </summary>
        /// <param name="decrementBy">Amount to decrement the reference count by.</param>
        public void DecrementReferenceCount(int decrementBy)
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());

            // Uses <= 0 rather than == 0 so a bulk decrement that overshoots still releases the
            // frames; e.g. count 3 decremented by 5 gives -2 and disposes.
            if (Interlocked.Add(ref _refCount, -decrementBy) <= 0)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this GenericGop has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return disposed; }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <see cref="GenericGop.Dispose()"/>
        /// </summary>
        /// <param name="disposing">
        /// Indicates if managed resources should be released. Can be called from user code (true) or system (false).
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Frames are owned by the GOP (see AddFrame), so they are disposed here rather
                    // than by the callers that handed them in.
                    for (var i = 0; i < _frameEntries.Count; i++)
                    {
                        _frameEntries[i].Dispose();
                    }

                    _frameEntries.Clear();
                }

                _frameEntries = null;
            }

            // Set even when disposing is false, so the finalizer path also marks the object
            // unusable for later calls.
            disposed = true;
        }

        /// <summary>
        /// The Timestamp of the GOP, indicating when recording/display of this GOP began.
        /// </summary>
        public DateTime BeginTimestamp
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException(GetType().ToString());

                lock (_frameEntries)
                {
                    return _frameEntries[0].Timestamp;
                }
            }
        }

        /// <summary>
        /// The Timestamp of the GOP, indicating when recording/display of this GOP ended.
        /// </summary>
        public DateTime EndTimestamp
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException(GetType().ToString());

                lock (_frameEntries)
                {
                    // Relies on frames being appended in time order; AddFrame does not check this.
                    return _frameEntries[_frameEntries.Count - 1].Timestamp;
                }
            }
        }

        /// <summary>
        /// Number of frames in GenericGop
        /// </summary>
        public int FrameCount
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException(GetType().ToString());

                lock (_frameEntries)
                {
                    return _frameEntries.Count;
                }
            }
        }

        /// <summary>
        /// Gets the Frame from a specific index.
        /// </summary>
        /// <param name="index">Zero-based index number defining where in the GOP to look for the frame.</param>
        /// <returns>An <see cref="IFrame"/> implementation selected from the GenericGop</returns>
        public IFrame GetFrame(int index)
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());
            lock (_frameEntries)
            {
                return _frameEntries[index];
            }
        }

        /// <summary>
        /// Gets the GenericFrame from a specific index.
        /// </summary>
        /// <param name="index">Zero-based index in list</param>
        /// <returns>The GenericFrame object as indexed.</returns>
        public GenericFrame GetGenericFrame(int index)
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());
            lock (_frameEntries)
            {
                return _frameEntries[index];
            }
        }

        /// <summary>
        /// Gets the Timestamp of a specific frame inside the GOP.
        /// </summary>
        /// <param name="frameIndex">Index for frame in the GOP to get the Timestamp for</param>
        /// <returns>A timestamp indicating when the frame is to be presented.
        /// Depending on where/how the GOP is sourced, this presentation time can either
        /// be historic or future</returns>
        public DateTime GetFrameTime(int frameIndex)
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());

            lock (_frameEntries)
            {
                return _frameEntries[frameIndex].Timestamp;
            }
        }

        /// <summary>
        /// Number of bytes required to store all frame data in the GenericGop.
        /// </summary>
        /// <remarks>
        /// This does not include other data such as Timestamps or Device information.
        /// </remarks>
        public ulong DataSize
        {
            get
            {
                if (disposed)
                    throw new ObjectDisposedException(GetType().ToString());

                lock (_frameEntries)
                {
                    ulong size = 0;
                    for (var i = 0; i < _frameEntries.Count; i++)
                    {
                        // Summed as ulong so large GOPs cannot overflow an int total.
                        size += (ulong)_frameEntries[i].FrameDataView.Length;
                    }

                    return size;
                }
            }
        }

        /// <summary>
        /// Allows callers to get a collection of the uncopied frames.
        /// </summary>
        /// <returns>Returns a collection of ReadOnlySharedBuffers, having one item for each frame in the GOP.</returns>
        /// <remarks>
        /// Lifetime of the returned collection is dependent on the GenericGop. The returned collection is not
        /// meant to be stored and will lose validity if the GOP is closed.
        /// </remarks>
        public ReadOnlySharedBuffer[] GetUnmanagedFrames()
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());

            // FrameCount takes the lock, but the copy loop below reads the list without it, so
            // frames added concurrently between the two can overrun the array.
            var vbc = new ReadOnlySharedBuffer[FrameCount];
            for (var i = 0; i < _frameEntries.Count; i++)
            {
                // Hands out the frame's own buffer, not a copy; it becomes invalid once the GOP
                // disposes its frames.
                vbc[i] = _frameEntries[i].FrameBuffer;
            }
            return vbc;
        }

        /// <summary>
        /// Finds frame index as specified by timestamp and media search criterion within the GenericGop.
        /// </summary>
        /// <param name="dt">Date and time of frame to look for</param>
        /// <param name="searchCriterion">Media search criterion. <see cref="GopMediaSearchCriteria"/></param>
        /// <param name="stayInsideGop">
        /// If true, do not look for frames outside this GenericGop.
        /// <paramref name="searchCriterion"/> will be valid during search.
        /// e.g. if the search time for the Nearest frame is before the GOP, the first frame will be returned.
        /// If <see cref="GopMediaSearchCriteria.Exact"/> is specified.
        /// while <paramref name="stayInsideGop"/> is set, the search will first look for an exact match inside the GOP
        /// and will thereafter perform a nearest search as described further up.
        /// </param>
        /// <returns>A index in the GOP. If >= 0, a valid frame was found. Otherwise value will be -1.</returns>
        public int FindFrameIndex(DateTime dt, GopMediaSearchCriteria searchCriterion,
            bool stayInsideGop)
        {
            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());

            // Determine search criteria
            if (stayInsideGop)
            {
                // If exact, change it to nearest for the within-bounds check
                if (searchCriterion == GopMediaSearchCriteria.Exact)
                    searchCriterion = GopMediaSearchCriteria.Nearest;

                // If requested Date/Time is lower-or-equal to GenericGop's begin and that type of search criteria
                // is requested, directly return first frame in GenericGop.
                if (dt <= BeginTimestamp &&
                    (searchCriterion == GopMediaSearchCriteria.Nearest ||
                     searchCriterion == GopMediaSearchCriteria.Before ||
                     searchCriterion == GopMediaSearchCriteria.AtOrBefore))
                    return 0;

                // If requested Date/Time is greater-or-equal to GenericGop's end and that type of search criteria
                // is requested, directly return last frame in GenericGop.
                if (dt >= EndTimestamp &&
                    (searchCriterion == GopMediaSearchCriteria.Nearest ||
                     searchCriterion == GopMediaSearchCriteria.After ||
                     searchCriterion == GopMediaSearchCriteria.AtOrAfter))
                {
                    // With stayInsideGop, a search past either end clamps to the boundary frame
                    // instead of returning -1; e.g. Nearest at a time after the last frame returns
                    // FrameCount - 1.
                    return FrameCount - 1;
                }
            }

            GenericFrame found = null;
            switch (searchCriterion)
            {
                case GopMediaSearchCriteria.Nearest:
                    if (dt <= BeginTimestamp)
                    {
                        found = _frameEntries.First();
                    }
                    else if (EndTimestamp <= dt)
                    {
                        found = _frameEntries.Last();
                    }
                    else
                    {
                        // Here dt lies strictly between begin and end, so both a frame at or
                        // before and one at or after exist and Last/First cannot throw.
                        found = _frameEntries.Last(f => f.Timestamp <= dt);
                        var found2 = _frameEntries.First(f => f.Timestamp >= dt);

                        // Moves to the later frame only when it is strictly closer; on a tie the
                        // earlier frame wins, e.g. frames at 0 ms and 40 ms with dt 20 ms returns
                        // the 0 ms frame.
                        if (TimeSpan.Compare(dt - found.Timestamp, found2.Timestamp - dt) == 1)
                        {
                            found = found2;
                        }
                    }

                    break;
                case GopMediaSearchCriteria.Before:
                    // The OrDefault searches yield null when nothing matches, which maps to -1
                    // below.
                    found = _frameEntries.LastOrDefault(f => f.Timestamp < dt);
                    break;
                case GopMediaSearchCriteria.AtOrBefore:
                    found = _frameEntries.LastOrDefault(f => f.Timestamp <= dt);
                    break;
                case GopMediaSearchCriteria.After:
                    found = _frameEntries.FirstOrDefault(f => dt < f.Timestamp);
                    break;
                case GopMediaSearchCriteria.AtOrAfter:
                    found = _frameEntries.FirstOrDefault(f => dt <= f.Timestamp);
                    break;
                case GopMediaSearchCriteria.Exact:
                    found = _frameEntries.FirstOrDefault(f => dt == f.Timestamp);
                    break;
            }

            // These searches do not take the frame lock, unlike the property accessors.
            return found?.FrameIndex ?? -1;
        }

        /// <summary>
        /// Appends a frame to the GenericGop.
        /// </summary>
        /// <param name="frame">Frame to append to this GenericGop</param>
        /// <remarks>
        /// Calling this method will transfer ownership of the frame to the GenericGop.
        /// The user should not Dispose() the frame manually as the GenericGop has ownership of it.
        /// When the reference count of GenericGop drops to 0 the frames owned by it will be disposed.
        /// </remarks>
        public void AddFrame(GenericFrame frame)
        {
            if (frame == null)
                throw new ArgumentNullException("frame");

            if (disposed)
                throw new ObjectDisposedException(GetType().ToString());

            // Sets the back-reference before the lock so FrameGroup can reach the GOP's reference
            // count from any frame.
            frame.ParentGop = this;
            lock (_frameEntries)
            {
                // Index is assigned under the lock so concurrent adds get distinct, consecutive
                // indices matching list positions.
                frame.FrameIndex = _frameEntries.Count;
                _frameEntries.Add(frame);
            }
        }
    }
}
