/*
 * Reports an action on a view, keeping the id of its parent as ParentId.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ViewChangedData : BaseChangedData
    {
        public ViewChangedData(Guid id, Guid parentId, Action action) : 
            base(id, parentId, action)
        {
        }
    }
}
