/*
 * Timestamped traffic sample for one named network adapter: utilization percent, bytes per second
 * received, sent and in total, and bandwidth in bytes.
 */
using System;

namespace VideoOS.Event.Server.Communication.Data
{
    public interface INetworkAdapterStatusDetail
    {
        DateTime Timestamp { get; set; }
        string Name { get; set; }
        double PercentNetworkUtilization { get; set; }
        UInt64 BytesReceivedPerSec { get; set; }
        UInt64 BytesSentPerSec { get; set; }
        UInt64 BytesTotalPerSec { get; set; }
        UInt64 CurrentBandwithInBytes { get; set; }
    }
}
