/*
 * Persistable map layer that builds context-menu data from the clicked item and the current
 * selection, using a lookup that maps string keys to resource objects.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IContextMenuAwareMapLayer: IMapLayer, ILoadState, IPersistableAsync, IPersistable
    {
        ContextMenuData GetContextMenuData(
            ISelectableMapItem clickedItem,
            List<ISelectableMapItem> selectedItems,
            Func<string, object> resourceLookup);
    }
}
