/*
 * Buffers incoming MediaData in a FIFO queue guarded by one lock object. It keeps at most
 * MaxBufferSize worth of data by dropping the oldest items and reports what was dropped through
 * ErrorHandler. OnData enqueues and trims in one locked step, while GetMediaData hands out one
 * item at a time and records the call time in LastSentDateTime. Subclasses share the queue, lock
 * and timestamp through protected members and can change how time is measured by overriding
 * GetTimeSpan. By default that span is the distance between the first and last item's DateTime.
 * The file also defines the exceptions that describe queue errors and overflow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Platform.Util.Error;

namespace VideoOS.Platform.Data.MediaDataHelpers
{
    /// <summary>
    /// Class splitting continuous media data by timespan and putting on queue.
    /// </summary>
    /// <remarks>
    /// Thread-safe class.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public class MediaDataQueue
    {
        /// <summary>
        /// The actual queue inside.
        /// </summary>
        protected Queue<MediaData> MediaQueue { get; } = new Queue<MediaData>();

        /// <summary>
        /// Lock object for thread-safety.
        /// </summary>
        protected object MediaQueueLocker { get; } = new object();

        /// <summary>
        /// Timestamp of last GetMediaData() returned data.
        /// </summary>
        protected DateTime LastSentDateTime { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Maximum buffer length.
        /// </summary>
        /// <remarks>
        /// If buffer becomes longer than MaxBufferSize all remaining data will be discarded and buffer overflow event will be generated.
        /// </remarks>
        public TimeSpan MaxBufferSize { get; set; } = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Holds the most recent overflow as LastError; each new overflow replaces the previous
        /// one.
        /// </summary>
        private readonly ErrorHandler<Exception> _errorHandler = new ErrorHandler<Exception>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public MediaDataQueue()
        {
        }

        /// <summary>
        /// Class handling error of type Exception.
        /// </summary>
        public IErrorHandler<Exception> ErrorHandler
        {
            get
            {
                return _errorHandler;
            }
        }

        /// <summary>
        /// Pass incoming data to queue.
        /// </summary>
        /// <param name="mediaData">Data</param>
        public void OnData(MediaData mediaData)
        {
            lock (MediaQueueLocker)
            {
                MediaQueue.Enqueue(mediaData);
                // Trimming runs inside the same lock as the enqueue, so no reader sees the queue
                // above the limit.
                DequeueToThreshold();
            }
        }

        private void DequeueToThreshold()
        {
            var skippedItems = new List<MediaData>();
            // Removes the oldest items until the remaining span fits. For example, with the
            // 2-second default and items stamped 0 s, 1 s and 2.5 s, the span is 2.5 s, so the 0 s
            // item goes and the items from 1 s to 2.5 s remain. An empty queue measures zero, so
            // the loop always stops by the time the queue is empty.
            while (MaxBufferSize < GetTimeSpan(MediaQueue))
            {
                skippedItems.Add(MediaQueue.Dequeue());
            }

            if (skippedItems.Any())
            {
                // The dropped items are measured with the same GetTimeSpan, so the reported span
                // follows the subclass's rule. With the base rule, two dropped items stamped 0 s
                // and 1 s report 1 s.
                _errorHandler.LastError = new MediaDataQueueOverflowException(GetTimeSpan(skippedItems), skippedItems.Count);
            }
        }

        /// <summary>
        /// Retrieve single data from queue if available.
        /// </summary>
        /// <param name="session">MediaProviderSession object</param>
        /// <returns>data or null</returns>
        public virtual MediaData GetMediaData(MediaProviderSession session)
        {
            lock (MediaQueueLocker)
            {
                // The timestamp is updated on every call, even when nothing is returned.
                LastSentDateTime = DateTime.UtcNow;
                if (MediaQueue.Any())
                {
                    return MediaQueue.Dequeue();
                }
                return null;
            }
        }

        /// <summary>
        /// Overridable TimeSpan calculation method.
        /// </summary>
        /// <param name="buffers">MediaData enumerable</param>
        /// <returns>Timespan</returns>
        protected virtual TimeSpan GetTimeSpan(IEnumerable<MediaData> buffers)
        {
            // Expects items in time order, since the span runs from the first item's DateTime to
            // the last's. A single item or an empty sequence gives zero.
            return buffers.Any() ? buffers.Last().DateTime - buffers.First().DateTime : TimeSpan.Zero;
        }

        /// <summary>
        /// Reset queue to initial state (drop all queued data).
        /// </summary>
        public void Reset()
        {
            lock (MediaQueueLocker)
            {
                MediaQueue.Clear();
            }
            // Restarts at the current UTC time. AudioMediaDataQueue uses this value as the start
            // stamp of the next buffer it returns.
            LastSentDateTime = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Exception of MediaDataQueue class.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class MediaDataQueueException : Exception
    {
        /// <summary>
        /// Constructor creates exception with message.
        /// </summary>
        /// <param name="message"></param>
        public MediaDataQueueException(string message) : base(message)
        {
        }
    }
    
    /// <summary>
    /// Buffer overflow exception and event args of MediaDataQueue class.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class MediaDataQueueOverflowException : Exception
    {
        /// <summary>
        /// Constructor creates exception with timespan of skipped data and count of skipped items.
        /// </summary>
        /// <param name="dataSkipped">Timespan of skipped data</param>
        /// <param name="skipItemsCount">Count of skipped items</param>
        public MediaDataQueueOverflowException(TimeSpan dataSkipped, int skipItemsCount) : base("Buffer overflow in Audio Media Data Queue")
        {
            DataSkipped = dataSkipped;
            SkippedItemsCount = skipItemsCount;
        }
        
        /// <summary>
        /// Timespan of skipped data.
        /// </summary>
        public TimeSpan DataSkipped { get; private set; }
        
        /// <summary>
        /// Count of skipped items.
        /// </summary>
        public int SkippedItemsCount { get; private set; }
        
        /// <summary>
        /// Serialize object.
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Only the skipped span is added, as whole milliseconds under DataSkippedMs; the cast
            // drops the fractional part, and SkippedItemsCount is not stored.
            info.AddValue("DataSkippedMs", (int)DataSkipped.TotalMilliseconds);
        }
    }
}
