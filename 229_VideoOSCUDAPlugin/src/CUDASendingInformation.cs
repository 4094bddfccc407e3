/*
 * Holds when data is sent and how often; Configuration stores it.
 */
using System;

namespace VideoOS.CUDAPlugin
{
    public class CUDASendingInformation
    {
        public DateTime SendingTime { get; set; }

        public TimeSpan SendingInterval { get; set; }
    }
}
