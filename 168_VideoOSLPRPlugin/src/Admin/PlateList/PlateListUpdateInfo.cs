/*
 * Carries one paged plate-list request: an update id, the list id, page number, page size and
 * search filter, all fixed in the constructor. A Plates array stays settable so the matching
 * plates can be attached later.
 */
using System;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    public class PlateListUpdateInfo
    {
        private readonly Int32 _id;
        private readonly Guid _listId;
        private readonly int _page;
        private readonly int _pageSize;
        private readonly string _searchFilter;

        /// <summary>
        /// No argument is checked; a null filter or a zero page size is stored as given.
        /// </summary>
        public PlateListUpdateInfo(Int32 updateId, Guid listId, int page, int pageSize, string searchFilter)
        {
            _id = updateId;
            _listId = listId;
            _page = page;
            _pageSize = pageSize;
            _searchFilter = searchFilter;
        }

        public Int32 UpdateId
        {
            get
            {
                return _id;
            }
        }

        public Guid ListId
        {
            get
            {
                return _listId;
            }
        }

        public int Page
        {
            get
            {
                return _page;
            }
        }

        public int PageSize
        {
            get
            {
                return _pageSize;
            }
        }

        public string SearchFilter
        {
            get
            {
                return _searchFilter;
            }
        }
        /// <summary>
        /// The only mutable member; it is null until something assigns it.
        /// </summary>
        internal LPR.Common.WCF.DataContracts.LicensePlateInfo[] Plates { get; set; }
    }
}
