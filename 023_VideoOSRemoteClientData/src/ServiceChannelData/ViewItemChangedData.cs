/*
 * Reports an action on an item within a view, with the parent id passed through as ParentId.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ViewItemChangedData : BaseChangedData
    {
        public ViewItemChangedData(Guid id, Guid parentId, Action action) : 
            base(id, parentId, action)
        {
        }
    }
}
