/*
 * Saves, clears and restores a selection, restoring onto the given items of type T, and reports
 * result wrappers added to or removed from the selection.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility
{
    public interface ISelectionHelper<in T>
    {
        void SaveSelection();

        void ClearSelection();

        void RestoreSelection(IEnumerable<T> forResults);

        void OnSelectedItemsChanged(IEnumerable<ISearchResultDataWrapper> addedToSelection,
            IEnumerable<ISearchResultDataWrapper> removedFromSelection);
    }
}
