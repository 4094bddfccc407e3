/*
 * Monitor view change keyed by the view id, with the owning video wall id stored as ParentId.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class MonitorViewChangedData : BaseChangedData
    {
        public MonitorViewChangedData(Guid viewId, Guid parentVideoWallId, Action action)
            : base(viewId, parentVideoWallId, action)
        {
        }
    }
}
