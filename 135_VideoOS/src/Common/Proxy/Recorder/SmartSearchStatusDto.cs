using System;
using VideoOS.Shared.ServerAPI.BusinessData;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.Proxy.Recorder
{
    // With binary serialization we do not want to transfer more information than needed
    // When sending several hundred items in a search, then we do not want to
    // also send properties that values are null or zero.

    internal class SmartSearchStatusDto : ISmartSearchStatus
    {
        /// <summary>
        /// Status is paired with CurrentSearchTime, the point the search has reached.
        /// </summary>
        public DateTime CurrentSearchTime { get; set; }
        public VideoOS.Shared.ServerAPI.BusinessData.SmartSearchStatusType Status { get; set; }
    }
}
