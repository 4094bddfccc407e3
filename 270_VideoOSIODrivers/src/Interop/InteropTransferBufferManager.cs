using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Threading;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// A shared memory buffer through which the driver proxy hands the frames of a stream over to
    /// this process: a named memory-mapped file, mapped here at <see cref="LocalAddress"/>.
    /// </summary>
    internal sealed class TransferBuffer
    {
        internal TransferBuffer(string fileName, long capacity, MemoryMappedFile file, MemoryMappedViewAccessor view)
        {
            FileName = fileName;
            Capacity = capacity;
            File = file;
            View = view;
        }

        /// <summary>The name of the mapped file, by which the proxy opens it.</summary>
        public string FileName { get; private set; }

        /// <summary>The offset of the buffer in the mapped file.</summary>
        public long PointerOffset
        {
            get { return View.PointerOffset; }
        }

        public long Capacity { get; private set; }

        /// <summary>The address of the buffer in this process.</summary>
        public IntPtr LocalAddress
        {
            get { return new IntPtr(View.SafeMemoryMappedViewHandle.DangerousGetHandle().ToInt64() + View.PointerOffset); }
        }

        internal MemoryMappedFile File { get; private set; }

        internal MemoryMappedViewAccessor View { get; private set; }
    }

    /// <summary>
    /// The state of the pool of transfer buffers of one size.
    /// </summary>
    internal sealed class FixedSizeBufferPoolInfo
    {
        public long BufferSize { get; set; }

        public int TotalBuffers { get; set; }

        public int FreeBuffers { get; set; }
    }

    /// <summary>
    /// Hands out the transfer buffers of the process's streams from pools of fixed sizes (powers of
    /// two from 64 KB up), so that a freed buffer is taken again by the next stream that needs that
    /// size instead of being mapped anew.
    /// </summary>
    internal sealed class InteropTransferBufferManager : IInteropTransferBufferManager
    {
        private const long MinimumBufferSize = 64 * 1024;

        private static readonly InteropTransferBufferManager instance = new InteropTransferBufferManager();

        private readonly Dictionary<long, Stack<TransferBuffer>> freeBuffers = new Dictionary<long, Stack<TransferBuffer>>();
        private readonly Dictionary<long, int> totalBuffers = new Dictionary<long, int>();
        private int fileCounter;

        public static InteropTransferBufferManager Instance
        {
            get { return instance; }
        }

        public TransferBuffer Allocate(long size)
        {
            long bufferSize = MinimumBufferSize;
            while (bufferSize < size)
            {
                bufferSize *= 2;
            }
            lock (freeBuffers)
            {
                Stack<TransferBuffer> pool;
                if (freeBuffers.TryGetValue(bufferSize, out pool) && pool.Count > 0)
                {
                    return pool.Pop();
                }
                string fileName = string.Format(CultureInfo.InvariantCulture, "TransferBuffer_{0}_{1}",
                    System.Diagnostics.Process.GetCurrentProcess().Id, Interlocked.Increment(ref fileCounter));
                MemoryMappedFile file = MemoryMappedFile.CreateNew(fileName, bufferSize);
                int total;
                totalBuffers.TryGetValue(bufferSize, out total);
                totalBuffers[bufferSize] = total + 1;
                return new TransferBuffer(fileName, bufferSize, file, file.CreateViewAccessor(0, bufferSize));
            }
        }

        public void Free(TransferBuffer buffer)
        {
            lock (freeBuffers)
            {
                Stack<TransferBuffer> pool;
                if (!freeBuffers.TryGetValue(buffer.Capacity, out pool))
                {
                    pool = new Stack<TransferBuffer>();
                    freeBuffers[buffer.Capacity] = pool;
                }
                pool.Push(buffer);
            }
        }

        public IEnumerable<FixedSizeBufferPoolInfo> QueryStats()
        {
            lock (freeBuffers)
            {
                return totalBuffers.Select(t => new FixedSizeBufferPoolInfo
                {
                    BufferSize = t.Key,
                    TotalBuffers = t.Value,
                    FreeBuffers = freeBuffers.ContainsKey(t.Key) ? freeBuffers[t.Key].Count : 0
                }).ToList();
            }
        }

        public void Dispose()
        {
            lock (freeBuffers)
            {
                foreach (TransferBuffer buffer in freeBuffers.Values.SelectMany(p => p))
                {
                    buffer.View.Dispose();
                    buffer.File.Dispose();
                }
                freeBuffers.Clear();
                totalBuffers.Clear();
            }
        }
    }
}
