/*
 * Wraps a search definition together with an id and an attribute category, and keeps its region
 * and smart search selections limited to the cameras in the search scope. Init subscribes to the
 * criteria Changed event and Close removes that handler, so the calls belong in pairs; a second
 * Init without Close would make the cleanup run twice per change. When the scope is updated, every
 * filter's region and smart search values lose the selections whose camera is no longer in scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.SearchAgents.Shared;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers
{
    /// <summary>
    /// A wrapper class for DRARIVEL.SearchDefinition
    /// </summary>
    public class SearchDefinitionWrapper : ISearchDefinitionWrapper
    {
        /// <inheritdoc />
        public Guid Id { get; }

        /// <inheritdoc />
        public SearchFilterCategory SearchAttributeCategory { get; }

        /// <inheritdoc />
        public SearchDefinition SearchDefinition { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchDefinitionWrapper"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="searchAttributeCategory">The search attribute category.</param>
        /// <param name="searchDefinition">The search definition.</param>
        public SearchDefinitionWrapper(Guid id, SearchFilterCategory searchAttributeCategory, SearchDefinition searchDefinition)
        {
            Id = id;
            SearchAttributeCategory = searchAttributeCategory;
            SearchDefinition = searchDefinition;
        }

        /// <inheritdoc />
        public void Init() => SearchDefinition.SearchCriteria.Changed += SearchCriteriaOnChanged;

        /// <inheritdoc />
        public void Close() => SearchDefinition.SearchCriteria.Changed -= SearchCriteriaOnChanged;

        /// <summary>
        /// Only a change of the search scope starts the cleanup. Other change types are
        /// ignored.
        /// </summary>
        private void SearchCriteriaOnChanged(object sender, SearchCriteriaChangedEventArgs e)
        {
            // Any change type other than a scope update returns here without touching the filter
            // values.
            if (e.ChangeType != SearchCriteriaChangeType.SearchScopeUpdated)
            {
                return;
            }

            CleanupRegionSelectionAndSmartSearchFilterValues();
        }

        private void CleanupRegionSelectionAndSmartSearchFilterValues()
        {
            // The query is deferred, so each Contains call below enumerates the current scope
            // items again.
            IEnumerable<Guid> selectedCameraIds = SearchDefinition.SearchScope.Items.Select(i => i.FQID.ObjectId);
            foreach (KeyValuePair<SearchFilter, IEnumerable<FilterValueBase>> kvp in SearchDefinition.SearchCriteria.AllFilterValues)
            {
                // Only the first region selection value of each filter is cleaned; any further
                // ones are left unchanged.
                RegionSelectionFilterValue regionSelectionFilterValue = kvp.Value.OfType<RegionSelectionFilterValue>().FirstOrDefault();
                if (regionSelectionFilterValue != null)
                {
                    // The stale selections are copied to a list first, so Selections is not
                    // changed while the query is still reading it. Example: with cameras A and B
                    // in scope, a selection on camera C is removed and those on A and B stay.
                    List<RegionSelection> unusedSelections = regionSelectionFilterValue.Selections
                                                                                       .Where(s => !selectedCameraIds.Contains(s.Item.FQID.ObjectId))
                                                                                       .ToList();
                    foreach (RegionSelection unusedSelection in unusedSelections)
                    {
                        regionSelectionFilterValue.Selections.Remove(unusedSelection);
                    }
                }

                // Smart search values are cleaned on their own, because one filter can hold both
                // kinds of value.
                SmartSearchFilterValue smartSearchFilterValue = kvp.Value.OfType<SmartSearchFilterValue>().FirstOrDefault();
                if (smartSearchFilterValue != null)
                {
                    List<SmartSearchRegionSelection> unusedSelections = smartSearchFilterValue.Selections
                                                                                               .Where(s => !selectedCameraIds.Contains(s.Item.FQID.ObjectId))
                                                                                               .ToList();
                    
                    foreach (SmartSearchRegionSelection unusedSelection in unusedSelections)
                    {
                        smartSearchFilterValue.Selections.Remove(unusedSelection);
                    }
                }
            }
        }
    }
}
