/*
 * Tracks selected search results by their Guid ids so a selection can be reapplied to a different
 * set of result objects. SaveSelection snapshots the view model's current selection into the id
 * set, and OnSelectedItemsChanged keeps that set in step with later selection edits.
 * RestoreSelection then re-selects the given results whose ids are in the set. ClearSelection
 * empties only the id set and leaves the view model's selection untouched.
 */
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.Application.Annotations;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility
{
    internal class SelectionHelper : ISelectionHelper<ISearchResultDataWrapper>
    {
        private readonly ISearchViewModel _viewModel;
        private HashSet<System.Guid> _selectedIds = new HashSet<System.Guid>();

        public SelectionHelper([NotNull] ISearchViewModel searchViewModel)
        {
            searchViewModel.NullCheck(nameof(searchViewModel));
            _viewModel = searchViewModel;
        }

       
        public void OnSelectedItemsChanged(IEnumerable<ISearchResultDataWrapper> addedToSelection, IEnumerable<ISearchResultDataWrapper> removedFromSelection)
        {
            _selectedIds.ExceptWith(removedFromSelection.Select(i => i.Id));
            // Removals are applied before additions, and results with an empty id are never added,
            // so they can never be restored later.
            _selectedIds.UnionWith(addedToSelection.Where(i => i.Id != System.Guid.Empty).Select(i => i.Id));
        }

        public void SaveSelection()
        {
            var selected = _viewModel.SelectedSearchResults.Select(i => i.Id).ToList();
            _selectedIds = new HashSet<System.Guid>(selected);
        }

        public void RestoreSelection(IEnumerable<ISearchResultDataWrapper> forResults)
        {
            // Starts from the current selection, so restoring only adds to it and never deselects;
            // the hash set keeps an already selected result from appearing twice.
            var selected = new HashSet<ISearchResultDataWrapper>(_viewModel.SelectedSearchResults.ToList());
            foreach (var r in forResults)
            {
                var id = r.Id;
                if (id == System.Guid.Empty) continue;
                if (!_selectedIds.Contains(id)) continue;
                if (!selected.Contains(r))
                    selected.Add(r);
            }
            _viewModel.SelectedSearchResults = new System.Collections.ObjectModel.ReadOnlyCollection<ISearchResultDataWrapper>(selected.ToList());
        }

        public void ClearSelection()
        {
            _selectedIds.Clear();
        }
    }
}
