/*
 * Items keyed by Guid that can refresh themselves from another item.
 */
using System;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{
    public interface ISortedFilteredItem
    {
        Guid Id { get; }
        void Update(ISortedFilteredItem item);
    }
}
