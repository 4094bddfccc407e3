/*
 * Runs a motion search by splitting the chosen items into two groups. Items with a smart search
 * region selection whose mask contains '0' go to SmartSearchHelper, and the rest go to
 * SequenceSearchHelper as motion sequences. Both public Search overloads lead into the private
 * one; the item-list overload always sorts ascending. Results and errors from the helpers are
 * raised as events tagged with the session id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.Util;
using VideoOS.SearchAgents.RecordingsAgent.SearchHelpers;
using VideoOS.SearchAgents.RecordingsAgent.SearchFilters;
using VideoOS.SearchAgents.Shared;

namespace VideoOS.SearchAgents.RecordingsAgent
{
    public class MotionSearchDefinition : SearchDefinition
    {
        public MotionSearchDefinition(SearchScope searchScope)
            : base(searchScope)
        {
        }

        protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken)
        {
            Search(sessionId, from, to, items, false, cancellationToken);
        }

        protected override void Search(SearchInput searchInput, CancellationToken cancellationToken)
        {
            Search(searchInput.SessionId, searchInput.From, searchInput.To, searchInput.Items, Utils.IsDescending(searchInput.SortOrder), cancellationToken);
        }

        private void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, bool descendingSortOrder, CancellationToken cancellationToken)
        {
            // A null item set becomes empty, so nothing is searched and no event is raised.
            List<Item> itemList = items?.ToList() ?? new List<Item>();

            if (itemList.Any())
            {
                List<Item> motionSequenceItems = new List<Item>(itemList);
                List<SmartSearchRegionSelection> smartSearchItems = new List<SmartSearchRegionSelection>();

                // Reads values for the filter instance shared through MotionAgentPlugin; only the
                // first value is used.
                SmartSearchFilterValue smartSearchFilterValue = SearchCriteria.GetFilterValues<SmartSearchFilterValue>(MotionAgentPlugin.SmartSearchSearchFilter).FirstOrDefault();

                if (smartSearchFilterValue != null && smartSearchFilterValue.Selections.Any())
                {
                    // Move from motionSequenceItems to smartSearchItems.
                    motionSequenceItems.Clear();
                    // The loop walks backwards, so both lists end up in the reverse of the input
                    // order. An item with a selection but no '0' in its mask falls back to the
                    // motion sequence list.
                    for (int i = itemList.Count - 1; i >= 0; i--)
                    {
                        Item currentItem = itemList[i];
                        SmartSearchRegionSelection smartSearchRegionSelection = smartSearchFilterValue.Selections
                            .FirstOrDefault(x => x.Item.FQID.EqualGuids(currentItem.FQID));
                        if (smartSearchRegionSelection != null && HasSmartSearchMaskSet(smartSearchRegionSelection))
                            smartSearchItems.Add(smartSearchRegionSelection);
                        else
                            motionSequenceItems.Add(currentItem);
                    }
                }

                // current item is not from the list - we can safely change the data inside loop
                motionSequenceItems.ForEach(x => itemList.Remove(x));

                if (!EnvironmentManager.Instance.SmartClientInOfflineMode)
                {
                    // Indexing from the end lets RemoveAt drop an item without shifting the ones
                    // not yet checked. Items without smart search permission are dropped silently;
                    // in offline mode no check is made.
                    for (int i = smartSearchItems.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            SecurityAccess.CheckPermission(smartSearchItems.ElementAt(i).Item, PermissionType.DeviceRecordedSmartSearch);
                        }
                        catch (NotAuthorizedDRARIVELException)
                        {
                            smartSearchItems.RemoveAt(i);
                        }
                    }
                }

                // Raises NoItemsSupportedSearchError when nothing is left, for example when every
                // item went to smart search and then failed the permission check.
                if (!motionSequenceItems.Any() && !smartSearchItems.Any())
                {
                    FireErrorOccurredEvent(sessionId, new NoItemsSupportedSearchError());
                    return;
                }

                // Only one helper runs per call: while any smart search item remains, the motion
                // sequence items are not searched here. For example, with three items of which two
                // are masked and permitted, only those two go to SmartSearchHelper.
                if (smartSearchItems.Any())
                {
                    SmartSearchHelper.Search(smartSearchItems, from, to, descendingSortOrder,
                        cancellationToken,
                        searchResults => FireSearchResultsReadyEvent(sessionId, searchResults),
                        searchError => FireErrorOccurredEvent(sessionId, searchError));
                }
                else if (motionSequenceItems.Any())
                {
                    // The helper runs its own permission check with a different permission type,
                    // and it blocks until every per-item request has finished.
                    SequenceSearchHelper.Search(MotionAgentPlugin.SearchAgentPluginId, motionSequenceItems, from, to, DataType.SequenceTypeGuids.MotionSequence, descendingSortOrder,
                        cancellationToken,
                        searchResults => FireSearchResultsReadyEvent(sessionId, searchResults),
                        searchError => FireErrorOccurredEvent(sessionId, searchError));
                }
            }
        }

        /// <summary>
        /// Searching for single large moving object sets the first mask byte to 0.
        /// We do not have to check the rest of the mask bytes, as this would also cause First mask byte to be 0.
        /// </summary>
        private static bool HasSmartSearchMaskSet(SmartSearchRegionSelection itemRegionSelection)
        {
            // A mask with no '0' anywhere counts as unset, and that item is routed to motion
            // sequence search.
            return itemRegionSelection.Mask.Contains('0');
        }
    }
}
