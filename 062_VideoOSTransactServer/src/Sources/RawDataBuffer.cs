/*
 * Queues timestamped raw byte chunks in a bounded, thread-safe collection and turns them into text
 * batches. Add enqueues a chunk and blocks while 1000 are waiting. TakeAvailableAsText waits for
 * one chunk, then decodes whatever is already queued into one StringBuilder, stopping at a 100 ms
 * time gap, after 1000 chunks or when the queue is empty. The chunk that crossed the gap and the
 * Decoder are kept in fields between calls, so multi-byte characters split across chunks still
 * decode correctly.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Transact.Server.Sources
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "The BlockingCollection.Dispose method is not thread-safe which causes lots of complications in the current design. We opt to let the finalizer clean up everything.")]
    internal sealed class RawDataBuffer
    {
        private readonly BlockingCollection<Tuple<byte[], DateTime>> _queue =
            new BlockingCollection<Tuple<byte[], DateTime>>(
                new ConcurrentQueue<Tuple<byte[], DateTime>>(), MaxQueueSize);

        private static readonly TimeSpan MaxTimeGap = TimeSpan.FromMilliseconds(100);
        private const int MaxQueueSize = 1000;
        private const int MaxIterations = 1000;

        /// <summary>
        /// Holds a dequeued chunk not yet decoded, either the first one taken or the one that ended
        /// the last batch by time gap.
        /// </summary>
        private Tuple<byte[], DateTime> _latestUnhandledEntryFromQueue;

        private Decoder _decoder;
        private Encoding _decoderEncoding;

        public void Add(byte[] rawData, DateTime timestampUtc)
        {
            // Null chunks are dropped, so every queued entry has data.
            if (rawData != null)
                _queue.Add(new Tuple<byte[], DateTime>(rawData, timestampUtc));
        }

        public async Task<Tuple<StringBuilder, DateTime>> TakeAvailableAsText(Encoding encoding, CancellationToken token)
        {
            var builder = new StringBuilder();
            // A new decoder loses any partial bytes kept by the old one; it is created only when
            // the encoding changes.
            if (_decoder == null || !encoding.Equals(_decoderEncoding))
            {
                _decoder = encoding.GetDecoder();
                _decoderEncoding = encoding;
            }
            // if we have just started, pull the first value off
            if (_latestUnhandledEntryFromQueue == null)
            {                
                token.ThrowIfCancellationRequested();
                // Take blocks a pool thread until data arrives and throws
                // OperationCanceledException when the token is cancelled.
                _latestUnhandledEntryFromQueue = await Task.Run(() => _queue.Take(token), token);
            }
            var firstTimestamp = _latestUnhandledEntryFromQueue.Item2;
            var latestTimestamp = firstTimestamp;
            // process
            var iterations = 0;
            do
            {
                token.ThrowIfCancellationRequested();
                var data = _latestUnhandledEntryFromQueue.Item1;                
                var timestamp = _latestUnhandledEntryFromQueue.Item2;

                // Measured from the batch's first chunk, not the previous one: with the first at 0
                // ms, a chunk at 50 ms is included, one at 100 ms ends the batch. The first chunk
                // is always decoded, as its gap is zero.
                if (timestamp.Subtract(firstTimestamp) >= MaxTimeGap)
                    break;

                var chars = new char[_decoder.GetCharCount(data, 0, data.Length)];
                _decoder.GetChars(data, 0, data.Length, chars, 0);
                builder.Append(chars);
                latestTimestamp = timestamp;
                iterations++;

                // Clear the local variable so we can start fetching the next queue entry
                _latestUnhandledEntryFromQueue = null;
            }
            while (iterations < MaxIterations && _queue.TryTake(out _latestUnhandledEntryFromQueue));

            // The timestamp is that of the last decoded chunk.
            return new Tuple<StringBuilder, DateTime>(builder, latestTimestamp);
        }
    }
}
