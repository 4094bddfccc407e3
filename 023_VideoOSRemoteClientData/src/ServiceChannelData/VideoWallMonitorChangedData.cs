/*
 * Reports an action on a video wall monitor, with the monitor id as Id and its video wall as
 * ParentId.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class VideoWallMonitorChangedData : BaseChangedData
    {
        public VideoWallMonitorChangedData(Guid monitorId, Guid parentVideoWallId, Action action)
            : base(monitorId, parentVideoWallId, action)
        {
        }
    }
}
