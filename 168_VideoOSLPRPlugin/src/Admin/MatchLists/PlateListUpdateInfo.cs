/*
 * Holds the inputs of one plate-page fetch and, once it arrives, its result; UpdateId lets the
 * caller drop a result made stale by a newer fetch, and Plates stays null until rows arrive.
 */
using System;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    public class PlateListUpdateInfo
    {
        public int UpdateId { get; }
        public Guid ListId { get; }
        public int Page { get; }
        public int PageSize { get; }
        public string SearchFilter { get; }
        internal MatchListItemViewModel[] Plates { get; set; }

        public PlateListUpdateInfo(int updateId, Guid listId, int page, int pageSize, string searchFilter)
        {
            UpdateId = updateId;
            ListId = listId;
            Page = page;
            PageSize = pageSize;
            SearchFilter = searchFilter;

        }
    }
}
