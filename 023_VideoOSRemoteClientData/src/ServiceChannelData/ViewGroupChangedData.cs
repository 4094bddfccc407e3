/*
 * Reports an action on a view group, with the given parent id passed through as ParentId.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class ViewGroupChangedData : BaseChangedData
    {
        public ViewGroupChangedData(Guid id, Guid parentId, Action action) :
            base(id, parentId, action)
        {
        }
    }
}
