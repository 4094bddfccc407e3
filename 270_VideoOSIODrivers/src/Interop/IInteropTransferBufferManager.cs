/*
 * Disposable contract to allocate and free transfer buffers by size and report fixed-size pool
 * statistics.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.IO.Drivers.Interop
{
    internal interface IInteropTransferBufferManager : IDisposable
    {
        TransferBuffer Allocate(long size);
        void Free(TransferBuffer buffer);
        IEnumerable<FixedSizeBufferPoolInfo> QueryStats();
    }
}
