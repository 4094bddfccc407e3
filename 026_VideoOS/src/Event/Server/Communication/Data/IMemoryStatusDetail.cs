/*
 * Timestamped memory snapshot; total, available, commit limit and committed values are settable,
 * while used physical memory and committed free are read only.
 */
using System;

namespace VideoOS.Event.Server.Communication.Data
{
    public interface IMemoryStatusDetail
    {
        DateTime Timestamp { get; set; }
        UInt64 TotalPhysicalMemory { get; set; }
        UInt64 AvailablePhysicalMemory { get; set; }
        UInt64 UsedPhysicalMemory { get; }
        UInt64 CommitLimit { get; set; }
        UInt64 CommittedFree { get; }
        UInt64 CommittedBytes { get; set; }
    }
}
