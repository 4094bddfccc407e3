/*
 * Event arguments that carry a list of map items. The list reference is stored as given.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer
{
    public class ItemsEventArgs:EventArgs
    {
        public ItemsEventArgs(IList<IMapItem> items)
        {
            Items = items;
        }

        public IList<IMapItem> Items { get; }
    }
}
