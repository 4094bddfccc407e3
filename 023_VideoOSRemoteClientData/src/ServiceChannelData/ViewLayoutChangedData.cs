/*
 * Reports an action on a view layout, with ParentId left as Guid.Empty.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ViewLayoutChangedData : BaseChangedData
    {
        public ViewLayoutChangedData(Guid id, Action action) : base(id, action)
        {
        }
    }
}
