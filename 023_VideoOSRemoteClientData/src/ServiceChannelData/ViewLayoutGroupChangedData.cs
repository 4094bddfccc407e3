/*
 * Reports an action on a view layout group, with ParentId left as Guid.Empty.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ViewLayoutGroupChangedData : BaseChangedData
    {
        public ViewLayoutGroupChangedData(Guid id, Action action) : base(id, action)
        {
        }
    }
}
