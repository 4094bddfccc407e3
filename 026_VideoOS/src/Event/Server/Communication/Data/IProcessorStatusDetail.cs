/*
 * Timestamped processor load, with the percentage held as an unsigned integer.
 */
using System;

namespace VideoOS.Event.Server.Communication.Data
{
    public interface IProcessorStatusDetail
    {
        DateTime Timestamp { get; set; }
        UInt64 PercentProcessorTime { get; set; }
    }
}
