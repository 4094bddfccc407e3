using System;
using System.Collections.Generic;
using System.Linq;
// @tag Implementation;Stream queue item;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// Simple Frames Queue
    /// </summary>
    public class ThreadSafeFrameQueue<T>
        where T : class
    {
        private readonly List<T> _listFramesQueue = new List<T>();
        public delegate void OnThrownFrame(T frame);

        public ThreadSafeFrameQueue()
        { }

        /// <summary>
        /// Container count
        /// </summary>
        public int FrameQueueSize { get; set; }

        /// <summary>
        /// Delegate, that is called when frame thrown from container. 
        /// </summary>
        public OnThrownFrame FrameDisposer { get; set; }

        /// <summary>
        /// Shared by both predicate-taking overloads. The lambda is what places the frame (at the
        /// end or at the front), and the trim that follows always removes from the front.
        /// </summary>
        private int AddInternal(T newFrame, Action<T> addInternal, Predicate<T> predict)
        {
            // A null frame or null placement action is a no-op that reports zero removals; the
            // frame disposer is not called.
            if (newFrame == null || addInternal == null)
                return 0;
            var res = 0;
            lock (_listFramesQueue)
            {
                addInternal(newFrame);

                if (_listFramesQueue.Count > this.FrameQueueSize)
                {
                    // With a predicate, the index of the last match is used as the removal count,
                    // so every item before that match is dropped, not the match itself. No match
                    // gives -1, which becomes 0 below. Without a predicate, the excess is removed,
                    // e.g. 12 items with size 10 removes 2.
                    res = predict != null ? _listFramesQueue.FindLastIndex(predict) : _listFramesQueue.Count - this.FrameQueueSize;
                    res = Math.Max(res, 0);
                }
                else
                {
                    res = 0;
                }

                // j stays 0 because each RemoveAt shifts the next item to the front.
                int j = 0;
                for (int i = 0; i < res; i++)
                {
                    T frame = _listFramesQueue[j];
                    _listFramesQueue.RemoveAt(j);
                    // The disposer runs inside the lock, so it must not call back into this queue
                    // from another thread that waits on it.
                    this.FrameDisposer?.Invoke(frame);
                }
            }

            return res;
        }

        /// <summary>
        /// Method return count of removed elements
        /// </summary>
        public int Add(T newFrame, Predicate<T> predict)
        {
            // The lambda ignores its argument and adds the captured frame. Both are the same
            // object.
            return this.AddInternal(newFrame, (T obj) => _listFramesQueue.Add(newFrame), predict);
        }

        /// <summary>
        /// Method return count of removed elements
        /// </summary>
        public int Insert(T newFrame, Predicate<T> predict)
        {
            return this.AddInternal(newFrame, (T frame) => _listFramesQueue.Insert(0, frame), predict);
        }

        /// <summary>
        /// Add Frame into container <paramref name="newFrame" />. If frame is null, only changed container size. 
        /// List checks by <paramref name="predict" />, if it is null - size checks only. Return count of deleted element.
        /// </summary>
        /// <param name="newSize">New list size</param>
        /// <param name="newFrame">New frame</param>
        /// <param name="predict">Removing criteria</param>
        /// <returns>Count of deleted element</returns>
        public int Add(int newSize, T newFrame, Predicate<T> predict = null)
        {
            int res = 0;
            lock (_listFramesQueue)
            {
                if (newFrame != null)
                    _listFramesQueue.Add(newFrame);
                // Negative newSize or an empty list clamps the excess to 0, so nothing is removed.
                res = _listFramesQueue.Count - newSize;
                res = Math.Max(res, 0);
                // If no item matches the predicate, removal falls back to plain oldest-first
                // trimming.
                if ((res > 0) && (predict != null) && (!_listFramesQueue.Any((item) => predict(item))))
                    predict = null;
                bool go = res > 0;
                int resCount = 0;
                for (int j = 0; go && j < _listFramesQueue.Count;)
                {
                    T item = this._listFramesQueue[j];
                    // With a predicate, every matching item is removed across the whole list, even
                    // beyond the excess. The returned count then grows to match.
                    if ((predict != null) ? predict(item) : resCount < res)
                    {
                        this._listFramesQueue.RemoveAt(j);
                        this.FrameDisposer?.Invoke(item);
                        resCount++;
                    }
                    else 
                    {
                        j++;
                        // Only in the size-only mode does the scan stop as soon as enough items
                        // are removed. In predicate mode, removals keep resCount from ever being
                        // less than res, so this line ends the scan at the first kept item after
                        // the excess is reached.
                        if (resCount >= res)
                            go = false;
                    }
                    if (resCount > res)
                        res = resCount;
                }
            }
            return res;
        }

        /// <summary>
        /// Return value of first element
        /// </summary>
        public T Remove()
        {
            // Returns null when the queue is empty. The removed frame is handed to the caller, not
            // to the disposer.
            T res = null;
            lock (this._listFramesQueue)
            {
                if (_listFramesQueue.Count > 0)
                {
                    res = this._listFramesQueue[0];
                    this._listFramesQueue.RemoveAt(0);
                }
            }

            return res;
        }

        /// <summary>
        /// Return state of add. If failed - frame was thrown. If successful - return true
        /// </summary>
        public bool Insert(int newSize, T newFrame)
        {
            bool add = false;
            lock (this._listFramesQueue)
            {
                if (newFrame != null)
                {
                    // The frame is added only when the queue holds fewer than newSize items.
                    // Otherwise it is given to the disposer and false is returned.
                    if (newSize > _listFramesQueue.Count)
                    {
                        _listFramesQueue.Insert(0, newFrame);
                        add = true;
                    }
                    else
                    {
                        FrameDisposer?.Invoke(newFrame);
                    }
                }
            }
            return add;
        }

        /// <summary>
        /// Set Queue size into 0
        /// </summary>
        public void Clear()
        {
            // Size 0 with no frame removes every item, and each one goes through the disposer.
            this.Add(0, null);
        }
    }
}
