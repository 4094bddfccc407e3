using System;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Background
{
    /// <summary>
    /// Cached status per server. GetStatus returns the latest response rather than querying afresh.
    /// </summary>
    public interface IStatusMonitor
    {
        event EventHandler<StatusReceivedEventArgs> StatusChangeEvent;

        /// <summary>
        /// Gets the latest status object
        /// </summary>
        GetStatusResp GetStatus(Guid serverId);
    }
}
