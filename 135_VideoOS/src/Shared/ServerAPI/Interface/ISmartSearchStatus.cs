using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Status of smart search
    /// </summary>
    public interface ISmartSearchStatus
    {
        /// <summary>
        /// Current search time for a smart search job
        /// </summary>
        DateTime CurrentSearchTime { get; set; }
		
        /// <summary>
        /// Smart search status
        /// </summary>
        VideoOS.Shared.ServerAPI.BusinessData.SmartSearchStatusType Status { get; set; }
    }
}
