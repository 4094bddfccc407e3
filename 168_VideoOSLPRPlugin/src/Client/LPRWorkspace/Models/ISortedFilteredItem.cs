/*
 * An item identified by a Guid that can refresh its state from another item.
 */
using System;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.Models
{
    public interface ISortedFilteredItem
    {
        Guid Id { get; }

        void Update(ISortedFilteredItem item);
    }
}
