/*
 * Reports an action on a view shown on a monitor, with the view id as Id and the owning video wall
 * id as ParentId.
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
