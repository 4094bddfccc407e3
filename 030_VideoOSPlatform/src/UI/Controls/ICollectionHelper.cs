/*
 * Contracts for relaying collection changes: a helper receives standard CollectionChanged events,
 * builds info objects tagged with a CollectionChange kind from the removed and added items, and
 * raises them; the kinds add host loaded and unloaded to the usual change actions.
 */
using System.Collections;
using System.Collections.Specialized;

namespace VideoOS.Platform.UI.Controls
{
    internal enum CollectionChange
    {
        HostLoaded,
        HostUnloaded,
        NewOrResetCollection,
        Add,
        Remove,
        Replace,
        Move
    }

    internal interface ICollectionChangedInfo
    {
        CollectionChange Change { get; }
    }

    internal interface ICollectionHelper
    {
        void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e);
        void RaiseCollectionChanged(ICollectionChangedInfo info);

        ICollectionChangedInfo CreateCollectionChangedInfo(CollectionChange change, IEnumerable removedItems, IEnumerable addedItems);
    }
}
