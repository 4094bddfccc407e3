using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Search;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// View model for a search definition. The search definition can take many kinds of inputs 
    /// to control search, and a typical search UI will include one view model for both the search 
    /// definition itself, and one for each individual attribute, using that item's search criterion.
    /// </summary>
    internal class SearchDefinitionViewModel : ViewModelBase, ISearchDefinitionViewModel, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Event that should be raised whenever a filter value is added, removed or modified.
        /// </summary>
        public event EventHandler FilterValueModified;

        /// <summary>Gets the workroom within which the search filters are being used. </summary>
        [NotNull]
        public IWorkroom Workroom { get; }

        /// <summary>Gets the wrapper for the search definition itself.</summary>
        [NotNull]
        public ISearchDefinitionWrapper SearchDefinitionWrapper { get; }

        /// <summary>Gets a view model for each item in the category under the searc definition. For instance "Description" or "entity name".</summary>
        public ObservableCollection<ISearchAttributeViewModel> SearchAttributes { get; } = new();

        /// <summary>
        /// Gets the display name of the search definition category.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        /// <param name="workroom">The workroom that needs to be used with all controller/data requests.</param>
        /// <param name="searchDefinitionWrapper">The search definition wrapper.</param>
        /// <param name="displayName">Name that should be displayed for this search definition view model.</param>
        public SearchDefinitionViewModel([NotNull] IWorkroom workroom,
                                         [NotNull] ISearchDefinitionWrapper searchDefinitionWrapper, string displayName)
        {
            #region Validation

            workroom.NullCheck(nameof(workroom));
            searchDefinitionWrapper.NullCheck(nameof(searchDefinitionWrapper));
            #endregion Validation

            Workroom = workroom;
            SearchDefinitionWrapper = searchDefinitionWrapper;
            DisplayName = displayName;

            // Trigger initial update of available search attributes
            UpdateSearchAttributes();

            // Keep up-to-date with the current search parameters
            SearchDefinitionWrapper.SearchDefinition.SearchCriteria.Changed += SearchCriteria_Changed;
        }

        /// <summary>
        /// Called when one of the search criteria has changed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event parameters.</param>
        private void SearchCriteria_Changed(object sender, SearchCriteriaChangedEventArgs e)
        {
            // The list is rebuilt on every change type, including bulk changes that do not raise
            // FilterValueModified.
            UpdateSearchAttributes();

            // If the search criteria was added, removed or modified, raise FilterValueModified event.
            if (e.ChangeType == SearchCriteriaChangeType.FilterValueAdded ||
                e.ChangeType == SearchCriteriaChangeType.FilterValueUpdated ||
                e.ChangeType == SearchCriteriaChangeType.FilterValueRemoved)
            {
                FilterValueModified?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates the search attributes.
        /// </summary>
        private void UpdateSearchAttributes()
        {
            var cat = SearchDefinitionWrapper.SearchAttributeCategory;
            // Filters are sorted by name, ignoring case, in the current culture; this order
            // decides where a new view model is inserted.
            var sortedFilters = cat.Filters.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            foreach (var searchFilter in sortedFilters)
            {
                // Only filters that currently have at least one value get a view model.
                if(SearchDefinitionWrapper.SearchDefinition.SearchCriteria.GetFilterValues(searchFilter).Any()) // No values -> no need
                {
                    // SingleOrDefault throws if two view models exist for the same filter; the
                    // check here keeps at most one per filter.
                    if (SearchAttributes.SingleOrDefault(x => x.SearchAttribute == searchFilter) == null) // Existing -> leave untouched
                    {
                        var newSearchAttributeViewModel =
                            CreateSearchAttributeViewModel(Workroom, searchFilter,
                                                           SearchDefinitionWrapper.SearchDefinition);
                        // The insertion index is the position of the first existing item that
                        // sorts after the new filter. For example, with [A, C] present, adding B
                        // gives idx 1 and the list [A, B, C].
                        var idx = 0;
                        foreach (var existingAttribute in SearchAttributes)
                        {
                            // An existing attribute whose filter is no longer in the category gets
                            // IndexOf -1, which never sorts after the new filter, so the new item
                            // is placed beyond it.
                            if (sortedFilters.IndexOf(searchFilter) <
                                sortedFilters.IndexOf(existingAttribute.SearchAttribute))
                                break;
                            ++idx;
                        }
                        SearchAttributes.Insert(idx, newSearchAttributeViewModel); // Insert
                        // The constructor has already read the value; this call reads it again
                        // after the item is in the collection.
                        newSearchAttributeViewModel.UpdateAttributeValue();
                    }
                }
                else
                {
                    // Filter no longer used -> remove its view model.
                    foreach(var item in SearchAttributes)
                    {
                        if(item.SearchAttribute == searchFilter)
                        {
                            // The loop breaks right after Remove, because changing the collection
                            // while enumerating it would throw on the next step.
                            SearchAttributes.Remove(item);
                            item.Dispose();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the search attribute view model.
        /// </summary>
        /// <param name="workroom">The workroom that needs to be used with all controller/data requests.</param>
        /// <param name="searchFilter">The search criterion description.</param>
        /// <param name="searchDefinition">The search craiteria.</param>
        /// <returns>A new search attribute view model instance.</returns>
        private static ISearchAttributeViewModel CreateSearchAttributeViewModel([NotNull] IWorkroom workroom,
                                                                                [NotNull] SearchFilter searchFilter,
                                                                                [NotNull] SearchDefinition searchDefinition)
        {
            return new SearchAttributeViewModel(workroom, searchFilter, searchDefinition);
        }

        #region IDisposable

        private bool _disposed;
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // The handler is detached before the children are disposed, so a criteria change
            // raised meanwhile cannot rebuild the list while it is being torn down.
            SearchDefinitionWrapper.SearchDefinition.SearchCriteria.Changed -= SearchCriteria_Changed;

            // Each child holds its own subscription to the criteria, so the children must be
            // disposed here, not only removed.
            SearchAttributes.ForEach(i => i.Dispose());
            SearchAttributes.Clear();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
