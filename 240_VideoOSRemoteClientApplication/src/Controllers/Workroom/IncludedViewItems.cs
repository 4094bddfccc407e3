/*
 * Tracks which view item ids are included in each view, as a map from a view id to a set of item
 * ids. The map is created on the first Add, and a view's entry is dropped once its last item is
 * removed, so no empty sets stay stored.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    public class IncludedViewItems : IIncludedViewItems
    {
        private Dictionary<Guid, HashSet<Guid>> _includedViewItemsInViews;

        public void Add(Guid viewId, Guid viewItemId)
        {
            if (_includedViewItemsInViews == null)
            {
                _includedViewItemsInViews = new Dictionary<Guid, HashSet<Guid>>();
            }

            if (!_includedViewItemsInViews.TryGetValue(viewId, out var viewItemIds))
            {
                viewItemIds = new HashSet<Guid>();
                _includedViewItemsInViews.Add(viewId, viewItemIds);
            }

            viewItemIds.Add(viewItemId);
        }

        public void Remove(Guid viewId, Guid viewItemId)
        {
            if (_includedViewItemsInViews != null && _includedViewItemsInViews.TryGetValue(viewId, out var viewItemIds))
            {
                viewItemIds.Remove(viewItemId);
                if (viewItemIds.Count == 0)
                {
                    _includedViewItemsInViews.Remove(viewId);
                }
            }
        }
        
        /// <summary>
        /// An unknown view gets a fresh empty set that is not stored, so adding to it changes
        /// nothing here; a known view returns the stored set itself.
        /// </summary>
        public HashSet<Guid> Get(Guid viewId)
        {
            if (_includedViewItemsInViews != null && _includedViewItemsInViews.TryGetValue(viewId, out var viewItemIds))
            {
                return viewItemIds;
            }

            return new HashSet<Guid>();
        }

        public void Clear()
        {
            _includedViewItemsInViews?.Clear();
        }
    }
}
