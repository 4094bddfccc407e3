/*
 * Extends StatusDetails with unsigned 64-bit virtual memory, physical memory and CPU figures, plus
 * arrays of per-disk and per-network-adapter detail objects.
 */
using VideoOS.Event.Server.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;

namespace VideoOS.EventServer.Communication.Data
{
    public class EnterpriseRecorderStatusDetails : StatusDetails
    {
        public ulong VirtualFree { get; set; }
        public ulong VirtualUsed { get; set; }
        public ulong MemoryFree { get; set; }
        public ulong MemoryUsed { get; set; }
        public ulong CpuPeak { get; set; }
        public ulong CpuUsage { get; set; }
        public IDiskStatusDetail[] DiskStatusDetails { get; set; }
        public INetworkAdapterStatusDetail[] NetworkAdapterStatusDetails { get; set; }
    }
}
